/*
 * Drives a save-loading window: it indexes title buttons and save slots from the child hierarchy,
 * fills a paged list of slots from the archive manager, shows the selected save's details and
 * thumbnail, and loads the chosen save. InitAwake must run first, because every other method uses
 * the transforms, labels and ChangePageManage that it wires up. Open calls Display, which rebuilds
 * tempSaveDatas with the auto save at key 0 and archive entries from key 1; ShowCurrPageSaveData
 * then binds that data to the slots, and page-change events from ChangePageManage call it again.
 * Slot clicks and hovers update the shared selection fields, and a double click or
 * PopClickSureReadGame passes the absolute index to Main.archiveMgr.Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 存档读取窗口
/// </summary>
public class ReadWindows : MonoBehaviour
{
    #region 界面组件

    /// <summary>
    /// Scroll bar under MoveUI; its CustomScrollBar component is handed to pageManage so paging and
    /// the bar stay in step.
    /// </summary>
    private ScrollBarReceiveEvent mySCBar;              //滚动条组件

    private UILabel taskTitleLa;                        //文本描述
    private UILabel sceneNameLa;                        //地图名字
    private UILabel gameTimeLa;                         //游戏时间
    private UILabel gameSystemTimeLa;                   //电脑时间
    private UILabel taskMsgLa;                          //任务描述

    private UITexture gamePhotoSp;                      //图片

    /// <summary>
    /// Title buttons keyed by the integer parsed from each child's name; SetGameTitleState reads
    /// them by keys 0..Count-1, so those keys must be contiguous.
    /// </summary>
    private Hashtable imgBtnList = new Hashtable();     //图片缓存

    /// <summary>
    /// 每行数组组
    /// </summary>
    private Hashtable saveUIList = new Hashtable();

    /// <summary>
    /// 缓存数据
    /// </summary>
    private Hashtable tempSaveDatas = new Hashtable();

    /// <summary>
    /// 每页行数
    /// </summary>
    private int lineCount = 1;

    /// <summary>
    /// 页码总数
    /// </summary>
    private int pageTotal = 10;

    /// <summary>
    /// 选中的存档数据
    /// </summary>
    private ArchiveShowData saveChooseData;

    /// <summary>
    /// 当前选中的列数
    /// </summary>
    private int currChooseSave = 0;

    /// <summary>
    /// 当前选中的存档：在数据集合tempSaveDatas中的位置
    /// </summary>
    private int currSaveCount = -1;
    #endregion

    #region 数据调用

    /// <summary>
    /// 自动存档数据
    /// </summary>
    private ArchiveShowData autoSaveData;

    /// <summary>
    /// 标题界面
    /// </summary>
    private GameObject titleObj;

    /// <summary>
    /// 主界面弹出的窗口
    /// </summary>
    private GameObject mainOpenWnd;

    /// <summary>
    /// 游戏中界面弹出的窗口
    /// </summary>
    private GameObject gameingOpenWnd;

    /// <summary>
    /// 角色死亡界面窗口
    /// </summary>
    private GameObject deadOpenWnd;

    /// <summary>
    /// Slot area that is moved 30 units down when opened from the main menu or the death window,
    /// and put back at zero by Close.
    /// </summary>
    private Transform moveUI;

    /// <summary>
    /// 地图名字
    /// </summary>
    private string currSceneName;

    #endregion

    #region 控制器

    /// <summary>
    /// Paging controller added at runtime to the slot grid; it raises the page events below and
    /// owns currentPage and totalPage.
    /// </summary>
    private ChangePageManage pageManage;

    #endregion

    /// <summary>
    /// Must run before Open or any event, because it caches every component the other methods use
    /// and binds the slot events.
    /// </summary>
    public void InitAwake()
    {
        // Resets the window to the parent's origin before the child lookups.
        transform.localPosition = new Vector3(0, 0, 0);
        mySCBar = transform.Find("CenterAnchor/MoveUI/DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();

        Transform titleTrans = transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        for (int i = 0; i < titleTrans.childCount; i++)
        {
            Transform trans = titleTrans.GetChild(i);
            // Takes everything after the first five characters of the child's name as the key; a
            // name that is not that prefix followed by an integer makes int.Parse throw.
            int temp = int.Parse(trans.name.Substring(5, trans.name.Length - 5));
            imgBtnList.Add(temp, trans.Find("Image Button").GetComponent<UIImageButton>());
        }

        mainOpenWnd = transform.Find("CenterAnchor/MainReadUI").gameObject;
        gameingOpenWnd = transform.Find("CenterAnchor/GameingUI").gameObject;
        deadOpenWnd = transform.Find("CenterAnchor/RoleDeadReadUI").gameObject;
        moveUI = transform.Find("CenterAnchor/MoveUI");

        Transform tempSaveParent = transform.Find("CenterAnchor/MoveUI/SaveGridUI");
        // The added collider lets the grid area itself receive NGUI scroll events, not just the
        // individual slots.
        BoxCollider tempSaveParBox = tempSaveParent.gameObject.AddComponent<BoxCollider>();
        pageManage = tempSaveParent.gameObject.AddComponent<ChangePageManage>();
        pageManage.lineCount = lineCount;
        pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
        pageManage.pageTotal = pageTotal;
        pageManage.onMouseClickEvent += OnMouseClickGameUI;
        pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
        pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
        // A near-zero cooldown, so consecutive scroll events can change the page almost
        // immediately.
        pageManage.onScrollCDTime = 0.0001f;
        UIEventListener barParBoxEvent = UIEventListener.Get(tempSaveParBox.gameObject);
        barParBoxEvent.onScroll += OnScrollGameUI;

        for (int i = 0; i < tempSaveParent.childCount; i++)
        {
            Transform saveTrans = tempSaveParent.GetChild(i);
            OneSaveDataAndUI oneSaveUI = new OneSaveDataAndUI();
            // The slot key is the text after the first eight characters of the name; the click,
            // double-click and hover handlers parse go.name the same way to find the slot again.
            int temp = int.Parse(saveTrans.name.Substring(8, saveTrans.name.Length - 8));
            UIImageButton saveBtn = saveTrans.GetComponent<UIImageButton>();
            oneSaveUI.saveBox = saveBtn.GetComponent<BoxCollider>();
            saveUIList.Add(temp, oneSaveUI);
            oneSaveUI.bgBtnImg = saveBtn;
            oneSaveUI.mTransObj = saveTrans.gameObject;
            oneSaveUI.screneNameLa = saveTrans.Find("Label").GetComponent<UILabel>();
            // Slot 0 is the auto-save slot, so its label starts with the localized auto-save text
            // instead of a scene name.
            if (temp == 0)
            {
                oneSaveUI.screneNameLa.text = Localization.Localize("SaveWindow-AutoSave");
            }
            UIEventListener btnEvent = UIEventListener.Get(saveTrans.gameObject);
            btnEvent.onClick += OnClickSelectedSaveGame;            //选中
            btnEvent.onDoubleClick += OnDoubleClickSaveGame;    //读取游戏
            btnEvent.onHover += OnHoverSaveGame;
            // Slots forward wheel input too, so scrolling over a slot pages the grid like
            // scrolling over the empty area.
            btnEvent.onScroll += OnScrollGameUI;
        }

        titleObj = transform.Find("PublicBG/UITitleAnchor").gameObject;
        taskTitleLa = transform.Find("RightAnchor/TitleLabel").GetComponent<UILabel>();
        sceneNameLa = transform.Find("RightAnchor/AreaLabel").GetComponent<UILabel>();
        gameTimeLa = transform.Find("RightAnchor/GameTimeLabel").GetComponent<UILabel>();
        gameSystemTimeLa = transform.Find("RightAnchor/SaveGameTimeLabel").GetComponent<UILabel>();
        taskMsgLa = transform.Find("RightAnchor/GameMsgLabel").GetComponent<UILabel>();
        gamePhotoSp = transform.Find("RightAnchor/CurrSaveMap").GetComponent<UITexture>();

        // With index 0 this leaves only slot 0 visible and the detail panel blank until Display
        // fills it.
        ClearData(0);
    }

    #region 控制器事件
    /// <summary>
    /// 点击翻页滚动条事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    private void OnMouseClickGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }

    /// <summary>
    /// 鼠标滚轮事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    private void OnMouseScrollGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }

    /// <summary>
    /// 双击翻页滚动条
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    private void OnMoveScrollGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }

    /// <summary>
    /// 鼠标滚轮上拉下拉
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    private void OnScrollGameUI(GameObject go, float delta)
    {
        // Turns the wheel delta into a page change; pageManage then raises onMouseScrollEvent,
        // which redraws through ShowCurrPageSaveData.
        pageManage.MouseScrollSetPage(delta);
    }
    #endregion

    #region 界面事件
    /// <summary>
    /// 设置标题是否可见
    /// </summary>
    /// <param name="state"></param>
    public void SetTitleVisible(bool state)
    {
        titleObj.SetActive(state);
    }

    /// <summary>
    /// 点击存档
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSelectedSaveGame(GameObject go)
    {
        // Parses the slot key from the name; see InitAwake for the naming rule.
        int temp = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI oneSaveUI = (OneSaveDataAndUI)saveUIList[temp];
        if (saveChooseData != null)
        {
            // Clicking the slot that already holds the selection changes nothing, so the detail
            // panel and thumbnail are not reloaded.
            if (saveChooseData == oneSaveUI.oneSaveData)//点击的是相同的图块
            {
                return;
            }
            else//点击的是不同的图块
            {
                // Puts the previously selected slot back to its unselected look before the new one
                // is highlighted.
                SetClickTitelBG((saveUIList[currChooseSave] as OneSaveDataAndUI).bgBtnImg, true);
            }
        }
        // Converts the slot key to an absolute position, e.g. slot 2 on page 3 with lineCount 1
        // gives 2 + 2 * 1 = 4, i.e. tempSaveDatas[4].
        currSaveCount = temp + (pageManage.currentPage - 1) * lineCount;
        currChooseSave = temp;
        saveChooseData = oneSaveUI.oneSaveData;  //保存当前的选中点
        currSceneName = oneSaveUI.screneName;
        SetClickTitelBG(oneSaveUI.bgBtnImg, false);
        ShowSaveMessage(oneSaveUI.oneSaveData);
    }

    /// <summary>
    /// 双击存档
    /// </summary>
    /// <param name="go"></param>
    private void OnDoubleClickSaveGame(GameObject go)
    {
        int temp = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI oneSaveUI = (OneSaveDataAndUI)saveUIList[temp];
        // Sets the selection without changing any backgrounds, then loads at once.
        currSaveCount = temp + (pageManage.currentPage - 1) * lineCount;
        saveChooseData = oneSaveUI.oneSaveData;  //保存当前的选中点
        currSceneName = oneSaveUI.screneName;
        PopClickSureReadGame();
    }

    /// <summary>
    /// 弹出窗确定读取存档,读取游戏
    /// </summary>
    public void PopClickSureReadGame()
    {
        if (currSaveCount > -1)
        {
            Main.archiveMgr.Load(currSaveCount);
            // Compares the stored localized scene name with the localized name for "SanYuanLou"
            // and sets SceneNameWindow.isShowSYLFont when they match.
            if (currSceneName == MiniMapConfig.GetChinaSceneName("SanYuanLou"))
            {
                SceneNameWindow.isShowSYLFont = true;
            }
        }
    }

    /// <summary>
    /// 滑过存档
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    private void OnHoverSaveGame(GameObject go, bool state)
    {
        int temp = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI oneSaveUI = (OneSaveDataAndUI)saveUIList[temp];
        // The selected slot keeps its selected look; hovering it must not overwrite it.
        if (saveChooseData != null && saveChooseData == oneSaveUI.oneSaveData) { return; }
        SetRollOverTitleBG(oneSaveUI.bgBtnImg, state);
    }

    /// <summary>
    /// 点击上下栏按钮
    /// </summary>
    /// <param name="go"></param>
    public void OnClickChangeLine(GameObject go)
    {
        // Only the button named "BottomImageButton" moves forward one page; any other sender moves
        // back one.
        if (go.name == "BottomImageButton")
        {
            pageManage.MouseClickSetPage(1);
        }
        else
        {
            pageManage.MouseClickSetPage(-1);
        }
    }

    /// <summary>
    /// 设置当前页码
    /// </summary>
    public void SetCurrentPage()
    {

    }

    #endregion

    /// <summary>
    /// 生成当前任务信息
    /// </summary>
    /// <param name="oneSave"></param>
    private void ShowSaveMessage(ArchiveShowData oneSave)
    {
        taskTitleLa.text = string.Empty;
        taskMsgLa.text = string.Empty;
        // "[ff0000]...[-]" is NGUI color markup that shows the value in red after the localized
        // caption.
        sceneNameLa.text = Localization.Localize("SaveWindow-Area") + "[ff0000]" + MiniMapConfig.GetChinaSceneName(oneSave.sceneName) + "[-]";
        gameTimeLa.text = Localization.Localize("SaveWindow-GameTime") + "[ff0000]" + getGameTime(oneSave.gameTime) + "[-]";
        gameSystemTimeLa.text = Localization.Localize("SaveWindow-SystemTime") + "[ff0000]" + oneSave.localTime.ToString() + "[-]";
        // Each entry overwrites the label, so only the last task description stays shown, and none
        // if the list is empty.
        foreach (string item in oneSave.taskDes)
        {
            taskMsgLa.text = item;
        }
        // The thumbnail arrives asynchronously; the text fields above are already updated when the
        // coroutine starts.
        StartCoroutine(LoaderTexture(oneSave));
    }

    /// <summary>
    /// 根据游戏时间返回对应的字符串显示
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private string getGameTime(float time)
    {
        // Splits seconds into whole hours, remaining minutes and remaining seconds, e.g. 3725
        // gives 1, 2 and 5.
        int num1 = Mathf.FloorToInt(time / 3600);
        int num2 = Mathf.FloorToInt((time / 60) % 60);
        int num3 = Mathf.FloorToInt(time % 60);
        string temp = string.Empty;
        // Hours and minutes are left out when zero, while seconds are always appended, so 45 gives
        // just "45" plus the seconds suffix.
        if (num1 > 0) temp += num1 + Localization.Localize("SaveWindow-Shi");
        if (num2 > 0) temp += num2 + Localization.Localize("SaveWindow-Fen");
        temp += num3 + Localization.Localize("SaveWindow-Miao");
        return temp;
    }

    /// <summary>
    /// 读取快照图片
    /// </summary>
    /// <param name="oneRead"></param>
    /// <returns></returns>
    private IEnumerator LoaderTexture(ArchiveShowData oneRead)
    {
        // The thumbnail file is found by the save's index under UserData/Snapshot inside
        // Application.dataPath.
        string url = "file:///" + Application.dataPath + "/UserData/Snapshot/thumb_" + oneRead.index + ".jpg";
        WWW www = new WWW(url);
        // Suspends the coroutine until the WWW request has finished.
        yield return www;
        if (www.error == null)
        {
            gamePhotoSp.mainTexture = www.texture;
            gamePhotoSp.transform.localScale = new Vector3(324, 193, 1);
            www.Dispose(); www = null;
            // Releases the request and any assets no longer referenced once the texture has been
            // assigned.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            // A missing or unreadable thumbnail collapses the texture to near-zero scale, the same
            // hidden state ClearData uses.
            gamePhotoSp.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
            gamePhotoSp.mainTexture = null;
        }
    }

    /// <summary>
    /// 选中的按钮变色
    /// </summary>
    /// <param name="imgBtn"></param>
    /// <param name="isShow"></param>
    private void SetClickTitelBG(UIImageButton imgBtn, bool isShow)
    {
        // true restores the unselected look (button active, highlight sprite hidden); false shows
        // the highlight sprite with the button component disabled.
        if (isShow)
        {
            imgBtn.target.spriteName = "kkkkkkkk";
        }
        else
        {
            imgBtn.target.spriteName = imgBtn.hoverSprite;
        }
        imgBtn.enabled = isShow;
        imgBtn.target.enabled = !isShow;
    }

    /// <summary>
    /// 鼠标移上目标，按钮变色
    /// </summary>
    /// <param name="imgBtn"></param>
    /// <param name="isShow"></param>
    private void SetRollOverTitleBG(UIImageButton imgBtn, bool isShow)
    {
        // Unlike SetClickTitelBG, only the target's visibility follows the hover state; the button
        // component is left as it is.
        if (isShow)
        {
            imgBtn.target.spriteName = "kkkkkkkk";
        }
        else
        {
            imgBtn.target.spriteName = imgBtn.hoverSprite;
        }
        imgBtn.target.enabled = isShow;
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    /// <param name="index"></param>
    private void ClearData(int index)
    {
        // Hides the thumbnail by shrinking it rather than deactivating the object.
        gamePhotoSp.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        gamePhotoSp.mainTexture = null;
        taskTitleLa.text = string.Empty;
        sceneNameLa.text = Localization.Localize("SaveWindow-Area");
        gameTimeLa.text = Localization.Localize("SaveWindow-GameTime");
        gameSystemTimeLa.text = Localization.Localize("SaveWindow-SystemTime");
        taskMsgLa.text = string.Empty;
        for (int i = 0; i < saveUIList.Count; i++)
        {
            OneSaveDataAndUI tempUI = (OneSaveDataAndUI)saveUIList[i];
            // Slots with keys below index stay visible, and slot 0 always does.
            if (i < index || i == 0)
            {
                tempUI.mTransObj.SetActive(true);
            }
            else
            {
                tempUI.mTransObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        // In these two scenes the main-menu panel is shown instead of the in-game one, and the
        // slot area moves down 30 units.
        if (Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "GameStart")
        {
            SetCurrOpening(false);
        }
        // While the window is open, title button 5 is shown pressed and disabled; Close reverses
        // it.
        SetGameTitleState(true);
        this.gameObject.SetActive(true);
        // Display runs after activation, so the slots and thumbnail coroutine work on an active
        // object.
        Display();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        //UI
        this.gameObject.SetActive(false);
        SetGameTitleState(false);
        deadOpenWnd.SetActive(false);
        SetTitleVisible(true);
        // Shows the in-game panel and puts moveUI back at zero, undoing any downward shifts made
        // by Open or OpenDeadWnd.
        SetCurrOpening(true);
    }

    /// <summary>
    /// 游戏中角色死亡弹框
    /// </summary>
    public void OpenDeadWnd(bool state)
    {
        // Open runs first, so the panels it sets are then overridden by the state flag.
        Open();
        SetTitleVisible(!state);
        mainOpenWnd.SetActive(!state);
        gameingOpenWnd.SetActive(!state);
        deadOpenWnd.SetActive(state);
        // This shift adds to any shift already made by Open, and only Close resets it.
        moveUI.localPosition = new Vector3(moveUI.localPosition.x, moveUI.localPosition.y - 30, moveUI.localPosition.z);
    }

    /// <summary>
    /// 设置当前界面的弹框
    /// </summary>
    /// <param name="state"></param>
    private void SetCurrOpening(bool state)
    {
        // The main-menu and in-game panels are always set opposite to each other.
        mainOpenWnd.SetActive(!state);
        gameingOpenWnd.SetActive(state);
        if (state)
        {
            moveUI.localPosition = Vector3.zero;
        }
        else
        {
            // Moves relative to the current position, so repeated calls add up until a true call
            // resets it.
            moveUI.localPosition = new Vector3(moveUI.localPosition.x, moveUI.localPosition.y - 30, moveUI.localPosition.z);
        }
    }

    /// <summary>
    /// 设置标题按钮样式
    /// </summary>
    /// <param name="flg"></param>
    private void SetGameTitleState(bool flg)
    {
        for (int i = 0; i < imgBtnList.Count; i++)
        {
            UIImageButton tempBtn = (UIImageButton)imgBtnList[i];
            // Only title button 5 changes state; every button is resized to its sprite afterwards.
            if (i == 5)
            {
                if (flg)
                {
                    tempBtn.enabled = false;
                    tempBtn.target.spriteName = tempBtn.pressedSprite;
                }
                else
                {
                    tempBtn.enabled = true;
                    tempBtn.target.spriteName = tempBtn.normalSprite;
                }
            }
            tempBtn.target.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 显示存档数据
    /// </summary>
    private void Display()
    {
        // Clears any earlier selection so the first page can choose a default slot again.
        if (saveChooseData != null)//如果有选中的设置为null
        {
            SetClickTitelBG((saveUIList[currChooseSave] as OneSaveDataAndUI).bgBtnImg, true);
            saveChooseData = null;
        }
        tempSaveDatas.Clear();
        autoSaveData = Main.archiveMgr.getAutoShowData();
        if (autoSaveData != null)
        {
            tempSaveDatas.Add(0, autoSaveData);
        }
        else//没有自动存档数据，修改button背景
        {
            // With no auto save, slot 0 is reset to its unselected look and key 0 stays null, so
            // the archive list still starts at key 1.
            SetClickTitelBG((saveUIList[0] as OneSaveDataAndUI).bgBtnImg, true);
            tempSaveDatas.Add(0, null);
        }
        ArrayList dataList = Main.archiveMgr.getArchiveShowDatas();
        int index = 1;
        for (int i = 0; i < dataList.Count; i++)
        {
            ArchiveShowData tempOneData = (ArchiveShowData)dataList[i];
            tempSaveDatas.Add(index, tempOneData);
            index += 1;
        }
        if (tempSaveDatas.Count <= 0)
        {
            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
            ClearData(0);
            return;
        }
        // With c = ceil((Count - pageTotal) / lineCount), totalPage is 1 when c <= 0 and c + 1
        // otherwise; e.g. 15 entries, pageTotal 10 and lineCount 1 give c = 5 and 6 pages.
        pageManage.totalPage = (Mathf.CeilToInt((float)(tempSaveDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount)) <= 0 ? 1 : (Mathf.CeilToInt((float)(tempSaveDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount)) + 1;
        pageManage.currentPage = 1;
        ShowCurrPageSaveData(pageManage.currentPage);
    }

    /// <summary>
    /// 显示当前页的存档数据
    /// </summary>
    /// <param name="pageIndex"></param>
    private void ShowCurrPageSaveData(int pageIndex)
    {
        // Offset of the first slot on this page in tempSaveDatas; with lineCount 1 each page moves
        // the view by one entry.
        int index = (pageIndex - 1) * lineCount;
        for (int i = 0; i < saveUIList.Count; i++)
        {
            int ind = i + index;
            bool flg = false;
            OneSaveDataAndUI tempUI = (OneSaveDataAndUI)saveUIList[i];
            ArchiveShowData tempData = null;
            // On page 1 slot 0 is the auto save; its collider is disabled when there is none,
            // which keeps it from being clicked and keeps the null at tempSaveDatas[0] from being
            // read below.
            if (pageIndex == 1 && i == 0)
            {
                if (autoSaveData != null)
                {
                    tempUI.saveBox.enabled = true;
                    flg = true;
                }
                else
                {
                    tempUI.saveBox.enabled = false;
                    tempUI.screneNameLa.text = Localization.Localize("SaveWindow-AutoSave");
                }
            }
            else if (i == 0)
            {
                // On later pages slot 0 shows ordinary archive entries, so it has to be clickable
                // again.
                tempUI.saveBox.enabled = true;
            }
            // Slots past the last entry are hidden instead of being left with stale data.
            if (ind >= tempSaveDatas.Count)
            {
                tempUI.mTransObj.SetActive(false);
            }
            else
            {
                // A disabled collider marks the empty auto-save slot; it is neither bound nor
                // reactivated here.
                if (tempUI.saveBox.enabled)
                {
                    tempData = (ArchiveShowData)tempSaveDatas[ind];
                    tempUI.saveBox.enabled = true;
                    tempUI.oneSaveData = tempData;
                    tempUI.saveIndex = tempData.index;
                    tempUI.screneName = MiniMapConfig.GetChinaSceneName(tempData.sceneName);
                    tempUI.screneNameLa.text = tempUI.screneName;
                    tempUI.taskDatas = tempData.taskDes;
                    tempUI.mTransObj.SetActive(true);
                    if (saveChooseData != null)
                    {
                        // The selected save is now in this slot, so the selection is cleared and
                        // clicked again, which highlights it and recomputes currSaveCount for the
                        // new page.
                        if (saveChooseData == tempData)
                        {
                            saveChooseData = null;
                            OnClickSelectedSaveGame(tempUI.mTransObj);
                        }
                        else
                        {
                            // Other slots get the unselected look, since the slot key that held
                            // the selection may now show a different save.
                            SetClickTitelBG(tempUI.bgBtnImg, true);
                        }
                    }
                    // The auto save shows the auto-save caption instead of its scene name, and is
                    // selected by default when nothing else is.
                    if (flg)
                    {
                        tempUI.screneNameLa.text = Localization.Localize("SaveWindow-AutoSave"); 
                        if (saveChooseData == null)
                        {
                            OnClickSelectedSaveGame(tempUI.mTransObj);
                        }
                    }
                    // With no auto save, the first archive entry on page 1 is selected by default
                    // instead.
                    if (autoSaveData == null && pageIndex == 1 && i == 1 && saveChooseData == null)
                    {
                        OnClickSelectedSaveGame(tempUI.mTransObj);
                    }
                }
            }

        }
    }
}
