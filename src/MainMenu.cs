/*
 * Main menu panel that offers continue, new game, load and settings buttons. InitAwake caches the
 * buttons under StartGameButton and must run before Open, which uses those fields. Open shows the
 * continue button only when a save exists and resizes each button's sprites. Continue and new game
 * both require the machine check and a login before they act.
 */
using UnityEngine;

//主菜单处理类
public class MainMenu : MonoBehaviour
{
    private GameObject goOnBtnObj; // 继续游戏按钮对象

    private Transform readGame; // 读取游戏按钮父节点
    private Transform setGame; // 设置按钮父节点
    private Transform newGame; // 开始游戏按钮父节点
    private UIGrid gridObj; //  控件组

    // Awake
    public void InitAwake()
    {
        goOnBtnObj = transform.Find("StartGameButton/0GoOnGame").gameObject;
        readGame= transform.Find("StartGameButton/2ReadGame");
        setGame = transform.Find("StartGameButton/3SetGame");
        gridObj = transform.Find("StartGameButton").GetComponent<UIGrid>();
        newGame = transform.Find("StartGameButton/1StartGame");
        goOnBtnObj.SetActive(false); // 隐藏继续游戏按钮
    }

    void Start()
    {
    }

    // 刷新图片资源
    // mTrans布局节点
    private void FlushGameSp(Transform mTrans)
    {
        // Calls MakePixelPerfect on the UISprite of each direct child, so every child is expected
        // to carry one.
        for (int i = 0; i < mTrans.childCount; i++)
        {
            UISprite mButtonSp = mTrans.GetChild(i).GetComponent<UISprite>();
            mButtonSp.MakePixelPerfect();
            UISprite moveContentSp = mTrans.GetChild(i).GetComponent<UISprite>();
            moveContentSp.MakePixelPerfect();
        }
    }

    public void Open()
    {
        // Runs before the panel is activated, so the continue button's state is already set when
        // it appears.
        ChickSavaGameData();

        gameObject.SetActive(true);
        FlushGameSp(goOnBtnObj.transform);
        FlushGameSp(readGame);
        FlushGameSp(setGame);
        FlushGameSp(newGame);

        Main.uiMgr.CloseBGWindow();
    }

    // 检查是否有存档数据 有则显示继续游戏按钮
    private void ChickSavaGameData()
    {
        if (Main.archiveMgr.AlreadyHaveSave())
        {
            goOnBtnObj.SetActive(true);
            // Tells the UIGrid to lay out its children again so the newly shown continue button
            // gets its own slot.
            gridObj.repositionNow = true;
        }
    }

    // 点击继续游戏按钮处理方法
    public void ClickGoOnGame()
    {
            // A failed machine check shows the localized "machinecode" prompt and stops before the
            // login check.
            if (!JXNetUtils.MachineState)
            {
                FightUIInterface.ShowPromptText(Localization.Localize("machinecode"), 2, 3f);
                return;
            }
            if (Main.netMgr.loginFlag)
            {
                Main.netMgr.GetUserBonusItems();
                SceneNameWindow.isShowSYLFont = true;
                Main.archiveMgr.AutoContinueGame();
            }
            else
            {
                // Without a login, the login window opens instead and nothing else changes.
                FightUIInterface.OpenDengLuNetWindow();
            }
    }

    // 关闭本界面
    public void Close()
    {
        gameObject.SetActive(false);
    }

    //开始游戏按钮
    public void StartGame()
    {
            if (!JXNetUtils.MachineState)
            {
                FightUIInterface.ShowPromptText(Localization.Localize("machinecode"), 2, 3f);
                return;
            }
            if (Main.netMgr.loginFlag)
            {
                Main.netMgr.GetUserBonusItems();
                EnterStartGame();

                // Runs after EnterStartGame has already started the scene load.
                Main.settingMgr.SetChatWindowState(1);
            }
            else
            {
                FightUIInterface.OpenDengLuNetWindow();
            }
    }

    // 开始游戏
    public void EnterStartGame()
    {
        Main.xinshouMgr.InitXinShouData();
        IntoProgressScene();
    }

    // 退出游戏
    public void QuitGame()
    {
        Application.Quit();
    }

	// 进入进度场景
	private void IntoProgressScene()
	{
		// Hides the menu first, then resets task, scene, actor and level data so the new game
		// starts from empty state before the scene loads.
		Close();

        Main.taskMgr.setTaskData(null);
        Main.sceneMgr.Clear();
        Main.actorMgr.Init();
        Main.leveMgr.ClearLevelData();
        Main.sceneMgr.LoadScene("TianRenJiaoZongTan", "1", true, false);
	}
}
