/*
 * Downloads asset bundles from the StreamingAssets folder with WWW coroutines and keeps them in
 * four static Hashtables keyed by bundle name. constPool holds bundles preloaded from the
 * GlobalBundleMgr lists, normalPool and dynamicPool hold bundles fetched on demand, and scenePool
 * holds scene bundles. Init must run before any other call, because it creates the pools and
 * AssetBaseUrl. querySceneAsset and queryNormalAsset either return what is cached or start a
 * download and return false or null; a key with a null value marks a download in progress.
 * Finished scene, normal, dynamic and config loads raise an event so callers can query again, and
 * the Clear and Delete methods unload bundles and drop their entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetManager : MonoBehaviour {
	
	public delegate void SceneDelegate();
	/// <summary>
	/// Raised at the end of each LoadSceneAsset, after the bundle is stored and the name leaves
	/// loadingScenes, so a handler can call querySceneAsset again.
	/// </summary>
	public event SceneDelegate SceneLoadFinish;
	
	public delegate void AssetDelegate(string name,ABdataType type);
	/// <summary>
	/// Raised by LoadAssetPack for normalPool and dynamicPool entries only; const bundles loaded by
	/// LoadGlobalRes raise no event.
	/// </summary>
	public event AssetDelegate AssetLoadFinish;
	
	public static string AssetBaseUrl;
	/// <summary>
	/// Read by PreUnloadCharacter to find the roles of the current scene, so it must be assigned
	/// before that call.
	/// </summary>
	public SceneRoleOptData sceneOpt;
	
	//  Hashtables for asset bundle
	private static Hashtable normalPool;  //  Uncertain resources
	private static Hashtable constPool;  // Const resources
	/// <summary>
	/// Unlike the other pools, values here are AssetBundle objects rather than ABdata;
	/// ClearAssetMemory and PreEnterScene cast them to AssetBundle.
	/// </summary>
	private static Hashtable scenePool;  //  Scene resources
	private static Hashtable dynamicPool;  // Dynamic resources
	
	private List<string> loadingScenes = new List<string>();  // Scenes whose download is in progress
	private GameObject headUI;  // For testing version
	private GameObject loadObj;
	
	//  Delegates for loading success or fail
	public delegate void SceneConfigDelegate( string name,ScenePackData data );
	/// <summary>
	/// Raised by LoadSceneConfig with the requested name and the parsed data, which may be null.
	/// </summary>
	public event SceneConfigDelegate SceneConfigFinish;
	
	//  Create Hashtable for each pool; And define asset bundle's local url
	public static void Init(){
		constPool=new Hashtable();
		normalPool=new Hashtable();
		scenePool=new Hashtable();
		dynamicPool=new Hashtable();
		
		// The base ends with a slash so every loader below can append a folder directly, as in
		// AssetBaseUrl+"Sound/"+name+".ABdata".
		AssetBaseUrl="file://"+Application.dataPath+"/StreamingAssets/";
	}
	
	
	
	//--------------------------------Load Scene Asset Bundle----------------------------------
	
	//  Query and load scene assets; Called in SceneManager ;
	//  Return bool value represent the asset is existing or not
	public bool querySceneAsset(string name){
		if(name==string.Empty){
            return false;
        }
		//  scenePool has loaded data, return it;
		if(scenePool.Contains(name)&&scenePool[name]!=null){
			return true;
		}
		// Pool not have data, load it;
		if((!scenePool.ContainsKey(name)||scenePool[name]==null)&&!loadingScenes.Contains(name)){
			loadingScenes.Add(name);
			StartCoroutine(LoadSceneAsset(name));
		}
		return false;
	}
	
	private IEnumerator LoadSceneAsset(string name){	
		// Clears Unity's whole download cache on every scene load, not only this bundle's entries.
		Caching.CleanCache();
		// Creates the key with a null value so querySceneAsset treats the scene as not yet loaded.
		scenePool[name]=null;
		string url=AssetBaseUrl+"Scenes/"+name+".ABdata";
        // Only LinAn has a second folder: quality level 2 reads ScenesEx/LinAn.ABdata, quality
        // level 3 reads Scenes/LinAn.ABdata.
        if(name == "LinAn"&&Main.settingMgr.qualityLevel < 3)
        {
            url=AssetBaseUrl+"ScenesEx/"+name+".ABdata";
        }
        WWW scene=new WWW(url);
		yield return scene;
			
		// The result is stored even when null, and the name is dropped from loadingScenes, so a
		// later querySceneAsset starts a new download in that case.
		scenePool[name]=scene.assetBundle;
		loadingScenes.Remove(name);
		SceneLoadFinish();
	}
	
	//--------------------------------Query Assets(GlobalAssets and Scene Assets)----------------------------------
	
	//  Get scene config file include scene assets , network , music
	public void GetSceneConfigAsset(string name){
		StartCoroutine(LoadSceneConfig(name));
	}
	
	private IEnumerator LoadSceneConfig(string name){
		Debug.Log("LoadSceneConfig:"+name);
		// The file name adds Config to the scene name, so a scene named LinAn is read from
		// SceneConfig/LinAnConfig.ABdata.
		WWW config = new WWW( AssetBaseUrl + "SceneConfig/" + name + "Config.ABdata" );
		yield return config;
			
		// The shipped config is ScenePackData as JSON text; null when it is neither.
		TextAsset text=config.assetBundle.mainAsset as TextAsset;
		ScenePackData data=text!=null?DataManager.ReadScenePack(text.text):config.assetBundle.mainAsset as ScenePackData;
		SceneConfigFinish(name,data);
	}
	
	//---------------------------------Load Const Asset Bundle----------------------------------
	
	//  Load Const assets
	public void LoadGlobalRes(){
		// Starts one coroutine for each name in five GlobalBundleMgr arrays and returns before any
		// of them finishes; each result lands in constPool with the type given here.
		for(int i=0;i<GlobalBundleMgr.GlobalEffect.Length;i++){
			string name=GlobalBundleMgr.GlobalEffect[i];
			string url=AssetBaseUrl+"Effects/"+name+".ABdata";
			StartCoroutine(LoadGlobalAsset(name,url,ABdataType.Effect));
		}
		for(int i=0;i<GlobalBundleMgr.GlobalSound.Length;i++){
			string name=GlobalBundleMgr.GlobalSound[i];
			string url=AssetBaseUrl+"Sound/"+name+".ABdata";
			StartCoroutine(LoadGlobalAsset(name,url,ABdataType.Sound));
		}
		for(int i=0;i<GlobalBundleMgr.GlobalWeapon.Length;i++){
			string name=GlobalBundleMgr.GlobalWeapon[i];
			string url=AssetBaseUrl+"Weapon/"+name+".ABdata";
			StartCoroutine(LoadGlobalAsset(name,url,ABdataType.Weapon));
		}
		// Body textures and RoleUI both come from the Character folder, but they are tagged
		// RoleTexture and Character.
		for(int i=0;i<GlobalBundleMgr.A001BodyTexture.Length;i++){
			string name=GlobalBundleMgr.A001BodyTexture[i];
			string url=AssetBaseUrl+"Character/"+name+".ABdata";
			StartCoroutine(LoadGlobalAsset(name,url,ABdataType.RoleTexture));
		}
		for(int i=0;i<GlobalBundleMgr.RoleUI.Length;i++){
			string name=GlobalBundleMgr.RoleUI[i];
			string url=AssetBaseUrl+"Character/"+name+".ABdata";
			StartCoroutine(LoadGlobalAsset(name,url,ABdataType.Character));
		}

	}
	
	private IEnumerator LoadGlobalAsset(string name,string location,ABdataType type){
		//  Only load first time, then skip;
		if(!constPool.ContainsKey(name)){
			// The null placeholder makes a repeat LoadGlobalRes skip this name, and
			// queryConstAsset returns null until the placeholder is replaced.
			constPool[name]=null;
			
			WWW asset=new WWW(location);
		
			yield return asset;
			
			ABdata data=new ABdata();
			data.name=name;
			data.type=type;
			data.bundle=asset.assetBundle;
			
			// No event follows, so callers see const bundles only by polling queryConstAsset.
			constPool[name]=data;
		}
		
	}
	
	//  Query global assets when preloading resources
	public Object queryConstAsset(string name,ABdataType type){
		if(name==string.Empty){
			return null;
		}
		//  Pool has data, and return it;
		if(constPool.Contains(name)){
			// A present key with a null value means the download is still running.
			ABdata data=(ABdata)constPool[name];
			if(data==null){
				return null;
			}
			return data.bundle.mainAsset;
		}else{
			// Used to compatibility for NPCShootEffect
			if(type == ABdataType.Effect||type==ABdataType.Sound){	
				// The Hashtable indexer returns null for an absent key, so an effect or sound
				// never requested through queryNormalAsset yields null; any other type missing
				// from constPool yields null too.
				ABdata ns=(ABdata)normalPool[name];
				if(ns==null){
					return null;
				}
				return ns.bundle.mainAsset;
			}
			return null;
		}
	}
	
	//--------------------------------Load Normal Asset Bundle----------------------------------
	//  Load Normal assets
	public Object queryNormalAsset(string name,ABdataType type){
		
		if(name==string.Empty){
			return null;
		}
		
		// Anim and Talk bundles go to dynamicPool, which ClearAssetMemory leaves alone and
		// ClearDynamicAsset empties; all other types use normalPool. The new Hashtable is only a
		// default that both branches replace.
		Hashtable pool=new Hashtable();
		if(type!= ABdataType.Anim&&type!=ABdataType.Talk){
            pool=normalPool;
		}else{
            pool=dynamicPool;
		}
        //  WWW has downloaded, so just return it;
        if(pool.Contains(name)&&pool[name] != null){
			ABdata d=(ABdata)pool[name];
            if (d.bundle == null)
            {
                return null;
            }
            return d.bundle.mainAsset;
		}
		//  Start a coroutine to load the asset;
		string url = string.Empty;	
		switch(type){
			case ABdataType.SceneModel:
				url=AssetBaseUrl + "SceneObj/" + name + ".ABdata";
				break;
			case ABdataType.Character:
				url=AssetBaseUrl+"Character/"+name+".ABdata";
                // Quality level 2 reads CharacterEx/<name>.ABdata, while quality level 3 reads
                // Character/<name>.ABdata.
                if (Main.settingMgr.qualityLevel < 3)
                {
                    url = AssetBaseUrl+"CharacterEx/"+name+".ABdata";
                }
				break;
			case ABdataType.Anim:
				url=AssetBaseUrl+"Animations/"+name+".ABdata";
				break;
			case ABdataType.Talk://对话
				url=AssetBaseUrl+"Talk/"+name+".ABdata";
				break;
			case ABdataType.Effect:
				url=AssetBaseUrl+"Effects/"+name+".ABdata";
				break;
			case ABdataType.Sound:
				url=AssetBaseUrl+"Sound/"+name+".ABdata";
				break;
			case ABdataType.SceneCamera:
				url=AssetBaseUrl+"Cameras/"+name+".ABdata";
				break;
			case ABdataType.SceneLevel:
				url=AssetBaseUrl+"Level/"+name+".ABdata";
				break;
			case ABdataType.MiniMap:
				// MiniMap shares the SceneObj folder with SceneModel, and only the stored type
				// differs.
				url=AssetBaseUrl+"SceneObj/"+name+".ABdata";
				break;
		}
				
		StartCoroutine( LoadAssetPack(name,url,type) );
		// The object becomes available through a later query after AssetLoadFinish fires for this
		// name.
		return null;
	}
	
	private IEnumerator LoadAssetPack(string name,string location,ABdataType type){
		// The pool must be chosen by the same rule as in queryNormalAsset, or the query would look
		// in a different table from the one filled here.
		Hashtable pool=new Hashtable();
		if(type!= ABdataType.Anim&&type!=ABdataType.Talk){
            pool=normalPool;
		}else{
            pool=dynamicPool;
		}
		// A second call for a name already loading or loaded does nothing and raises no event.
		if(!pool.ContainsKey(name)){
			pool[name]=null;
			WWW asset=new WWW(location);
			
			yield return asset;
			
			ABdata data=new ABdata();
			data.name=name;
			data.type=type;
			data.bundle=asset.assetBundle;
			
			pool[name]=data;
			// Raised after the entry is stored, so a handler that calls queryNormalAsset gets the
			// bundle's main asset.
			AssetLoadFinish(name,type);
		}
		
		
	}
	
	//-------------------------------Asset Clean-------------------------------------
	//  Unload normal assets;
	public void ClearAssetMemory(){
        Debug.Log("ClearAssetMemory");
        Main.settingMgr.qualitySetting.nearTerrain = null;
        //  Unload normal assets
        foreach (DictionaryEntry kv in normalPool)
        {
            // Assets used to prevent bundle removed;
            ABdata data = (ABdata)kv.Value;
            if (data != null)
            {
                AssetBundle bundle = data.bundle;
                if (bundle != null)
                {
                    // Unload(true) also destroys every object already loaded from the bundle, so
                    // anything built from normal assets loses those meshes, textures and
                    // materials.
                    bundle.Unload(true);
                }
            }
            data = null;
        }
        // Only normalPool is emptied; constPool and dynamicPool keep their bundles.
        normalPool = new Hashtable();
		
        // Unload scene asset bundle;
		AssetBundle scene = (AssetBundle)scenePool[Main.sceneMgr.currSceneName];
		if(scene!=null){
			scene.Unload(true);
		}
		scenePool[Main.sceneMgr.currSceneName] = null;
        scene = null;
		//  Clear memory;
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
	}
	
    public void PreUnloadCharacter(string rolename)
    {
        // SceneRoles stays empty when no entry matches the current scene, and then any Character
        // bundle named here is unloaded.
        string scene=Main.sceneMgr.GetCurrSceneName();
        List<string> SceneRoles=new List<string>();
        for(int i=0;i<sceneOpt.allSceneOptData.Count;i++)
        {
            SceneOptData dat=sceneOpt.allSceneOptData[i];
            if(dat.sceneName==scene)
            {
                SceneRoles=dat.roles;
                break;
            }
        }
        // Only Character entries in normalPool are candidates; names that are absent, still
        // loading or of another type are ignored.
        ABdata t=(ABdata)normalPool[rolename];
        if(t!=null&&t.type==ABdataType.Character)
        {
            bool IsShow=false;
            for(int h=0;h<SceneRoles.Count;h++)
            {
                if(SceneRoles[h]==t.name)
                {
                    IsShow=true;
                    break;
                }
            }
            if(IsShow==false)
            {
                // The entry is removed first, then Unload(false) frees the bundle's data but keeps
                // objects already loaded from it, so characters in the scene stay intact.
                normalPool.Remove(rolename);
                AssetBundle c=t.bundle;
                c.Unload(false);
            }
        }
    }
    public void EnterScene()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect ();
    }
	//  Unload scene assets after leave;
	public void PreEnterScene(){
		// This uses the level Unity reports as loaded rather than sceneMgr's name, and
		// Unload(false) keeps objects already taken from the scene bundle.
		AssetBundle scene=(AssetBundle)scenePool[Application.loadedLevelName];
		if(scene!=null){
			scene.Unload(false);
		}
	}
	
	//-------------------------------Preload Resources-------------------------------------
	public void PreDelResource(string resname)
    {
	}
	
	//----------动态加载类资源的删除
	// Clear dynamic asset;
	public void ClearDynamicAsset(List<string> names){
		if(names!=null){
			for(int i=0;i<names.Count;i++){
				string na=names[i];
				// ContainsKey and Contains do the same thing on a Hashtable; names not in the pool
				// are skipped.
				if(dynamicPool.ContainsKey(na) && dynamicPool.Contains(na)){
					
					// A null value, a download still running, is removed without unloading, and
					// LoadAssetPack writes the entry back when that download ends.
					if(dynamicPool[na]!=null){
						AssetBundle bundle=((ABdata)dynamicPool[na]).bundle;
						if(bundle!=null){
							bundle.Unload(true);
						}else{
							Debug.LogError("not have Asset:"+na);
						}
					}
					
					dynamicPool.Remove(na);
				}
					
			}
		}

	}
	
	//  Remove dynamic asset after done fight branch tasks;
	public void DeleteDynamicAsset(TaskStoryParam doneStory){
		// For each small id of the finished story, the talk bundles that StoryResManager lists
		// under its big id are cleared at once; ids with no list are skipped.
		for(int j=0;j<doneStory.smallId.Count;j++){
			string sid=doneStory.smallId[j];
			List<string> talks=StoryResManager.getStoryTalk(doneStory.bigId,sid);
			if(talks!=null){
				ClearDynamicAsset(talks);
			}
		}

	}
	/// <summary>
	/// Does the same as DeleteDynamicAsset, but only after a 3-second wait.
	/// </summary>
	IEnumerator actualDelDynamic(TaskStoryParam doneStory){
		yield return new WaitForSeconds(3f);
		
		for(int j=0;j<doneStory.smallId.Count;j++){
			string sid=doneStory.smallId[j];
			List<string> talks=StoryResManager.getStoryTalk(doneStory.bigId,sid);
			if(talks!=null){
				ClearDynamicAsset(talks);
			}
		}
	}
	
	//  Delete scene camera animations after use;
	public void DeleteSceneCameraAni(StoryAnimation SA,string sName){
		// Runs only when the PlayerPrefs key RunEnv holds Asset; otherwise no clip is removed.
		if( PlayerPrefs.GetString("RunEnv")=="Asset")
		{
			StartCoroutine(actualDelAnimation(SA,sName));
		}
	}
	IEnumerator actualDelAnimation(StoryAnimation SA,string sName)
	{
		//  actually not need, camera anim assets has been clean after UnloadUnusedAssets();
		yield return new WaitForSeconds(3f);
		
		
		// For each SceneCamAni of sName, the clips are removed from the main camera's Animation
		// before their bundles are unloaded with true.
		for(int i=0;i<SA.SceneCameraAnis.Count;i++){
			SceneCamAni sca=SA.SceneCameraAnis[i];
			if(sName==sca.sceneName){
				List<string> anis=sca.CamAnis;
				for(int j=0;j<anis.Count;j++){
					string aniname=anis[j];
					Main.GameMainCamera.animation.RemoveClip(aniname);
				}
				ClearDynamicAsset(anis);
			}
		}
	}
	
	//-------------------------------Load Task Info Pack in url-------------------------------------
	
	// Load info from asset bundle;
	public void LoadTaskInfo(string txtname){
		// This is the same folder as AssetBaseUrl+"TaskInfo/", built directly so it does not
		// depend on Init.
		string url = "file://" + Application.dataPath + "/StreamingAssets/TaskInfo/" + txtname+ ".ABdata";	
		StartCoroutine(ieLoadTaskInfo(url,txtname));
	}
	
	private IEnumerator ieLoadTaskInfo(string url,string txtname){
		string t=string.Empty;
		WWW www = new WWW(url);
		yield return www;
		// The explicit cast throws if the main asset is not a TextAsset.
		TextAsset xmlFile = (TextAsset)www.assetBundle.mainAsset;
		t=xmlFile.text;
		
		Main.languageMgr.LoadAnTxTEx(t,txtname);
		// The text was handed to languageMgr as a string before Unload(true) destroys the
		// TextAsset.
		www.assetBundle.Unload(true);
	}
	
	//  For testing
	public void LoadUITxt(){
		string url = "file://" + Application.dataPath + "/StreamingAssets/TaskInfo/UIWindowChinese.ABdata";
		// Both objects are found while still active, because GameObject.Find skips inactive
		// objects; the fields let ieLoadUITxt show them again.
		headUI= GameObject.Find("PlayerHead");
		loadObj=GameObject.Find("ChangeScene");
		loadObj.SetActive(false);
		headUI.SetActive(false);
		StartCoroutine(ieLoadUITxt(url));
	}
	private IEnumerator ieLoadUITxt(string url){
		string t=string.Empty;
		WWW www = new WWW(url);
		yield return www;
		TextAsset xmlFile = (TextAsset)www.assetBundle.mainAsset;
		
		Localization.instance.LoadUIInfo(xmlFile);
		www.assetBundle.Unload(true);
		
		Main script =GameObject.Find("MainObject").GetComponent<Main>();
		loadObj.SetActive(true);
		headUI.SetActive(true);
		// The hidden objects return and Main.LateAwake runs only after the UI text has been
		// loaded.
		script.LateAwake();
	}
	
}
