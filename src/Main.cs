/*
 * Bootstraps the game from one object that persists across scenes. Awake creates every manager,
 * mostly as plain objects held in static fields and a few as components on this object, then
 * starts loading UI text; once that text is loaded, LateAwake loads the data tables, initialises
 * the managers in a fixed order, loads saves and global resources, and opens the main menu. Update
 * does nothing until bInited is set, then ticks the level, task, chat and fish managers and
 * services the bUpdateUI and bUpdateMiniMap flags. After each scene load, OnLevelWasLoaded starts
 * building the scene content, and EnterScene passes the new scene to each manager, with the task
 * manager last.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// 游戏入口, 挂在启动场景的 "MainObject" 上, 切场景不销毁. 静态字段持有各管理器.
/// Awake 建管理器并读界面文本, 读完后 AssetManager 调 LateAwake 初始化其余部分并进主菜单.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// These fields are null until Awake runs, and most managers are not initialised until
    /// LateAwake, so code that runs earlier must not rely on them.
    /// </summary>
    public static ActorManager actorMgr;
    public static ArchiveManager archiveMgr;
    public static AssetManager assetMgr;
    public static GameAudioManager audioMgr;
    public static GameSceneManager sceneMgr;
    public static SceneObjGenerater ObjGenerater;
    public static GameSettingManager settingMgr;
    public static GameStateManager stateMgr;
    public static GameUIManager uiMgr;
    public static GameInputManager inputMgr;
    public static ItemManager itemMgr;
    public static LevelManager leveMgr;
    public static TaskManager taskMgr;
    public static TalkManager talkMgr;
    public static Chat chat;
    public static FishManager fishMgr;
    public static ShopManager shopMgr;
    public static DropItemManager dropItemMgr;
    public static TreasureBoxManager treasureBoxManager;
    public static CameraManager cameraMgr;
    public static DataManager dataMgr;
    public static NetManager netMgr;
    public static XinShouManager xinshouMgr;
    public static SceneOpenManager SceneOpenMgr;
    public static LanguageManager languageMgr;
    public static MouseSetting MouseSet;
    public static BlurManager blurManager;
    public static IniHelper iniHelper;
    public static CheckTaskQujianId checkTaskQJ;

    /// <summary>
    /// Found by tag in Awake and kept across scene loads.
    /// </summary>
    public static GameObject GameMainCamera;
    // 镜头距离 (0 为未设置)
    public static float CameraDistance = 0f;
    // 顿帧中
    public static bool cut_game = false;
    // 下一帧刷新界面 / 小地图上的人物
    public static bool bUpdateUI = false;
    public static bool bUpdateMiniMap = false;

    // 任务文本 StreamingAssets/TaskInfo/{taskInfoName}.ABdata
    public string taskInfoName = "TaskChinese";

    /// <summary>
    /// Set only at the end of LateAwake; it keeps Update from touching managers whose Init has not
    /// run yet.
    /// </summary>
    private bool bInited = false;

    void Awake()
    {
        Debug.Log("Main.Awake: create managers");
        // Keeping this object keeps all its components and the static references to them valid
        // across scene loads.
        DontDestroyOnLoad(gameObject);
        bUpdateUI = false;
        bUpdateMiniMap = false;
        // 发布版从 StreamingAssets 的资源包读取场景内容
        PlayerPrefs.SetString("RunEnv", "Asset");

        // The settings file sits under the game's data folder.
        iniHelper = new IniHelper(Application.dataPath + "/Config/Setting.ini");
        GameMainCamera = GameObject.FindWithTag("MainCamera");
        DontDestroyOnLoad(GameMainCamera);

        // GameQualitySetting is added but not stored in a field; it is reached through this
        // object's components.
        stateMgr = gameObject.AddComponent<GameStateManager>();
        gameObject.AddComponent<GameQualitySetting>();
        assetMgr = gameObject.AddComponent<AssetManager>();
        sceneMgr = gameObject.AddComponent<GameSceneManager>();
        // The scene manager gets a 1×1 RGB24 texture without mipmaps as its black texture.
        sceneMgr.black = new Texture2D(1, 1, TextureFormat.RGB24, false);
        ObjGenerater = gameObject.AddComponent<SceneObjGenerater>();
        MouseSet = gameObject.AddComponent<MouseSetting>();
        // 声音管理器跟随听者移动, 单独一个物体
        audioMgr = new GameObject("GameAudioManager").AddComponent<GameAudioManager>();

        // Plain managers are only constructed here; their Init calls wait for LateAwake, after the
        // data tables are loaded.
        actorMgr = new ActorManager();
        archiveMgr = new ArchiveManager();
        settingMgr = new GameSettingManager();
        uiMgr = new GameUIManager();
        inputMgr = new GameInputManager();
        itemMgr = new ItemManager();
        leveMgr = new LevelManager();
        taskMgr = new TaskManager();
        talkMgr = new TalkManager();
        chat = new Chat();
        fishMgr = new FishManager();
        shopMgr = new ShopManager();
        dropItemMgr = new DropItemManager();
        treasureBoxManager = new TreasureBoxManager();
        cameraMgr = new CameraManager();
        netMgr = new NetManager();
        xinshouMgr = new XinShouManager();
        SceneOpenMgr = new SceneOpenManager();
        languageMgr = new LanguageManager();
        blurManager = new BlurManager();
        // Obtained through GetInstance rather than constructed, unlike the other managers.
        checkTaskQJ = CheckTaskQujianId.GetInstance();

        AssetManager.Init();
        Debug.Log("Main.Awake: load UI text");
        // Loading UI text is the last step of Awake; startup continues in LateAwake.
        assetMgr.LoadUITxt();
    }

    // 界面文本读完后由 AssetManager 调用
    public void LateAwake()
    {
        Debug.Log("Main.LateAwake: load data tables");
        // dataMgr is created only here, so it stays null throughout Awake.
        dataMgr = new DataManager();
        dataMgr.Load();
        assetMgr.LoadTaskInfo(taskInfoName);
        StoryResManager.Init();

        Debug.Log("Main.LateAwake: init managers");
        // Init order: actors, items, treasure boxes and camera, then UI, settings, input, scene
        // and object generation; saves load only after all of these.
        actorMgr.Init();
        itemMgr.Init();
        treasureBoxManager.Init();
        cameraMgr.Init();
        Debug.Log("Main.LateAwake: init UI");
        uiMgr.Init();
        settingMgr.Init();
        inputMgr.Init();
        sceneMgr.Init();
        ObjGenerater.Init();
        Debug.Log("Main.LateAwake: load saves");
        archiveMgr.Init();
        Debug.Log("Main.LateAwake: load global resources");
        assetMgr.LoadGlobalRes();
        JXNetConfig.Init();
        // Set before the main menu loads, so Update already runs while the menu is loading.
        bInited = true;

        Debug.Log("Main.LateAwake: load main menu");
        sceneMgr.LoadMainMenu(true);
    }

    void Update()
    {
        if (!bInited)
        {
            return;
        }
        leveMgr.Update();
        taskMgr.Update();
        chat.Update();
        fishMgr.Update();

        // Each flag is cleared before its refresh, so several sets in one frame cause a single
        // refresh, and a set made during the refresh is served next frame.
        if (bUpdateUI)
        {
            bUpdateUI = false;
            FightUIInterface.UpdataPlayMsg(UIUpdateDataType.All, 0);
        }
        if (bUpdateMiniMap)
        {
            bUpdateMiniMap = false;
            FightUIInterface.FlushMiniMapPersonState();
        }
        // 头顶名字血条: 选中, 悬停, 受击后 3 秒
        FightUIInterface.UpdateXT();
    }

    // 场景载入后生成场景内容, 完成时由 SceneInitControl 调 EnterScene
    void OnLevelWasLoaded(int level)
    {
        string scene = Application.loadedLevelName;
        Debug.Log("Main.OnLevelWasLoaded: " + scene);
        // The main menu and the start scene skip scene-content generation.
        if (scene != "MainMenu" && scene != "GameStart")
        {
            ObjGenerater.LoadSceneFromAsset();
        }
    }

    // 进入场景: 各管理器的 EnterScene
    public static void EnterScene()
    {
        string scene = Application.loadedLevelName;
        Debug.Log("Main.EnterScene: " + scene);
        // The name is stored first, so every EnterScene call below sees the new scene.
        sceneMgr.currSceneName = scene;
        assetMgr.EnterScene();
        actorMgr.EnterScene();
        itemMgr.EnterScene();
        treasureBoxManager.EnterScene();
        dropItemMgr.EnterScene();
        cameraMgr.EnterScene();
        sceneMgr.EnterScene();
        uiMgr.EnterScene();
        leveMgr.EnterScene();
        fishMgr.EnterScene();
        chat.EnterScene();
        audioMgr.StartAmbienceAudio();
        audioMgr.PlaySceneMusic(scene);
        FightUIInterface.PlaySceneNameTween(scene);
        // The state is set to Normal before the task manager runs, so a story that starts there
        // can change it.
        stateMgr.setCurrState(GameStateManager.GameState.Normal);
        // 最后: 可能马上开始剧情
        taskMgr.EnterScene();
    }

    public static void Log(string msg, Actor actor = null)
    {
        // With no actor, the message is logged unchanged; otherwise the actor's name is put in
        // front of it.
        Debug.Log(actor != null ? actor.attrCtrl.GetName() + ": " + msg : msg);
    }

    // 深拷贝 (对象须可序列化)
    public static object DeepClone(object obj)
    {
        // Null input returns null without serialising.
        if (obj == null)
        {
            return null;
        }
        using (MemoryStream ms = new MemoryStream())
        {
            // BinaryFormatter throws a SerializationException if any object in the graph is not
            // marked serializable; the stream is rewound before reading the copy back.
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, obj);
            ms.Position = 0;
            return bf.Deserialize(ms);
        }
    }
}
