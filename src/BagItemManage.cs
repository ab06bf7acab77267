/*
 * Drives a paged bag grid of item slots: InitAwake wires up the slot objects once, and Display
 * then filters the player's items by tab and fills the slots for the current page through
 * ShowItemInPage. Pages advance one row of lineCount items at a time, so page n shows filtered
 * items from (n-1)*lineCount onward, and every page change from ChangePageManage comes back into
 * ShowItemInPage. Slots report clicks, drags and discards by calling back methods whose names
 * SetUIObjectEvent stores on each slot. Position tweens for row-by-row scrolling count finished
 * tweens in itemCount and redraw once the last one ends. Cooldowns show as a radial overlay that
 * counts down over the time left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// 	物品包管理
/// </summary>
public class BagItemManage : MonoBehaviour
{
    /// <summary>
    /// Must run before Display or any paging, because it builds itemList, tempUIList and oldPosList
    /// and sets the static itemAtlas that CheckAtlasIcon reads. Each child of ItemsTable is a slot
    /// whose name, after its first 9 characters, is its integer index.
    /// </summary>
    public void InitAwake(Hashtable equipList)
    {
        arrEquipList = equipList;

        mySCBar = transform.Find("DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();

        Transform itemTable = transform.Find("ItemPanel/ItemsTable");
        // The collider lets the table area itself get scroll events, not only the slots on it;
        // OnScrollGameUI tells the two apart by the name "ItemsTable".
        BoxCollider boxCollider = itemTable.gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(95.5f, -138, 0);
        boxCollider.size = new Vector3(235, 320, 1);
        UIEventListener tableScrollEvent = UIEventListener.Get(boxCollider.gameObject);
        tableScrollEvent.onScroll += OnScrollGameUI;

        pageManage = itemTable.gameObject.AddComponent<ChangePageManage>();
        pageManage.lineCount = lineCount;
        pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
        pageManage.pageTotal = pageTotal;
        pageManage.onMouseClickEvent += OnMouseClickGameUI;
        pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
        pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
        pageManage.onScrollCDTime = 0.0001f; //不设置滑动cd时间,cd时间设置为0

        for (int i = 0; i < itemTable.childCount; i++)
        {
            Transform usData = itemTable.GetChild(i);
            // Parses the slot index from the name, e.g. a name of 9 prefix characters followed by
            // "12" gives 12; a name without a number there makes int.Parse throw.
            int num = int.Parse(usData.name.Substring(9, usData.name.Length - 9));

            OneItemDragEvent itemDragEvent = usData.Find("OnlyCanBox").GetComponent<OneItemDragEvent>();
            itemDragEvent.InitAwake(null);
            // Adds an overlay sprite from the same atlas as the slot icon; it becomes the cooldown
            // display that StartItemCDTime turns on and ClearItemData and ItemCDTimeTweenOver
            // hide.
            itemDragEvent.GetItemData().effectSp = NGUITools.AddSprite(usData.Find("OnlyCanBox").gameObject, itemDragEvent.GetItemData().iconSp.atlas, "zjm_006");
            GameObject effectObj = itemDragEvent.GetItemData().effectSp.gameObject;
            itemDragEvent.GetItemData().customTween = effectObj.AddComponent<CustomOneToZeroTween>();
            itemDragEvent.GetItemData().customTween.uiSpObj = itemDragEvent.GetItemData().effectSp;
            itemDragEvent.GetItemData().customTween.eventReceiver = transform.gameObject;
            itemDragEvent.GetItemData().customTween.callWhenFinished = string.Empty;
            itemDragEvent.GetItemData().customTween.duration = 0.001f;
            itemDragEvent.GetItemData().customTween.to = 0f;
            effectObj.name = "EffectSprite";
            effectObj.transform.parent = usData.Find("OnlyCanBox");
            effectObj.transform.localPosition = new Vector3(0, 0, -10);
            effectObj.transform.localEulerAngles = Vector3.zero;
            effectObj.transform.localScale = Vector3.one;
            effectObj.layer = gameObject.layer;

            // The Filled Radial360 type lets the overlay show only part of a circle; it starts
            // disabled until a cooldown is running.
            itemDragEvent.GetItemData().effectSp.type = UISprite.Type.Filled;
            itemDragEvent.GetItemData().effectSp.fillDirection = UISprite.FillDirection.Radial360;
            itemDragEvent.GetItemData().effectSp.MakePixelPerfect();
            itemDragEvent.GetItemData().effectSp.enabled = false;

            GameUIItemDate itemUI = itemDragEvent.GetItemData();
            itemUI.posTween = usData.GetComponent<TweenPosition>();
            // from and to are both the resting position, so playing this tween before Play or
            // StopPlay sets a target leaves the slot where it is.
            itemUI.posTween.from = usData.localPosition;
            itemUI.posTween.to = usData.localPosition;
            itemUI.posTween.eventReceiver = transform.gameObject;
            itemUI.imgNumObj = usData.Find("ItemNumberGrid").GetComponent<ImageNumberSet>();
            itemUI.imgNumObj.InitAwake(false);
            itemUI.isHaveItem = false;

            // Each slot overwrites this static, so the atlas of the last slot visited is the one
            // CheckAtlasIcon searches; the code assumes all slots share one atlas.
            itemAtlas = itemUI.iconSp.atlas;

            oldPosList.Add(num, usData.localPosition);
            SetUIObjectEvent(itemUI);
            // Slots with index pageTotal (35) or higher form the hidden spare row and are keyed by
            // index % pageTotal, e.g. slot 37 becomes key 2; lower indices are the visible grid,
            // keyed 0 to 34.
            if (num >= pageTotal)
            {
                tempUIList.Add(num % pageTotal, itemDragEvent);
                
            }
            else
            {
                itemList.Add(num, itemDragEvent);
            }

            UIEventListener tempEvent = UIEventListener.Get(itemDragEvent.gameObject);
            tempEvent.onHover += OnHoverItem;
            tempEvent.onPress += OnPressItem;
            tempEvent.onDrag += OnDragItem;
            tempEvent.onScroll += OnScrollGameUI;
        }
    }

    #region 鼠标滚轮操作事件

    /// <summary>
    /// 鼠标滚动响应
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    void OnMouseClickGameUI(GameObject go, int page)
    {
        ShowItemInPage(page);
    }

    void OnMouseScrollGameUI(GameObject go, int page)
    {
        ShowItemInPage(page);
    }

    void OnMoveScrollGameUI(GameObject go, int page)
    {
        ShowItemInPage(page);
    }

    void OnScrollGameUI(GameObject go, float delta)
    {
        // isScrollMouse is set only when there is more than one page and the wheel moved over a
        // slot rather than the bare table, so ShowItemInPage can refresh the tip for the slot
        // still under the mouse.
        if (pageManage.totalPage > 1 && go.name != "ItemsTable")
        {
            isScrollMouse = true;
        }
        pageManage.MouseScrollSetPage(delta); //设置鼠标滚动的物品页
    }
    /// <summary>
    /// Does a linear search of the shared atlas's sprite names and returns spName only on an exact
    /// match, otherwise the fallback name. It throws if InitAwake has not yet set itemAtlas.
    /// </summary>
    static public string CheckAtlasIcon(String spName, string defauleIconName = "kkkkkkkkk")
    {
        foreach (UIAtlas.Sprite sp in itemAtlas.spriteList)
        {
            if (sp.name == spName)
            {
                return spName;
            }
        }

        return defauleIconName;
    }
    #endregion 鼠标滚轮操作事件

    #region 物品包界面处理及逻辑
    /// <summary>
    /// Each name is a method on this object that the slot is expected to call back on this object;
    /// renaming any handler here without updating its string breaks that event.
    /// </summary>
    void SetUIObjectEvent(GameUIItemDate ui)
    {
        ui.eventObj = gameObject;
        ui.itemAcceptUpEvent = "ItemAcceptUpEvent";
        ui.itemDiscardEvent = "ItemDiscardEvent";
        ui.onDoubleClickName = "ItemOnDoubleClickEvent";
        ui.onClickName = "ItemOnClickEvent";
        ui.itemUpRoleBody = "ItemUpRoleBody";
        ui.onPressFalseClickName = "OnDragUpItemEvent";
        ui.itemDragHaveItemEvent = "OnDragItemEvent";
    }

    /// <summary>
    /// 开始武器技能CD时间
    /// </summary>
    void StartItemCDTime(OneItemDragEvent itemdrag)
    {
        GameUIItemDate itemData = itemdrag.GetItemData();
        // Starts the overlay at full (1) only when a cooldown is still running and the tween sits
        // at 0; otherwise it carries on from its current value, so redrawing a page during a
        // cooldown does not restart the countdown.
        if (itemData.fCanUseTime - Time.time >= 0 && itemData.customTween.currTweenNum == 0)
        {
            itemData.customTween.currTweenNum = 1;
        }

        itemData.customTween.from = itemData.customTween.currTweenNum;
        itemData.customTween.to = 0;
        itemData.effectSp.enabled = true;
        itemData.customTween.callWhenFinished = "ItemCDTimeTweenOver";
        // Duration is the time left, e.g. fCanUseTime 12.5 at Time.time 10 gives a 2.5-second
        // countdown to 0.
        itemData.customTween.duration = itemData.fCanUseTime - Time.time;
        itemData.customTween.Play(true);
        itemData.customTween.Reset();
    }

    /// <summary>
    /// 技能CD时间到
    /// </summary>
    void ItemCDTimeTweenOver(CustomOneToZeroTween customTween)
    {
        //设置按钮可以使用
        FightUIInterface.FlushBagItemData();
        // Hides the overlay that the tween was handed as uiSpObj in InitAwake, after the bag data
        // refresh is requested.
        customTween.uiSpObj.enabled = false;
    }
    /// <summary>
    /// Places the spare row one row outside the visible grid and loads it with the items that will
    /// scroll in. For "up" it goes to the bottom y (-322) and reads from index
    /// (currentPage-1)*lineCount + pageTotal - lineCount, e.g. page 2 gives 5 + 30 = 35. Otherwise
    /// it goes to the top y (46) and reads from (currentPage-1)*lineCount.
    /// </summary>
    void SetItemUIPosition(string direct)
    {
        int page = 0;
        for (int i = 0; i < tempUIList.Count; ++i)
        {
            OneItemDragEvent tempItem = (OneItemDragEvent)tempUIList[i];
            GameUIItemDate itemUI = tempItem.GetItemData();
            Transform temp = tempItem.transform.parent;
            if (direct == "up")
            {
                temp.localPosition = new Vector3(temp.localPosition.x, posYList[posYList.Length - 1], temp.localPosition.z);
                page = (pageManage.currentPage - 1) * pageManage.lineCount + (pageManage.pageTotal - pageManage.lineCount);
            }
            else
            {
                temp.localPosition = new Vector3(temp.localPosition.x, posYList[0], temp.localPosition.z);
                page = (pageManage.currentPage - 1) * pageManage.lineCount;
            }

            // Past the end of the filtered list the spare slot just hides its icon.
            if (page + i >= currItemTypeTotal.Count)
            {
                itemUI.iconSp.enabled = false;
            }
            else
            {
                Item item = (Item)currItemTypeTotal[page + i];
                itemUI.iconSp.spriteName = item.itemInfo.szIcon;
                itemUI.iconSp.enabled = true;
            }

            // Pins the tween to the new position so the slot does not jump back when the tween
            // later plays.
            itemUI.posTween.from = temp.localPosition;
            itemUI.posTween.to = temp.localPosition;
        }
    }

    public void OnClickChangeLine(GameObject go)
    {
        // The button named "BottomImageButton" moves one page forward; any other caller moves one
        // page back.
        if (go.name == "BottomImageButton")
        {
            pageManage.MouseClickSetPage(1);
        }
        else
        {
            pageManage.MouseClickSetPage(-1);
        }
    }

    public void SetCurrentPage()
    {
    }

    #region 界面换行动画
    /// <summary>
    /// Finishes any row animation almost at once by tweening every visible slot, and the first
    /// lineCount spare slots, from where it is now to its current target. It resets itemCount and
    /// counts each tween so that TweenOver redraws only after the last one.
    /// </summary>
    void StopPlay()
    {
        itemCount = 0;
        for (int i = 0; i < itemList.Count; ++i)
        {
            OneItemDragEvent tempItem = (OneItemDragEvent)itemList[i];
            GameUIItemDate itemUI = tempItem.GetItemData();
            itemUI.posTween.from = itemUI.posTween.transform.localPosition; //起始位置
            itemUI.posTween.duration = 0.0001f;  //插值时间
            itemUI.posTween.callWhenFinished = "TweenOver";  //回调方法
            itemUI.posTween.Play(true);
            itemUI.posTween.Reset();
            itemCount++;

            if (i < lineCount)
            {
                OneItemDragEvent tempItem1 = (OneItemDragEvent)tempUIList[i];
                GameUIItemDate itemUI1 = tempItem1.GetItemData();
                itemUI1.posTween.from = itemUI1.posTween.transform.localPosition;
                itemUI1.posTween.duration = 0.0001f;  //插值时间
                itemUI1.posTween.callWhenFinished = "TweenOver";  //回调方法
                itemUI1.posTween.Play(true);
                itemUI1.posTween.Reset();
                itemCount++;
            }
        }
    }

    /// <summary>
    /// Moves every visible slot one row: "up" to the next higher y in posYList, anything else to
    /// the next lower. The spare row goes to the last visible row (-276) on "up" or the first (0)
    /// otherwise.
    /// </summary>
    void Play(string direct)
    {
        for (int i = 0; i < itemList.Count; ++i)
        {
            OneItemDragEvent tempItem = (OneItemDragEvent)itemList[i];
            GameUIItemDate itemUI = tempItem.GetItemData();

            int pos;
            // Finds the slot's row by exact float equality with posYList, so slots must rest
            // exactly on those y values, as InitOneLineItem and ShowItemInPage leave them.
            for (pos = 0; pos < posYList.Length; ++pos)
            {
                if (posYList[pos] == itemUI.posTween.transform.localPosition.y)
                {
                    break;
                }
            }

            itemUI.posTween.from = itemUI.posTween.transform.localPosition;
	        if(direct == "up")
	        {
            itemUI.posTween.to = new Vector3(itemUI.posTween.transform.localPosition.x, posYList[pos - 1], itemUI.posTween.transform.localPosition.z);
        }
	        else
	        {
		itemUI.posTween.to = new Vector3(itemUI.posTween.transform.localPosition.x, posYList[pos + 1], itemUI.posTween.transform.localPosition.z);
	        }
        
            itemUI.posTween.duration = tweenTime;  //插值时间
            itemUI.posTween.callWhenFinished = "TweenOver";  //回调方法
            itemUI.posTween.Play(true);
            itemUI.posTween.Reset();
            // Counts one pending tween; TweenOver decrements it as each finishes.
            itemCount++;

            if (i < lineCount)
            {
                OneItemDragEvent tempItem1 = (OneItemDragEvent)tempUIList[i];
                GameUIItemDate itemUI1 = tempItem1.GetItemData();
                itemUI1.posTween.from = itemUI1.posTween.transform.localPosition;
                itemUI1.posTween.to = direct == "up" ? new Vector3(itemUI1.posTween.transform.localPosition.x, posYList[posYList.Length - 2], itemUI1.posTween.transform.localPosition.z) : new Vector3(itemUI1.posTween.transform.localPosition.x, posYList[1], itemUI1.posTween.transform.localPosition.z);
                itemUI1.posTween.duration = tweenTime;  //插值时间
                itemUI1.posTween.callWhenFinished = "TweenOver";  //回调方法
                itemUI1.posTween.Play(true);
                itemUI1.posTween.Reset();
                itemCount++;
            }
        }
    }

    /// <summary>
    /// itemCount is static, so all instances of this class share one count of pending tweens. When
    /// it reaches zero, the current page is redrawn in place and the spare row is parked again.
    /// </summary>
    void TweenOver()
    {
        itemCount--;
        if (itemCount == 0)
        {
            ShowItemInPage(pageManage.currentPage);
            InitOneLineItem();

        }
    }

    /// <summary>
    /// 换行处理，将不显示的行先放到最上面或是最下面
    /// </summary>
    void InitOneLineItem()
    {
        // Parks every spare slot on the bottom hidden row (y -322) with its icon off, ready for
        // the next scroll.
        for (int i = 0; i < tempUIList.Count; ++i)
        {
            OneItemDragEvent tempItem = (OneItemDragEvent)tempUIList[i];
            GameUIItemDate itemUI = tempItem.GetItemData();

            itemUI.posTween.transform.localPosition = new Vector3(itemUI.posTween.transform.localPosition.x, posYList[posYList.Length - 1], itemUI.posTween.transform.localPosition.z);
            itemUI.iconSp.enabled = false;
        }
    }

    #endregion 界面换行动画

    //鼠标拖动
    void OnDragItemEvent(OneItemDragEvent itemDrag)
    {
        // Closes any open tip first. Equipment leaves the fight item bar alone, while every other
        // type passes true to it.
        ItemOnClickEvent(itemDrag);
        if (itemDrag.GetItemData().bgType != ItemType.Equip)
        {
            FightUIInterface.SetDaoJuLanChildrenVisible(true); //隐藏物品栏道具快捷栏
        }
    }

    //鼠标按下物品弹起
    void OnDragUpItemEvent(OneItemDragEvent itemDrag)
    {
        FightUIInterface.SetDaoJuLanChildrenVisible(false); //显示物品栏道具快捷栏
    }

    public void SetEventReceiver(GameObject i_eventReceiver, string i_szMethodName)
    {
        eventReceiver = i_eventReceiver;
        szMethodName = i_szMethodName;
    }

    /// <summary>
    /// Sends the item's ID, not the slot data, to the receiver set by SetEventReceiver, and only
    /// for items ShowItemInPage marked usable. Nothing is sent when no receiver was set, and
    /// DontRequireReceiver means a missing method gives no error.
    /// </summary>
    public void OnUseItem(GameUIItemDate itemdata)
    {
        if (eventReceiver != null)
        {
            if (itemdata.bCanUse)
            {
                //使用
                eventReceiver.SendMessage(szMethodName, itemdata.itemID, SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
    }

    /// <summary>
    /// Maps a tab index to type codes that Display matches against item.eType minus one, e.g. index
    /// 1 keeps items whose integer eType is 2 or 3. Any index outside 0 to 4 returns an empty list,
    /// which filters out every item.
    /// </summary>
    public ArrayList GetItemType(int index)
    {
        ArrayList itemType = new ArrayList();
        switch (index)
        {
            case 0:  //全部
                itemType.Add(0);
                break;
            case 1:  //装备
                itemType.Add(1);
                itemType.Add(2);
                break;
            case 2:  //任务
                itemType.Add(3);
                break;
            case 3:  //其它
                itemType.Add(4);
                break;
            case 4:  //药品
                itemType.Add(5);
                itemType.Add(6);
                itemType.Add(7);
                itemType.Add(8);
                itemType.Add(9);
                itemType.Add(10);
                break;
            default:
                break;
        }
        return itemType;
    }

    /// <summary>
    /// 刷新道具终显示
    /// </summary>
    public void Display(RoleStatus roleStatus, int i_nItemType, string currUI, bool isFlush = false)
    {
        // A null role leaves the current slot contents unchanged, because it returns before
        // ClearItemData.
        if (roleStatus == null)
            return;
        ClearItemData();
        currUIWindow = currUI;
        // Items come from a SortedList, so the filtered list keeps key order, and it is re-keyed 0
        // to n-1 without gaps so ShowItemInPage can index it by position.
        SortedList<int, Item> arrItems = Main.itemMgr.GetAllItems();

        saveI_nActorID = roleStatus.nID;
        roleLevel = roleStatus.nLevel;
        ArrayList types = GetItemType(i_nItemType);
        currItemTypeTotal.Clear();

        int num = 0;
        foreach (KeyValuePair<int, Item> valid in arrItems)
        {
            Item item = valid.Value;

            bool isCheck = false;
            for (int i = 0; i < types.Count; ++i)
            {
                int type = (int)types[i];
                if ((int)item.eType == (type + 1))
                {
                    isCheck = true;
                    break;
                }
            }
            if (!isCheck)
            {
                continue;
            }

            currItemTypeTotal.Add(num, item);
            num++;
        }
        // With no matching items the slots stay cleared, and paging resets to totalPage 0 on page
        // 1.
        if (currItemTypeTotal.Count <= 0)
        {
            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
            return;
        }
        // The first page holds pageTotal items and each further page adds one row. For 47 items,
        // (47-35)/5 = 2.4 rounds up to 3, giving 4 pages, and page 4 starts at index 15 to show
        // the last items. Any count of 35 or fewer gives 1 page, and 36 gives 2.
        pageManage.totalPage = Mathf.CeilToInt((float)(currItemTypeTotal.Count - pageManage.pageTotal) / pageManage.lineCount) <= 0 ? 1 : Mathf.CeilToInt((float)(currItemTypeTotal.Count - pageManage.pageTotal) / pageManage.lineCount) + 1;
        // A refresh (isFlush true) keeps the player on their page; a fresh display goes back to
        // page 1.
        if (!isFlush)
        {
            pageManage.currentPage = 1;
        }

        ShowItemInPage(pageManage.currentPage);
    }

    /// <summary>
    /// 当前显示第几页东西
    /// </summary>
    /// <param name="index">页码</param>
    void ShowItemInPage(int index)
    {
        // Shows pageTotal items starting at (index-1)*lineCount, so page 3 with lineCount 5 fills
        // slot 0 with item 10. It starts from ClearItemData, so any slot not refilled stays empty.
        ClearItemData();
        int startIndex = (index - 1) * lineCount;
        int i = 0;
        for (int num = 0; num < itemList.Count; ++num)
        {
            int tempStartIndex = startIndex + num;

            OneItemDragEvent oneItem = (OneItemDragEvent)itemList[num];

            GameUIItemDate itemUI = oneItem.GetItemData();
            // Putting each slot back at its stored original position undoes any row tween offset
            // before the slot is filled.
            itemUI.posTween.transform.localPosition = (Vector3)oldPosList[num];

            if (tempStartIndex >= currItemTypeTotal.Count)
            {
                itemUI.iconSp.enabled = false;
                continue;
            }
            Item item = (Item)currItemTypeTotal[tempStartIndex];
            itemUI.imgNumObj.SetShowNumber(item.nNum);
            itemUI.iconSp.color = Color.white;

            itemUI.itemID = item.nID;
            itemUI.itemNum = item.nNum;
            itemUI.itemName = item.strName;
            itemUI.itemIcon = item.strIcon;
            // Falls back to sprite "1150" when the item's icon name is not in the atlas.
            itemUI.iconSp.spriteName = CheckAtlasIcon(item.strIcon, "1150");
            itemUI.isHaveItem = true;
            itemUI.iconSp.enabled = itemUI.isHaveItem;
            itemUI.isItem = true;
            itemUI.doubleTipViewOrder = currUIWindow;
            itemUI.roleLevel = roleLevel;
            itemUI.bgType = item.eType;

            if (item.itemInfo != null)
            {
                itemUI.mBodyPart = item.itemInfo.eBodyPart;
                itemUI.equipAttributMsg = item.itemInfo.GetEquipAttributeInfo();
                itemUI.fCDTime = item.itemInfo.nCDTime;
                itemUI.itemType = item.itemInfo.eBodyPart.ToString();
                itemUI.itemMsg = item.itemInfo.szTips;
                itemUI.needLevel = item.itemInfo.nUseLevel;
                itemUI.nActorID = item.itemInfo.nActorID;
                itemUI.eSexType = item.itemInfo.eSexType;
                itemUI.fCanUseTime = item.fCanUseTime;
                if (itemUI.fCanUseTime - Time.time >= 0)
                {
                    StartItemCDTime(oneItem);
                }
            }
            else
            {
                // Items without itemInfo get a fixed localized message and icon "9000"; later
                // checks use these values to recognise such items.
                itemUI.mBodyPart = BodyPart.None;
                itemUI.itemMsg = Localization.Localize("BagItemManage-jaingli");
                itemUI.itemIcon = "9000";
                itemUI.iconSp.spriteName = itemUI.itemIcon;
            }

            // The drag rules apply in order, so later ones win: equipment can always be dragged
            // and other types ask itemMgr, fashion parts (ShiZhuang) are then allowed, skill books
            // are then refused, and the usability check below can still refuse.
            oneItem.isCanDrag = (itemUI.bgType == ItemType.Equip) ? true : Main.itemMgr.CanMoveToShortcutItem(itemUI.bgType);

            if (item.itemInfo != null && item.itemInfo.eBodyPart == BodyPart.ShiZhuang)    //时装可以任意使用
            {
                oneItem.isCanDrag = true;
            }

            if (item.itemInfo != null && item.itemInfo.eType == ItemType.SkillBook) //技能书不能使用
            {
                oneItem.isCanDrag = false;
            }

            //染色处理
            if (!Main.actorMgr.CanUseItem(saveI_nActorID, itemUI.itemID))
            {
                itemUI.bCanUse = false;
                if (itemUI.mBodyPart != BodyPart.None)
                {
                    if (itemUI.itemMsg != Localization.Localize("BagItemManage-jaingli"))
                    {
                        itemUI.iconSp.color = Color.black;
                    }
                    oneItem.isCanDrag = false;
                }
            }
            else
            {
                itemUI.bCanUse = true;
                itemUI.iconSp.color = Color.white;
            }

            // Icon "9000" always stays white, overriding the colour set above.
            if (itemUI.itemIcon == "9000")
            {
                itemUI.iconSp.color = Color.white;
            }

            // After a wheel scroll the slot under the mouse now holds a different item, so its tip
            // is rebuilt.
            if (isScrollMouse && currItemDragData != null && currItemDragData == oneItem)
            {
                OnHoverItem(currItemDragData.gameObject, true);
            }

            ++i;
        }
    }

    /// <summary>
    /// 清空道具UI数据
    /// </summary>
    public void ClearItemData()
    {
        // Expects itemList to be keyed 0 to Count-1, which InitAwake gives for slot indices 0 to
        // pageTotal-1.
        for (int i = 0; i < itemList.Count; ++i)
        {
            OneItemDragEvent oneItem = (OneItemDragEvent)itemList[i];
            GameUIItemDate itemUI = oneItem.GetItemData();

            itemUI.isHaveItem = false;
            itemUI.iconSp.enabled = itemUI.isHaveItem;
            itemUI.imgNumObj.InitNumUI(0);

            // Hides the cooldown overlay only when the tween value is non-zero; a tween already at
            // 0 is skipped.
            if (itemUI.customTween.currTweenNum == 0)
            {
                continue;
            }
            itemUI.effectSp.enabled = false;
        }
    }

    /// <summary>
    /// 切换物品包页码
    /// </summary>
    public void ShowNextPage()
    {
        pageManage.MouseClickSetPage(1);
    }
    public void ShowPrePage()
    {
        pageManage.MouseClickSetPage(-1);
    }

    /// <summary>
    /// 单击事件
    /// </summary>
    public void ItemOnClickEvent(OneItemDragEvent itemEvent)
    {
        // A click only closes the tip by passing state false with no item.
        BagItemTipManage.OnHoverItem(false, null, null, 0, 0, 0);
    }

    /// <summary>
    /// 双击道具事件
    /// </summary>
    public void ItemOnDoubleClickEvent(OneItemDragEvent itemEvent)
    {
        // The tip closes before the item is used, so it does not stay open over the result.
        BagItemTipManage.OnHoverItem(false, null, null, 0, 0, 0);
        OnUseItem(itemEvent.GetItemData());
    }

    /// <summary>
    /// 丢弃道具事件
    /// </summary>
    public void ItemDiscardEvent(OneItemDragEvent itemEvent)
    {
        FightUIInterface.OnDicscardItem(itemEvent);
    }

    public void ItemAcceptUpEvent(OneItemDragEvent itemEvent)
    {

    }

    void OnDragItem(GameObject go, Vector2 delta)
    {
        // The event comes from the OnlyCanBox child, so its parent is the slot and the slot's name
        // gives its index; only visible slots (below pageTotal) are in itemList.
        string parentName = go.transform.parent.name;
        int start = int.Parse(parentName.Substring(9, parentName.Length - 9));

        OneItemDragEvent itemEvent = (OneItemDragEvent)itemList[start];
        if (!itemEvent.GetItemData().isHaveItem)
        {
            return;
        }
    }

    void OnPressItem(GameObject go, bool flg)
    {
        string parentName = go.transform.parent.name;
        int start = int.Parse(parentName.Substring(9, parentName.Length - 9));

        OneItemDragEvent itemEvent = (OneItemDragEvent)itemList[start];
        if (!itemEvent.GetItemData().isHaveItem)
        {
            return;
        }
    }

    /// <summary>
    /// Records the hovered slot for the scroll refresh in ShowItemInPage. For a filled slot whose
    /// body part the current hero already has equipped, it opens a comparison tip with the equipped
    /// slot first and the bag item second; otherwise it opens a tip for the bag item alone.
    /// </summary>
    void OnHoverItem(GameObject go, bool state)
    {
        OneItemDragEvent itemDrag = go.GetComponent<OneItemDragEvent>();
        currItemDragData = itemDrag;
        if (!itemDrag.GetItemData().isHaveItem)
        {
            return;
        }
        BodyPart eBodyPart = itemDrag.GetItemData().mBodyPart;
        Hashtable equipList = Main.actorMgr.GetEquip(UIRoleHeadList.currHeroID);
        // A hero with no equipment skips the comparison entirely and still clears isScrollMouse.
        if (equipList == null || equipList.Count <= 0)
        {
            BagItemTipManage.OnHoverItem(state, itemDrag, null, 0, 0, 0, isScrollMouse);
            isScrollMouse = false;
            return;
        }
        bool isCheck = false;
        foreach (DictionaryEntry de in equipList)
        {
            ItemInfo itemInfo = (ItemInfo)de.Value;
            // BodyPart.None never counts as a match, so items without a body part always get a
            // single-item tip.
            if (itemInfo.eBodyPart == eBodyPart && eBodyPart != BodyPart.None)
            {
                isCheck = true;
                break;
            }
        }

        if (isCheck)
        {
            // arrEquipList is read by integer keys 0 to Count-1, and the first UIEquip whose slot
            // type matches the body part is used.
            for (int i = 0; i < arrEquipList.Count; ++i)
            {
                UIEquip uiEquip = (UIEquip)arrEquipList[i];
                if (uiEquip.slot.chooseItemType == eBodyPart)
                {
                    BagItemTipManage.OnHoverItem(state, uiEquip.slot, itemDrag, 0, 0, 0, isScrollMouse);
                    break;
                }
            }
        }
        else
        {
            BagItemTipManage.OnHoverItem(state, itemDrag, null, 0, 0, 0, isScrollMouse);
        }
        // The flag covers only one tip refresh after a wheel scroll and is cleared whichever path
        // ran.
        isScrollMouse = false;
    }
    #endregion 物品包界面处理及逻辑

    private int saveI_nActorID;
    private int roleLevel;
    /// <summary>
    /// The visible grid slots, keyed 0 to pageTotal-1.
    /// </summary>
    private Hashtable itemList = new Hashtable();
    /// <summary>
    /// The filtered items for the current tab, keyed 0 to n-1 in display order.
    /// </summary>
    Hashtable currItemTypeTotal = new Hashtable();
    /// <summary>
    /// Resting local position of every slot, spare ones included, keyed by slot index.
    /// </summary>
    Hashtable oldPosList = new Hashtable();
    /// <summary>
    /// The spare row used during row animations, keyed 0 to lineCount-1.
    /// </summary>
    Hashtable tempUIList = new Hashtable();
    private float tweenTime = 0.5f;
    private int lineCount = 5;
    /// <summary>
    /// pageTotal is 35, seven visible rows of lineCount (5) items.
    /// </summary>
    private int pageTotal = 35;
    /// <summary>
    /// Row y positions 46 apart: index 0 (46) is the hidden row above, 1 to 7 (0 to -276) are the
    /// seven visible rows, and 8 (-322) is the hidden row below.
    /// </summary>
    private float[] posYList = { 46, 0, -46, -92, -138, -184, -230, -276, -322 };

    GameObject eventReceiver;
    string szMethodName;
    Hashtable arrEquipList;

    /// <summary>
    /// Static and set by InitAwake, so CheckAtlasIcon depends on an instance having been
    /// initialised.
    /// </summary>
    static UIAtlas itemAtlas;
    static int itemCount;
    ScrollBarReceiveEvent mySCBar;
    string currUIWindow;
    ChangePageManage pageManage;

    /// <summary>
    /// The slot last hovered, whether or not it holds an item.
    /// </summary>
    OneItemDragEvent currItemDragData;
    bool isScrollMouse;
}
