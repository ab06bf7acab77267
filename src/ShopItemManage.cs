/*
 * Fills a fixed set of shop slot widgets from a list of items and scrolls that list one row at a
 * time. InitAwake must be called first: it builds a slot record for each child of "ItemListUI",
 * adds a collider, and hooks up a ChangePageManage pager plus per-slot mouse handlers. Display
 * takes an ArrayList that mixes owned Item objects and catalog ItemInfo entries, computes the page
 * count and calls ShowItemInPage. ShowItemInPage writes the icon, name, count and a mode-dependent
 * price into each slot. Hover handlers show tooltips, comparing against the hero's equipped item
 * in the same body part. Double-clicking, or releasing after a drag, opens the buy or sell pop-up
 * through ShopAlertManage.
 */
using UnityEngine;
using System.Collections;

public class ShopItemManage : MonoBehaviour
{
    /// <summary>
    /// Maps slot index to OneShopItemData. Lookups use a loop counter, so the keys must run from 0
    /// to Count-1.
    /// </summary>
    Hashtable itemList = new Hashtable();
    /// <summary>
    /// Rows moved per scroll step. With 1 here, each page step shifts the visible items by one.
    /// </summary>
    int lineCount = 1;
    /// <summary>
    /// Number of rows visible at once. Display uses it to work out how many scroll positions exist.
    /// </summary>
    int pageTotal = 5;
    ScrollBarReceiveEvent mySCBar;
    /// <summary>
    /// Set while a slot is being dragged. OnPressItem treats the next release as a double-click and
    /// then clears it.
    /// </summary>
    bool isDrag;
    [HideInInspector]
    public string itemUIType = "buy";        //道具显示类型：买入、卖出、背包
    /// <summary>
    /// Holds the filtered entries from Display. Each entry is either an Item, which carries an
    /// owned count, or an ItemInfo, which is catalog only.
    /// </summary>
    ArrayList tempItemDatas = new ArrayList();
    RoleStatus curRoleStatus;
    string currUIWindow;
    [HideInInspector]
    public bool isBuyNotItems = false;

    #region 自定义翻页
    ChangePageManage pageManage;
    /// <summary>
    /// Set when a scroll on a slot moves a list that has more than one page. It tells
    /// ShowItemInPage and OnHoverItem to refresh the tooltip of the item under the cursor, then it
    /// is cleared.
    /// </summary>
    bool isScrollMouse;
    OneItemDragEvent currItemDragData;
    #endregion
    public void InitAwake()
    {
        Transform itemPage = transform.Find("ItemListUI");
        mySCBar = transform.Find("DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();

        // This collider covers the list area so scroll events that land between slots still reach
        // OnScrollGameUI.
        BoxCollider buyBoxCollier = itemPage.gameObject.AddComponent<BoxCollider>();
        buyBoxCollier.center = new Vector3(-6f, -160f, 69f);
        buyBoxCollier.size = new Vector3(278f, 424f, 1f);

        pageManage = itemPage.gameObject.AddComponent<ChangePageManage>();
        pageManage.lineCount = this.lineCount;
        pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
        pageManage.pageTotal = this.pageTotal;
        pageManage.onMouseClickEvent += OnMouseClickGameUI;
        pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
        pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
        pageManage.onScrollCDTime = 0.0001f;
        UIEventListener buyListener = UIEventListener.Get(buyBoxCollier.gameObject);
        buyListener.onScroll += OnScrollGameUI;

        for (int i = 0; i < itemPage.childCount; i++)
        {
            Transform oneItemImgs = itemPage.GetChild(i);
            // Slot names are parsed as a 10-character prefix followed by the slot index, so a
            // child named any other way makes int.Parse throw.
            int itemIndex = int.Parse(oneItemImgs.name.Substring(10, oneItemImgs.name.Length - 10));

            OneShopItemData tempData = new OneShopItemData();

            tempData.itemDragObj = oneItemImgs.Find("ItemIconUI").GetComponent<OneItemDragEvent>();

            tempData.itemNumObj = oneItemImgs.Find("ItemIconUI/ItemNumberGrid").GetComponent<ImageNumberSet>();
            tempData.itemNumObj.InitAwake(false);

            tempData.itemDragObj.InitAwake(null);
            tempData.itemDataObj = tempData.itemDragObj.GetItemData();
            tempData.itemIconSp = tempData.itemDataObj.iconSp;
            tempData.itemIconSp.transform.localScale = new Vector3(40f, 40f, 1f);
            tempData.itemIconSp.transform.localPosition = new Vector3(0f, 0f, -19f);
            oneItemImgs.Find("ItemIconUI/BianKuangSprite").localPosition = new Vector3(0f,0.5f,-24f);
            tempData.itemNameLa = oneItemImgs.Find("ItemNameLabel").GetComponent<UILabel>();

            tempData.gameGlod = oneItemImgs.Find("GlodContainer").GetComponent<UIShowGameGlod>();
            tempData.itemTypeLa = oneItemImgs.Find("ItemType").GetComponent<UILabel>();
            tempData.itemObj = oneItemImgs.gameObject;
            itemList.Add(itemIndex, tempData);

            UIEventListener temp = UIEventListener.Get(tempData.itemIconSp.transform.parent.gameObject);
            temp.onHover += OnHoverItem;
            temp.onClick += OnClickItem;
            temp.onDrop += OnDropItem;
            temp.onDrag += OnDragItem;
            temp.onDoubleClick += OnDoubleClickItem;
            temp.onPress += OnPressItem;
            temp.onScroll += OnScrollGameUI;
        }
        // Passing 0 hides every slot until Display supplies data.
        ClearItemData(0);
    }
    #region 自定义翻页
    void OnMouseClickGameUI(GameObject go, int page)
    {
        if(isBuyNotItems)
        {
            return;
        }
        ShowItemInPage(page);
    }

    void OnMouseScrollGameUI(GameObject go, int page)
    {
        if (isBuyNotItems)
        {
            return;
        }
        ShowItemInPage(page);
    }


    void OnMoveScrollGameUI(GameObject go, int page)
    {
        if (isBuyNotItems)
        {
            return;
        }
        ShowItemInPage(page);
    }

    void OnScrollGameUI(GameObject go, float delta)
    {
        if (isBuyNotItems)
        {
            return;
        }
        // A scroll coming from the list collider itself does not set the hover-refresh flag; only
        // a scroll over a slot icon does.
        if (pageManage.totalPage > 1 && go.name != "ItemListUI")
        {
            isScrollMouse = true;
        }
        pageManage.MouseScrollSetPage(delta);
    }
    #endregion

    void OnPressItem(GameObject go, bool state)
    {
        // A release that ends a drag counts as a confirm and opens the buy or sell pop-up. Any
        // other press just closes open tips.
        if (state == false && isDrag)
        {
            OnDoubleClickItem(go);
            isDrag = false;
        }
        else
        {
            FightUIInterface.CloseAllTipsUI();
        }
    }

    void OnDoubleClickItem(GameObject go)         //鼠标DoubleClick道具显示
    {
        FightUIInterface.CloseAllTipsUI();
        GameUIItemDate itemData = go.GetComponent<OneItemDragEvent>().GetItemData();
        string clipName = string.Empty;
        // Buy modes cap the quantity by 99 minus the owned count. In sell mode a price of 0 means
        // the item cannot be sold. Any other mode leaves clipName empty, so no pop-up opens and no
        // sound plays.
        if (itemUIType == "buy" || itemUIType == "netShopBuy")
        {
            bool isNetShops = itemUIType == "netShopBuy" ? true : false;
            clipName = "tanchuerjikuang_S";
            ShopAlertManage.myShopAlert.SetBuyAlert(itemData.itemID, itemData.iconSp.spriteName
                                                                 , 99 - itemData.haveItemNum
                                                                 , itemData.itemPrice, itemData.itemName, isNetShops);
        }
        else if (itemUIType == "sell")
        {
            if(itemData.itemPrice == 0)
            {
                FightUIInterface.ShowPromptText(Localization.Localize("ShopItemManage-notSell"), (int)PopupType.POPUP_WRONG, 3f);
                return;
            }
            clipName = "tanchuerjikuang_S";
            ShopAlertManage.myShopAlert.SetSellAlert(itemData.itemID, itemData.iconSp.spriteName
                                                                 , itemData.haveItemNum, itemData.itemPrice, itemData.itemName);
        }

        if (clipName == string.Empty)
        {
            return;
        }
        // The pop-up sound is looked up by clip name in the constant sound assets and played only
        // if it is found.
        UnityEngine.Object sndEffect = Main.assetMgr.queryConstAsset(clipName, ABdataType.Sound);
        if (sndEffect != null)
        {
            NGUITools.PlaySound((AudioClip)sndEffect, Main.audioMgr.getEffectVolume());
        }
    }

    /// <summary>
    /// 拖动道具,隐藏tip
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    void OnDragItem(GameObject go, Vector2 delta)
    {
        FightUIInterface.CloseAllTipsUI();
        isDrag = true;
    }

    void OnDropItem(GameObject go, GameObject draggedObject)
    {
    }
    void OnClickItem(GameObject go)
    {
        FightUIInterface.CloseAllTipsUI();
    }

    void OnHoverItem(GameObject go, bool state)     //鼠标Hover道具显示
    {
        OneItemDragEvent itemData = go.GetComponent<OneItemDragEvent>();
        currItemDragData = itemData;
        BodyPart dropBodyPart = itemData.GetItemData().mBodyPart;
        // If the current hero has an equipped item in the hovered item's body part, the tooltip
        // receives the equipped item first and the hovered one second, for comparison. Otherwise
        // only the hovered item is shown.
        Hashtable currRoleEquipList = Main.actorMgr.GetEquip(UIRoleHeadList.currHeroID);
        if(currRoleEquipList == null || currRoleEquipList.Count <= 0)
        {
            BagItemTipManage.OnHoverItem(state, itemData, null, 0f, 0f, 0f, isScrollMouse);
            isScrollMouse = false;
            return;
        }
        //检测当前人物装备情况
        foreach (DictionaryEntry roleEquip in currRoleEquipList)
        {
            ItemInfo item = (ItemInfo)roleEquip.Value;
            if (item.eBodyPart == dropBodyPart)
            {
                BagItemTipManage.OnHoverItem(state, GetItemDragData(item), itemData, 0f, 0f, 0f, isScrollMouse);
				isScrollMouse = false;
                return;
            }
        }
        BagItemTipManage.OnHoverItem(state, itemData, null, 0f, 0f, 0f, isScrollMouse);
		isScrollMouse = false;
    }

    /// <summary>
    /// Writes the equipped item's data into the shared FightUIInterface.nullItem and returns that
    /// same object, so each call overwrites the previous one. roleLevel keeps its earlier value
    /// when no role status is loaded.
    /// </summary>
    OneItemDragEvent GetItemDragData(ItemInfo info)
    {
        GameUIItemDate tempDate = FightUIInterface.nullItem.GetItemData();
        tempDate.itemID = info.nID;
        tempDate.itemName = info.szName;
        tempDate.itemIcon = info.szIcon;
        tempDate.iconSp.spriteName = BagItemManage.CheckAtlasIcon(info.szIcon, "1150");
        tempDate.isHaveItem = true;
        tempDate.iconSp.enabled = tempDate.isHaveItem;
        tempDate.itemType = info.eBodyPart.ToString();
        tempDate.itemMsg = info.szTips;
        tempDate.needLevel = info.nUseLevel;
        if (curRoleStatus != null) { tempDate.roleLevel = curRoleStatus.nLevel; }
        tempDate.fCDTime = info.nCDTime;
        tempDate.equipAttributMsg = info.GetEquipAttributeInfo();
        tempDate.bgType = info.eType;
        tempDate.mBodyPart = info.eBodyPart;
        tempDate.doubleTipViewOrder = currUIWindow;
        tempDate.nActorID = info.nActorID;
        tempDate.eSexType = info.eSexType;
        return FightUIInterface.nullItem;
    }

    public void OnClickChangeLine(GameObject go)
    {
        int addValue = 0;
        // The button named "BottomImageButton" moves down one row; any other sender moves up one
        // row.
        if (go.name == "BottomImageButton")
        {
            addValue = 1;
        }
        else
        {
            addValue = -1;
        }
        if (isBuyNotItems) { return; }
        pageManage.MouseClickSetPage(addValue);

    }

    void ShowItemInPage(int index)              //显示一页数据
    {
        // First clears every slot, making active the first N slots where N is the number of loaded
        // entries (or all slots when there are more entries than slots); the loop then fills the
        // active ones.
        ClearItemData(tempItemDatas.Count);
        // Pages are 1-based, and each page shifts the window by lineCount. With lineCount 1, page
        // 3 starts at entry 2, so five slots show entries 2 to 6.
        int startIndex = (index - 1) * this.lineCount;
        for (int k = 0; k < itemList.Count; k++)
        {
            int itemID = startIndex + k;            //该页物品的下标

            OneShopItemData tempShopItem = (OneShopItemData)(itemList[k]);

            OneItemDragEvent tempDragEvent = tempShopItem.itemDragObj;
            GameUIItemDate tempDate = tempDragEvent.GetItemData();

            if (itemID >= tempItemDatas.Count)
            {
                break;
            }

            Item tempItem = (tempItemDatas[itemID] is Item) ? (Item)tempItemDatas[itemID] : null;
            // An Item entry supplies both its owned count and its ItemInfo; a bare ItemInfo entry
            // gets a count of 0.
            ItemInfo tempInfo = tempItem == null ? (ItemInfo)tempItemDatas[itemID] : tempItem.itemInfo;

            if (tempItem != null)
            {
                tempDate.itemNum = tempItem.nNum;
                tempDate.haveItemNum = tempItem.nNum;
                tempShopItem.itemNumObj.SetShowNumber(tempDate.itemNum);
            }
            else
            {
                tempDate.itemNum = 0;
            }

            tempDate.itemID = tempInfo.nID;
            tempDate.itemName = tempInfo.szName;
            tempDate.itemIcon = tempInfo.szIcon;
            tempDate.iconSp.spriteName = BagItemManage.CheckAtlasIcon(tempInfo.szIcon, "1150");
            tempDate.isHaveItem = true;
            tempDate.iconSp.enabled = tempDate.isHaveItem;
            tempDate.isItem = true;
            tempDate.itemType = tempInfo.eBodyPart.ToString();
            tempDate.itemMsg = tempInfo.szTips;
            tempDate.needLevel = tempInfo.nUseLevel;
            if (curRoleStatus != null) { tempDate.roleLevel = curRoleStatus.nLevel; }
            tempDate.fCDTime = tempInfo.nCDTime;
            tempDate.equipAttributMsg = tempInfo.GetEquipAttributeInfo();
            tempDate.bgType = tempInfo.eType;
            tempDate.mBodyPart = tempInfo.eBodyPart;
            tempDragEvent.isCanDrag = true;
            tempDate.itemUIType = itemUIType;
            tempDate.nActorID = tempInfo.nActorID;
            tempDate.eSexType = tempInfo.eSexType;
            // The price depends on the mode: buy uses nBuyPrice and netShopBuy uses nMallPrice.
            // Sell uses the NPC-specific sell price, which reads tempItem, so sell mode expects
            // Item entries.
            if (itemUIType == "buy")
            {
                tempDate.itemPrice = tempInfo.nBuyPrice;
                tempShopItem.gameGlod.SetShopGlod(tempDate.itemPrice, true);
            }
            else if (itemUIType == "netShopBuy")
            {
                tempDate.itemPrice = tempInfo.nMallPrice;
                tempShopItem.gameGlod.SetNetShopGlod(tempDate.itemPrice, true);
            }
            else if (itemUIType == "sell")
            {
                tempDate.itemPrice = tempItem.itemInfo.GetRealSellPrice(ShopWindow.nShopNpcID);
                tempShopItem.gameGlod.SetShopGlod(tempDate.itemPrice, false);
            }
            tempShopItem.itemIcon = tempDate.iconSp.spriteName;
            tempShopItem.itemIconSp.spriteName = tempShopItem.itemIcon;
            tempShopItem.itemID = tempInfo.nID;
            tempShopItem.itemName = tempInfo.szName;
            tempShopItem.itemNameLa.text = GameData.GetItemName(tempShopItem.itemName);
            tempShopItem.itemType = string.Empty;
            tempShopItem.itemTypeLa.text = tempShopItem.itemType;
            tempShopItem.price = tempDate.itemPrice;
            tempDate.doubleTipViewOrder = currUIWindow;
            
            // After a mouse scroll the slot under the cursor now holds a different item, so its
            // tooltip is rebuilt for the new data.
            if (isScrollMouse && currItemDragData != null && currItemDragData == tempDragEvent)
            {
                OnHoverItem(currItemDragData.gameObject, true);
            }
        }
    }

    public void SetCurrentPage()
    {
    }

    /// <summary>
    /// currUI is stored and copied into each slot's doubleTipViewOrder. The hero's status is loaded
    /// here so level checks in the tooltips use the current hero.
    /// </summary>
    public void Display(ArrayList arrItem,string currUI, bool isIntoPage = false)           //显示数据
    {
        currUIWindow = currUI;
        curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);

        tempItemDatas.Clear();
        for (int i = 0; i < arrItem.Count; i++)
        {
            Item tempItem = (arrItem[i] is Item) ? (Item)arrItem[i] : null;
            if (tempItem == null)
            {
                ItemInfo tempInfo = tempItem == null ? (ItemInfo)arrItem[i] : tempItem.itemInfo;
                if (tempInfo == null) { continue; }
                tempItemDatas.Add(tempInfo);
            }
            else
            {
                if (tempItem.itemInfo == null) { continue; }
                tempItemDatas.Add(tempItem);
            }
        }

        // An empty list sets zero pages, resets to page 1 and hides every slot.
        if (arrItem.Count <= 0)
        {
            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
            ClearItemData(0);
            return;
        }

        // The number of scroll positions is 1 plus the rows beyond the visible pageTotal. With
        // pageTotal 5 and lineCount 1: 12 items give ceil(7/1)+1 = 8 pages, 6 items give 2 pages,
        // and 5 or fewer give 1 page.
        pageManage.totalPage = Mathf.CeilToInt((arrItem.Count - pageManage.pageTotal) / (float)pageManage.lineCount) <= 0
                                ? 1 : Mathf.CeilToInt((arrItem.Count - pageManage.pageTotal) / (float)pageManage.lineCount) + 1;
        // When isIntoPage is set, the current page is kept but clamped down to the new page count.
        // Otherwise the view goes back to the top.
        if (isIntoPage)     //出售界面切换背包界面
        {
            if (pageManage.currentPage >= pageManage.totalPage)
            {
                pageManage.currentPage = pageManage.totalPage;
            }
            else if (pageManage.currentPage <= 1)
            {
                pageManage.currentPage = 1;
            }
        }
        else
        {
            pageManage.currentPage = 1;
        }
        ShowItemInPage(pageManage.currentPage);
    }

    /// <summary>
    /// Maps a tab index to the item types it covers. Indices other than 0 to 4 return an empty
    /// list.
    /// </summary>
    public ArrayList GetItemType(int index)
    {
        ArrayList itemType = new ArrayList();
        switch (index)
        {
            case 0:
                itemType.Add(ItemType.IT_USE);
                break;
            case 1:
                itemType.Add(ItemType.IT_TASK);
                itemType.Add(ItemType.IT_MATERIAL);
                break;
            case 2:
                itemType.Add(ItemType.IT_RECIPE);
                break;
            case 3:
                itemType.Add(ItemType.IT_ROLE);
                break;

            case 4:
                itemType.Add(ItemType.IT_EQUIP);
                itemType.Add(ItemType.IT_EQUIP_INSET);
                itemType.Add(ItemType.IT_EQUIP_EX);
                break;
        }

        return itemType;
    }

    /// <summary>
    /// Clears the text, count and icon of every slot, then activates slots below index and hides
    /// the rest.
    /// </summary>
    public void ClearItemData(int index)           //清除物品格子信息
    {
        for (int j = 0; j < itemList.Count; j++)
        {
            OneShopItemData itemData = (OneShopItemData)itemList[j];

            itemData.itemTypeLa.text = string.Empty;
            itemData.itemNameLa.text = string.Empty;
            itemData.itemNumObj.InitNumUI(0);
            itemData.itemIconSp.enabled = false;

            if (j < index)
            {
                itemData.itemObj.SetActive(true);
            }
            else
            {
                itemData.itemObj.SetActive(false);
            }
        }
    }

}

/// <summary>
/// Per-slot record created in InitAwake. It keeps references to the slot's widgets and the values
/// last written by ShowItemInPage.
/// </summary>
public class OneShopItemData
{
    public UIImageButton bgImg;
    public UILabel itemNameLa;
    public string itemName;
    public int price;
    public UILabel priceLa;
    public UILabel itemTypeLa;
    public string itemType;
    public OneItemDragEvent itemDragObj;
    public GameUIItemDate itemDataObj;
    public UISprite itemIconSp;
    public string itemIcon;
    public int itemID;
    public GameObject itemObj;
    public ImageNumberSet itemNumObj;
    public UIShowGameGlod gameGlod;
}
