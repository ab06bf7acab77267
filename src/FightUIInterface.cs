/*
 * Runs the game's NGUI interface from one MonoBehaviour. InitAwake finds each panel in the scene
 * by GameObject name, caches and initialises it, and stores this instance in the static
 * uiInterface so the many static helpers can reach those panels. Most open and close methods
 * follow one pattern: a GetGameState check, CloseWindows to clear every other panel, SetGameState
 * to move the global game state to UI or back to Normal, then the main window and minimap are
 * shown or hidden. Update polls the configured hotkeys and routes them through KeyDownOpenWindow
 * or the map-key branch. Several steps are deferred to the end of the frame by coroutines, which
 * re-check the game state before closing panels. Start also loads a word list from an asset
 * bundle, and GetMinGanCi uses it to mask matching text with asterisks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FightUIInterface : MonoBehaviour
{
    /// <summary>
    /// NPC id that DelayOpenNpcTlakWnd sends to the network-shop talk window instead of the normal
    /// shop window. OpenNetShop also passes it to the net shop panel.
    /// </summary>
    public const int netShopNpcID = 1;
    /// <summary>
    /// Assigned at the start of InitAwake. Nearly every static member dereferences it, so those
    /// members can only be used after InitAwake has run.
    /// </summary>
    public static FightUIInterface uiInterface;
    private static MainWindow mainWindow;
    public static TalkWindow talkWindow;
    private static SceneFightNumManage MakeNumEffect;
    private AttributeWindow attrWindow;
    private BagWindow bagWindow;
    private TaskWindow taskWindow;
    private SystemSetWindow systemSetWindow;
    private static SaveWindows saveWindow;
    private ReadWindows readWindow;
    private MapManage worldMap;
    [HideInInspector]
    public WuGongWindows wuGongWindow;
    private ShopWindow shopUI;
    private MainMenu enterGameUI;
    public static UIBGWindow bgWindow;
    private MiniMapManage mimiMap;
    private SceneXueTiaoManage xuetiaoManage;
    private PickUpItemWindow pickupItemWnd;
    public static Camera getNGUICamera;
    /// <summary>
    /// Multiplier applied to the effect volume for all NGUI sounds. SetAllUISound clamps it to
    /// 0..1. Update reapplies it whenever it differs from saveUISound, so a change made at runtime
    /// takes effect on the next frame.
    /// </summary>
    public float allUISoundSize = 0.3f;
    public static Camera getTipCamera;
    public static Camera modelCamera;
    private ShowTimeLabelPrompt timeText;
    private ShowTimeLabelPrompt topTimeText;
    private NPCTalkShopWnd talkShopWnd;
    private GameObject diaoyuObj;
    private LabelTweenManage labelTweenObj;
    private CloneAutoWindowManage npcHeadWnd;
    private HeroDeadWindow deadWnd;
    private GameCheatWindow cheatWindow;
    private DengLuZhuCeWindow dengluWindow;
    private ChatManage chatUI;
    private NetShopWindows netShop;
    private NGUIMovieControlWindow nguiPlayMovie;
    private static GameObject shipObj;
    private static CameraFadeInOrOut cameraFadeInOutObj;
    private TaskShiCiSelected taskShiCi;
    private SystemTitleWindow systemTitleWnd;
    private UnJiHuoWindow jihuoWnd;
    private ZhiZuoQunWindow zhizuoWnd;
    private GameLogWindow gameLogWnd;
    private SceneNameWindow sceneNameTweenWnd;

    /// <summary>
    /// Ids for which ShowNeiGongEffect creates an effect; any other id gets none. Each id needs a
    /// prefab in ngEffects whose name is that id as text. The exceptions are 5632 and 5612, which
    /// GetCheckNeiGongPrefab redirects to the prefabs named "5505" and "5507".
    /// </summary>
    private int[] neigongIDs = new int[] { 
        5500, 5501, 5502, 5503, 5504, 5505, 5506, 5507, 5508, 5509, 5600, 5601, 
        5610, 5611, 5620, 5621, 5630, 5631, 5632, 5612
     };
    /// <summary>
    /// Every GameObject under the Resources folder loaded in InitAwake. GetCheckNeiGongPrefab
    /// searches it linearly by prefab name.
    /// </summary>
    private UnityEngine.Object[] ngEffects;
    public static OneItemDragEvent nullItem;
    private Localization uiLanguage;
    private BoxCollider itemLayerBoxObj;
    /// <summary>
    /// Last value of allUISoundSize applied by SetAllUISound. Update compares the two fields to
    /// detect a change.
    /// </summary>
    private float saveUISound;
    /// <summary>
    /// Read by CloseReadWindow to choose between returning to the entry menu and resuming gameplay.
    /// It starts as true.
    /// </summary>
    public static bool isOneUI = true;
    /// <summary>
    /// Non-null while a screen tween made by CreateScreenBlackTween is live. While it is set, later
    /// CreateScreenBlackTween calls only pass new data to bgBlack instead of creating a second
    /// tween.
    /// </summary>
    private static GameObject screenTweenObj;
    private static SetBGBlock bgBlack;
    /// <summary>
    /// Duration stored by the first CreateScreenBlackTween call. ClearScreenBlack reuses it so the
    /// closing tween lasts as long as the opening one.
    /// </summary>
    private static float tweenTime;
    /// <summary>
    /// Whether the login window was active in the scene before Start hid it.
    /// PlayLogEndShowEnterGame reads it to decide whether to reopen that window.
    /// </summary>
    private static bool isDengLuOpen;
    /// <summary>
    /// Set by OpenGameZhiZuoQun when the opening object shares this object's name. While it is
    /// true, CurrentTaskStates, ShowMiniMap, UpdataPlayMsg and SetMainWindow do nothing.
    /// CloseGameZhiZuoQun clears it after loading the main menu.
    /// </summary>
    private bool isGameOver;
    private GameControlSetWindow gameControlWnd;
    private static GameObject shipObj2;
    /// <summary>
    /// NPC id remembered by OpenShopWindow. DelayOpenNpcTlakWnd and the later OpenShopWnd call both
    /// read it.
    /// </summary>
    private static int saveNPCID;
    private SystemButtonStateSet systemObj;
    /// <summary>
    /// Task id stored by StartShipTask. ClearShipTask advances that task and resets this to empty,
    /// so each start advances the task at most once.
    /// </summary>
    private static string curTaskId = string.Empty;
    /// <summary>
    /// Words parsed by ReadTextFile, in file order. GetMinGanCi searches it in that order.
    /// </summary>
    private static ArrayList ciList = new ArrayList();
    /// <summary>
    /// Scratch list shared by all GetMinGanCi calls. It is cleared at the start of each call.
    /// </summary>
    private static ArrayList tempArr = new ArrayList();
    private static Dictionary<string, int> ach;

    /// <summary>
    /// Must run before anything else touches this class. uiInterface is assigned first, so any
    /// static member reached from the child InitAwake calls below already sees this instance. Each
    /// panel is looked up by its exact GameObject name, so renaming one in the scene breaks this
    /// method. The method ends by deactivating its own GameObject, which delays Start until the
    /// object is activated again.
    /// </summary>
    public void InitAwake()
    {
        uiInterface = this;
        getNGUICamera = GameObject.Find("FightCameras").GetComponent<Camera>();
        getTipCamera = GameObject.Find("TipsCamera").GetComponent<Camera>();
        gameControlWnd = GameObject.Find("GameControlSetPanel").GetComponent<GameControlSetWindow>();
        gameControlWnd.InitAwake();
        uiLanguage = GameObject.Find("UIChineseObj").GetComponent<Localization>();
        uiLanguage.InitAwake();
        // Loaded once and kept in memory for the whole session. ShowNeiGongEffect instantiates
        // copies of these prefabs.
        ngEffects = Resources.LoadAll("UIResource/Prefabs/NeiGongPrefabs", typeof(GameObject));
        gameLogWnd = GameObject.Find("GameLogWindow").GetComponent<GameLogWindow>();
        gameLogWnd.InitAwake();
        nullItem = GameObject.Find("GameNull").GetComponent<OneItemDragEvent>();
        nullItem.InitAwake(null);
        // The placeholder drag item is initialised while active and only then hidden.
        nullItem.gameObject.SetActive(false);
        this.worldMap = GameObject.Find("WorldMapPanel").GetComponent<MapManage>();
        this.worldMap.InitAwake();
        mainWindow = GameObject.Find("MainPanel").GetComponent<MainWindow>();
        mainWindow.InitAwake();
        talkWindow = GameObject.Find("TalkPanel").GetComponent<TalkWindow>();
        MakeNumEffect = GameObject.Find("FightNumTweenUI").GetComponent<SceneFightNumManage>();
        this.systemTitleWnd = GameObject.Find("SystemTitlePanel").GetComponent<SystemTitleWindow>();
        this.systemTitleWnd.InitAwake();
        this.attrWindow = GameObject.Find("AttributePanel").GetComponent<AttributeWindow>();
        this.attrWindow.InitAwake();
        this.bagWindow = GameObject.Find("BagPanel").GetComponent<BagWindow>();
        this.bagWindow.InitAwake();
        this.taskWindow = GameObject.Find("TaskPanel").GetComponent<TaskWindow>();
        this.taskWindow.InitAwake();
        this.systemSetWindow = GameObject.Find("SystemSetPanel").GetComponent<SystemSetWindow>();
        this.systemSetWindow.InitAwake();
        saveWindow = GameObject.Find("SavePanel").GetComponent<SaveWindows>();
        saveWindow.InitAwake();
        this.readWindow = GameObject.Find("ReadPanel").GetComponent<ReadWindows>();
        this.readWindow.InitAwake();
        this.shopUI = GameObject.Find("NpcShopPanel").GetComponent<ShopWindow>();
        this.shopUI.InitAwake();
        this.wuGongWindow = GameObject.Find("WuGongPanel").GetComponent<WuGongWindows>();
        this.wuGongWindow.InitAwake();
        this.enterGameUI = GameObject.Find("EnterGameButtonPanel").GetComponent<MainMenu>();
        this.enterGameUI.InitAwake();
        bgWindow = GameObject.Find("UIBoxColliderPanel").GetComponent<UIBGWindow>();
        bgWindow.InitAwake();
        this.mimiMap = GameObject.Find("KGFMiniMapRoot").GetComponent<MiniMapManage>();
        this.mimiMap.Init();
        this.xuetiaoManage = GameObject.Find("SceneXueTiaoUI").GetComponent<SceneXueTiaoManage>();
        this.pickupItemWnd = GameObject.Find("PickUpItemPrompt").GetComponent<PickUpItemWindow>();
        this.pickupItemWnd.InitAwake();
        this.timeText = GameObject.Find("TimeLabelPrompt").GetComponent<ShowTimeLabelPrompt>();
        this.timeText.InitAwake();
        // The second time prompt is a clone of the first one. It gets the same parent and local
        // position and an identity rotation and scale. Its name gets "2" appended so it does not
        // match the original in a name search. ShowTopTextPrompt writes to this copy, while
        // ShowPromptText and NGUILabelShowPromptText write to the original.
        GameObject _topTimePromptUI = (GameObject) UnityEngine.Object.Instantiate(this.timeText.gameObject);
        _topTimePromptUI.name = this.timeText.gameObject.name + "2";
        _topTimePromptUI.transform.parent = this.timeText.transform.parent;
        _topTimePromptUI.transform.localPosition = this.timeText.transform.localPosition;
        _topTimePromptUI.transform.localEulerAngles = Vector3.zero;
        _topTimePromptUI.transform.localScale = Vector3.one;
        this.topTimeText = _topTimePromptUI.GetComponent<ShowTimeLabelPrompt>();
        this.topTimeText.InitAwake();
        this.talkShopWnd = GameObject.Find("ShopBossWnd").GetComponent<NPCTalkShopWnd>();
        this.talkShopWnd.InitAwake();
        // The fishing panel's event receiver is initialised while the panel is still active, and
        // then the panel is hidden. SetDiaoYuWndVisible shows it again later.
        this.diaoyuObj = GameObject.Find("DiaoYuPanel");
        this.diaoyuObj.transform.Find("Bottom/diaoyuUI/EventReceive").GetComponent<DiaoYuUIControl>().InitAwake();
        this.diaoyuObj.SetActive(false);
        this.labelTweenObj = GameObject.Find("LabelTweenUI").GetComponent<LabelTweenManage>();
        this.npcHeadWnd = GameObject.Find("3DWindowPanel").GetComponent<CloneAutoWindowManage>();
        this.deadWnd = GameObject.Find("RoleDeadWindow").GetComponent<HeroDeadWindow>();
        this.deadWnd.InitAwake();
        this.cheatWindow = GameObject.Find("GameCheatWindow").GetComponent<GameCheatWindow>();
        this.cheatWindow.InitAwake();
        this.dengluWindow = GameObject.Find("NetDengLuWindow").GetComponent<DengLuZhuCeWindow>();
        this.dengluWindow.InitAwake();
        this.chatUI = GameObject.Find("ChatUI").GetComponent<ChatManage>();
        this.chatUI.InitAwake();
        this.netShop = GameObject.Find("NetShopPanel").GetComponent<NetShopWindows>();
        this.netShop.InitAwake();
        this.taskShiCi = GameObject.Find("TaskTalkUI").GetComponent<TaskShiCiSelected>();
        this.taskShiCi.InitAwake();
        this.jihuoWnd = GameObject.Find("JiHuoPanel").GetComponent<UnJiHuoWindow>();
        this.jihuoWnd.InitAwake();
        this.zhizuoWnd = GameObject.Find("ZhiZuoGamePanel").GetComponent<ZhiZuoQunWindow>();
        this.zhizuoWnd.InitAwake();
        this.sceneNameTweenWnd = GameObject.Find("GameSceneNameUI").GetComponent<SceneNameWindow>();
        this.sceneNameTweenWnd.InitAwake();
        // Configures the model camera as orthographic, with a fixed size and clip range, and sorts
        // transparency orthographically.
        modelCamera = GameObject.Find("NGUIModeCamera").GetComponent<Camera>();
        modelCamera.transparencySortMode = TransparencySortMode.Orthographic;
        modelCamera.orthographic = true;
        modelCamera.orthographicSize = 0.8f;
        modelCamera.nearClipPlane = 2.9f;
        modelCamera.farClipPlane = 2000f;
        // The pop box collider starts hidden. While it is active, the hotkey handlers in Update
        // and KeyDownOpenWindow ignore input.
        this.itemLayerBoxObj = GameObject.Find("PopBoxBGUI").GetComponent<BoxCollider>();
        this.itemLayerBoxObj.gameObject.SetActive(false);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the four hover tooltips by passing false and null arguments to each tip manager.
    /// </summary>
    public static void CloseAllTipsUI()
    {
        NeiGongTipManage.OnHoverShowTip(false, null);
        BagItemTipManage.OnHoverItem(false, null, null, 0f, 0f, 0f, false);
        BuffTipManage.OnHoverShowTip(false, null);
        WuGongTipManage.OnHoverShowTip(false, null);
    }

    /// <summary>
    /// Also forces the drag state to roll-out, so a finished item use leaves no drag in progress.
    /// </summary>
    public static void UseItemEnd()
    {
        CloseAllTipsUI();
        OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;
    }

    /// <summary>
    /// Tears down the interface, for example before a scene change. It resizes the background,
    /// removes every health bar and task marker on the minimap, closes all panels including the
    /// talk window, and closes the main window.
    /// </summary>
    public static void CloseUIWindow()
    {
        Main.uiMgr.SetChangeSceneBGSize("SetBG");
        uiInterface.xuetiaoManage.ClearAllXueTiao();
        uiInterface.mimiMap.ClearTaskPrompt();
        uiInterface.CloseWindows(false);
        mainWindow.Close();
    }

    public static void ClearEffectObj(int id)
    {
        mainWindow.ClearEffect(id);
    }

    public static void ClearSceneXueTiao()
    {
        uiInterface.xuetiaoManage.ClearAllXueTiao();
    }

    /// <summary>
    /// Plays the existing screen tween in reverse using the saved tweenTime, then forgets it.
    /// Clearing the reference even when nothing was live means the next CreateScreenBlackTween call
    /// always builds a fresh tween.
    /// </summary>
    public static void ClearScreenBlack()
    {
        if (screenTweenObj != null)
        {
            bgBlack.Play(true, tweenTime);
        }
        screenTweenObj = null;
    }

    /// <summary>
    /// Adds the fade component to the main camera lazily, only once, and loads its texture on that
    /// first call. Later calls return the cached component.
    /// </summary>
    public static CameraFadeInOrOut AddCameraFadeInOrOut()
    {
        if (cameraFadeInOutObj == null)
        {
            cameraFadeInOutObj = Main.cameraMgr.GetMainCamera().gameObject.AddComponent<CameraFadeInOrOut>();
            cameraFadeInOutObj.fadeTexture = (Texture2D) Resources.Load("UIResource/Texture/brick 1");
        }
        return cameraFadeInOutObj;
    }

    /// <summary>
    /// Destroys the component immediately, not at the end of the frame, and nulls the cache so the
    /// next AddCameraFadeInOrOut call adds a new one.
    /// </summary>
    public static void ClearCameraFadeInOut()
    {
        UnityEngine.Object.DestroyImmediate(cameraFadeInOutObj);
        cameraFadeInOutObj = null;
    }

    public static void CloseDengLuNetWindow()
    {
        uiInterface.dengluWindow.Close();
    }

    public static void CloseUIBGBox()
    {
        if (bgWindow != null)
        {
            bgWindow.Close();
        }
    }

    /// <summary>
    /// Closes every panel this class manages and hides the minimap. Passing true keeps the talk
    /// window open, which CloseAllUIFunc does while a dialogue is showing. If the full-size minimap
    /// is open, the world map and the full map are closed and the minimap returns to its saved
    /// state. The method ends by moving the item bar back to its "main" position.
    /// </summary>
    public void CloseWindows(bool isTask = false)
    {
        CloseAllTipsUI();
        mainWindow.ChooseOpenWindow();
        if (!isTask)
        {
            talkWindow.Close();
        }
        this.attrWindow.Close();
        this.systemTitleWnd.Close();
        this.jihuoWnd.Close();
        this.bagWindow.Close();
        this.taskWindow.Close();
        this.systemSetWindow.Close();
        saveWindow.Close();
        this.readWindow.Close();
        this.zhizuoWnd.Close();
        this.worldMap.ExitMap();
        this.wuGongWindow.Close();
        // systemObj is only set once SetBtnState has run, so it is null until then.
        if (this.systemObj != null)
        {
            this.systemObj.ClearData();
        }
        this.gameControlWnd.Close();
        this.shopUI.Close();
        MiniMapManage.SetMimiMapVisible(false);
        this.enterGameUI.Close();
        this.cheatWindow.Close();
        this.netShop.Close();
        this.chatUI.SetTextSelected(false);
        if (this.mimiMap.IsFullMiniMap())
        {
            CloseWorldMap(null);
            this.mimiMap.CloseFullMap(false);
            this.mimiMap.SetMiniMapStates(this.mimiMap.SaveChangeMapState);
            this.mimiMap.SetBtnControlMiniMap(true);
        }
        mainWindow.SetDJLPosition("main");
    }

    /// <summary>
    /// Does nothing while the controlled actor is dead or when GetGameState(0) refuses the request.
    /// Setting isNotCloseBG before CloseWindows keeps the background box open through the
    /// close-all.
    /// </summary>
    public void OpenAttributeWindow()
    {
        Actor actor = Main.actorMgr.GetCurControlActor();
        if ((actor != null) && actor.stateCtrl.IsDead())
        {
            return;
        }
        if (GetGameState(0))
        {
            UIBGWindow.isNotCloseBG = true;
            CloseWindows(false);
            SetGameState(0);
            this.attrWindow.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    /// <summary>
    /// A non-null go means the panel's own button called this method. Only that path resets
    /// isNotCloseBG. The hotkey path resets it in KeyDownOpenWindow before calling.
    /// </summary>
    public void CloseAttributeWindow(GameObject go = null)
    {
        SetGameState(3);
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        mainWindow.Open();
        this.attrWindow.Close();
        MiniMapManage.SetMimiMapVisible(false);
        CloseAllTipsUI();
    }

    /// <summary>
    /// Unlike most close methods, this one calls ChooseOpenWindow instead of Open on the main
    /// window. This mirrors ChooseCloseWindow in OpenBagWindow, and the item bar is moved back to
    /// "main".
    /// </summary>
    public void CloseBagWindow(GameObject go = null)
    {
        SetGameState(3);
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        mainWindow.ChooseOpenWindow();
        this.bagWindow.Close();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.SetDJLPosition("main");
    }

    public void OpenGameControlWnd()
    {
        if (GetGameState(0))
        {
            CloseWindows(false);
            SetGameState(0);
            this.gameControlWnd.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public void CloseGameControlWnd()
    {
        this.gameControlWnd.Close();
        SetGameState(3);
        mainWindow.Open();
        MiniMapManage.SetMimiMapVisible(false);
        CloseUIBGBox();
    }

    /// <summary>
    /// In the game-over case the main menu scene is loaded before the panel closes. The entry UI is
    /// reopened in both cases.
    /// </summary>
    public void CloseGameZhiZuoQun()
    {
        if (this.isGameOver)
        {
            Main.sceneMgr.LoadMainMenu(false);
            this.isGameOver = false;
        }
        this.zhizuoWnd.Close();
        CloseUIBGBox();
        this.enterGameUI.Open();
    }

    public void CloseJiHuoAndFanJiHuoWnd()
    {
        this.systemTitleWnd.Close();
        SetGameState(3);
        mainWindow.Open();
        MiniMapManage.SetMimiMapVisible(false);
        CloseUIBGBox();
    }

    /// <summary>
    /// Closes the login window and then quits the application.
    /// </summary>
    public void CloseJiHuoGameWindow()
    {
        this.dengluWindow.Close();
        Application.Quit();
    }

    /// <summary>
    /// Only the button named "OpenCurrMap" closes the full map without closing everything. Any
    /// other caller closes it completely.
    /// </summary>
    public void CloseMiniMap(GameObject go)
    {
        bool isCloseAll = go.name != "OpenCurrMap";
        this.mimiMap.CloseFullMap(isCloseAll);
    }

    public void CloseNeiGongWindow()
    {
        SetGameState(3);
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
    }

    /// <summary>
    /// If the controlled actor died while the shop was open, the death window is shown again once
    /// the shop closes.
    /// </summary>
    public void CloseNetShop()
    {
        this.netShop.Close();
        SetGameState(3);
        mainWindow.Open();
        MiniMapManage.SetMimiMapVisible(false);
        Actor actor = Main.actorMgr.GetCurControlActor();
        if ((actor != null) && actor.stateCtrl.IsDead())
        {
            HeroDeadOpenWindow(false);
        }
        CloseUIBGBox();
    }

    /// <summary>
    /// Goes back to Normal and closes every panel first. It then either returns to the entry menu
    /// (when isOneUI is set), reopens the death window if the main character is dead, or restores
    /// the main window.
    /// </summary>
    public void CloseReadWindow()
    {
        SetGameState(3);
        CloseWindows(false);
        if (isOneUI)
        {
            CloseUIBGBox();
            mainWindow.Close();
            this.enterGameUI.Open();
        }
        else if (Main.actorMgr.IsMajorDead())
        {
            HeroDeadOpenWindow(false);
        }
        else
        {
            mainWindow.Open();
        }
    }

    public void CloseRoleDeadWindow()
    {
        this.deadWnd.Close();
    }

    /// <summary>
    /// Switches from the death window to the read window in its death mode. The minimap is made
    /// visible along with it.
    /// </summary>
    public void RoleDeadOpenReadGame()
    {
        this.readWindow.OpenDeadWnd(true);
        mainWindow.Close();
        this.deadWnd.Close();
        MiniMapManage.SetMimiMapVisible(true);
        CloseUIBGBox();
    }

    public void CloseSaveGameWnd()
    {
        CloseWindows(false);
        uiInterface.SetGameState(3);
    }

    public void CloseSaveWindow(GameObject go = null)
    {
        SetGameState(3);
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        saveWindow.Close();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
    }

    public void CloseShopWindow()
    {
        SetGameState(3);
        this.shopUI.Close();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
        CloseUIBGBox();
    }

    /// <summary>
    /// When the controlled actor is dead, the state is left unchanged and the death window is
    /// reopened with true. Otherwise the state returns to Normal. In the "MainMenu" and "GameStart"
    /// scenes the activation window is also closed and the entry UI shown. In other scenes the main
    /// window is restored.
    /// </summary>
    public void CloseSystemSetWindow(GameObject go = null)
    {
        Actor actor = Main.actorMgr.GetCurControlActor();
        if ((actor != null) && actor.stateCtrl.IsDead())
        {
            CloseWindows(false);
            HeroDeadOpenWindow(true);
        }
        else
        {
            SetGameState(3);
            if (go != null)
            {
                UIBGWindow.isNotCloseBG = false;
            }
            CloseWindows(false);
            if ((Application.loadedLevelName == "MainMenu") || (Application.loadedLevelName == "GameStart"))
            {
                mainWindow.Close();
                CloseUIBGBox();
                EnterGameCloseJiHuo();
                this.enterGameUI.Open();
            }
            else
            {
                MiniMapManage.SetMimiMapVisible(false);
                mainWindow.Open();
            }
        }
    }

    public void CloseSystemTitleWnd()
    {
        this.systemTitleWnd.Close();
        SetGameState(3);
        mainWindow.Open();
        MiniMapManage.SetMimiMapVisible(false);
        CloseUIBGBox();
    }

    public void CloseSystemWindow()
    {
        SetGameState(3);
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
    }

    public void CloseTaskWindow(GameObject go = null)
    {
        SetGameState(3);
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        this.taskWindow.Close();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
    }

    /// <summary>
    /// The state only drops back to Normal outside a dialogue, so closing the map during Talking
    /// does not end the dialogue state. The full minimap is closed and the minimap re-enabled
    /// either way.
    /// </summary>
    public void CloseWorldMap(GameObject go = null)
    {
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        if (Main.stateMgr.getCurrState() != GameStateManager.GameState.Talking)
        {
            SetGameState(3);
        }
        this.worldMap.ExitMap();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.Open();
        this.mimiMap.CloseFullMap(false);
        this.mimiMap.SetBtnControlMiniMap(true);
        this.mimiMap.SetMiniMapStates(true);
    }

    public void CloseWuGongWindow(GameObject go = null)
    {
        SetGameState(3);
        if (go != null)
        {
            UIBGWindow.isNotCloseBG = false;
        }
        this.wuGongWindow.Close();
        MiniMapManage.SetMimiMapVisible(false);
        mainWindow.ChooseOpenWindow();
        mainWindow.SetDJLPosition("main");
    }

    /// <summary>
    /// Hides the tooltips first so none stays drawn over the dialogue. The talk window is opened
    /// before it receives the label.
    /// </summary>
    public static void CreateLabelObject(string ShowMsg, string npcid, string name)
    {
        CloseAllTipsUI();
        talkWindow.Open();
        talkWindow.CreateLabelObject(ShowMsg, npcid, name);
    }

    /// <summary>
    /// Creates a movie overlay on the tips camera's layer and scales it uniformly. The new movie
    /// control replaces any earlier reference in nguiPlayMovie. The callback object and function
    /// name are only set when eventObj is given.
    /// </summary>
    public static void CreateMovieUI(MovieTexture movieObj, GameObject eventObj = null, string funName = "")
    {
        GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("UIResource/Prefabs/PublicPrefabs/MovieRoot"));
        obj2.layer = getTipCamera.gameObject.layer;
        obj2.name = "MovieRoot";
        obj2.transform.localPosition = Vector3.zero;
        obj2.transform.eulerAngles = Vector3.zero;
        obj2.transform.localScale = new Vector3(0.004166f, 0.004166f, 0.004166f);
        uiInterface.nguiPlayMovie = obj2.transform.Find("Camera/Anchor/Panel/MovieUI").GetComponent<NGUIMovieControlWindow>();
        uiInterface.nguiPlayMovie.InitAwake(movieObj);
        if (eventObj != null)
        {
            uiInterface.nguiPlayMovie.eventObj = eventObj;
            uiInterface.nguiPlayMovie.eventFunction = funName;
        }
    }

    /// <summary>
    /// Only one screen tween exists at a time. The first call instantiates the prefab, stores time,
    /// and plays the tween forward with false. Later calls before ClearScreenBlack only update the
    /// talk node and delete flag; their time argument is ignored.
    /// </summary>
    public static void CreateScreenBlackTween(MainTaskNode node, float time = 3f, bool isCanDel = false)
    {
        if (screenTweenObj == null)
        {
            tweenTime = time;
            screenTweenObj = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("UIResource/Prefabs/DynamicCreate/TweenScreen", typeof(GameObject)));
            screenTweenObj.transform.localPosition = Vector3.zero;
            screenTweenObj.transform.localEulerAngles = Vector3.zero;
            bgBlack = screenTweenObj.transform.Find("Camera/Panel").GetComponent<SetBGBlock>();
            bgBlack.SetStartTalkData(node, isCanDel);
            bgBlack.Play(false, tweenTime);
        }
        else
        {
            bgBlack.SetStartTalkData(node, isCanDel);
        }
    }

    /// <summary>
    /// Handles entering or leaving a task scene. When isTask is false, the minimap is restored and
    /// the health bars are removed. When isTask is true and the full minimap is open over the
    /// background, CloseUIFunc is scheduled. The task branch then clears the floating numbers,
    /// tooltips and health bars, resets the drag state, and schedules CloseAllUIFunc for the end of
    /// the frame.
    /// </summary>
    public static void CurrentTaskStates(bool isTask)
    {
        if (uiInterface.isGameOver)
        {
            return;
        }
        if (!isTask)
        {
            uiInterface.mimiMap.SetMiniMapStates(true);
            uiInterface.xuetiaoManage.ClearAllXueTiao();
        }
        else if (bgWindow.gameObject.activeSelf && uiInterface.mimiMap.IsFullMiniMap())
        {
            uiInterface.StartCoroutine(CloseUIFunc());
        }
        if (isTask)
        {
            MakeNumEffect.ClearAllClonNum();
            CloseAllTipsUI();
            uiInterface.xuetiaoManage.ClearAllXueTiao();
            OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;
            uiInterface.StartCoroutine(CloseAllUIFunc());
        }
    }

    public static void DeleteMiniMapOnePrompt(GameObject obj)
    {
        uiInterface.mimiMap.ClearOnePointPrompt(obj);
    }

    /// <summary>
    /// Opens the activation window from the entry menu and hides the entry UI. The background box
    /// is shown behind it.
    /// </summary>
    public void EnterGameOpenJiHuo()
    {
        this.jihuoWnd.EnterGameOpen(false);
        this.jihuoWnd.Open();
        this.enterGameUI.Close();
        OpenUIBGBox(true);
    }

    private void EnterGameCloseJiHuo()
    {
        this.jihuoWnd.Close();
        CloseUIBGBox();
        this.enterGameUI.Open();
    }

    public static void FightShowMiss(GameObject obj)
    {
    }

    public static void FlushAttNeiGongMsg()
    {
        uiInterface.attrWindow.MaskShowNeiGong();
    }

    /// <summary>
    /// Refreshes the bag contents only while the bag panel is visible. FlushBeiBaoData below
    /// refreshes unconditionally.
    /// </summary>
    public static void FlushBagItemData()
    {
        if (uiInterface.bagWindow.gameObject.activeSelf)
        {
            uiInterface.bagWindow.FlushBagDate();
        }
    }

    public static void FlushBeiBaoData()
    {
        uiInterface.bagWindow.FlushBeiBaoData();
    }

    public static void FlushGameFullScreen()
    {
        uiInterface.systemSetWindow.FlushFullScreen();
    }

    /// <summary>
    /// Rebuilds the minimap markers from the current actor list and then refreshes the health bar
    /// states.
    /// </summary>
    public static void FlushMiniMapPersonState()
    {
        ArrayList allActorStatus = Main.actorMgr.GetAllActorStatus();
        uiInterface.mimiMap.AddSceneAllPerson(allActorStatus);
        uiInterface.xuetiaoManage.SetRoleXueTiaoStatus();
    }

    public static void FlushNetShopBag(bool isIntoPage = false)
    {
        uiInterface.netShop.FlushBag(isIntoPage);
    }

    public static void FlushSaveGameData(int index, ArchiveShowData oneSave)
    {
        saveWindow.FlushSavaGame(index, oneSave);
    }

    /// <summary>
    /// Permission table keyed by the current game state and a request kind. Index 0 passes in
    /// Normal, Fighting, PopUI and UI. Index 1 passes in ChangeScene, Normal and Fighting. Index 2
    /// passes only in Normal. Any state not listed, and any index other than 0 to 2 in a listed
    /// state, returns true. For example, pressing the bag key during Talking calls GetGameState(0),
    /// which returns false, so nothing opens.
    /// </summary>
    private bool GetGameState(int index)
    {
        GameStateManager.GameState currState = Main.stateMgr.getCurrState();
        bool flag = true;
        switch (currState)
        {
            case GameStateManager.GameState.Init:
            case GameStateManager.GameState.CG:
            case GameStateManager.GameState.None:
            case GameStateManager.GameState.Saving:
            case GameStateManager.GameState.Talking:
            {
                switch (index)
                {
                    case 0:
                        flag = false;
                        break;

                    case 1:
                        flag = false;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;
            }
            case GameStateManager.GameState.ChangeScene:
                switch (index)
                {
                    case 0:
                        flag = false;
                        break;

                    case 1:
                        flag = true;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;

            case GameStateManager.GameState.ModalUI:
                switch (index)
                {
                    case 0:
                        flag = false;
                        break;

                    case 1:
                        flag = false;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;

            case GameStateManager.GameState.Normal:
                switch (index)
                {
                    case 0:
                        flag = true;
                        break;

                    case 1:
                        flag = true;
                        break;

                    case 2:
                        flag = true;
                        break;
                }
                break;

            case GameStateManager.GameState.Fighting:
                switch (index)
                {
                    case 0:
                        flag = true;
                        break;

                    case 1:
                        flag = true;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;

            case GameStateManager.GameState.PopUI:
            {
                switch (index)
                {
                    case 0:
                        flag = true;
                        break;

                    case 1:
                        flag = false;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;
            }
            case GameStateManager.GameState.UI:
            {
                switch (index)
                {
                    case 0:
                        flag = true;
                        break;

                    case 1:
                        flag = false;
                        break;

                    case 2:
                        flag = false;
                        break;
                }
                break;
            }
            default:
                return flag;
        }
        return flag;
    }

    public static void GetItemTypeShowXinShouWnd(Item item, XinShouItemType xsItemType)
    {
    }

    public static void LearnNGOpenXSWnd()
    {
    }

    public void GetServerChatMessage(string userName, string msg, int colorTypeIndex = -1)
    {
        this.chatUI.GetServerChatMessage(userName, msg, colorTypeIndex);
    }

    public void OpenAndCloseChatControl(GameObject go)
    {
        this.chatUI.OpenAndClose();
    }

    public ChatManage GetChatObj()
    {
        return this.chatUI;
    }

    /// <summary>
    /// Moves to the UI state (index 2 behaves like 0 in SetGameState) before listing the box
    /// contents.
    /// </summary>
    public static void GetBoxItems(ArrayList arr)
    {
        uiInterface.SetGameState(2);
        uiInterface.pickupItemWnd.Display(arr);
    }

    /// <summary>
    /// The close-all is started by name, so it runs as the CloseAllUIWindows coroutine at the end
    /// of the frame and skips the close if the net shop is open. The state is set to UI right away
    /// and the death window is shown. A dragged item is released when the controlled actor is dead.
    /// </summary>
    public static void HeroDeadOpenWindow(bool state = false)
    {
        uiInterface.StartCoroutine("CloseAllUIWindows");
        uiInterface.SetGameState(0);
        uiInterface.deadWnd.Display(state);
        RoleStatus majorStatus = Main.actorMgr.GetMajorStatus();
        Debug.Log("role Dead >> hp>>" + majorStatus.nHP);
        Actor actor = Main.actorMgr.GetCurControlActor();
        if ((actor != null) && actor.stateCtrl.IsDead())
        {
            OneItemDragEvent.UpDragItem();
        }
    }

    public static void HideRoleNameHP(GameObject obj)
    {
        uiInterface.xuetiaoManage.ClearOneXueTiao(obj);
    }

    /// <summary>
    /// Handles a window hotkey. Indices 0 to 5 toggle the attribute, bag, martial arts, world map,
    /// task and system title panels; index 6 is Escape. In the "GameStart" and "MainMenu" scenes
    /// only Escape acts, closing the settings, read, activation or credits panels. Input is ignored
    /// during key rebinding, while the pop box, chat input, an input or alert popup or a drag is
    /// active, and while the controlled actor is dead.
    /// </summary>
    private void KeyDownOpenWindow(int index, GameObject openObj)
    {
        if (GameControlSetWindow.isSetKey)
        {
            return;
        }
        if ((Application.loadedLevelName == "GameStart") || (Application.loadedLevelName == "MainMenu"))
        {
            if (index == 6)
            {
                if ((this.readWindow.gameObject.activeSelf || this.systemSetWindow.gameObject.activeSelf) || this.jihuoWnd.gameObject.activeSelf)
                {
                    CloseSystemSetWindow(null);
                }
                else if (this.zhizuoWnd.gameObject.activeSelf)
                {
                    CloseGameZhiZuoQun();
                }
            }
            return;
        }
        if ((this.itemLayerBoxObj.gameObject.activeSelf || this.chatUI.GetTextSelected()) || (LingWuSureWindow.IsOpenSkillInputNameWnd() || (OneItemDragEvent.mouseState == UIDragMouseState.MouseDrag)))
        {
            return;
        }
        if (SaveGamePopWnd.IsOpenSaveGamePopWnd() || this.taskShiCi.gameObject.activeSelf)
        {
            return;
        }
        if (SkillInputManage.IsOpenSkillInputWnd() || ShopAlertManage.IsOpenAlertWnd())
        {
            return;
        }
        Actor actor = Main.actorMgr.GetCurControlActor();
        if ((actor != null) && actor.stateCtrl.IsDead())
        {
            // While dead, the only key still handled is Escape with the read window open, which
            // returns through CloseSystemSetWindow.
            if ((index == 6) && this.readWindow.gameObject.activeSelf)
            {
                CloseSystemSetWindow(null);
            }
            return;
        }
        GameStateManager.GameState currState = Main.stateMgr.getCurrState();
        // Hotkeys only act in Fighting, Normal or UI. The sound name chosen below depends on
        // whether the branch opened or closed.
        if (((currState == GameStateManager.GameState.Fighting) || (currState == GameStateManager.GameState.Normal)) || (currState == GameStateManager.GameState.UI))
        {
            string name = string.Empty;
            if (index == 6)
            {
                // If any listed panel is open, Escape closes everything and returns to Normal.
                // Otherwise it tries to open the attribute window.
                if ((((((this.attrWindow.gameObject.activeSelf || this.bagWindow.gameObject.activeSelf) || (this.wuGongWindow.gameObject.activeSelf || this.worldMap.gameObject.activeSelf)) || (this.taskWindow.gameObject.activeSelf || this.systemSetWindow.gameObject.activeSelf)) || ((this.netShop.gameObject.activeSelf || this.shopUI.gameObject.activeSelf) || (this.systemTitleWnd.gameObject.activeSelf || saveWindow.gameObject.activeSelf))) || (this.readWindow.gameObject.activeSelf || this.jihuoWnd.gameObject.activeSelf)) || this.gameControlWnd.gameObject.activeSelf)
                {
                    name = "guanbijiemian_S";
                    OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;
                    this.gameControlWnd.Close();
                    CloseAllTipsUI();
                    CloseWindows(false);
                    CloseUIBGBox();
                    SetGameState(3);
                }
                else
                {
                    OpenAttributeWindow();
                    name = "dakaijiemian_S";
                }
            }
            else
            {
                if (this.jihuoWnd.GetDuiHuanInput())
                {
                    return;
                }
                // openObj is the panel tied to this key, so its active flag decides between open
                // and close. Index 3 follows the world-map open and close methods.
                if (!openObj.activeSelf)
                {
                    switch (index)
                    {
                        case 0:
                            OpenAttributeWindow();
                            break;

                        case 1:
                            OpenBagWindow();
                            break;

                        case 2:
                            OpenWuGongWindow();
                            break;

                        case 3:
                            OpenWorldMap();
                            break;

                        case 4:
                            OpenTaskWindow();
                            break;

                        case 5:
                            OpenSystenTitleWnd();
                            break;
                    }
                    name = "dakaijiemian_S";
                }
                else
                {
                    UIBGWindow.isNotCloseBG = false;
                    switch (index)
                    {
                        case 0:
                            CloseAttributeWindow(null);
                            break;

                        case 1:
                            CloseBagWindow(null);
                            break;

                        case 2:
                            CloseWuGongWindow(null);
                            break;

                        case 3:
                            CloseWorldMap(null);
                            break;

                        case 4:
                            CloseTaskWindow(null);
                            break;

                        case 5:
                            CloseSystemTitleWnd();
                            break;
                    }
                    name = "guanbijiemian_S";
                    OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;
                    CloseAllTipsUI();
                }
            }
            // The open or close sound is played only if the asset is found.
            UnityEngine.Object obj2 = Main.assetMgr.queryConstAsset(name, ABdataType.Sound);
            if (obj2 != null)
            {
                NGUITools.PlaySound((AudioClip) obj2, Main.audioMgr.getEffectVolume());
            }
        }
    }

    /// <summary>
    /// A zero gain shows nothing. Otherwise the floating text is "+" plus the value plus the
    /// localised suffix, drawn in colour ff00ff.
    /// </summary>
    public static void MakeRoleAddExpPrompt(RoleStatus status, int expValue)
    {
        if (expValue != 0)
        {
            uiInterface.labelTweenObj.CreateCloneNum(status.obj, "+" + expValue + Localization.Localize("FightUIInterface-EXPValue"), "ff00ff");
        }
    }

    /// <summary>
    /// Reaching level 2 on the currently controlled actor also shows the "levelUp" prompt. The
    /// floating level text appears for every actor.
    /// </summary>
    public static void MakeRoleLevelPrompt(RoleStatus status)
    {
        if (status.nLevel == 2)
        {
            Actor actor = Main.actorMgr.GetCurControlActor();
            if ((actor != null) && (actor.GetObject() == status.obj))
            {
                Main.xinshouMgr.ShowPromptWindow("levelUp");
            }
        }
        uiInterface.labelTweenObj.CreateCloneNum(status.obj, status.szName + Localization.Localize("FightUIInterface-LevelUp0") + status.nLevel + Localization.Localize("FightUIInterface-LevelUp1"), "00ffff");
    }

    public static void NGUILabelShowPromptText(string str, float time = 3f)
    {
        uiInterface.timeText.ShowNGUIText(str, time);
    }

    public static void OnChangeRoleNeiLi()
    {
        mainWindow.OnChangeNeiLi();
    }

    public static void SetRoleXueTiaoState(bool state)
    {
        mainWindow.SetRoleXueTiaoShanDong(state);
    }

    public static void OnDicscardItem(OneItemDragEvent dragObj)
    {
        mainWindow.FlushDJL(dragObj);
    }

    /// <summary>
    /// Unlike most open methods, this one keeps the main window partly visible through
    /// ChooseCloseWindow and moves the item bar to its "bag" position.
    /// </summary>
    public void OpenBagWindow()
    {
        if (GetGameState(0))
        {
            UIBGWindow.isNotCloseBG = true;
            CloseWindows(false);
            SetGameState(0);
            this.bagWindow.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.ChooseCloseWindow();
            mainWindow.SetDJLPosition("bag");
        }
    }

    public static void OpenDengLuNetWindow()
    {
        uiInterface.dengluWindow.Open();
        if (uiInterface.enterGameUI.gameObject.activeSelf)
        {
            uiInterface.enterGameUI.Close();
        }
    }

    public static void OpenEnterGame()
    {
        CloseDengLuNetWindow();
        CloseUIBGBox();
        uiInterface.enterGameUI.Open();
    }

    public void OpenGameSet()
    {
        this.enterGameUI.Close();
        this.systemSetWindow.Open();
        this.systemSetWindow.SetTitleVisible(false);
        OpenUIBGBox(true);
    }

    /// <summary>
    /// The game-over mode is chosen by comparing names: a caller whose name equals this object's
    /// name opens the credits as game over. That mode also closes everything and enters the UI
    /// state. The entry UI is hidden and the background shown in both modes.
    /// </summary>
    public void OpenGameZhiZuoQun(GameObject go)
    {
        this.isGameOver = base.gameObject.name == go.name;
        this.enterGameUI.Close();
        if (this.isGameOver)
        {
            CloseWindows(false);
            SetGameState(0);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
        this.zhizuoWnd.Open(this.isGameOver);
        OpenUIBGBox(true);
    }

    public void OpenJiHuoAndFanJiHuoWnd()
    {
        if (GetGameState(0))
        {
            CloseWindows(false);
            SetGameState(0);
            this.jihuoWnd.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public void OpenJiHuoGameWindow()
    {
        this.dengluWindow.Open();
        OpenUIBGBox(true);
    }

    public void OpenMiniMap()
    {
        mainWindow.Close();
        MiniMapManage.SetMimiMapVisible(true);
        this.mimiMap.SetShowFullMap();
        OpenUIBGBox(true);
    }

    /// <summary>
    /// Only clears the other panels, switches to the UI state and hides the main window. No panel
    /// is opened here; OpenNeiGongWindows below opens the attribute window's page instead.
    /// </summary>
    public void OpenNeiGongWindow()
    {
        if (GetGameState(0))
        {
            SetGameState(0);
            CloseWindows(false);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public static void OpenNeiGongWindows()
    {
        uiInterface.OpenAttributeWindow();
        uiInterface.attrWindow.OpenNeiGongWnd();
    }

    /// <summary>
    /// The attribute window is opened before a role is selected and its page opened, because those
    /// two calls act on that window.
    /// </summary>
    public static void OtherOpenNeiGongWindow(int nID)
    {
        uiInterface.OpenAttributeWindow();
        uiInterface.attrWindow.OpenSelectedRoleNeiGong(nID);
        uiInterface.attrWindow.OpenNeiGongWnd();
    }

    /// <summary>
    /// Opens the shop with the fixed netShopNpcID. If the actor is dead, the death window is closed
    /// so the shop can be used, and CloseNetShop reopens it afterwards.
    /// </summary>
    public void OpenNetShop()
    {
        if (GetGameState(0))
        {
            CloseWindows(false);
            SetGameState(0);
            this.netShop.Open(netShopNpcID);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
            Actor actor = Main.actorMgr.GetCurControlActor();
            if ((actor != null) && actor.stateCtrl.IsDead())
            {
                uiInterface.CloseRoleDeadWindow();
            }
        }
    }

    public static void OpenNetShopInStatic()
    {
        uiInterface.OpenNetShop();
    }

    /// <summary>
    /// Three outcomes. A failed machine check shows the localised error for 3 seconds. A logged-in
    /// player gets bonus items requested and the read window opened. Otherwise the login window
    /// opens in place of the entry UI.
    /// </summary>
    public void OpenReadGame()
    {
        if (!JXNetUtils.MachineState)
        {
            ShowPromptText(Localization.Localize("machinecode"), 2, 3f);
        }
        else if (Main.netMgr.loginFlag)
        {
            Main.netMgr.GetUserBonusItems();
            SetGameState(0);
            this.enterGameUI.Close();
            this.readWindow.Open();
            OpenUIBGBox(true);
            this.readWindow.SetTitleVisible(false);
        }
        else
        {
            OpenDengLuNetWindow();
            if (this.enterGameUI.gameObject.activeSelf)
            {
                this.enterGameUI.Close();
            }
        }
    }

    /// <summary>
    /// In the menu scenes this goes through OpenReadGame and its login check. In gameplay it
    /// requires GetGameState(0) and does nothing if the read window is already open.
    /// </summary>
    public void OpenReadWindow()
    {
        if ((Main.sceneMgr.GetCurrSceneName() == "GameStart") || (Main.sceneMgr.GetCurrSceneName() == "MainMenu"))
        {
            CloseWindows(false);
            OpenReadGame();
            mainWindow.Close();
        }
        else if (GetGameState(0) && !this.readWindow.gameObject.activeSelf)
        {
            SetGameState(0);
            CloseWindows(false);
            this.readWindow.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    /// <summary>
    /// Saving is refused in four named scenes, each with a prompt. Otherwise the archive manager
    /// must allow saving, and the window only opens when GetGameState(0) passes and it is not
    /// already open.
    /// </summary>
    public void OpenSaveWindow()
    {
        if (((Application.loadedLevelName == "TianRenJiaoDiGong") || (Application.loadedLevelName == "TianRenJiaoZongTan_FB")) || ((Application.loadedLevelName == "TianRenJiaoHouYuan_FB") || (Application.loadedLevelName == "WuXianChi")))
        {
            ShowPromptText(Localization.Localize("SystemButtonStateSet-ScreenNotSaveGame"), 2, 3f);
        }
        else if (Main.archiveMgr.saveAllowed())
        {
            if (GetGameState(0) && !saveWindow.gameObject.activeSelf)
            {
                UIBGWindow.isNotCloseBG = true;
                CloseWindows(false);
                SetGameState(0);
                saveWindow.Open();
                MiniMapManage.SetMimiMapVisible(true);
                mainWindow.Close();
            }
        }
        else
        {
            ShowPromptText(Localization.Localize("SystemButtonStateSet-prompt"), 2, 3f);
        }
    }

    public static void OpenShiCiInputWindow(string tishiMsg, string result, bool isOver = false)
    {
        uiInterface.taskShiCi.Open(tishiMsg, result, isOver);
    }

    /// <summary>
    /// Instantiates the ship at the origin with a fixed yaw. Calling this again replaces shipObj
    /// without removing the earlier ship.
    /// </summary>
    public static void OpenShipTask()
    {
        shipObj = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("UIResource/Prefabs/PublicPrefabs/ShipObj"));
        shipObj.transform.localPosition = Vector3.zero;
        shipObj.transform.localEulerAngles = new Vector3(0f, 193f, 0f);
        shipObj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Second step of the shop flow: opens the shop panel for the NPC id that OpenShopWindow saved.
    /// </summary>
    public static void OpenShopWnd()
    {
        if (uiInterface.GetGameState(0))
        {
            uiInterface.SetGameState(0);
            uiInterface.shopUI.Open(saveNPCID);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    /// <summary>
    /// The id is saved before the permission check, so it is updated even when the check fails.
    /// GetGameState(2) passes only in Normal. The talk window opens one frame later through
    /// DelayOpenNpcTlakWnd.
    /// </summary>
    public static void OpenShopWindow(int i_nNpcID)
    {
        saveNPCID = i_nNpcID;
        if (uiInterface.GetGameState(2))
        {
            uiInterface.SetGameState(2);
            uiInterface.StartCoroutine(DelayOpenNpcTlakWnd());
        }
    }

    public void OpenSystemMenuWindow()
    {
    }

    /// <summary>
    /// In the menu scenes no state change or permission check is done. In gameplay GetGameState(0)
    /// must pass and the window must be closed. Both paths pre-select the settings button through
    /// SetBtnState.
    /// </summary>
    public void OpenSystemSetWindow()
    {
        if ((Application.loadedLevelName == "MainMenu") || (Application.loadedLevelName == "GameStart"))
        {
            CloseWindows(false);
            SetBtnState(this.systemSetWindow.gameObject);
            this.systemSetWindow.Open();
            mainWindow.Close();
            this.systemSetWindow.SetTitleVisible(false);
        }
        else if (GetGameState(0) && !this.systemSetWindow.gameObject.activeSelf)
        {
            SetGameState(0);
            CloseWindows(false);
            this.systemSetWindow.Open();
            SetBtnState(this.systemSetWindow.gameObject);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public void OpenSystemWindow()
    {
        if (GetGameState(0))
        {
            SetGameState(0);
            CloseWindows(false);
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public void OpenSystenTitleWnd()
    {
        if (GetGameState(0))
        {
            CloseWindows(false);
            SetGameState(0);
            this.systemTitleWnd.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    public void OpenTaskWindow()
    {
        if (GetGameState(0))
        {
            UIBGWindow.isNotCloseBG = true;
            CloseWindows(false);
            SetGameState(0);
            this.taskWindow.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.Close();
        }
    }

    /// <summary>
    /// With a minimap object in the scene, the area map opens; without one, the world map opens.
    /// The minimap button is disabled until CloseWorldMap enables it again.
    /// </summary>
    public void OpenWorldMap()
    {
        if (GetGameState(0))
        {
            UIBGWindow.isNotCloseBG = true;
            SetGameState(0);
            CloseWindows(false);
            MiniMapManage.SetMimiMapVisible(true);
            if (this.mimiMap.GetMiniMapObject())
            {
                MiniMapManage.SetMimiMapVisible(true);
                this.worldMap.OpenAreaMap(null);
            }
            else
            {
                this.worldMap.OpenWorldMap();
            }
            mainWindow.Close();
            this.mimiMap.SetBtnControlMiniMap(false);
        }
    }

    /// <summary>
    /// Like OpenBagWindow, this keeps the main window partly visible and moves the item bar to its
    /// "wugong" position.
    /// </summary>
    public void OpenWuGongWindow()
    {
        if (GetGameState(0))
        {
            UIBGWindow.isNotCloseBG = true;
            CloseWindows(false);
            SetGameState(0);
            this.wuGongWindow.Open();
            MiniMapManage.SetMimiMapVisible(true);
            mainWindow.ChooseCloseWindow();
            mainWindow.SetDJLPosition("wugong");
        }
    }

    public static void PickUpItem(DropBag i_DropBag)
    {
        uiInterface.SetGameState(2);
        uiInterface.pickupItemWnd.PickUpItem(i_DropBag);
    }

    /// <summary>
    /// Runs after the intro log. If the login window was active at Start, it is reopened with the
    /// background. If the login window is not showing at this point, the entry UI is shown instead.
    /// The main window is hidden either way.
    /// </summary>
    public static void PlayLogEndShowEnterGame()
    {
        uiInterface.CloseWindows(false);
        if (isDengLuOpen)
        {
            uiInterface.OpenJiHuoGameWindow();
        }
        if (!uiInterface.dengluWindow.gameObject.activeSelf)
        {
            CloseUIBGBox();
            uiInterface.enterGameUI.Open();
        }
        mainWindow.Close();
    }

    /// <summary>
    /// Plays the scene name tween and also opens the chat UI.
    /// </summary>
    public static void PlaySceneNameTween(string name)
    {
        uiInterface.sceneNameTweenWnd.PlayTween(name);
        uiInterface.chatUI.Open();
    }

    /// <summary>
    /// Outside the editor, the two loose text files under the data path are deleted if present.
    /// Then the word list is loaded from the asset bundle under StreamingAssets, in the editor as
    /// well. Parsing completes asynchronously, so GetMinGanCi sees an empty list until the
    /// coroutine finishes.
    /// </summary>
    private void ReadMinGanCiTxtFile()
    {
        if (!Application.isEditor)
        {
            string wordFilePath = Application.dataPath + "/Resources/UIResource/MinGanCi/MinGanCi.txt";
            string languageFilePath = Application.dataPath + "/Resources/UIResource/MinGanCi/UIWindowChinese.txt";
            if (File.Exists(wordFilePath))
            {
                File.Delete(wordFilePath);
            }
            if (File.Exists(languageFilePath))
            {
                File.Delete(languageFilePath);
            }
        }
        string bundlePath = "file://" + Application.dataPath + "/StreamingAssets/TaskInfo/MinGanCi.ABdata";
        base.StartCoroutine(LoadTextFile(bundlePath));
    }

    /// <summary>
    /// Waits for the download and takes the bundle's main asset as a TextAsset. It is parsed before
    /// the bundle is unloaded; Unload(true) also destroys the loaded TextAsset, and parsing has
    /// already copied its lines into strings.
    /// </summary>
    private IEnumerator LoadTextFile(string filePath)
    {
        WWW txtFile = new WWW(filePath);
        yield return txtFile;
        TextAsset textObj = (TextAsset) txtFile.assetBundle.mainAsset;
        ReadTextFile(textObj);
        txtFile.assetBundle.Unload(true);
    }

    /// <summary>
    /// Reads the text line by line into ciList. A line containing "=" has its last three characters
    /// dropped and is added without a duplicate check. A line containing "|" adds only the text
    /// before the first '|'. Any other line is added whole. Both of those only add text not already
    /// listed. For example "abc|def" adds "abc".
    /// </summary>
    private void ReadTextFile(TextAsset textObj)
    {
        StringReader reader = new StringReader(textObj.text);
        while (true)
        {
            string item = reader.ReadLine();
            if (item == null)
            {
                break;
            }
            if (item.Contains("="))
            {
                string str2 = item.Substring(0, item.Length - 3);
                ciList.Add(str2);
            }
            else if (item.Contains("|"))
            {
                string[] strArray = item.Split(new char[] { '|' });
                if (!ciList.Contains(strArray[0]))
                {
                    ciList.Add(strArray[0]);
                }
            }
            else if (!ciList.Contains(item))
            {
                ciList.Add(item);
            }
        }
    }

    /// <summary>
    /// Masks only the longest listed word contained in str, replacing every occurrence with the
    /// same number of asterisks. For example, with "bc" and "bcd" listed, "abcde" becomes "a***e".
    /// On equal lengths the word that appears first in ciList wins. The scan stops early when a
    /// match is as long as str, since that match is the whole string.
    /// </summary>
    public static string GetMinGanCi(string str)
    {
        tempArr.Clear();
        foreach (string word in ciList)
        {
            if (str.Contains(word))
            {
                tempArr.Add(word);
                if (str.Length == word.Length)
                {
                    break;
                }
            }
        }
        string mask = string.Empty;
        string longestWord = string.Empty;
        foreach (string word in tempArr)
        {
            if (longestWord.Length < word.Length)
            {
                longestWord = word;
            }
        }
        for (int i = 0; i < longestWord.Length; i++)
        {
            mask += "*";
        }
        if (longestWord.Length > 0)
        {
            str = str.Replace(longestWord, mask);
        }
        return str;
    }

    /// <summary>
    /// Maps a request index to a global game state. Indices 0 and 2 set UI, remove the health bars
    /// and hide the floating numbers. Index 1 sets PopUI. Index 3 sets Normal and shows the numbers
    /// again. Any index except 3 also calls the actor manager's OpenUI. Every call resets the
    /// cursor to the default at the end of the frame.
    /// </summary>
    private void SetGameState(int index)
    {
        if ((index == 0) || (index == 2))
        {
            Main.stateMgr.setCurrState(GameStateManager.GameState.UI);
            uiInterface.xuetiaoManage.ClearAllXueTiao();
            MakeNumEffect.SetTextVisible(false);
        }
        else if (index == 1)
        {
            Main.stateMgr.setCurrState(GameStateManager.GameState.PopUI);
        }
        else if (index == 3)
        {
            Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
            MakeNumEffect.SetTextVisible(true);
        }
        if (index != 3)
        {
            Main.actorMgr.OpenUI();
        }
        base.StartCoroutine(SetMouseStyle());
    }

    public static void SetItemLayerBoxActive(bool state)
    {
        if (uiInterface.itemLayerBoxObj != null)
        {
            uiInterface.itemLayerBoxObj.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Caches the panel's left button grid in systemObj and clicks one of its buttons by panel
    /// name. "SystemSetPanel" selects LeftButton3, "SavePanel" selects LeftButton1, "ReadPanel"
    /// selects LeftButton2, and any other name clicks nothing.
    /// </summary>
    private void SetBtnState(GameObject go)
    {
        this.systemObj = go.transform.Find("Left/LeftButtonGrid").GetComponent<SystemButtonStateSet>();
        string name = go.name;
        if (name != null)
        {
            if (!(name == "SystemSetPanel"))
            {
                if (!(name == "SavePanel"))
                {
                    if (name == "ReadPanel")
                    {
                        this.systemObj.OnClickSelectedSystem(this.systemObj.transform.Find("LeftButton2").gameObject);
                    }
                    return;
                }
            }
            else
            {
                this.systemObj.OnClickSelectedSystem(this.systemObj.transform.Find("LeftButton3").gameObject);
                return;
            }
            this.systemObj.OnClickSelectedSystem(this.systemObj.transform.Find("LeftButton1").gameObject);
        }
    }

    public static void SetXiHuCameraLock()
    {
        if (shipObj != null)
        {
            shipObj.GetComponent<ShipMoveManage>().SetCameraLockTarget();
        }
    }

    public static void SetXiHuShipTweenMove()
    {
        if (shipObj != null)
        {
        }
    }

    public void ShowMiniMap()
    {
        if (!this.isGameOver)
        {
            this.mimiMap.SetMiniMapStates(true);
        }
    }

    public static void ShowNpcHeadWindow(GameObject obj, string msg, float time = 2f)
    {
        uiInterface.npcHeadWnd.MakeAutoWnd(obj, msg, time);
    }

    /// <summary>
    /// Linear search of ngEffects. Ids 5632 and 5612 never match by their own name; they return the
    /// prefabs named "5505" and "5507". Any other id returns the prefab whose name equals the id as
    /// text, or null if there is none.
    /// </summary>
    private static GameObject GetCheckNeiGongPrefab(int id)
    {
        foreach (GameObject prefab in uiInterface.ngEffects)
        {
            if (id == 5632)
            {
                if (prefab.name == "5505")
                {
                    return prefab;
                }
            }
            else if (id == 5612)
            {
                if (prefab.name == "5507")
                {
                    return prefab;
                }
            }
            else if (id.ToString() == prefab.name)
            {
                return prefab;
            }
        }
        return null;
    }

    /// <summary>
    /// Creates the effect only when ngID is in neigongIDs; otherwise it returns null. The copy is
    /// parented with identity local transform, and every particle system in it gets the given start
    /// size. For example, the default 0.14 makes each particle 0.14 units.
    /// </summary>
    public static GameObject ShowNeiGongEffect(Transform mParent, int ngID, float startSize = 0.14f)
    {
        for (int i = 0; i < uiInterface.neigongIDs.Length; i++)
        {
            if (uiInterface.neigongIDs[i] == ngID)
            {
                GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate(GetCheckNeiGongPrefab(ngID));
                obj2.transform.parent = mParent;
                obj2.transform.localPosition = Vector3.zero;
                obj2.transform.localEulerAngles = Vector3.zero;
                obj2.transform.localScale = Vector3.one;
                ParticleSystem[] componentsInChildren = obj2.GetComponentsInChildren<ParticleSystem>();
                for (int j = 0; j < componentsInChildren.Length; j++)
                {
                    componentsInChildren[j].startSize = startSize;
                }
                return obj2;
            }
        }
        return null;
    }

    /// <summary>
    /// Same instantiation as the overload above, but it returns nothing and copies the effect
    /// object, id, level, name, tips, type, buff list and source data into ngMsgObj. neigongIDs
    /// holds no duplicates, so at most one effect is created.
    /// </summary>
    public static void ShowNeiGongEffect(Transform mParent, UINeiGongMessage ngMsgObj, NeiGong ngData, float startSize = 0.14f)
    {
        for (int i = 0; i < uiInterface.neigongIDs.Length; i++)
        {
            if (ngData.neiGongInfo.nID == uiInterface.neigongIDs[i])
            {
                GameObject gameObject = (GameObject) UnityEngine.Object.Instantiate(GetCheckNeiGongPrefab(ngData.neiGongInfo.nID));
                gameObject.transform.parent = mParent;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localEulerAngles = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                ngMsgObj.neigongEffectObj = gameObject;
                ngMsgObj.neigongID = ngData.neiGongInfo.nID;
                ngMsgObj.neigongLevel = ngData.nLevel;
                ngMsgObj.neigongName = ngData.neiGongInfo.szName;
                ngMsgObj.neigongTips = ngData.neiGongInfo.szTips;
                ngMsgObj.neigongType = ngData.neiGongInfo.eType;
                ngMsgObj.buffList = ngData.neiGongInfo.buffList;
                ngMsgObj.nGSourceData = ngData;
                ParticleSystem[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleSystem>();
                for (int j = 0; j < componentsInChildren.Length; j++)
                {
                    componentsInChildren[j].startSize = startSize;
                }
            }
        }
    }

    /// <summary>
    /// color and time are passed through to the shared time prompt. Callers in this class use
    /// colour 2 for warnings.
    /// </summary>
    public static void ShowPromptText(string str, int color = 1, float time = 3f)
    {
        uiInterface.timeText.ShowText(str, time, color);
    }

    public static void ShowTaskPrompt(List<MiniMapTaskPos> taskList)
    {
        uiInterface.mimiMap.ShowTaskPrompt(taskList);
    }

    /// <summary>
    /// Suppressed while the settings window's notice box is checked. The message uses NGUI colour
    /// tags: the user and item in ffff00, the two linking strings in dddddd.
    /// </summary>
    public static void ShowTopTextPrompt(string userName, string item, string bounsString1, string bounsString2, float time = 3f)
    {
        if (!uiInterface.systemSetWindow.GetNoticeBox.isChecked)
        {
            string str = string.Empty;
            str = str + "[ffff00]" + userName + "[-]";
            str = str + "[dddddd]" + bounsString1 + "[-]";
            str = str + "[ffff00]" + item + "[-]";
            str = str + "[dddddd]" + bounsString2 + "[-]";
            uiInterface.topTimeText.ShowTopNGUIText(str, time);
        }
    }

    public static void ShowXiHuTalkMsg(string msg, string name, float showTime)
    {
        CloseAllTipsUI();
        talkWindow.OpenSetTalkMessage(name, msg, showTime);
    }

    /// <summary>
    /// Disables the NGUI camera for the scene change. BackGameDelay and SetMainWindow enable it
    /// again.
    /// </summary>
    public static void StartChangeScene()
    {
        getNGUICamera.enabled = false;
        uiInterface.xuetiaoManage.ClearAllXueTiao();
        MakeNumEffect.ClearAllClonNum();
    }

    public static void StartNumberEffect(GameObject obj, int num, SceneEffectType effectType = SceneEffectType.AddExp, bool NPC = false)
    {
        MakeNumEffect.MakeClonNum(obj, effectType, num, NPC);
    }

    /// <summary>
    /// Starts the ship sequence: stores the task id, switches to the CG state and fades the main
    /// camera out. When the fade ends, the fade component calls FadeOutFunction by name on this
    /// object, which creates the ship. The main character stops and the current selection is
    /// cleared.
    /// </summary>
    public static void StartShipTask(string taskid)
    {
        curTaskId = taskid;
        Main.stateMgr.setCurrState(GameStateManager.GameState.CG);
        AddCameraFadeInOrOut();
        cameraFadeInOutObj.eventObj = uiInterface.gameObject;
        cameraFadeInOutObj.cameraOutFunName = "FadeOutFunction";
        cameraFadeInOutObj.FadeOut();
        Actor actor = Main.actorMgr.GetMajor();
        actor.moveCtrl.StopMoving();
        Main.actorMgr.SetSelectedActor(null);
    }

    /// <summary>
    /// Advances the stored task once and clears it. An empty id means there is nothing to advance.
    /// </summary>
    public static void ClearShipTask()
    {
        if (curTaskId != string.Empty)
        {
            Main.taskMgr.GoNext(curTaskId, string.Empty, false);
            curTaskId = string.Empty;
        }
    }

    /// <summary>
    /// The ship's data is reset before the object is destroyed, and shipObj is nulled so
    /// SetXiHuCameraLock sees no ship afterwards.
    /// </summary>
    public static void DelShip()
    {
        if (shipObj != null)
        {
            shipObj.GetComponent<ShipMoveManage>().ResetData();
            UnityEngine.Object.Destroy(shipObj);
            shipObj = null;
        }
    }

    /// <summary>
    /// Ignored after game over. An open attribute window is redrawn. A TeamFlag change only
    /// refreshes the minimap people. Other changes reach the main window unless the state is UI
    /// with neither the martial arts nor the bag panel open.
    /// </summary>
    public static void UpdataPlayMsg(UIUpdateDataType eType, int i_nData)
    {
        if (!uiInterface.isGameOver)
        {
            if (uiInterface.attrWindow.gameObject.activeSelf)
            {
                uiInterface.attrWindow.Display(true);
            }
            if (eType == UIUpdateDataType.TeamFlag)
            {
                uiInterface.mimiMap.AddSceneAllPerson(null);
            }
            else if (((Main.stateMgr.getCurrState() != GameStateManager.GameState.UI) || uiInterface.wuGongWindow.gameObject.activeSelf) || uiInterface.bagWindow.gameObject.activeSelf)
            {
                mainWindow.Display(eType, i_nData);
            }
        }
    }

    public static void UpdateRoleNameVisible(RoleStatus roleStatus)
    {
        uiInterface.xuetiaoManage.SetXueTiaoObjVisible(roleStatus);
    }

    public static void UpdateTalkMsg(string npcID, List<OneDuihua> talklist, bool showUI, string npcname)
    {
        talkWindow.GetShowTlakMSG(showUI, talklist, npcID, npcname);
        talkWindow.Open();
    }

    public static void UpdateXT()
    {
        uiInterface.xuetiaoManage.SetRoleXueTiaoStatus();
    }

    public static void RoleReLife()
    {
        uiInterface.deadWnd.RoleReLife();
    }

    public static void ReLifeItemPrompt()
    {
        uiInterface.deadWnd.GoToNetShop();
    }

    /// <summary>
    /// Waits until the end of the frame, closes every panel, re-enables the NGUI camera and shows
    /// the entry UI.
    /// </summary>
    private static IEnumerator BackGameDelay()
    {
        yield return new WaitForEndOfFrame();
        uiInterface.CloseWindows(false);
        CloseUIBGBox();
        mainWindow.Close();
        getNGUICamera.enabled = true;
        uiInterface.enterGameUI.Open();
    }

    public static void BackGameMainUI()
    {
        uiInterface.StartCoroutine(BackGameDelay());
    }

    /// <summary>
    /// Started by name from HeroDeadOpenWindow. The close is skipped when the net shop is open at
    /// the end of the frame, so a shop opened from the death window survives.
    /// </summary>
    private IEnumerator CloseAllUIWindows()
    {
        yield return new WaitForEndOfFrame();
        if (!this.netShop.gameObject.activeSelf)
        {
            uiInterface.CloseWindows(false);
            CloseUIBGBox();
            mainWindow.Display(UIUpdateDataType.All, 0);
        }
    }

    /// <summary>
    /// Re-checks the state at the end of the frame. Panels only close if a dialogue is still
    /// running, and the talk window is kept when it is active. The main window and minimap are then
    /// hidden.
    /// </summary>
    private static IEnumerator CloseAllUIFunc()
    {
        yield return new WaitForEndOfFrame();
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
        {
            bool isTask = talkWindow.gameObject.activeSelf;
            uiInterface.CloseWindows(isTask);
            uiInterface.mimiMap.CloseFullMap(false);
            mainWindow.gameObject.SetActive(false);
            uiInterface.mimiMap.SetMiniMapStates(false);
        }
    }

    private static IEnumerator CloseUIFunc()
    {
        yield return new WaitForEndOfFrame();
        uiInterface.mimiMap.CloseFullMap(false);
        uiInterface.CloseWindows(false);
    }

    /// <summary>
    /// The one-frame delay lets the current input and state change settle before the talk window
    /// appears. The net shop NPC id gets the net shop variant.
    /// </summary>
    private static IEnumerator DelayOpenNpcTlakWnd()
    {
        yield return new WaitForEndOfFrame();
        if (saveNPCID == netShopNpcID)
        {
            uiInterface.talkShopWnd.OpenNetShop(saveNPCID);
        }
        else
        {
            uiInterface.talkShopWnd.OpenShop(saveNPCID);
        }
    }

    /// <summary>
    /// Invoked by name as the fade component's cameraOutFunName callback set in StartShipTask.
    /// </summary>
    private void FadeOutFunction()
    {
        OpenShipTask();
    }

    public void OnBackGameMain()
    {
        BackGameMainUI();
    }

    /// <summary>
    /// Creates the second ship model at double scale with a fixed yaw. It is stored separately from
    /// shipObj, so DelShip does not remove it.
    /// </summary>
    public static void ShipMoveVideo()
    {
        shipObj2 = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("UIResource/Prefabs/PublicPrefabs/ShipObj3"));
        shipObj2.transform.localPosition = Vector3.zero;
        shipObj2.transform.localEulerAngles = new Vector3(0f, -167f, 0f);
        shipObj2.transform.localScale = new Vector3(2f, 2f, 2f);
    }

    /// <summary>
    /// Runs once the object is activated after InitAwake. The login window's active state is
    /// recorded before it is hidden; PlayLogEndShowEnterGame reads that flag. The intro log then
    /// starts, the sound volume is applied and the word list load begins.
    /// </summary>
    private void Start()
    {
        CloseWindows(false);
        isDengLuOpen = this.dengluWindow.gameObject.activeSelf;
        this.dengluWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        this.gameLogWnd.StartPlay();
        SetAllUISound();
        this.ReadMinGanCiTxtFile();
    }

    /// <summary>
    /// Each frame the sound scale is reapplied if it changed, then the hotkeys are checked in a
    /// fixed order. The task key returns from Update while Fighting, so the system and Escape keys
    /// are not checked in that frame.
    /// </summary>
    private void Update()
    {
        if (this.saveUISound != this.allUISoundSize)
        {
            SetAllUISound();
        }
        // Map key: ignored in the menu scenes, while the pop box is active, while dead, when the
        // scene has no minimap object (a prompt is shown), during text input, drags, popups or
        // dialogue. Otherwise it opens the area map if the scene's map is valid, or closes the
        // full map when it is already showing over the background. The open sound plays on both
        // paths.
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.MapUI, KeyClass.Main)))
        {
            if ((this.itemLayerBoxObj.gameObject.activeSelf || (Application.loadedLevelName == "GameStart")) || (Application.loadedLevelName == "MainMenu"))
            {
                return;
            }
            Actor actor = Main.actorMgr.GetCurControlActor();
            if ((actor != null) && actor.stateCtrl.IsDead())
            {
                return;
            }
            if (this.mimiMap.GetMiniMapObject() == null)
            {
                ShowPromptText(Localization.Localize("MiniMapManage-noMiniMap"), 2, 3f);
                return;
            }
            if (((this.itemLayerBoxObj.gameObject.activeSelf || this.chatUI.GetTextSelected()) || (LingWuSureWindow.IsOpenSkillInputNameWnd() || (OneItemDragEvent.mouseState == UIDragMouseState.MouseDrag))) || (SaveGamePopWnd.IsOpenSaveGamePopWnd() || this.taskShiCi.gameObject.activeSelf) || (SkillInputManage.IsOpenSkillInputWnd() || ShopAlertManage.IsOpenAlertWnd()) || this.jihuoWnd.GetDuiHuanInput())
            {
                return;
            }
            if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
            {
                return;
            }
            if (!this.mimiMap.IsFullMiniMap())
            {
                if (!GetGameState(0))
                {
                    return;
                }
                if (!Main.itemMgr.SceneMapIsValid(Application.loadedLevelName))
                {
                    ShowPromptText(Localization.Localize("MapManage-openAreaMap"), 2, 3f);
                    return;
                }
                this.gameControlWnd.Close();
                CloseAllTipsUI();
                CloseWindows(false);
                SetGameState(0);
                mainWindow.Close();
                this.worldMap.OpenAreaMap(null);
                this.mimiMap.SetBtnControlMiniMap(false);
                OpenUIBGBox(true);
            }
            else if (bgWindow.gameObject.activeSelf && this.mimiMap.IsFullMiniMap())
            {
                SetGameState(3);
                CloseWorldMap(null);
                this.mimiMap.CloseFullMap(false);
                this.mimiMap.SetMiniMapStates(this.mimiMap.SaveChangeMapState);
                this.mimiMap.SetBtnControlMiniMap(true);
                CloseUIBGBox();
            }
            UnityEngine.Object obj2 = Main.assetMgr.queryConstAsset("dakaijiemian_S", ABdataType.Sound);
            if (obj2 != null)
            {
                NGUITools.PlaySound((AudioClip) obj2, Main.audioMgr.getEffectVolume());
            }
        }
        // Space confirms the pickup while the pickup window is visible.
        if (this.pickupItemWnd.gameObject.activeSelf && Input.GetKeyDown(KeyCode.Space))
        {
            this.pickupItemWnd.SurePickUpItem(null);
        }
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.AttrUI, KeyClass.Main)))
        {
            this.KeyDownOpenWindow(0, this.attrWindow.gameObject);
        }
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.ItemUI, KeyClass.Main)))
        {
            this.KeyDownOpenWindow(1, this.bagWindow.gameObject);
        }
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.WuGongUI, KeyClass.Main)))
        {
            this.KeyDownOpenWindow(2, this.wuGongWindow.gameObject);
        }
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.TaskUI, KeyClass.Main)))
        {
            if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Fighting)
            {
                return;
            }
            this.KeyDownOpenWindow(4, this.taskWindow.gameObject);
        }
        if (Input.GetKeyDown(Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main)))
        {
            this.KeyDownOpenWindow(5, this.systemTitleWnd.gameObject);
        }
        // Escape first ends the intro log if it is playing, then goes on to the normal Escape
        // handling.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if ((this.gameLogWnd != null) && this.gameLogWnd.gameObject.activeSelf)
            {
                PlayLogEndShowEnterGame();
                this.gameLogWnd.gameObject.SetActive(false);
            }
            this.KeyDownOpenWindow(6, this.attrWindow.gameObject);
        }
    }

    /// <summary>
    /// Re-checks at the end of the frame: still in a dialogue keeps the main window and minimap
    /// hidden. Otherwise every panel is closed and both are shown again.
    /// </summary>
    private static IEnumerator SetMimiMapHide()
    {
        yield return new WaitForEndOfFrame();
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
        {
            mainWindow.gameObject.SetActive(false);
            uiInterface.mimiMap.SetMiniMapStates(false);
        }
        else
        {
            uiInterface.CloseWindows(false);
            mainWindow.gameObject.SetActive(true);
            uiInterface.mimiMap.SetMiniMapStates(true);
        }
    }

    private IEnumerator SetMouseStyle()
    {
        yield return new WaitForEndOfFrame();
        Main.MouseSet.ChangeMousesor(MouseType.Default);
    }

    /// <summary>
    /// Clamps allUISoundSize to 0..1 and sets NGUI's volume to the effect volume times that scale.
    /// For example, an effect volume of 0.8 with the default 0.3 gives 0.24. The applied scale is
    /// recorded so Update only calls this again after a change.
    /// </summary>
    public static void SetAllUISound()
    {
        if (uiInterface.allUISoundSize > 1f)
        {
            uiInterface.allUISoundSize = 1f;
        }
        else if (uiInterface.allUISoundSize < 0f)
        {
            uiInterface.allUISoundSize = 0f;
        }
        NGUITools.soundVolume = Main.audioMgr.getEffectVolume() * uiInterface.allUISoundSize;
        uiInterface.saveUISound = uiInterface.allUISoundSize;
    }

    public static void SetDaoJuLanActive(bool state)
    {
        mainWindow.SetDaoJuLanActive(state);
    }

    public static void SetDaoJuLanChildrenVisible(bool flag)
    {
        mainWindow.SetDaoJuChildrenVisible(flag);
    }

    /// <summary>
    /// The fishing panel and the main window and minimap are shown alternately. Opening plays a
    /// sound and then enters the UI state only if GetGameState(0) passes. Closing always returns to
    /// Normal.
    /// </summary>
    public static void SetDiaoYuWndVisible(bool isShow)
    {
        uiInterface.diaoyuObj.SetActive(isShow);
        mainWindow.gameObject.SetActive(!isShow);
        uiInterface.mimiMap.SetMiniMapStates(!isShow);
        mainWindow.SetChatActive(isShow);
        if (isShow)
        {
            AudioClip clip = (AudioClip) Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
            if (clip != null)
            {
                NGUITools.PlaySound(clip, Main.audioMgr.getEffectVolume());
            }
            if (!uiInterface.GetGameState(0))
            {
                return;
            }
            uiInterface.SetGameState(0);
        }
        else
        {
            uiInterface.SetGameState(3);
        }
    }

    public static void SetGameFenBianLv()
    {
        uiInterface.systemSetWindow.SetFenBianLv();
    }

    /// <summary>
    /// When flg is true and the fishing panel is visible, the request is ignored, so the fishing UI
    /// keeps its state.
    /// </summary>
    public static void StaticSetGameState(int index, bool flg = false)
    {
        if (((uiInterface != null) && (uiInterface.diaoyuObj != null)) && (uiInterface.diaoyuObj.activeSelf && flg))
        {
            return;
        }
        uiInterface.SetGameState(index);
    }

    public static void SetHideMainUI()
    {
        uiInterface.StartCoroutine(OpenMainWindow());
    }

    /// <summary>
    /// At the end of the frame the main window is hidden only if a dialogue is still running.
    /// </summary>
    private static IEnumerator OpenMainWindow()
    {
        yield return new WaitForEndOfFrame();
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
        {
            SetMainWindow(false);
        }
    }

    /// <summary>
    /// Skipped after game over. Hides the minimap and background, re-enables the NGUI camera and
    /// sets the main window's visibility. During a dialogue the minimap decision is deferred to
    /// SetMimiMapHide and the health bars are removed. Otherwise the state returns to Normal.
    /// </summary>
    public static void SetMainWindow(bool bDisplay)
    {
        if (!uiInterface.isGameOver)
        {
            MiniMapManage.SetMimiMapVisible(false);
            getNGUICamera.enabled = true;
            bgWindow.Close();
            mainWindow.gameObject.SetActive(bDisplay);
            if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
            {
                uiInterface.StartCoroutine(SetMimiMapHide());
                uiInterface.xuetiaoManage.ClearAllXueTiao();
            }
            else
            {
                uiInterface.SetGameState(3);
            }
        }
    }

    public static void OpenSureSkipStory(string msg)
    {
        PopUpWindowManage.popObj.OpenStoryPrompt(msg);
    }

    /// <summary>
    /// isShowBG is passed to the background box. Nothing happens when bgWindow has not been set.
    /// </summary>
    public static void OpenUIBGBox(bool isShowBG = true)
    {
        if (bgWindow != null)
        {
            bgWindow.Open(isShowBG);
        }
    }

    public static bool isOpenAttributeWindow()
    {
        return uiInterface.attrWindow.gameObject.activeSelf;
    }

    /// <summary>
    /// True while the background box is active, which the open methods use as the sign that a panel
    /// is showing.
    /// </summary>
    public static bool isOpenUIVisible
    {
        get
        {
            return bgWindow.gameObject.activeSelf;
        }
    }
}
