/*
 * Builds a scene's models, characters, level, camera, effects and music from asset bundles, then
 * tells SceneInitControl that all of them are ready. Init subscribes to the asset manager's config
 * and asset events. LoadSceneFromAsset starts from cached scene data or waits for the config
 * event, and LoadSceneModel then requests each asset. Every arrival comes back through
 * LoadAssetDone, whose handlers create objects and set loaded flags on the scene data and on
 * StoryResManager's effect and music entries. CheckLoadDone runs after each arrival and calls
 * EnterScene only when every flag is set, then clears the flags for the next scene.
 */
using UnityEngine;
using System.Collections;

public class SceneObjGenerater : MonoBehaviour
{
	private string AssetBaseUrl = string.Empty;
	
	/// <summary>
	/// Only written here: LoadingConfig while waiting for scene data, LoadingModel once requests
	/// start.
	/// </summary>
	SceneInitState state;
	
	private ScenePackData sceneConfig;
	private ArrayList allObjs;
	private ArrayList allNpcs;
	private GameObject commonModel;
	private GameObject npc;
	private SceneInitControl controlScript;
	
	/// <summary>
	/// These start true, so outside the asset environment, where level and camera are never
	/// requested, nothing waits on them.
	/// </summary>
	private bool sceneLevelLoaded =  true;
	private bool sceneCameraLoaded = true;
	public void Init()
	{
		AssetBaseUrl = Application.dataPath + "/StreamingAssets/";
		allObjs = new ArrayList();
		allNpcs = new ArrayList();
		
		Main.assetMgr.SceneConfigFinish += LoadConfigDone;
		Main.assetMgr.AssetLoadFinish += LoadAssetDone;
	}
	
	public void LoadSceneFromAsset()
	{
		Main.assetMgr.PreEnterScene();
		
		controlScript = GameObject.Find("SceneControl").GetComponent<SceneInitControl>();
		commonModel = GameObject.Find("02_Common");
		npc = GameObject.Find("07_Role");

		ScenePackData sd = Main.sceneMgr.getConfigData(Main.sceneMgr.GetCurrSceneName());
		// With no cached data, LoadConfigDone continues the load when the config event arrives.
		if (sd == null) {
			state = SceneInitState.LoadingConfig;
			return;
		}
		
		Debug.Log("LoadSceneFromAsset");
		state = SceneInitState.LoadingModel;
		
		sceneConfig = sd;
		LoadSceneModel();
	}

	void LoadConfigDone(string name,ScenePackData config)
	{
		Debug.Log("LoadConfigDone");
		
		state = SceneInitState.LoadingModel;
		
		sceneConfig = config;
		LoadSceneModel();
	}
	
	void LoadSceneModel()
	{
		// Only the asset environment requests camera, models, roles and level; the effects and
		// music below are requested in either environment.
		if(PlayerPrefs.GetString("RunEnv")=="Asset")
		{
			sceneLevelLoaded = false;
			sceneCameraLoaded = false;
			string sceneName = Main.sceneMgr.GetCurrSceneName();
			string cameraName = GlobalBundleMgr.SceneCameraDic[sceneName];
	
			Main.assetMgr.queryNormalAsset(cameraName,ABdataType.SceneCamera);
			
			for(int i = 0; i < sceneConfig.models.Count; i++)
			{
				ScenePackModel m = sceneConfig.models[i];
				// If the query returns the asset at once, instances are built now; on null
				// CreateSceneObj does nothing and LoadAssetDone calls it again when the asset
				// arrives.
				CreateSceneObj(m.prefabName);
			}
			for(int i = 0; i < sceneConfig.roles.Count; i++)
			{
				ScenePackRole m = sceneConfig.roles[i];
				CreateSceneRole(m.prefabName);
			}
			
			string levelName = GlobalBundleMgr.SceneLevelDic[sceneName];
	
			Main.assetMgr.queryNormalAsset(levelName,ABdataType.SceneLevel);
		}
	
		bool sceneHaveEffect = false;
		if(sceneConfig == null)
			Debug.Log("sceneConfig == null");
		for(int i = 0; i < sceneConfig.roles.Count; i++)
		{
			string roleName = sceneConfig.roles[i].prefabName;
			for(int j = 0; j < StoryResManager.RoleEffect.allEffectData.Count; j++)
			{
				RoleEffectInfo ri = StoryResManager.RoleEffect.allEffectData[j];
				if(ri.prefabName == roleName)
				{
					for(int k = 0; k < ri.effects.Count; k++)
					{
						string effectName = ri.effects[k];
						string allPath = AssetBaseUrl+"Effects/"+effectName+".ABdata";
						System.IO.FileInfo fileInfo = new System.IO.FileInfo(allPath);
						// A missing effect file is marked done up front, so CheckLoadDone does not
						// wait for an asset that will never load.
						if(fileInfo.Exists)
						{
							Main.assetMgr.queryNormalAsset(effectName,ABdataType.Effect);
							sceneHaveEffect = true;
						}
						else
						{
							ri.flags[k] = true;
						}
					}
					// Role sounds are requested but have no flag, so completion never waits on
					// them.
					for(int k = 0; k < ri.sounds.Count; k++)
					{
						string soundName = ri.sounds[k];
						string allPath = AssetBaseUrl+"Sound/"+soundName+".ABdata";
						System.IO.FileInfo fileInfo = new System.IO.FileInfo(allPath);
						if(fileInfo.Exists)
						{
							Main.assetMgr.queryNormalAsset(soundName,ABdataType.Sound);
						}
					}
				}
			}
			
		}
		
		bool sceneHaveMusic = false;
		for(int i = 0; i < StoryResManager.MusicData.allSceneMusic.Count; i++)
		{
			OneSceneMusic music = StoryResManager.MusicData.allSceneMusic[i];
			// Music is matched against the loaded Unity level name, not the scene manager's
			// current scene name.
			if(music.sceneName == Application.loadedLevelName)
			{
				string allPath = AssetBaseUrl+"Sound/"+music.musicName+".ABdata";
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(allPath);
				if(fileInfo.Exists)
				{
					Main.assetMgr.queryNormalAsset(music.musicName,ABdataType.Sound);
					sceneHaveMusic = true;			
				}
				else
				{
					music.flag = true;	
				}
			}
		}
		// In the asset environment completion always arrives through callbacks; otherwise, if no
		// effect or music was requested, no callback will come, so completion is checked here.
		if(PlayerPrefs.GetString("RunEnv") != "Asset")
		{
			if(!sceneHaveEffect && !sceneHaveMusic)
				CheckLoadDone();
		}
	}
	
	void SoundLoadFinish(string name)
	{
		// Once SceneInitControl reports Finish, sound arrivals are ignored and never reach
		// CheckLoadDone.
		if(controlScript.state == SceneInitState.Finish)
			return;
		
		for(int j = 0; j < StoryResManager.MusicData.allSceneMusic.Count; j++)
		{
			OneSceneMusic rd = StoryResManager.MusicData.allSceneMusic[j];
			if(rd.sceneName == Application.loadedLevelName && rd.musicName == name)
			{
				rd.flag = true;
			}
		}
		CheckLoadDone();
	}
	void EffectLoadFinish(string name)
	{
		if(controlScript.state == SceneInitState.Finish)
			return;
		
		// Marks every entry with this effect name across all roles, not only the roles of the
		// current scene.
		for(int i = 0; i < StoryResManager.RoleEffect.allEffectData.Count; i++)
		{
			RoleEffectInfo r = StoryResManager.RoleEffect.allEffectData[i];
			for(int j = 0; j < r.effects.Count; j++)
			{
				if(r.effects[j] == name)
				{
					r.flags[j] = true;	
				}
			}
		}
		CheckLoadDone();
	}
	
	void CreateSceneLevel(string name)
	{
		UnityEngine.Object obj = Main.assetMgr.queryNormalAsset(name,ABdataType.SceneLevel);
		if(obj != null)
		{
			// These two level names are loaded and counted as loaded but never instantiated.
			if(name != "LevelTRJZTFB"&&name != "LevelTRJHYFB")
			{
				GameObject go = (GameObject)Object.Instantiate(obj);
				go.name = "10_DesignLevel";
				allObjs.Add(go);
			}
			// The flag is set only when the asset is returned; a null query leaves the level
			// pending.
			sceneLevelLoaded = true;
			Main.assetMgr.PreDelResource(name);
			CheckLoadDone();
		}
	}
	
	void CreateSceneCamera(string name)
	{
		UnityEngine.Object obj = Main.assetMgr.queryNormalAsset(name,ABdataType.SceneCamera);
		
		if(obj != null)
		{
			GameObject go = (GameObject)Object.Instantiate(obj);	
			allObjs.Add(go);
			
			Main.cameraMgr.changeCameraEffect(go,Main.settingMgr.flagCameraEffect);
			Main.cameraMgr.changeCameraDOFC(go,Main.settingMgr.jingShenEffect);

		}
		// Unlike the level, the camera counts as loaded even when the query returns null.
		sceneCameraLoaded = true;
		Main.assetMgr.PreDelResource(name);
		CheckLoadDone();
	}
	
	void CreateSceneObj(string name)
	{
		UnityEngine.Object obj = Main.assetMgr.queryNormalAsset(name,ABdataType.SceneModel);
		
		if(obj != null)
		{
			for(int i = 0; i < sceneConfig.models.Count; i++)
			{
				if(name == sceneConfig.models[i].prefabName)
				{
					// pos, rot and scale are parallel lists read at the same index; a model with
					// three positions yields three instances under the 02_Common object.
					for(int j = 0; j < sceneConfig.models[i].pos.Count; j++)
					{
						GameObject go = (GameObject)Object.Instantiate(obj);	
						
						go.transform.position = sceneConfig.models[i].pos[j];
						go.transform.rotation = sceneConfig.models[i].rot[j];
						go.transform.localScale = sceneConfig.models[i].scale[j];
						go.transform.parent = commonModel.transform;
						
						go.name = name;
						
						allObjs.Add(go);
					}
					// Set before CheckLoadDone so the model check can pass; it is reset once the
					// whole scene completes.
					sceneConfig.models[i].loaded = true;
					CheckLoadDone();
					break;
				}
			}
		}		
	}
	
	void CreateSceneRole(string name)
	{
		if(sceneConfig == null)
			return;
		
		UnityEngine.Object obj = Main.assetMgr.queryNormalAsset(name,ABdataType.Character);
		
		if(obj != null)
		{
			for(int i = 0; i < sceneConfig.roles.Count; i++)
			{
				if(name == sceneConfig.roles[i].prefabName)
				{
					// Every per-role list (names, fights, tasks, pos, paths, triggerTasks and the
					// rest) is read at index j, so each needs at least ids.Count entries; the
					// prefab must have ActorComponent and Seeker in its children.
					for(int j = 0; j < sceneConfig.roles[i].ids.Count; j++)
					{
						GameObject go = (GameObject)Object.Instantiate(obj);
						
						go.name = name;
						
						ActorComponent ac = go.GetComponentInChildren<ActorComponent>();
						ac.ID = sceneConfig.roles[i].ids[j];
						ac.actorName = sceneConfig.roles[i].names[j];
						ac.fight = sceneConfig.roles[i].fights[j];
						ac.task = sceneConfig.roles[i].tasks[j];
						ac.patrol = sceneConfig.roles[i].patrols[j];
						ac.daiJiAnimation = sceneConfig.roles[i].daijiAnis[j];
						ac.wuLiaoAnimation = sceneConfig.roles[i].wuliaoAnis[j];
						go.transform.position = sceneConfig.roles[i].pos[j];
						go.transform.localScale = sceneConfig.roles[i].scale[j];
						go.transform.rotation = sceneConfig.roles[i].rot[j];
						go.layer = sceneConfig.roles[i].layers[j];
						PatrolType pt = sceneConfig.roles[i].patrolTypes[j];
						RolePatrolPath path = sceneConfig.roles[i].paths[j];
						// Patrol info is set only when the path has points.
						if(path.patrol.Count > 0)
						{
							ac.SetPatrolInfo(pt,path.patrol);
						}
						
						Seeker seeker = go.GetComponentInChildren<Seeker>();
						seeker.startEndModifier.exactStartPoint = sceneConfig.roles[i].startPoints[j];
						seeker.startEndModifier.exactEndPoint = sceneConfig.roles[i].endPoints[j];
					
						RoleTriggerTask triggerTask = sceneConfig.roles[i].triggerTasks[j];
						// The trigger component goes on the GameObject carrying ActorComponent,
						// which can be a child of the instance.
						if(triggerTask != null&&triggerTask.flag == true)
						{
							GameObject actor = ac.transform.gameObject;
							ActorTriggerTask trigger = actor.AddComponent<ActorTriggerTask>();
							trigger.taskid = triggerTask.taskid;
							trigger.teamID = triggerTask.teamID;
							trigger.ChatIdLst = triggerTask.ChatIdLst;
							trigger.radius = triggerTask.radius;
						}
						go.transform.parent = npc.transform;
						allNpcs.Add(go);
					}
					
					
					sceneConfig.roles[i].loaded = true;
					// Released only after every instance for this role has been created.
					Main.assetMgr.PreUnloadCharacter(name);
					CheckLoadDone();
					break;
				}
			}
			
		}
	}
	 
	//切换场强后，需销毁原场景中的对象
	public void DestroyAllObjs(){
		// DestroyImmediate removes objects at once rather than at frame end; the lists are then
		// replaced and the actor manager cleared.
		for(int i = 0; i < allObjs.Count; i++)
		{
			GameObject go = (GameObject)allObjs[i];
			Object.DestroyImmediate(go);
			go = null;
		}
		allObjs = new ArrayList();
		for(int i = 0; i < allNpcs.Count; i++)
		{
			GameObject go = (GameObject)allNpcs[i];
			Object.DestroyImmediate(go);
			go = null;
		}
		allNpcs = new ArrayList();
		Main.actorMgr.Clear();
	}


	void CheckLoadDone()
	{
		// Asset environment: returns until every role, model, level and camera is in.
		if(PlayerPrefs.GetString("RunEnv")=="Asset")
		{
			for(int i = 0; i < sceneConfig.roles.Count; i++)
			{
				if(!sceneConfig.roles[i].loaded)
					return;
			}
			for(int i = 0; i < sceneConfig.models.Count; i++)
			{
				if(!sceneConfig.models[i].loaded)
					return;
			}
			if(!sceneLevelLoaded || !sceneCameraLoaded)
				return;
		}
		
		// Every effect of this scene's roles must be flagged; for example, a role with effects a
		// and b returns after a arrives (flags true, false) and passes only after b.
		for(int i = 0; i < sceneConfig.roles.Count; i++)
		{
			string roleName = sceneConfig.roles[i].prefabName;
			for(int j = 0; j < StoryResManager.RoleEffect.allEffectData.Count; j++)
			{
				RoleEffectInfo re = StoryResManager.RoleEffect.allEffectData[j];
				if(re.prefabName == roleName)
				{
					for(int k = 0; k < re.effects.Count; k++)
					{
						if(!re.flags[k])
						{
							return;
						}
					}
				}
			}
		}
		// Every music entry for the loaded level must be flagged too.
		for(int i = 0; i < StoryResManager.MusicData.allSceneMusic.Count; i++)
		{
			OneSceneMusic rd = StoryResManager.MusicData.allSceneMusic[i];
			if(rd.sceneName == Application.loadedLevelName)
			{
				if(!rd.flag)
				{
					return;
				}
			}
		}
		
		// All flags are cleared so the next scene load starts from zero; the effect and music
		// reset covers every entry, not only this scene's.
		if(PlayerPrefs.GetString("RunEnv")=="Asset")
		{
			for(int i = 0; i < sceneConfig.roles.Count; i++)
			{
				sceneConfig.roles[i].loaded = false;
			}
			for(int i = 0; i < sceneConfig.models.Count; i++)
			{
				sceneConfig.models[i].loaded = false;
			}
		}
		
		for(int j = 0; j < StoryResManager.RoleEffect.allEffectData.Count; j++)
		{
			RoleEffectInfo re = StoryResManager.RoleEffect.allEffectData[j];

			for(int k = 0; k < re.effects.Count; k++)
			{
				re.flags[k] = false;
			}
		}
		
		for(int i = 0; i < StoryResManager.MusicData.allSceneMusic.Count; i++)
		{
			OneSceneMusic rd = StoryResManager.MusicData.allSceneMusic[i];
			rd.flag = false;
		}
		Debug.Log("controlScript.EnterScene()");
		// Cleared before EnterScene, so a new load must supply data again through
		// LoadSceneFromAsset or LoadConfigDone.
		sceneConfig = null;
		controlScript.EnterScene();
	}

	/// <summary>
	/// Routes each finished asset by type; other types are ignored here.
	/// </summary>
	void LoadAssetDone(string name,ABdataType type)
	{
		switch(type)
		{
		case ABdataType.Character:
			CreateSceneRole(name);
			break;
		case ABdataType.SceneModel:
			CreateSceneObj(name);
			break;
		case ABdataType.Effect:
			EffectLoadFinish(name);
			break;
		case ABdataType.Sound:
			SoundLoadFinish(name);
			break;
		case ABdataType.SceneLevel:
			CreateSceneLevel(name);
			break;
		case ABdataType.SceneCamera:
			CreateSceneCamera(name);
			break;
		}
	}
}
