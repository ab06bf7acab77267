/*
 * Lists finished tasks in three groups and shows one group at a time in a paged list of title
 * slots with a detail pane. InitAwake must run first: it finds the UI parts, adds a
 * ChangePageManage to the slot grid, and routes every page change to ShowTaskInPage and every
 * wheel event to MouseScrollSetPage. Display then reads the finished tasks from Main.taskMgr,
 * sorts them by id range into the zhu, zhi and qi tables, drops duplicate or empty messages,
 * renumbers the entries from 0 and opens the zhu group. tempDatas holds the group on screen and
 * currSelectedBtn holds the highlighted slot; the paging, click and clear methods all share both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 已完成任务
/// </summary>
public class FinishTaskManage : MonoBehaviour
{
    /// <summary>
    /// Each tab has two image buttons, and SelectedTaskType switches both buttons of a pair
    /// together.
    /// </summary>
    private UIImageButton zhuimg0,zhuimg1,zhiimg0,zhiimg1,teshuimg0,teshuimg1;
    private UILabel taskMsgLa;/*任务的详细说明*/
    private UILabel taskTitleLa;/*任务的标题*/
    private Transform titleParent;/*任务的底部站位符*/
    private Transform zhubtnTrans;
    private Transform zhibtnTrans;
    private Transform teshubtnTrans;
    /// <summary>
    /// Slot whose details are showing. Its highlight stays on, and it ignores hover and repeated
    /// clicks until another slot is chosen or ClearTask resets it.
    /// </summary>
    private UIImageButton currSelectedBtn;
    private ScrollBarReceiveEvent mySCBar;
    private ChangePageManage pageManage;


    /// <summary>
    /// Display fills these with finished tasks keyed 0, 1, 2 and so on per id range, then filters
    /// them in place.
    /// </summary>
    private Hashtable zhuTaskDatas = new Hashtable();
    private Hashtable zhiTaskDatas = new Hashtable();
    private Hashtable qiTaskDatas = new Hashtable();
    /// <summary>
    /// The Res table of the selected group, held by reference. ShowTaskInPage and OnClickTask read
    /// its entries by position.
    /// </summary>
    private Hashtable tempDatas = new Hashtable();

    /// <summary>
    /// Filtered tables renumbered from 0 with no gaps, so on-screen position N can be read as key
    /// N.
    /// </summary>
    private Hashtable zhuTaskDatasRes = new Hashtable();
    private Hashtable zhiTaskDatasRes = new Hashtable();
    private Hashtable qiTaskDatasRes = new Hashtable();

    /// <summary>
    /// Maps the slot number parsed from each grid child's name to that child. ShowTaskInPage and
    /// ClearTask read keys 0 to Count-1, so the numbers must run from 0 with no gaps.
    /// </summary>
    private Hashtable taskList = new Hashtable();

    /// <summary>
    /// Number of slots visible at once, used in the total page count. lineCount is how many entries
    /// one page step moves.
    /// </summary>
    private int pageTotal = 10;
    private int lineCount = 1;

    public void InitAwake()
    {
        this.taskMsgLa = this.transform.Find ("TaskMsgLabel").GetComponent<UILabel>();
        this.taskTitleLa = this.transform.Find ("StageTitleLabel").GetComponent<UILabel>();
        this.titleParent = this.transform.Find("TitlePanel/TaskTitleGrid");
        this.zhubtnTrans = this.transform.Find("ButtonList/ZhuXianButton");
        this.zhibtnTrans = this.transform.Find("ButtonList/ZhiXianButton");
        this.teshubtnTrans = this.transform.Find("ButtonList/TeShuButton");
        this.mySCBar = this.transform.Find("DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();

        UIImageButton[] zhubtns = this.zhubtnTrans.GetComponentsInChildren<UIImageButton>();
        this.zhuimg0 = zhubtns[0];
        this.zhuimg1 = zhubtns[1];
        UIImageButton[] zhibtns = this.zhibtnTrans.GetComponentsInChildren<UIImageButton>();
        this.zhiimg0 = zhibtns[0];
        this.zhiimg1 = zhibtns[1];
        UIImageButton[] teshubtns = this.teshubtnTrans.GetComponentsInChildren<UIImageButton>();
        this.teshuimg0 = teshubtns[0];
        this.teshuimg1 = teshubtns[1];

        // The collider spans the slot grid, so clicks and wheel events over the list reach
        // ChangePageManage and the listener below.
        BoxCollider box = this.titleParent.gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(-4,-175.5f,20);
        box.size = new Vector3(216f,426f,1f);

        pageManage = titleParent.gameObject.AddComponent<ChangePageManage>();
        pageManage.lineCount = lineCount;
        pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
        pageManage.pageTotal = pageTotal;
        pageManage.onMouseClickEvent += OnMouseClickGameUI;
        pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
        pageManage.onMoveScrollEvent += OnMoveScrollGameUI;

        pageManage.onScrollCDTime = 0.0001f;
        
        UIEventListener listener = UIEventListener.Get(box.gameObject);
        listener.onScroll += OnScrollGameUI;

        // Clips the title panel to the list area so that slots outside it are not drawn.
        this.transform.Find("TitlePanel").GetComponent<UIPanel>().clipRange = new Vector4(0f,0f,213.6f,425.3f);

        for (int i =0;i<titleParent.childCount;i++)
        {
            Transform trans = titleParent.GetChild(i); 
            // Names carry an 8-character prefix followed by the slot number. The text from index 8
            // on is parsed, so a name without digits there throws FormatException.
            int num = int.Parse(trans.name.Substring(8,trans.name.Length-8));
            taskList.Add(num,trans.gameObject);
            UIEventListener listenerOne = UIEventListener.Get(trans.gameObject);
            listenerOne.onClick += OnClickTask;
            listenerOne.onHover += OnHoverTask;
            listenerOne.onScroll += OnScrollGameUI;
        }

        // Starts with all slots hidden and nothing selected until Display fills a group.
        ClearTask();      
    }

    private void OnMouseClickGameUI(GameObject go, int page)
    {
        ShowTaskInPage(page);
    }

    private void OnMouseScrollGameUI(GameObject go, int page)
    {
        ShowTaskInPage(page);
    }

    private void OnMoveScrollGameUI(GameObject go, int page)
    {
        ShowTaskInPage(page);
    }

    /// <summary>
    /// The grid collider and every slot both forward the wheel delta here, so scrolling over any
    /// part of the list pages it.
    /// </summary>
    private void OnScrollGameUI(GameObject go,float delta)
    {
        pageManage.MouseScrollSetPage(delta);
    }

    public void Display()
    {
        // Clears and rebuilds all three groups from the task archive on each call, then shows the
        // zhu group.
        int zhuIndex = 0;
        int zhiIndex = 0;
        int qiIndex = 0;

        zhuTaskDatas.Clear();
        zhiTaskDatas.Clear();
        qiTaskDatas.Clear();

        zhuTaskDatasRes.Clear();
        zhiTaskDatasRes.Clear();
        qiTaskDatasRes.Clear();

        TaskArchive taskData = Main.taskMgr.getTaskData();
        List<TaskSaveData> list = taskData.finshTask; 
        foreach(TaskSaveData data in list) 
        {
            // Ids outside all three TaskConfigure ranges fall through every branch and are not
            // listed. The ranges are checked in order, so an id inside two ranges goes to the
            // first.
            int taskid = int.Parse(data.taskid);
            if (taskid >= TaskConfigure.zhuTaskIdMin && taskid <= TaskConfigure.zhuTaskIdMax)
            {
                zhuTaskDatas.Add(zhuIndex,data);
                zhuIndex++;
            }
            else if (taskid >= TaskConfigure.zhiTaskIdMin && taskid <= TaskConfigure.zhiTaskIdMax)
            {
                zhiTaskDatas.Add(zhiIndex,data);
                zhiIndex++;
            }
            else if (taskid >= TaskConfigure.qiTaskIdMin && taskid <= TaskConfigure.qiTaskIdMax)
            {
                qiTaskDatas.Add(qiIndex,data);
                qiIndex++;
            }
        }

        Hashtable hashTable1 = new Hashtable();
        List<object> list1 = new List<object>();
        // Keeps one entry per partMsg. An entry is marked for removal if its message was already
        // seen, is blank or whitespace, or equals one of the two marker strings. Keys are
        // collected first because removing from a Hashtable while enumerating it throws
        // InvalidOperationException.
        foreach (DictionaryEntry de in zhuTaskDatas)
        {
            TaskSaveData tempData =  (TaskSaveData) de.Value;
            if (hashTable1.Contains(tempData.partMsg) || tempData.partMsg.Trim() == string.Empty 
                  || tempData.partMsg == "BAD KEY" || tempData.partMsg == "INIT FAIL")
            {
                list1.Add(de.Key);
            }
            else
            {
                hashTable1.Add(tempData.partMsg,tempData);
            }   
        }
        foreach (object o in list1)
        {
            zhuTaskDatas.Remove(o);
        }
        // Copies the survivors under new keys 0..n-1. For example, if keys 0, 1 and 2 hold
        // messages A, A and B, one A entry is removed and the two remaining entries are keyed 0
        // and 1.
        int index1 = 0;
        foreach (DictionaryEntry de in zhuTaskDatas)
        {
            zhuTaskDatasRes.Add(index1,de.Value);
            index1++;
        }


        // Same filtering and renumbering for the zhi group.
        Hashtable hashTable2 = new Hashtable();
        List<object> list2 = new List<object>();
        foreach (DictionaryEntry de in zhiTaskDatas)
        {
            TaskSaveData tempData =  (TaskSaveData) de.Value;
            if (hashTable2.Contains(tempData.partMsg) || tempData.partMsg.Trim() == string.Empty 
                  || tempData.partMsg == "BAD KEY" || tempData.partMsg == "INIT FAIL")
            {
                list2.Add(de.Key);
            }
            else
            {
                hashTable2.Add(tempData.partMsg,tempData);
            }   
        }
        foreach (object o in list2)
        {
            zhiTaskDatas.Remove(o);
        }
        index1 = 0;
        foreach (DictionaryEntry de in zhiTaskDatas)
        {
            zhiTaskDatasRes.Add(index1,de.Value);
            index1++;
        }


        // Same filtering and renumbering for the qi group.
        Hashtable hashTable3 = new Hashtable();
        List<object> list3 = new List<object>();
        foreach (DictionaryEntry de in qiTaskDatas)
        {
            TaskSaveData tempData =  (TaskSaveData) de.Value;
            if (hashTable3.Contains(tempData.partMsg) || tempData.partMsg.Trim() == string.Empty
                  || tempData.partMsg == "BAD KEY" || tempData.partMsg == "INIT FAIL")
            {
                list3.Add(de.Key);
            }
            else
            {
                hashTable3.Add(tempData.partMsg,tempData);
            }   
        }
        foreach (object o in list3)
        {
            qiTaskDatas.Remove(o);
        }
        index1 = 0;
        foreach (DictionaryEntry de in qiTaskDatas)
        {
            qiTaskDatasRes.Add(index1,de.Value);
            index1++;
        }
        
        // Opens the zhu tab by default, which fills the slots and selects the first entry.
        SelectedTaskType(this.zhubtnTrans.gameObject);
    }

    /// <summary>
    /// true shows the normal sprite and re-enables the button. false shows the hover sprite and
    /// disables the button, marking the active tab so it cannot be clicked again.
    /// </summary>
    private void SetButtonState(UIImageButton btn,bool state)
    {
        if (state == true)
        {
            btn.target.spriteName = btn.normalSprite;
        }
        else
        {
            btn.target.spriteName = btn.hoverSprite;
        }
        btn.enabled = state; 
        btn.target.MakePixelPerfect();
    }

    /// <summary>
    /// 点击不同的任务显示不同的任务（主线，支线，特殊）
    /// </summary>
    /// <param name='go'>
    /// Go.
    /// </param>
    public void SelectedTaskType(GameObject go)
    {
        // The detail labels are cleared up front, and the first slot's click refills them when the
        // group has entries. A name matching none of the three buttons only clears the labels.
        this.taskMsgLa.text = string.Empty;
        this.taskTitleLa.text = string.Empty;
        if (go.name == "ZhuXianButton")
        {       
            SetButtonState(zhuimg0,false);
            SetButtonState(zhuimg1,false);
            SetButtonState(zhiimg0,true);
            SetButtonState(zhiimg1,true);
            SetButtonState(teshuimg0,true);
            SetButtonState(teshuimg1,true);

            CloneOneTask(zhuTaskDatasRes);

        }
        else if (go.name == "ZhiXianButton")
        {
            SetButtonState(zhuimg0,true);
            SetButtonState(zhuimg1,true);
            SetButtonState(zhiimg0,false);
            SetButtonState(zhiimg1,false);
            SetButtonState(teshuimg0,true);
            SetButtonState(teshuimg1,true);
            
            CloneOneTask(zhiTaskDatasRes);        

        }
        else if (go.name == "TeShuButton")
        {
            SetButtonState(zhuimg0,true);
            SetButtonState(zhuimg1,true);
            SetButtonState(zhiimg0,true);
            SetButtonState(zhiimg1,true);
            SetButtonState(teshuimg0,false);
            SetButtonState(teshuimg1,false);
            CloneOneTask(qiTaskDatasRes);
        }
    }

    private void CloneOneTask(Hashtable taskDatas)
    {
        // Assigns the table itself rather than a copy, so later reads see the Res table that
        // Display built.
        tempDatas = taskDatas;
        ClearTask();
        // For an empty group there are no pages and the current page is 1, and ClearTask leaves
        // every slot hidden.
        if (taskDatas.Count <= 0)
        {
            this.pageManage.totalPage = 0;
            this.pageManage.currentPage = 1;
            return;
        }


        // Pages = (entries minus the 10 visible slots) / entries per step, rounded up, plus one.
        // With lineCount 1: 14 tasks gives ceil(4)+1 = 5 pages; 10 tasks gives ceil(0) = 0, so 1
        // page; 7 tasks gives ceil(-3) = -3, so 1 page.
        this.pageManage.totalPage = Mathf.CeilToInt((taskDatas.Count - this.pageManage.pageTotal) 
                                        / (float)this.pageManage.lineCount) <= 0 ? 1 : Mathf.CeilToInt((taskDatas.Count 
                                        - this.pageManage.pageTotal) / (float)this.pageManage.lineCount) + 1;
        this.pageManage.currentPage = 1;

        ShowTaskInPage(this.pageManage.currentPage); 
    }

    private void ShowTaskInPage(int index)
    {
        // Page p starts at entry (p-1)*lineCount, and slot i shows entry start+i. For example,
        // page 3 with lineCount 1 shows entries 2 to 11 in slots 0 to 9.
        int startIndex = (index - 1) * this.lineCount;
        for (int i = 0; i < this.taskList.Count; i ++)
        {
            int finalIndex = startIndex + i;
            GameObject firstTitle = (GameObject)this.taskList[i];
            // Stops at the end of the group, so slots past the last entry keep whatever state they
            // had.
            if (finalIndex >= this.tempDatas.Count)
            {
                break;
            }
            Transform trans_title_0 = firstTitle.transform;
            // Resets the slot's sprite and hides its highlight before setting the title.
            firstTitle.GetComponent<UIImageButton>().normalSprite = "dsdfs";
            firstTitle.GetComponent<UIImageButton>().target.enabled = false;
            TaskSaveData firstData = (TaskSaveData)this.tempDatas[finalIndex];
            UILabel lab01_0 = trans_title_0.Find("Label").GetComponent<UILabel>();
            lab01_0.text = firstData.partTitle;
            firstTitle.SetActive(true);
        }

        if (this.tempDatas.Count > 0)
        {
            // The selection is dropped first because OnClickTask returns early for the slot
            // already selected. Without this, paging while slot 0 is selected would keep the
            // previous page's details.
            if (this.currSelectedBtn != null)
            {
                SetSpriteState(this.currSelectedBtn,true);
                this.currSelectedBtn = null;
            }
            // Selects slot 0, which fills the detail labels with the first entry on this page.
            OnClickTask((GameObject)this.taskList[0]);
        }
    }


    private void OnHoverTask(GameObject go,bool state)
    {
        UIImageButton imgButton = go.GetComponent<UIImageButton>();
        // The selected slot keeps its highlight whatever the hover state.
        if (this.currSelectedBtn != null && this.currSelectedBtn == imgButton)
        {
            return;
        }
        if (state)
        {
            imgButton.target.enabled = true;
        }
        else
        {
            imgButton.target.enabled = false;
        }
    }

    private void OnClickTask(GameObject go)
    {
        UIImageButton imgButton = go.GetComponent<UIImageButton>();
        // Clicking the selected slot again does nothing. Otherwise the previous slot is
        // unhighlighted first.
        if (this.currSelectedBtn != null)
        {
            if (this.currSelectedBtn == imgButton)
            {
                return;
            }
            SetSpriteState(this.currSelectedBtn,true);
        }
        SetSpriteState(imgButton,false);
        this.currSelectedBtn = imgButton;
        // Entry index = slot number + page - 1. For example, slot 2 on page 3 reads entry 4, which
        // matches ShowTaskInPage's start+i while lineCount is 1.
        int finalIndex = int.Parse(go.name.Substring(8,go.name.Length-8));
        finalIndex = finalIndex + this.pageManage.currentPage - 1;
        TaskSaveData taskData = (TaskSaveData)tempDatas[finalIndex];
        this.taskTitleLa.text = taskData.partTitle;
        this.taskMsgLa.text = taskData.partMsg;
    }

    private void SetSpriteState(UIImageButton btn,bool state)
    {
        // true returns a slot to its unselected look: fixed sprite name, highlight hidden, button
        // enabled. false shows the hover sprite, keeps it visible and disables the button while
        // the slot is selected.
        if (state == true)
        {      
            btn.target.spriteName = "dsdfs";
            btn.target.enabled = false;
        }
        else
        {
            btn.target.spriteName = btn.hoverSprite;
            btn.target.enabled = true;
        }
        btn.enabled = state; 
        btn.target.MakePixelPerfect();
    }

    private void ClearTask()
    {
        // Hides every slot and blanks its title. ShowTaskInPage turns back on only the slots that
        // have entries.
        for (int i = 0;i < this.taskList.Count;i++)
        {
            GameObject one = (GameObject)this.taskList[i];
            one.GetComponent<UIImageButton>().normalSprite = "dsdfs";
            one.GetComponent<UIImageButton>().target.enabled = false;
            one.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
            one.SetActive(false);
        }
        this.taskTitleLa.text = string.Empty;
        this.taskMsgLa.text = string.Empty;
        // Restores the selected slot's look before forgetting it, so the slot is not left
        // highlighted when reused.
        if (this.currSelectedBtn != null)
        {
            SetSpriteState(this.currSelectedBtn,true);
        }
        this.currSelectedBtn = null;
    }

    public void OnClickScroll(GameObject go)
    {
        // The bottom arrow moves one step forward, and any other caller moves one step back.
        if (go.name == "BottomImageButton")
        {
            this.pageManage.MouseClickSetPage(1);
        }
        else
        {
            this.pageManage.MouseClickSetPage(-1);
        }
    }

    public void OnDragScroll()
    {

    }
}
