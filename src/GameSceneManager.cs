/*
 * Drives scene changes and keeps per-scene NPC, treasure box and weather data in memory, keyed by
 * scene name, so the data can be saved and restored. LoadScene and LoadMainMenu set the game state
 * to ChangeScene, tear down other managers, snapshot the current scene's actors through
 * StoreSceneData, and start the LoadingScreen coroutine. LoadingScreen holds activation until load
 * progress reaches 0.9. In asset mode, LoadScene goes through LoadSceneFromAsset, which loads only
 * when the asset manager reports the scene available. Init binds LoadSceneFromAsset and
 * LoadSceneConfigDone on Main.sceneMgr to the asset manager's finish events. EnterScene runs after
 * the new scene is up, and SceneData is handed out by getSceneData and replaced by LoadArchive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSceneManager : MonoBehaviour
{
    public string preSceneName = "GameStart";
    public string currSceneName = "GameStart";

    /// <summary>
    /// Target scene waiting for LoadingScreen; empty means nothing pending, and LoadingScreen
    /// clears it once the load starts so each request loads only once.
    /// </summary>
    private string sceneToLoad = string.Empty;
    /// <summary>
    /// Set by LoadScene and only read back through GetBirthPos.
    /// </summary>
    private string strBirthPos = string.Empty; //npc位置信息格式 npcid1,对应的点位mark1_npcid2,对应的点位mark2
    private AsyncOperation asyn;

    /// <summary>
    /// Scene name to SceneContent. StoreSceneData, ChangeSceneWeather, ChangeSceneNpcPos and
    /// ChangeSceneData each create entries on demand, so a scene can have an entry before it has
    /// ever been visited.
    /// </summary>
    private Hashtable SceneData = new Hashtable();
    public Texture2D black;
    /// <summary>
    /// Fade controller; Update and OnGUI forward to it every frame, and SetInOutPara tunes it.
    /// </summary>
    SceneInOut sceneInOutCtrl = new SceneInOut();
    /// <summary>
    /// Rebuilt from scratch by SetSceneDoorInfo on every EnterScene.
    /// </summary>
    ArrayList arrSceneDoorList = new ArrayList();


    /// <summary>
    /// Cache of scene configs filled by LoadSceneConfigDone; it stays null until Init runs, so
    /// getConfigData must not be called before Init.
    /// </summary>
    Hashtable sceneAssetConfig;

    void Update()
    {
        sceneInOutCtrl.Update();
    }

    void OnGUI()
    {
        sceneInOutCtrl.OnGUI();
    }


    void Start()
    {

    }


    // 游戏开始，读取设置文件
    public void Init()
    {
        // The fade controller draws with this texture, so it must be assigned in the inspector
        // before Init.
        sceneInOutCtrl.black = black;

        sceneAssetConfig = new Hashtable();
        Main.assetMgr.SceneLoadFinish += Main.sceneMgr.LoadSceneFromAsset;//绑定场景切换时的回调函数
        Main.assetMgr.SceneConfigFinish += Main.sceneMgr.LoadSceneConfigDone;//绑定场景切换时的回调函数

    }

    public void Clear()
    {
        SceneData.Clear();
    }

    /// <summary>
    /// Returns the cached config on a hit. On a miss it asks the asset manager for it and returns
    /// null, so the caller must ask again after LoadSceneConfigDone has stored the result. Each
    /// miss issues another request.
    /// </summary>
    public ScenePackData getConfigData(string name)
    {
        if (sceneAssetConfig.Contains(name))
        {
            return (ScenePackData)sceneAssetConfig[name];
        }
        Main.assetMgr.GetSceneConfigAsset(name);
        return null;
    }

    void LoadSceneConfigDone(string name, ScenePackData data)
    {
        sceneAssetConfig[name] = data;
    }

    /// <summary>
    /// The current scene is snapshotted first, so the archive holds the live NPC and treasure box
    /// state rather than what was stored on the last scene change.
    /// </summary>
    public SceneArchive getSceneData()
    {
        SceneArchive store = new SceneArchive();
        store.sceneName = Application.loadedLevelName;

        StoreSceneData();
        store.sceneData = SceneData;
        store.sceneAutoSave = Main.archiveMgr.sceneAutoSave;

        return store;
    }

    /// <summary>
    /// LoadScene runs first with the archive flag set, so the protagonist's area data is kept. Its
    /// StoreSceneData writes into the old table, which is then replaced by the archive's table.
    /// SceneData is still replaced if LoadScene returned early because a change was already
    /// running.
    /// </summary>
    public void LoadArchive(SceneArchive sceneInfo)
    {
        Main.sceneMgr.LoadScene(sceneInfo.sceneName, string.Empty, true, true);
        SceneData = sceneInfo.sceneData;
        Main.archiveMgr.sceneAutoSave = sceneInfo.sceneAutoSave;

    }

    /// <summary>
    /// Play time is the current run time plus the archived total, minus the run time at which the
    /// archive was loaded. For example, an archive holding 1000 s loaded at 200 s and saved at 500
    /// s gives 500 + 1000 - 200 = 1300. Every call also raises the save counter.
    /// </summary>
    public SysArchive getSystemData()
    {
        SysArchive sysInfo = new SysArchive();
        sysInfo.localTime = System.DateTime.Now.ToString();
        sysInfo.gameTime = Time.realtimeSinceStartup + Main.archiveMgr.archiveGameTime - Main.archiveMgr.loadArchiveTime;
        Main.archiveMgr.currGameSaveTimes++;
        sysInfo.saveTimes = Main.archiveMgr.currGameSaveTimes;

        return sysInfo;
    }

    // 初始化为true：游戏启动，视为旧场景是GameStart，不需要加载主菜单背景
    public void LoadMainMenu(bool init = false)
    {
        Main.stateMgr.setCurrState(GameStateManager.GameState.ChangeScene);
        // Teardown is needed only when coming back from a running game; on startup (init true)
        // there is nothing to clear.
        if (!init)
        {
            Main.uiMgr.BackToMenu();
            FightUIInterface.StartChangeScene();
            Main.chat.ClearChatBox();
            Main.taskMgr.HideNpc();
            Main.audioMgr.Clear();
            Main.taskMgr.Clear();
            Clear();


            // Runs a frame later; see ClearUIRes.
            StartCoroutine(ClearUIRes());
        }
        Main.archiveMgr.ClearMainMenu();
        Main.actorMgr.Init();
        Main.itemMgr.Init();
        FightAreaShield.GetInstance().Clear();

        Main.leveMgr.ClearLevelData();

        sceneToLoad = "MainMenu";
        // Read before the load starts, so this is still the scene being left.
        preSceneName = Application.loadedLevelName;
        // A plain black background is shown instead of a scene photo when leaving a real scene.
        if (preSceneName != "GameStart")
        {
            Main.uiMgr.AddBGFunction();
        }
        
        // 清除每次游戏运行过程中加载的所有资源
        // 除了：1.初始化加载的资源； 2.预设场景加载的资源
        if (!init)
        {
            // Outside asset mode, asset memory is always cleared. In asset mode, spawned objects
            // and memory are cleared only when leaving a scene other than GameStart.
            if (PlayerPrefs.GetString("RunEnv") != "Asset")
            {
                Main.assetMgr.ClearAssetMemory();
            }
            else if(preSceneName != "GameStart")
            {
                Main.ObjGenerater.DestroyAllObjs();
                Main.assetMgr.ClearAssetMemory();
            }
        }

        // The main menu always loads directly, without the asset query that LoadScene uses in
        // asset mode.
        StartCoroutine(LoadingScreen());
    }

    /// <summary>
    /// The yield defers the minimap and window cleanup by one frame, so it runs after the rest of
    /// the current frame's scene-change code.
    /// </summary>
    IEnumerator ClearUIRes()
    {
        yield return true;
        MiniMapManage.ClearMiniMap();
        FightUIInterface.CloseUIWindow();
    }

    // bool i_bLoadArchive 是否读取存档
    public void LoadScene(string i_strSceneName, string i_strBirthPos, bool i_bShowLoading = true, bool i_bLoadArchive = false)
    {
        // A request made while a change is already in progress is dropped.
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.ChangeScene)
        {
            return;
        }
        // Loading an archive skips this clear, so the area data survives into the restored scene.
        if (!i_bLoadArchive)		// 非读取存档的话，情缓主角
        {
            FightAreaShield.GetInstance().Clear();
        }
		Main.settingMgr.qualitySetting.UpdateTextureLimit();
        if (GetCurrSceneName() == "TianRenJiaoZongTan_FB" || GetCurrSceneName() == "TianRenJiaoHouYuan_FB")//天忍八将副本 临时处理
        {
            GameObject Patrol = GameObject.Find("Patrol");
            if (Patrol != null)
            {
                Patrol.SetActive(false);
            }
        }

        // The state is set before any teardown, so calls that re-enter LoadScene during teardown
        // are rejected by the guard above.
        Main.stateMgr.setCurrState(GameStateManager.GameState.ChangeScene);
        if (i_bShowLoading)
        {
            // With loading shown, the overlay photo is picked for the destination scene; see
            // SetChangeSceneBGSize.
            Main.uiMgr.SetChangeSceneBGSize(i_strSceneName);
            Main.uiMgr.changeScene.SetActive(true);
        }
        FightUIInterface.StartChangeScene();
        Main.chat.ClearChatBox();
        Main.taskMgr.HideNpc();
        Main.taskMgr.ChangScreen();
        Main.blurManager.ResetBlurObj();
        // Must run before the load, while Application.loadedLevelName still names the scene being
        // left, so that scene's NPCs and boxes are saved under its own name.
        StoreSceneData();
        sceneToLoad = i_strSceneName;
        strBirthPos = i_strBirthPos;
        preSceneName = Application.loadedLevelName;
        Main.audioMgr.Clear();
        StartCoroutine(ClearUIRes());
        // Resource mode loads right away.
        if (PlayerPrefs.GetString("RunEnv") != "Asset")//resource model
        {
            Main.assetMgr.ClearAssetMemory();

            StartCoroutine(LoadingScreen());
        }
        else//asset model
        {
            if(preSceneName != "GameStart")
            {
                Main.ObjGenerater.DestroyAllObjs();
                Main.assetMgr.ClearAssetMemory();
            }

            // If the asset manager does not report the scene yet, sceneToLoad stays set and waits
            // for a later LoadSceneFromAsset call, such as the SceneLoadFinish callback bound in
            // Init.
            LoadSceneFromAsset();
        }


    }
    // 场景加载完成，退场
    public void EnterScene()
    {
        Main.uiMgr.ClearChangeScenePhoto();

        // 进入场景时，设置主音量播放
        Main.audioMgr.Reset();

        sceneInOutCtrl.EnterScene();

        SetSceneDoorInfo();

        MiniMapManage.LoadScreenMap(Application.loadedLevelName);
    }

    /// <summary>
    /// Returns null when the current scene has no stored entry. The local currSceneName hides the
    /// public field of the same name.
    /// </summary>
    public ArrayList GetCurrSceneNpcData()
    {
        string currSceneName = Application.loadedLevelName;
        if (!SceneData.Contains(currSceneName))
        {
            return null;
        }
        SceneContent scene = (SceneContent)SceneData[currSceneName];
        return scene.allNpcs;
    }


    /// <summary>
    /// The list can be null for entries created through ChangeSceneWeather, ChangeSceneData or
    /// ChangeSceneNpcPos, since those paths do not assign it.
    /// </summary>
    public ArrayList GetTreasureBoxData()
    {
        string currSceneName = Application.loadedLevelName;
        if (!SceneData.Contains(currSceneName))
        {
            Debug.Log("SceneData.Contains  " + false);
            return null;
        }
        SceneContent scene = (SceneContent)SceneData[currSceneName];
        return scene.allTreasureBox;
    }


    public string GetCurrSceneName()
    {
        return Application.loadedLevelName;
    }

    public string GetBirthPos()
    {
        return strBirthPos;
    }


    /// <summary>
    /// Returns the live list, which is replaced in place on the next EnterScene.
    /// </summary>
    public ArrayList GetSceneDoors()
    {
        return arrSceneDoorList;
    }

    /// <summary>
    /// 剧情呈现主线任务对NPC的控制
    /// </summary>
    /// <param name="node"></param>
    /// <param name="ishow"></param>
    public void ShowHideNpc(MainTaskNode node, bool ishow)
    {
        // 1 剧情里边呈现的npc 统一为通过resnpcmark 出来的   
        // 2 不能由任务状态控制npc的出现，出现的npc 只能用在剧情需求上。
        // 3 如果是 普通的对话剧情  不能隐藏主角 只能隐藏和显示 npc

        List<int> actorIds = new List<int>();
        // Collects the troop boss (skipped when 0) and every team NPC, without duplicates;
        // int.Parse throws if troopid is not numeric.
        if (node.troopid != string.Empty)
        {
            FightTeamInfo fightInfo = Main.dataMgr.teamData.GetTeamInfo(int.Parse(node.troopid));
            if (fightInfo.nBossID != 0)
            {
                actorIds.Add(fightInfo.nBossID);
            }

            foreach (TeamNPC npc in fightInfo.allTeamNPCs)
            {
                if (!actorIds.Contains(npc.nNPCID))
                {
                    actorIds.Add(npc.nNPCID);
                }
            }
        }

        // Ids are split on '-'. Zero results and duplicates are skipped, so with boss 101 the text
        // "101-0-102" adds only 102.
        if (node.npcids != string.Empty)
        {
            string[] npcids = node.npcids.Split(new char[] { '-' });
            foreach (string s in npcids)
            {
                int ss = GameData.ReadInt(s);
                if (ss != 0 && !actorIds.Contains(ss))
                {
                    actorIds.Add(ss);
                }
            }
        }

        ChangeSceneData(node.scenename.ToString(), actorIds, ishow);
    }

    /// <summary>
    /// Creates an entry with an empty NPC list when the scene has none yet, so the weather is kept
    /// until the scene is first stored.
    /// </summary>
    public void ChangeSceneWeather(string sName, int weather)
    {
        if (SceneData.Contains(sName))
        {
            SceneContent scene = (SceneContent)SceneData[sName];
            scene.weather = weather;
        }
        else
        {
            SceneContent scene = new SceneContent();
            scene.name = sName;
            scene.allNpcs = new ArrayList();
            scene.weather = weather;
            SceneData[sName] = scene;
        }
    }

    // 切换场景
    public void SwitchScene(string scenename, string strBirthPos, bool showloading)
    {
        sceneInOutCtrl.SwitchScene(scenename, strBirthPos, showloading);
    }


    // 设置场景入场动画在播放的长度
    public void SetInOutPara(float shijian = 0.5f, bool i_bOut = true, float bianHeiSuDu = 0.3f, float bianLiangSuDu = 0.001f, float heiJiaSuDu = -0.0005f, float liangJiaSuDu = 0.001f, bool isWhite = false)
    {
        sceneInOutCtrl.backtime = shijian;
        sceneInOutCtrl.outscren = i_bOut;
        sceneInOutCtrl.Inbackspeed = bianHeiSuDu;
        sceneInOutCtrl.OutBackspeed = bianLiangSuDu;
        sceneInOutCtrl.addbackspeed = heiJiaSuDu;
        sceneInOutCtrl.subbackspeed = liangJiaSuDu;
        sceneInOutCtrl.isWhite = isWhite;
    }

    public void ResetBackTime()
    {
        sceneInOutCtrl.backtime = 0.1f;
    }

    void SetSceneDoorInfo()
    {
        arrSceneDoorList.Clear();
        // Each ScreenCollider in the loaded scene becomes one door entry.
        ScreenCollider[] screens = FindObjectsOfType(typeof(ScreenCollider)) as ScreenCollider[];
        for (int screenIndex = 0; screenIndex < screens.Length; screenIndex++)
        {
            SceneDoorInfo doorInfo = new SceneDoorInfo();
            doorInfo.obj = screens[screenIndex].gameObject;

            MapInfo nextMap = Main.dataMgr.mapData.GetMapInfo(screens[screenIndex].nextscreen);
            // 此处判断过滤场景入口信息只显示地图工程中引用的场景
            if (nextMap != null)
            {
                doorInfo.strDisplayName = nextMap.strDisplayName;
            }

            arrSceneDoorList.Add(doorInfo);
        }
    }

    void StoreSceneData()
    {
        string currSceneName = Application.loadedLevelName;
        // The main menu has no scene data to keep.
        if (currSceneName == "MainMenu")
        {
            return;
        }
        ArrayList allNpcs = Main.actorMgr.GetNpcData();
        ArrayList allBox = Main.treasureBoxManager.GetSceneTreasureBoxData();

        // An existing entry gets its lists replaced wholesale, while its weather is kept.
        if (SceneData.Contains(currSceneName))
        {
            SceneContent scene = (SceneContent)SceneData[currSceneName];
            scene.allNpcs = allNpcs;
            scene.allTreasureBox = allBox;
        }
        else
        {
            SceneContent content = new SceneContent();
            content.name = currSceneName;
            content.allNpcs = allNpcs;
            content.allTreasureBox = allBox;
            SceneData[currSceneName] = content;
        }

    }


    IEnumerator LoadingScreen()
    {
        if (sceneToLoad != string.Empty)
        {

            // With activation held off, Unity stops progress at 0.9 and isDone stays false, so the
            // loop exits on the 0.9 check instead.
            asyn = Application.LoadLevelAsync(sceneToLoad);

            sceneToLoad = string.Empty;

            asyn.allowSceneActivation = false;
            while (!asyn.isDone)
            {
                float progress = asyn.progress;
                if  (progress >= 0.9f)
                {
                    break;
                }
                yield return null;
            }
            asyn.allowSceneActivation = true;
            // Waits until activation has finished and the new scene is live.
            yield return asyn;


        }
    }

    public void ErrorToQuit()
    {
        // Quits after a 3 second delay; the coroutine runs on this component, so it stops if the
        // component is destroyed first.
        StartCoroutine(ActualQuit());
    }

    IEnumerator ActualQuit()
    {
        yield return new WaitForSeconds(3f);
        Application.Quit();
    }

    void LoadSceneFromAsset()
    {
        if (Main.assetMgr.querySceneAsset(sceneToLoad))
        {
            Debug.Log("LoadSceneFromAsset:" + sceneToLoad);
            StartCoroutine(LoadingScreen());//异步加载prefab，mesh，texture，animation所有asset资源
        }
        
    }


    /// <summary>
    /// Clears the task flag on the first box with this id; other boxes with the same id are left
    /// unchanged.
    /// </summary>
    public void ChangeTaskBox(string sName, int boxId)
    {
        if (SceneData.Contains(sName))
        {
            ArrayList boxInfos = ((SceneContent)SceneData[sName]).allTreasureBox;
            for (int i = 0; i < boxInfos.Count; i++)
            {
                TreasureBoxArchive box = (TreasureBoxArchive)boxInfos[i];
                if (box.id == boxId)//找到场景中的箱子id
                {
                    box.isTask = false;
                    break;
                }
            }
        }
        else//不在已保存的场景数据中，目前不可能存在
        {
            Debug.LogError("Change the Box In a Scene which has Never been!");
        }
    }

    /// <summary>
    /// Updates the stored pose of the first NPC with this id, or appends a new record with flag
    /// true. The Euler angles are stored as quaternion components.
    /// </summary>
    public void ChangeSceneNpcPos(string sName, int npcId, Vector3 pos, Vector3 euler)
    {
        Quaternion rot = Quaternion.Euler(euler);
        if (SceneData.Contains(sName))
        {
            ArrayList npcInfos = ((SceneContent)SceneData[sName]).allNpcs;
            bool bHaveId = false;
            for (int i = 0; i < npcInfos.Count; i++)
            {
                RoleArchive roleInfo = (RoleArchive)npcInfos[i];
                if (roleInfo.roleID == npcId)
                {
                    roleInfo.moveArchive.posX = pos.x;
                    roleInfo.moveArchive.posY = pos.y;
                    roleInfo.moveArchive.posZ = pos.z;

                    roleInfo.moveArchive.rotX = rot.x;
                    roleInfo.moveArchive.rotY = rot.y;
                    roleInfo.moveArchive.rotZ = rot.z;
                    roleInfo.moveArchive.rotW = rot.w;

                    bHaveId = true;
                    break;
                }
            }

            if (!bHaveId)
            {
                RoleArchive role = new RoleArchive();
                role.roleID = npcId;
                role.moveArchive.posX = pos.x;
                role.moveArchive.posY = pos.y;
                role.moveArchive.posZ = pos.z;

                role.moveArchive.rotX = rot.x;
                role.moveArchive.rotY = rot.y;
                role.moveArchive.rotZ = rot.z;
                role.moveArchive.rotW = rot.w;

                role.flag = true;

                npcInfos.Add(role);
            }
            bHaveId = false;
        }
        else
        {
            SceneContent content = new SceneContent();
            content.name = sName;
            ArrayList npcs = new ArrayList();

            RoleArchive role = new RoleArchive();
            role.roleID = npcId;
            role.moveArchive.posX = pos.x;
            role.moveArchive.posY = pos.y;
            role.moveArchive.posZ = pos.z;

            role.moveArchive.rotX = rot.x;
            role.moveArchive.rotY = rot.y;
            role.moveArchive.rotZ = rot.z;
            role.moveArchive.rotW = rot.w;

            role.flag = true;
            npcs.Add(role);

            content.allNpcs = npcs;

            SceneData[sName] = content;
        }
    }

    /// <summary>
    /// Show adds a placeholder record (flag false) for each id not already present. Hide removes
    /// the first record with each id. The break after Remove is needed because changing the list
    /// ends the foreach enumeration.
    /// </summary>
    public void ChangeSceneData(string sName, List<int> npcs, bool show)
    {
        SceneContent scene = null;
        if (SceneData.Contains(sName))
        {
            scene = (SceneContent)SceneData[sName];
        }
        else
        {
            scene = new SceneContent();
            scene.name = sName;
            scene.allNpcs = new ArrayList();
            SceneData[sName] = scene;
        }
        if (show)
        {
            bool bHaveId = false;
            for (int i = 0; i < npcs.Count; i++)
            {
                int npcId = npcs[i];
                foreach (RoleArchive role in scene.allNpcs)
                {
                    if (role.roleID == npcId)
                    {
                        bHaveId = true;
                        break;
                    }
                }
                if (!bHaveId)
                {
                    RoleArchive role = new RoleArchive();
                    role.roleID = npcId;
                    role.flag = false;
                    scene.allNpcs.Add(role);

                }
                bHaveId = false;
            }
        }
        else//剧情隐藏NPC
        {
            for (int i = 0; i < npcs.Count; i++)
            {
                int npcId = npcs[i];
                foreach (RoleArchive role in scene.allNpcs)
                {
                    if (role.roleID == npcId)
                    {
                        scene.allNpcs.Remove(role);
                        break;
                    }
                }
            }
        }
    }
}
