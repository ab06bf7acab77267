/*
 * Drives a task panel with three tabs: one shows a single main-line task in fixed labels, and the
 * other two share a paged list of title rows with a detail area. Display reads the saved tasks
 * from Main.taskMgr, splits them by id range into three tables keyed 0, 1, 2 and so on, then opens
 * the first tab through SelectedTaskType. For the list tabs, CloneOneTask points tempDatas at the
 * chosen table and sets the page count. ShowTaskInPage then fills the rows and selects the first
 * one, and OnClickTask shows its details. InitAwake must run first, since it finds every widget
 * and wires the paging and row events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurrentTaskManage : MonoBehaviour
{
	private UILabel zhuMsgLa;

	private UILabel zhuTitleLa;

	private UISprite zhuTitleSp;

	private UIImageButton zhuimg0;

	private UIImageButton zhuimg1;

	private UIImageButton zhiimg0;

	private UIImageButton zhiimg1;

	private UIImageButton teshuimg0;

	private UIImageButton teshuimg1;

	private GameObject zhuUIObj;

	private GameObject zhiAndTeUIObj;

	/// <summary>
	/// Tasks for each category, keyed by consecutive ints from 0 in save order; Display clears and
	/// refills them.
	/// </summary>
	private Hashtable zhuTaskDatas = new Hashtable();

	private Hashtable zhiTaskDatas = new Hashtable();

	private Hashtable qiTaskDatas = new Hashtable();

	private UILabel zhiAndTeMsgLa;

	private UILabel zhiAndTeTitleLa;

	private Transform titleParent;

	/// <summary>
	/// Title row objects keyed by the number after the first eight characters of their names;
	/// lookups use keys 0 to Count-1, so the rows must be numbered that way.
	/// </summary>
	private Hashtable taskList = new Hashtable();

	/// <summary>
	/// Rows visible at once; together with lineCount it sets how many pages a list needs (see
	/// CloneOneTask).
	/// </summary>
	private int pageTotal = 9;

	/// <summary>
	/// Items advanced per page step, so page p starts at item (p-1)*lineCount.
	/// </summary>
	private int lineCount = 1;

	public GameObject cloneTitleObj;

	private Transform zhubtnTrans;

	private Transform zhibtnTrans;

	private Transform teshubtnTrans;

	/// <summary>
	/// Row currently marked as selected, or null when none is.
	/// </summary>
	private UIImageButton currSelectedBtn;

	/// <summary>
	/// Table currently shown in the list, shared by ShowTaskInPage and OnClickTask as the source
	/// that row indexes point into.
	/// </summary>
	private Hashtable tempDatas = new Hashtable();

	private ScrollBarReceiveEvent mySCBar;

	private ChangePageManage pageManage;

	public void InitAwake()
	{
		zhuMsgLa = base.transform.Find("ZhuXianUI/TaskMsgLabel").GetComponent<UILabel>();
		zhuTitleLa = base.transform.Find("ZhuXianUI/StageTitleLabel").GetComponent<UILabel>();
		zhuTitleSp = base.transform.Find("ZhuXianUI/BigTitleSprite").GetComponent<UISprite>();
		zhubtnTrans = base.transform.Find("ButtonList/ZhuXianButton");
		zhibtnTrans = base.transform.Find("ButtonList/ZhiXianButton");
		teshubtnTrans = base.transform.Find("ButtonList/TeShuButton");
		zhuUIObj = base.transform.Find("ZhuXianUI").gameObject;
		zhiAndTeUIObj = base.transform.Find("ZhiXianAndTeShuUI").gameObject;
		mySCBar = base.transform.Find("ZhiXianAndTeShuUI/DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();
		UIImageButton[] componentsInChildren = zhubtnTrans.GetComponentsInChildren<UIImageButton>();
		zhuimg0 = componentsInChildren[0];
		zhuimg1 = componentsInChildren[1];
		UIImageButton[] componentsInChildren2 = zhibtnTrans.GetComponentsInChildren<UIImageButton>();
		zhiimg0 = componentsInChildren2[0];
		zhiimg1 = componentsInChildren2[1];
		UIImageButton[] componentsInChildren3 = teshubtnTrans.GetComponentsInChildren<UIImageButton>();
		teshuimg0 = componentsInChildren3[0];
		teshuimg1 = componentsInChildren3[1];
		zhiAndTeMsgLa = base.transform.Find("ZhiXianAndTeShuUI/TaskMsgLabel").GetComponent<UILabel>();
		zhiAndTeTitleLa = base.transform.Find("ZhiXianAndTeShuUI/StageTitleLabel").GetComponent<UILabel>();
		titleParent = base.transform.Find("ZhiXianAndTeShuUI/TitlePanel/TaskTitleGrid");
		UIPanel component = base.transform.Find("ZhiXianAndTeShuUI/TitlePanel").GetComponent<UIPanel>();
		// Clip region of the title list; the collider added below is about the same size, so the
		// wheel reaches the list even between rows.
		component.clipRange = new Vector4(0f, 0f, 182f, 378.3f);
		UIButtonMessage component2 = base.transform.Find("ZhiXianAndTeShuUI/DragBar/BottomImageButton").GetComponent<UIButtonMessage>();
		component2.target = base.gameObject;
		component2.functionName = "OnClickScroll";
		UIButtonMessage component3 = base.transform.Find("ZhiXianAndTeShuUI/DragBar/TopImageButton").GetComponent<UIButtonMessage>();
		component3.target = base.gameObject;
		component3.functionName = "OnClickScroll";
		BoxCollider boxCollider = titleParent.gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0f, -158f, 20f);
		boxCollider.size = new Vector3(180f, 380f, 1f);
		// Paging is handed to a ChangePageManage on the grid; its click, wheel and drag events all
		// lead to ShowTaskInPage.
		pageManage = titleParent.gameObject.AddComponent<ChangePageManage>();
		pageManage.lineCount = lineCount;
		pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
		pageManage.pageTotal = pageTotal;
		pageManage.onMouseClickEvent += OnMouseClickGameUI;
		pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
		pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
		pageManage.onScrollCDTime = 0.0001f;
		UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);
		uIEventListener.onScroll += OnScrollGameUI;
		for (int i = 0; i < titleParent.childCount; i++)
		{
			Transform child = titleParent.GetChild(i);
			// Each row name carries its index after an eight-character prefix; a suffix that isn't
			// an integer makes int.Parse throw.
			int key = int.Parse(child.name.Substring(8, child.name.Length - 8));
			taskList.Add(key, child.gameObject);
			UIEventListener uIEventListener2 = UIEventListener.Get(child.gameObject);
			uIEventListener2.onClick += OnClickTask;
			uIEventListener2.onHover += OnHoverTask;
			uIEventListener2.onScroll += OnScrollGameUI;
		}
		// Hides every row; must come after the loop fills taskList and after the detail labels are
		// found.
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

	private void OnScrollGameUI(GameObject go, float delta)
	{
		pageManage.MouseScrollSetPage(delta);
	}

	/// <summary>
	/// Passing false marks a tab as active by showing its hover sprite and disabling the button so
	/// it stops reacting; true restores the normal sprite.
	/// </summary>
	private void SetButtonState(UIImageButton btn, bool state)
	{
		if (state)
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
	/// Clears every detail label, marks the clicked tab's two image buttons active and the rest
	/// normal, and shows the matching panel; any other name only clears the labels.
	/// </summary>
	public void SelectedTaskType(GameObject go)
	{
		zhuMsgLa.text = string.Empty;
		zhuTitleLa.text = string.Empty;
		zhiAndTeMsgLa.text = string.Empty;
		zhiAndTeTitleLa.text = string.Empty;
		if (go.name == "ZhuXianButton")
		{
			SetButtonState(zhuimg0, false);
			SetButtonState(zhuimg1, false);
			SetButtonState(zhiimg0, true);
			SetButtonState(zhiimg1, true);
			SetButtonState(teshuimg0, true);
			SetButtonState(teshuimg1, true);
			zhuUIObj.SetActive(true);
			zhiAndTeUIObj.SetActive(false);
			ShowZhuTask(zhuTaskDatas);
		}
		else if (go.name == "ZhiXianButton")
		{
			SetButtonState(zhuimg0, true);
			SetButtonState(zhuimg1, true);
			SetButtonState(zhiimg0, false);
			SetButtonState(zhiimg1, false);
			SetButtonState(teshuimg0, true);
			SetButtonState(teshuimg1, true);
			zhuUIObj.SetActive(false);
			zhiAndTeUIObj.SetActive(true);
			CloneOneTask(zhiTaskDatas);
		}
		else if (go.name == "TeShuButton")
		{
			SetButtonState(zhuimg0, true);
			SetButtonState(zhuimg1, true);
			SetButtonState(zhiimg0, true);
			SetButtonState(zhiimg1, true);
			SetButtonState(teshuimg0, false);
			SetButtonState(teshuimg1, false);
			zhuUIObj.SetActive(false);
			zhiAndTeUIObj.SetActive(true);
			CloneOneTask(qiTaskDatas);
		}
	}

	public void Display()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		zhuTaskDatas.Clear();
		zhiTaskDatas.Clear();
		qiTaskDatas.Clear();
		TaskArchive taskData = Main.taskMgr.getTaskData();
		List<TaskSaveData> taskSave = taskData.taskSave;
		foreach (TaskSaveData item in taskSave)
		{
			// Ids are parsed from strings and tested against the TaskConfigure ranges in order; an
			// id in none of them is left out.
			int num4 = int.Parse(item.taskid);
			if (num4 >= TaskConfigure.zhuTaskIdMin && num4 <= TaskConfigure.zhuTaskIdMax)
			{
				zhuTaskDatas.Add(num, item);
				num++;
			}
			else if (num4 >= TaskConfigure.zhiTaskIdMin && num4 <= TaskConfigure.zhiTaskIdMax)
			{
				zhiTaskDatas.Add(num2, item);
				num2++;
			}
			else if (num4 >= TaskConfigure.qiTaskIdMin && num4 <= TaskConfigure.qiTaskIdMax)
			{
				qiTaskDatas.Add(num3, item);
				num3++;
			}
		}
		// A refresh always opens on the main-line tab.
		SelectedTaskType(zhubtnTrans.gameObject);
	}

	private void ShowZhuTask(Hashtable taskDatas)
	{
		// Only the first main-line task is shown; if key 0 is missing the Hashtable gives null and
		// the labels stay cleared.
		TaskSaveData taskSaveData = (TaskSaveData)taskDatas[0];
		if (taskSaveData != null)
		{
			zhuMsgLa.text = taskSaveData.partMsg;
			zhuTitleLa.text = taskSaveData.partTitle;
			zhuTitleSp.spriteName = taskSaveData.taskid;
			zhuTitleSp.MakePixelPerfect();
		}
	}

	private void CloneOneTask(Hashtable taskDatas)
	{
		tempDatas = taskDatas;
		ClearTask();
		if (taskDatas.Count <= 0)
		{
			// Empty list: no pages, no rows shown and nothing selected.
			pageManage.totalPage = 0;
			pageManage.currentPage = 1;
		}
		else
		{
			// With 12 tasks, pageTotal 9 and lineCount 1, (12-9)/1 = 3 is positive, so there are
			// ceil(3)+1 = 4 pages, starting at items 0, 1, 2 and 3; 9 or fewer tasks give 1 page.
			pageManage.totalPage = (((float)(taskDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount > 0f) ? (Mathf.CeilToInt((float)(taskDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) + 1) : 1);
			pageManage.currentPage = 1;
			ShowTaskInPage(pageManage.currentPage);
		}
	}

	private void ShowTaskInPage(int index)
	{
		// First item on the page: page 3 with lineCount 1 starts at item 2, so row i shows item
		// 2+i.
		int num = (index - 1) * lineCount;
		for (int i = 0; i < taskList.Count; i++)
		{
			int num2 = num + i;
			GameObject gameObject = (GameObject)taskList[i];
			if (num2 >= tempDatas.Count)
			{
				break;
			}
			Transform transform = gameObject.transform;
			// Resets the row to its unselected look before filling it.
			gameObject.GetComponent<UIImageButton>().normalSprite = "dsdfs";
			gameObject.GetComponent<UIImageButton>().target.enabled = false;
			TaskSaveData taskSaveData = (TaskSaveData)tempDatas[num2];
			UILabel component = transform.Find("Label").GetComponent<UILabel>();
			component.text = taskSaveData.partTitle;
			gameObject.SetActive(true);
		}
		if (tempDatas.Count > 0)
		{
			// The old selection is cleared first so OnClickTask won't return early when row 0 was
			// already selected; this keeps the detail area in step with the new page.
			if (currSelectedBtn != null)
			{
				SetSpriteState(currSelectedBtn, true);
				currSelectedBtn = null;
			}
			OnClickTask((GameObject)taskList[0]);
		}
	}

	/// <summary>
	/// Lights a row's target while the pointer is over it; the selected row is skipped so its
	/// highlight stays.
	/// </summary>
	private void OnHoverTask(GameObject go, bool state)
	{
		UIImageButton component = go.GetComponent<UIImageButton>();
		if (currSelectedBtn != null && currSelectedBtn == component)
		{
			return;
		}
		if (state)
		{
			component.target.enabled = true;
		}
		else
		{
			component.target.enabled = false;
		}
	}

	/// <summary>
	/// true returns a row to unselected (a fixed sprite name, target hidden, button enabled); false
	/// shows the hover sprite and disables the button to mark the row selected.
	/// </summary>
	private void SetSpriteState(UIImageButton btn, bool state)
	{
		if (state)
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

	private void OnClickTask(GameObject go)
	{
		UIImageButton component = go.GetComponent<UIImageButton>();
		// Clicking the row that is already selected does nothing.
		if (currSelectedBtn != null)
		{
			if (currSelectedBtn == component)
			{
				return;
			}
			SetSpriteState(currSelectedBtn, true);
		}
		SetSpriteState(component, false);
		currSelectedBtn = component;
		// Row to data: the row number from the name plus currentPage-1; row 2 on page 3 gives item
		// 4, the same item ShowTaskInPage placed there.
		int num = int.Parse(go.name.Substring(8, go.name.Length - 8));
		num += pageManage.currentPage - 1;
		TaskSaveData taskSaveData = (TaskSaveData)tempDatas[num];
		zhiAndTeTitleLa.text = taskSaveData.partTitle;
		// Expired tasks get a localized note appended in red NGUI color tags.
		zhiAndTeMsgLa.text = (taskSaveData.isPastDue ? (taskSaveData.partMsg + "([ff0000]" + Localization.Localize("renwuguoqi") + "[-])") : taskSaveData.partMsg);
	}

	private void ClearTask()
	{
		for (int i = 0; i < taskList.Count; i++)
		{
			GameObject gameObject = (GameObject)taskList[i];
			gameObject.GetComponent<UIImageButton>().normalSprite = "dsdfs";
			gameObject.GetComponent<UIImageButton>().target.enabled = false;
			gameObject.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
			gameObject.SetActive(false);
		}
		zhiAndTeMsgLa.text = string.Empty;
		zhiAndTeTitleLa.text = string.Empty;
		if (currSelectedBtn != null)
		{
			SetSpriteState(currSelectedBtn, true);
		}
		currSelectedBtn = null;
	}

	/// <summary>
	/// The bottom arrow moves one page forward and any other sender moves one page back.
	/// </summary>
	public void OnClickScroll(GameObject go)
	{
		if (go.name == "BottomImageButton")
		{
			pageManage.MouseClickSetPage(1);
		}
		else
		{
			pageManage.MouseClickSetPage(-1);
		}
	}

	public void OnDragScroll()
	{
	}
}
