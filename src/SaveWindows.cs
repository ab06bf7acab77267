/*
 * Drives the save-game window. It binds a fixed set of on-screen save slots and title buttons
 * found by child path, loads the archive list from Main.archiveMgr into tempSaveDatas, and shows
 * one page of it by mapping slot i to list entry i + (page - 1) * lineCount. ChangePageManage
 * turns wheel, click and scrollbar input into page numbers, and all of them end in
 * ShowCurrPageSaveData. Selecting a slot stores its ArchiveShowData in saveChooseData and fills
 * the right-hand detail panel, including a thumbnail loaded by coroutine. Saves go through
 * PopClickSureSaveGame with currSaveCount, and FlushSavaGame, called with stage 1 then stage 2,
 * blocks repeat saves and refreshes the list; InitAwake must run before Open.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SaveWindows : MonoBehaviour
{
    /// <summary>
    /// Keyed by the number parsed from each title child's name after its five-character prefix;
    /// SetGameTitleState reads the keys 0 to Count-1.
    /// </summary>
    Hashtable imgBtnList = new Hashtable();   //按钮列表
    /// <summary>
    /// Keyed by the slot number parsed after an eight-character name prefix; every slot handler
    /// reparses the clicked object's name the same way to find its entry.
    /// </summary>
    Hashtable saveUIList = new Hashtable();  //存档按钮
    /// <summary>
    /// Keys run 0 to n-1 in the order getArchiveShowDatas returns, and Display rebuilds the table.
    /// </summary>
    Hashtable tempSaveDatas = new Hashtable();     //存档中显示的数据

    ScrollBarReceiveEvent mySCBar;      //滑动条

    UILabel taskTitleLa;    //任务标题
    UILabel sceneNameLa;     //场景名
    UILabel gameTimeLa;       //游戏时间
    UILabel gameSystemTimeLa;   //游戏实际时间
    UILabel taskMsgLa;       //任务描述
    UITexture gamePhotoSp;     //游戏截图
    
    /// <summary>
    /// Entries moved per page step; with 1, each page shifts the visible window by a single save.
    /// </summary>
    int lineCount = 1;       //多少行 一页
    /// <summary>
    /// One-based position in tempSaveDatas passed to archiveMgr.Save; OnClickNewSaveGame sets it to
    /// 0 for a new save.
    /// </summary>
    int currSaveCount;    //当前选择栏位

    /// <summary>
    /// Number of visible slots, handed to ChangePageManage and used when computing the page count.
    /// </summary>
    int pageTotal = 9;   //总栏位数
    /// <summary>
    /// Slot key (not list position) of the highlighted slot, used to restore that slot's background
    /// when the selection moves.
    /// </summary>
    int currChooseSave;  //当前选择的存档格子
    int fullSaveIndex = 100;  //最大存储数量

    /// <summary>
    /// True between stage 1 and stage 2 of FlushSavaGame; while it is set, PopClickSureSaveGame
    /// ignores requests.
    /// </summary>
    bool isSaveGame;

    /// <summary>
    /// Compared by reference against slot data, so a selection can be found again after the page
    /// changes.
    /// </summary>
    ArchiveShowData saveChooseData = null;   //选择的存档
    ChangePageManage pageManage;
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitAwake()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        mySCBar = transform.Find("CenterAnchor/DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();
        
        Transform titleObj = transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        for (int i = 0; i < titleObj.childCount; i++)
        {
            Transform child = titleObj.GetChild(i);
            int index = int.Parse(child.name.Substring(5, child.name.Length - 5));//读取索引用作计算开始的按钮
            imgBtnList.Add(index, child.Find("Image Button").GetComponent<UIImageButton>());
        }
        Transform saveBGUI = transform.Find("CenterAnchor/SaveGridUI");
        // The collider lets the grid background receive NGUI scroll events, not only the slot
        // children.
        BoxCollider saveBoxcollider = saveBGUI.gameObject.AddComponent<BoxCollider>();
        // Every page change from a click, the wheel or scrollbar movement arrives as a page number
        // and redraws through ShowCurrPageSaveData.
        pageManage = saveBGUI.gameObject.AddComponent<ChangePageManage>(); //加载鼠标滑轮的管理
        pageManage.lineCount = lineCount;
        pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
        pageManage.pageTotal = pageTotal;
        pageManage.onMouseClickEvent += OnMouseClickGameUI;
        pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
        pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
        pageManage.onScrollCDTime = 0.0001f;
        UIEventListener saveBGListener = UIEventListener.Get(saveBoxcollider.gameObject);
        saveBGListener.onScroll += OnScrollGameUI;   

        for (int i = 0; i < saveBGUI.childCount; i++)
        {
            Transform child = saveBGUI.GetChild(i);
            OneSaveDataAndUI oneSaveDataAndUI = new OneSaveDataAndUI();
            string name = child.name;
            int index = int.Parse(child.name.Substring(8, name.Length - 8));//读取索引用作计算开始的按钮
            UIImageButton bgBtnImg = child.GetComponent<UIImageButton>();  //背景按钮
            
            saveUIList.Add(index, oneSaveDataAndUI);
            oneSaveDataAndUI.bgBtnImg = bgBtnImg;
            oneSaveDataAndUI.mTransObj = child.gameObject;
            oneSaveDataAndUI.screneNameLa = child.Find("Label").GetComponent<UILabel>();

            UIEventListener listener = UIEventListener.Get(child.gameObject);
            listener.onClick += OnClickSelectedSaveGame;
            listener.onDoubleClick += OnDoubleClickSaveGame;
            listener.onHover += OnHoverSaveGame;
            // The wheel over a slot is forwarded too, so scrolling works wherever the pointer is
            // inside the grid.
            listener.onScroll += OnScrollGameUI;   //加载鼠标滑轮事件
        }

        taskTitleLa = transform.Find("RightAnchor/TitleLabel").GetComponent<UILabel>();
        sceneNameLa = transform.Find("RightAnchor/AreaLabel").GetComponent<UILabel>();
        gameTimeLa = transform.Find("RightAnchor/GameTimeLabel").GetComponent<UILabel>();
        gameSystemTimeLa = transform.Find("RightAnchor/SaveGameTimeLabel").GetComponent<UILabel>();
        taskMsgLa = transform.Find("RightAnchor/GameMsgLabel").GetComponent<UILabel>();

        gamePhotoSp = transform.Find("RightAnchor/CurrSaveMap").GetComponent<UITexture>();

        // Starts with every slot hidden and the detail labels holding only their captions; Open
        // fills them through Display.
        ClearData(0);
    }

    private void OnMouseClickGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }

    private void OnMouseScrollGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }

    private void OnMoveScrollGameUI(GameObject go, int page)
    {
        ShowCurrPageSaveData(page);
    }
    /// <summary>
    /// 鼠标滚轮 窗口
    /// </summary>
    private void OnScrollGameUI(GameObject go, float delta)
    {
        pageManage.MouseScrollSetPage(delta);
    }

    /// <summary>
    /// 点击选择存档栏位
    /// </summary>
    /// <param name="go"></param>
    private void OnClickSelectedSaveGame(GameObject go)
    {
        int index = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI _data = (OneSaveDataAndUI)saveUIList[index];
        // Clicking the already-selected save does nothing; otherwise the previously selected slot
        // gets its background restored first.
        if (saveChooseData != null)
        {
            if (saveChooseData == _data.oneSaveData)
                return;
            else
                SetClickTitelBG((saveUIList[currChooseSave] as OneSaveDataAndUI).bgBtnImg, true);
        }

        // Example: with lineCount 1, page 3 and slot 2, this gives 2 + 2 + 1 = 5, the one-based
        // position of the entry this slot shows.
        currSaveCount = index + (pageManage.currentPage - 1) * lineCount + 1;

        saveChooseData = _data.oneSaveData;
        currChooseSave = index;

        SetClickTitelBG(_data.bgBtnImg, false);
        ShowSaveMessage(_data.oneSaveData);
    }

    private void OnDoubleClickSaveGame(GameObject go)
    {
        int index = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI _data = (OneSaveDataAndUI)saveUIList[index];

        // A double click records the position and data without changing highlights, then goes
        // straight to the save prompt.
        currSaveCount = index + (pageManage.currentPage - 1) * lineCount + 1;
        saveChooseData = _data.oneSaveData;

        OpenPromptSaveGame();
    }

    public void OpenPromptSaveGame()
    {
        // With nothing selected, the game saves straight to position 1 without a prompt; otherwise
        // SaveGamePopWnd opens with the chosen save's localized scene name.
        if (saveChooseData == null)
        {
            currSaveCount = 1;
            PopClickSureSaveGame();
        }
        else
            SaveGamePopWnd.OpenSaveGamePopWnd(MiniMapConfig.GetChinaSceneName(saveChooseData.sceneName));
    }

    /// <summary>
    /// 确认保存游戏
    /// </summary>
    public void PopClickSureSaveGame()
    {
        if (isSaveGame)
            return;

        Main.archiveMgr.Save(currSaveCount);
    }

    private void OnHoverSaveGame(GameObject go, bool state)
    {
        // The selected slot keeps its selection look, so hover only changes the other slots.
        int index = int.Parse(go.name.Substring(8, go.name.Length - 8));
        OneSaveDataAndUI _data = (OneSaveDataAndUI)saveUIList[index];

        if (saveChooseData != null)
        {
            if (saveChooseData == _data.oneSaveData)
                return;
        }
        SetRollOverTitleBG(_data.bgBtnImg, state);
    }

    /// <summary>
    /// 上一页下一页
    /// </summary>
    /// <param name="go"></param>
    public void OnClickChangeLine(GameObject go)
    {
        // Any other button name pages back by one.
        if (go.name == "BottomImageButton") //下页
            pageManage.MouseClickSetPage(1);
        else
            pageManage.MouseClickSetPage(-1);

    }

    public void SetCurrentPage()
    {

    }

    /// <summary>
    /// 选中任务数据
    /// </summary>
    private void ShowSaveMessage(ArchiveShowData oneSave)
    {
        taskTitleLa.text = string.Empty;
        taskMsgLa.text = string.Empty;

        // The [ff0000]...[-] markup is NGUI color syntax, showing each value in red after its
        // localized caption.
        sceneNameLa.text = Localization.Localize("SaveWindow-Area") + "[ff0000]" + MiniMapConfig.GetChinaSceneName(oneSave.sceneName) + "[-]";
        gameTimeLa.text = Localization.Localize("SaveWindow-GameTime") + "[ff0000]" + getGameTime(oneSave.gameTime) + "[-]";
        gameSystemTimeLa.text = Localization.Localize("SaveWindow-SystemTime") + "[ff0000]" + oneSave.localTime + "[-]";

        // Each task overwrites the label, so only the last entry of taskDes is shown; an empty
        // list leaves the label blank.
        foreach (string task in oneSave.taskDes)
        {
            taskMsgLa.text = task;
        }
        // The thumbnail loads asynchronously after the text is already shown.
        StartCoroutine(LoaderTexture(oneSave));
    }
    /// <summary>
    /// 得到游戏时间 并现实
    /// </summary>
    private string getGameTime(float time)
    {
        // Example: 3725 seconds gives hh 1, mm 2, ss 5, rendered as 1, hour text, 2, minute text,
        // 5, second text; hours and minutes are left out when zero, seconds never are.
        int hh = Mathf.FloorToInt(time / 3600);
        int mm = Mathf.FloorToInt((time / 60) % 60);
        int ss = Mathf.FloorToInt(time % 60);
        string msg = string.Empty;

        if (hh > 0)
            msg = msg + hh + Localization.Localize("SaveWindow-Shi");
        if (mm > 0)
            msg = msg + mm + Localization.Localize("SaveWindow-Fen");
        msg = msg + ss + Localization.Localize("SaveWindow-Miao");

        return msg;
    }
    /// <summary>
    /// 得到图片
    /// </summary>
    IEnumerator LoaderTexture(ArchiveShowData oneRead)
    {
        // The thumbnail file is chosen by the save's index under UserData/Snapshot in the data
        // folder.
        string url = "file:///" + Application.dataPath + "/UserData/Snapshot/thumb_" + oneRead.index + ".jpg";
        WWW www = new WWW(url);
        yield return www;
        // On success the texture is sized to 324 by 193 through its scale; on error it is shrunk
        // to almost nothing and cleared, which hides the picture.
        if (www.error == null)
        {
            gamePhotoSp.mainTexture = www.texture;
            gamePhotoSp.transform.localScale = new Vector3(324f, 193f, 1);
            www.Dispose();
            www = null;
            Resources.UnloadUnusedAssets();
        }
        else
        {
            gamePhotoSp.transform.localScale = new Vector3(0.001f, 0.001f, 1);
            gamePhotoSp.mainTexture = null;
        }
    }
    /// <summary>
    /// 鼠标点击任务标题颜色
    /// </summary>
    private void SetClickTitelBG(UIImageButton imgBtn, bool isShow)
    {
        // isShow true returns a slot to its unselected look, with the fixed sprite, the button
        // component on and the target hidden; false puts the hover sprite on a visible target with
        // the button component off, which marks the selection.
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
    /// 鼠标划过任务标题颜色
    /// </summary>
    private void SetRollOverTitleBG(UIImageButton imgBtn, bool isShow)
    {
        // Only the target's visibility and sprite change; the button component's enabled state
        // stays as SetClickTitelBG left it.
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
    /// 打开窗口清空数据
    /// </summary>
    private void ClearData(int index)
    {
        gamePhotoSp.transform.localScale = new Vector3(0.001f, 0.001f, 1);
        gamePhotoSp.mainTexture = null;
        taskTitleLa.text = string.Empty;
        sceneNameLa.text = Localization.Localize("SaveWindow-Area");
        gameTimeLa.text = Localization.Localize("SaveWindow-GameTime");
        gameSystemTimeLa.text = Localization.Localize("SaveWindow-SystemTime");
        taskMsgLa.text = string.Empty;

        // Slots with a key below index are shown and the rest hidden, so ClearData(0) hides all of
        // them.
        for (int i = 0; i < saveUIList.Count; i++)
        {
            OneSaveDataAndUI _data = (OneSaveDataAndUI)saveUIList[i];
            if (i < index)
                _data.mTransObj.SetActive(true);
            else
                _data.mTransObj.SetActive(false);
        }
    }

    public void Open()
    {
        // The object is activated before Display because Display can start the thumbnail
        // coroutine, which Unity only allows on an active object.
        SetGameTitleState(true);
        gameObject.SetActive(true);
        Display();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        SetGameTitleState(false);
    }

    private void SetGameTitleState(bool flg)
    {
        for (int i = 0; i < imgBtnList.Count; i++)
        {
            UIImageButton btn = (UIImageButton)imgBtnList[i];
            // Only the entry with key 5 switches to its pressed sprite and disabled state while
            // the window is open, and back to normal on close.
            if (i == 5)
            {
                if (flg)
                {
                    btn.enabled = false;
                    btn.target.spriteName = btn.pressedSprite;
                }
                else
                {
                    btn.enabled = true;
                    btn.target.spriteName = btn.normalSprite;
                }
            }
            //对齐像素
            btn.target.MakePixelPerfect();
        }
    }
    /// <summary>
    /// 存储
    /// </summary>
    public void FlushSavaGame(int index, ArchiveShowData oneSave)
    {
        // Stage 1 marks a save in progress; stage 2 ends it, reloads the list if the window is
        // visible and shows a prompt. A save whose index is 0 gets the auto-save messages, and
        // other stage values do nothing.
        if (index == 1)
        {
            isSaveGame = true;
            if (oneSave.index == 0)
                FightUIInterface.ShowPromptText(Localization.Localize("SaveWindow-startAutoSave"), 1, 3f);
        }
        else if (index == 2)
        {
            isSaveGame = false;
            if (gameObject.activeSelf)
                Display();

            if (oneSave.index == 0)
                FightUIInterface.ShowPromptText(Localization.Localize("SaveWindow-autoSaveCG"), 1, 3f);
            else
                FightUIInterface.ShowPromptText(Localization.Localize("SaveWindow-SucceedSaveGame"), 1, 3f);
        }
    }
    /// <summary>
    /// 新存档
    /// </summary>
    public void OnClickNewSaveGame()
    {
        // Refuses once 100 saves are listed; otherwise position 0 is passed on as a new save.
        if (tempSaveDatas.Count >= fullSaveIndex)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("SaveWindow-MaxSave"), 2, 3f);
            return;
        }

        currSaveCount = 0;
        PopClickSureSaveGame();
    }

    /// <summary>
    /// 显示存档
    /// </summary>
    private void Display()
    {
        // The selection is dropped before reloading, because the old ArchiveShowData objects are
        // replaced and could no longer match by reference.
        if (saveChooseData != null)
        {
            SetClickTitelBG((saveUIList[currChooseSave] as OneSaveDataAndUI).bgBtnImg, true);
            saveChooseData = null;
        }

        tempSaveDatas.Clear();
        ArrayList list = Main.archiveMgr.getArchiveShowDatas();
        for (int i = 0; i < list.Count; i++)
        {
            ArchiveShowData _data = (ArchiveShowData)list[i];
            tempSaveDatas.Add(i, _data);
        }
        if (tempSaveDatas.Count <= 0)
        {
            // With no saves there are no pages, and every slot is hidden.
            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
            ClearData(0);
            return;
        }
        else
        {
            // Example with 9 slots and lineCount 1: 12 saves give ceil(3) + 1 = 4 pages, with page
            // 4 showing entries 3 to 11; 9 or fewer saves give a result of 0 or less, so the count
            // is 1.
            pageManage.totalPage = Mathf.CeilToInt((float)(tempSaveDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) <= 0 ? 1 : Mathf.CeilToInt((float)(tempSaveDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) + 1;
            pageManage.currentPage = 1;
            ShowCurrPageSaveData(pageManage.currentPage);
        }
    }
    /// <summary>
    /// 显示存档
    /// </summary>
    private void ShowCurrPageSaveData(int pageIndex)
    {
        int dataIndex = (pageIndex - 1) * lineCount;
        for (int i = 0; i < saveUIList.Count; i++)
        {
            int xi = i + dataIndex;
            OneSaveDataAndUI _data = (OneSaveDataAndUI)saveUIList[i];
            // Slots past the end of the list are hidden, so a short list leaves trailing slots
            // empty.
            if (xi >= tempSaveDatas.Count)
            {
                _data.mTransObj.SetActive(false);
            }
            else
            {
                ArchiveShowData oneData = (ArchiveShowData)tempSaveDatas[xi];
                _data.oneSaveData = oneData;
                _data.saveIndex = oneData.index;
                _data.screneName = MiniMapConfig.GetChinaSceneName(oneData.sceneName);
                _data.screneNameLa.text = _data.screneName;
                _data.taskDatas = oneData.taskDes;
                _data.mTransObj.SetActive(true);

                if (saveChooseData != null)
                {
                    if (saveChooseData == oneData)
                    {
                        // Cleared first so that OnClickSelectedSaveGame neither returns early nor
                        // restores the background of the old slot key.
                        saveChooseData = null;
                        OnClickSelectedSaveGame(_data.mTransObj);
                    }
                    else
                    {
                        // Every other visible slot is reset to the unselected look, since slots
                        // are reused for different saves on each page.
                        SetClickTitelBG(_data.bgBtnImg, true);
                    }
                }
                else if (i == 0 && pageIndex == 1)
                {
                    OnClickSelectedSaveGame(_data.mTransObj);
                }
            }
        }
    }
}

/// <summary>
/// Pairs one grid child's UI objects with the save data it currently shows; ShowCurrPageSaveData
/// rewrites the data fields on each page change.
/// </summary>
public class OneSaveDataAndUI
{
    public GameObject mTransObj;
    public UILabel screneNameLa;
    public string screneName;
    public UIImageButton bgBtnImg;
    public ArchiveShowData oneSaveData;
    public int saveIndex;
    public List<string> taskDatas;
    public BoxCollider saveBox;
}
