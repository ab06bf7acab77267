/*
 * Lists the current hero's realize-skill items for one skill in a fixed grid of slots and pages
 * through them a row at a time. InitAwake wires every slot once and hides the window. Open shows
 * it, and Display filters the items into tempItemList, sets the page count and draws page 1
 * through ShowItemInPage. Paging and scroll-bar calls move currPageCount and redraw, and clicking
 * a filled slot stores currItemID and opens the confirmation window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class LingWuBagManage : MonoBehaviour {

	/// <summary>
	/// Maps slot index to slot component; ShowItemInPage and ClearItemData look up keys 0 to
	/// Count-1, so slot names must yield exactly those indices.
	/// </summary>
	Hashtable itemList = new Hashtable();
	/// <summary>
	/// Holds the filtered items keyed 0, 1, 2 and so on, in the order GetAllItems returns them; it
	/// is rebuilt on every Display.
	/// </summary>
	Hashtable tempItemList = new Hashtable();
	int lineCount = 5;
	int pageTotal = 35;
	
	int currPageCount;
	int totalPageCount;
	ScrollBarReceiveEvent mySCBar;
	public static int currItemID;
	public void InitAwake() {
		mySCBar = transform.Find("DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();
		Transform itemTable = transform.Find("ItemPanel/ItemsTable");
		for( int i = 0 ; i < itemTable.childCount ; i++ ) {
			Transform tem = itemTable.GetChild(i);
			// A slot's index is whatever follows the first nine characters of its name.
			int itemIndex = int.Parse(tem.name.Substring(9, tem.name.Length - 9));
			OneItemDragEvent itemEvent = tem.Find("OnlyCanBox").GetComponent<OneItemDragEvent>();
			itemEvent.InitAwake(null);
			GameUIItemDate iDate = itemEvent.GetItemData();			
			iDate.posTween = tem.GetComponent<TweenPosition>();
			iDate.posTween.from = tem.localPosition;
			iDate.posTween.to = tem.localPosition;
			iDate.posTween.eventReceiver = gameObject;
			iDate.imgNumObj = tem.Find("ItemNumberGrid").GetComponent<ImageNumberSet>();
			iDate.imgNumObj.InitAwake(true);
			iDate.isHaveItem = false;
			SetUIObjectEvent(iDate);
			itemList.Add(itemIndex, itemEvent);
			//移到技能品字上设置信息
			UIEventListener itemEventListener = UIEventListener.Get(itemEvent.gameObject);
			itemEventListener.onHover += OnHoverItem;
		}
		Close();
	}
	//显示悬浮信息
	private void OnHoverItem(GameObject go, bool state) {
		OneItemDragEvent itemEvent = go.GetComponent<OneItemDragEvent>();
		if(itemEvent.GetItemData().isHaveItem == false)
			return;		
		BagItemTipManage.OnHoverItem(state, itemEvent);
	}

	private void SetUIObjectEvent(GameUIItemDate ui) {
		ui.eventObj = gameObject;
		ui.onClickName = "ItemOnClickEvent";
	}

	public void ItemOnClickEvent(OneItemDragEvent itemEvent) {
		// Hides any open tip before the confirmation window opens; currItemID keeps the clicked
		// item for later reading.
		BagItemTipManage.OnHoverItem(false, null);
		currItemID = itemEvent.GetItemData().itemID;
		LingWuSureWindow.OpenSkillPopWnd(itemEvent.GetItemData().iconSp.spriteName, SkillManage.currSkill.zsIconSp.spriteName);
	}

	private void Display(int zsID) {
		SortedList<int, Item> sortlist = Main.itemMgr.GetAllItems();
		tempItemList.Clear();
		int i = 0;
		foreach(KeyValuePair<int, Item> iter in sortlist) {
			Item item = iter.Value;
			// Keeps only realize-skill items that have realize data for the current hero, this
			// skill and the item.
			if(item.eType == ItemType.RealizeSkill && Main.actorMgr.GetRealizeSkillInfo(UIRoleHeadList.currHeroID, zsID, item.nID) != null) {
				tempItemList.Add(i, item);
				i++;
			}
		}
		// With no matching items the page count stays 0, which makes next/previous paging do
		// nothing, and the slots are cleared.
		if(tempItemList.Count <= 0) {
			ClearItemData();
			totalPageCount = 0;
			currPageCount = 1;
			return;
		}
		// Up to pageTotal items fit on one page, and every further lineCount items add a page. For
		// example, 42 items give ceil((42-35)/5) = 2, so 3 pages; 35 or fewer give 1.
		totalPageCount = Mathf.CeilToInt((tempItemList.Count - pageTotal) / (float)lineCount) <= 0 ? 1 : Mathf.CeilToInt((tempItemList.Count - pageTotal) / (float)lineCount) + 1;
		currPageCount = 1;
		mySCBar.totalStepPoint = totalPageCount - 1;
		ShowItemInPage(currPageCount);
	}

	public void Open(int zsID) {
		transform.parent.gameObject.SetActive(true);
		Display(zsID);
	}

	public void Close() {
		transform.parent.gameObject.SetActive(false);
	}
	//显示当前翻页的道具
	private void ShowItemInPage(int index) {
		ClearItemData();
		// Pages overlap: page p starts at item (p-1)*lineCount, so page 3 of 42 items fills slots
		// from item 10 until the items or the slots run out.
		int firstIndex = (index - 1) * lineCount;
		mySCBar.SetScrollValuePoint(currPageCount - 1);
		for(int i = 0 ; i < itemList.Count && firstIndex + i < tempItemList.Count ; i++) {
			int ig = firstIndex + i;
			OneItemDragEvent itemEvent = itemList[i] as OneItemDragEvent;
			GameUIItemDate iDate = itemEvent.GetItemData();
			Item temp = tempItemList[ig] as Item;
			iDate.itemID = temp.itemInfo.nID;
			iDate.itemIcon = temp.itemInfo.szIcon;
			iDate.itemNum = temp.nNum;
			iDate.itemName = temp.itemInfo.szName;
			iDate.iconSp.spriteName = BagItemManage.CheckAtlasIcon(temp.itemInfo.szIcon , "1150");
			iDate.imgNumObj.SetShowNumber(temp.nNum);
			iDate.iconSp.MakePixelPerfect();
			iDate.isHaveItem = true;
			iDate.iconSp.enabled = iDate.isHaveItem;
			iDate.isItem = true;
			iDate.itemType = temp.itemInfo.eBodyPart.ToString();
			iDate.itemMsg = temp.itemInfo.szTips;
			iDate.needLevel = temp.itemInfo.nUseLevel;
			iDate.fCDTime = temp.itemInfo.nCDTime;
			iDate.equipAttributMsg = temp.itemInfo.GetEquipAttributeInfo();
			iDate.bgType = temp.itemInfo.eType;
			iDate.mBodyPart = temp.itemInfo.eBodyPart;
			itemEvent.isCanDrag = false;
		}
	}

	public void SetCurrentPage() {
		// Both branches set currPageCount to the bar position plus one, so the page always follows
		// the bar.
		if(currPageCount < mySCBar.currPosition + 1)
			currPageCount = mySCBar.currPosition + 1;
		else if(currPageCount > mySCBar.currPosition + 1)
			currPageCount = mySCBar.currPosition + 1;
		ShowItemInPage(currPageCount);
	}

	public void ShowNextPage() {
		// Does nothing when there are no items (page count 0) or when already on the last page.
		if(totalPageCount <= 0 || currPageCount == totalPageCount)
			return;
		if( totalPageCount <= currPageCount) {
			currPageCount = totalPageCount;
		}else {
			currPageCount++;
		}
		ShowItemInPage(currPageCount);
	}
	
	public void ShowPrePage() {
		if(totalPageCount <= 0 || currPageCount == 1)
			return;
		if( currPageCount <= 1) {
			currPageCount = 1;
		}else {
			currPageCount--;
		}
		ShowItemInPage(currPageCount);
	}

	/// <summary>
	/// Only hides icons, marks slots empty and zeroes counts; other slot data stays until it is
	/// overwritten.
	/// </summary>
	private void ClearItemData() {
		for(int i = 0 ; i < itemList.Count ; i++) {
			OneItemDragEvent itemEvent = itemList[i] as OneItemDragEvent;
			GameUIItemDate iDate = itemEvent.GetItemData();			
			iDate.isHaveItem = false;
			iDate.iconSp.enabled = iDate.isHaveItem;
			iDate.imgNumObj.InitNumUI(0);
		}
	}
}
