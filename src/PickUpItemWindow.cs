/*
 * Shows the loot of a box or a dropped bag in a paged popup and hands it to the player. InitAwake
 * builds one PickUPItemData per row under "ItemListGrid" and keys each by a number parsed from the
 * row's name. Display (box) or PickUpItem (dropped bag) fills tempItemDatas with pairs of item ID
 * and count, both as strings, where ID -1 means money. Then Open runs and the page count is set.
 * ChangePageManage's click, scroll and drag events call ShowCurrentPage to fill the visible rows.
 * SurePickUpItem hands the contents over and closes the window, and Close clears the list for the
 * next use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PickUpItemWindow : MonoBehaviour
{
    DropBag itemDatas;
    Hashtable itemList = new Hashtable();
    ArrayList tempItemDatas = new ArrayList();
    /// <summary>
    /// True for a box opened through Display; SurePickUpItem reads it to choose how to hand the
    /// loot over.
    /// </summary>
    bool isBox;//用于区分是道具箱还是地上的道具包
    GameObject closeObj;
    ScrollBarReceiveEvent mySCBar;
    BoxCollider boxObj;
    ChangePageManage pageManage;
    /// <summary>
    /// The slot last hovered, so a scroll can show that slot's tip again.
    /// </summary>
    OneItemDragEvent currItemDragData;
    /// <summary>
    /// True when a scroll happened over an item icon on a list with more than one page.
    /// ShowCurrentPage and OnHoverItem read it and clear it.
    /// </summary>
    bool isScrollMouse;
   

    int page_Item_total = 3;//每页道具个数
    int page_Item_line = 1;//每行道具个数
    /// <summary>
    /// Must run once before Display or PickUpItem, because those use pageManage, closeObj and
    /// itemList built here.
    /// </summary>
    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        Transform[] _transforms = this.GetComponentsInChildren<Transform>();
        mySCBar = transform.Find("DragBar/BagScrollBar").GetComponent<ScrollBarReceiveEvent>();
        boxObj = transform.Find("BGSprite").GetComponent<BoxCollider>();
        UIAtlas _atlas = (UIAtlas)Resources.Load("UIResource/NewUIAtlas/GameBGAtlas", typeof(UIAtlas));

        foreach (Transform _t in _transforms)
        {
            switch (_t.name)
            {
                case "ItemListGrid":
                    // The grid gets a collider so wheel events over empty space also scroll the
                    // pages.
                    BoxCollider _itemCollider = _t.gameObject.AddComponent<BoxCollider>();
                    _itemCollider.center = new Vector3(-7f, -54f, 20f);
                    _itemCollider.size = new Vector3(170f, 180f, 1f);

                    pageManage = _t.gameObject.AddComponent<ChangePageManage>();
                    pageManage.lineCount = page_Item_line;
                    pageManage.myCustomScrollbar = mySCBar.GetComponent<CustomScrollBar>();
                    pageManage.pageTotal = page_Item_total;
                    pageManage.onMouseClickEvent += OnMouseClickGameUI;
                    pageManage.onMouseScrollEvent += OnMouseScrollGameUI;
                    pageManage.onMoveScrollEvent += OnMoveScrollGameUI;
                    pageManage.onScrollCDTime = 0.0001f;

                    UIEventListener _eventScrollMouse = UIEventListener.Get(_itemCollider.gameObject);
                    _eventScrollMouse.onScroll += OnScrollGameUI;

                    // For each row, adds a frame sprite, a clickable collider on the icon, and a
                    // OneItemDragEvent. isCanDrag is false, so items are not dragged out of this
                    // window.
                    for (int i = 0; i < _t.childCount; i++)
                    {
                        Transform pageT = _t.GetChild(i);
                        UISprite _bianKuang = NGUITools.AddSprite(pageT.Find("ItemUI").gameObject, _atlas, "zhudong");
                        _bianKuang.gameObject.layer = base.gameObject.layer;
                        _bianKuang.gameObject.name = "BianKuangSprite";
                        _bianKuang.MakePixelPerfect();
                        _bianKuang.type = UISprite.Type.Sliced;
                        _bianKuang.transform.localScale = new Vector3(44, 45, 1);
                        _bianKuang.transform.localPosition = new Vector3(-64.33f, -0.3f, -44.6f);

                        PickUPItemData _pickData = new PickUPItemData();
                        _pickData.itemNameLa = pageT.Find("ItemUI/ItemName").GetComponent<UILabel>();
                        _pickData.itemIconSp = pageT.Find("ItemUI/ItemIcon").GetComponent<UISprite>();
                        BoxCollider _iconBox = _pickData.itemIconSp.gameObject.AddComponent<BoxCollider>();

                        UIEventListener _evencClick = UIEventListener.Get(_iconBox.gameObject);
                        _evencClick.onClick += OnClickItem;
                        _evencClick.onHover += OnHoverItem;
                        _evencClick.onScroll += OnScrollGameUI;

                        OneItemDragEvent _oneItem = pageT.gameObject.AddComponent<OneItemDragEvent>();
                        _oneItem.InitAwake(_pickData.itemIconSp);
                        _oneItem.isCanDrag = false;
                        _oneItem.GetItemData().isPickUPWnd = true;
                        _pickData.parentObj = pageT.gameObject;
                        _pickData.itemObj = pageT.Find("ItemUI").gameObject;
                        _pickData.goldObj = pageT.Find("GlodContainer").GetComponent<UIShowGameGlod>();
                        _pickData.itemDrag = _oneItem;
                        // Row names need 13 characters before the number; for example
                        // "OnePickUpItem2" gives key 2. ShowCurrentPage and InitItemData read keys
                        // 0 to Count-1, so the rows must be numbered that way.
                        int _index = int.Parse(pageT.name.Substring(13, pageT.name.Length - 13));
                        itemList.Add(_index, _pickData);
                    }
                    break;
            }

        }

        closeObj = transform.Find("CloseBtn").gameObject;
        page_Item_total = itemList.Count;
        // The window starts hidden with every row inactive.
        Close();
    }

    void OnMouseClickGameUI(GameObject go, int page)
    {
        //销毁鼠标放在物品上的tip
        ShowCurrentPage(page);
    }

    /// <summary>
    /// 界面滑轮事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    void OnMouseScrollGameUI(GameObject go, int page)
    {
        //销毁鼠标放在物品上的tip
        ShowCurrentPage(page);
    }

    /// <summary>
    /// 界面拖拽滑动事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="page"></param>
    void OnMoveScrollGameUI(GameObject go, int page)
    {
        //销毁鼠标放在物品上的tip
        ShowCurrentPage(page);
    }


    /// <summary>
    /// Wheel input always changes the page. The re-hover flag is set only for icon colliders, not
    /// for the grid itself, and only with more than one page.
    /// </summary>
    void OnScrollGameUI(GameObject go, float delta)
    {
        if (pageManage.totalPage > 1 && go.name != "ItemListGrid")   //判断只有一页
        {
            isScrollMouse = true;
        }
        pageManage.MouseScrollSetPage(delta);
    }

    /// <summary>
    /// The icon collider sits on ItemIcon under ItemUI, so its parent's parent is the row object
    /// whose name holds the index. posTips has three entries, so only rows 0 to 2 have a tip
    /// position.
    /// </summary>
    void OnHoverItem(GameObject go, bool state)
    {
        //表明点击事件后产生的ICON不再触发 此事件
        string itemName = go.name.Contains("OnePickUpItem") ? go.name : go.transform.parent.parent.name;
        int index = int.Parse(itemName.Substring(13, itemName.Length - 13));
        Vector3 tipPos = posTips[index];
        PickUPItemData _pickObj = (PickUPItemData)itemList[index];
        currItemDragData = _pickObj.itemDrag;

        BagItemTipManage.OnHoverItem(state, _pickObj.itemDrag, null, tipPos.x, tipPos.y, tipPos.z, isScrollMouse);
        isScrollMouse = false;
    }

    void OnClickItem(GameObject go)
    {
        //销毁鼠标放在物品上的tip
        BagItemTipManage.OnHoverItem(false, null, null, 0f, 0f, 0f, false);
    }

    /// <summary>
    /// Tip positions for rows 0, 1 and 2, in order.
    /// </summary>
    Vector3[] posTips = new Vector3[3] { new Vector3(-308.57f, 102.4f, -1f), 
                                        new Vector3(-308.57f, 49.1f, -1f), 
                                        new Vector3(-308.57f, -4.2f, -1f)};

    /// <summary>
    /// Shows the first index rows and hides the rest. Close passes 0 to hide all rows;
    /// ShowCurrentPage passes the number of rows it filled.
    /// </summary>
    void InitItemData(int index)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            PickUPItemData _pickObj = (PickUPItemData)itemList[i];

            if (i < index)
            {
                _pickObj.parentObj.SetActive(true);
            }
            else
            {
                _pickObj.parentObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The window keeps the caller's list as its own, and Close calls Clear on that same object, so
    /// the caller's list is emptied too. A null or empty list ends the game state 3 call and leaves
    /// the window closed.
    /// </summary>
    public void Display(ArrayList arr)//为了打开就进行数据刷新而存在   不然点击道具就无法打开面板
    {
        tempItemDatas = arr;
        //刷新数据 为了取新的容器里的东西
        if (tempItemDatas == null)
        {
            tempItemDatas = new ArrayList();
            FightUIInterface.StaticSetGameState(3, false);
            return;
        }

        if (tempItemDatas != null && tempItemDatas.Count <= 0)
        {
            FightUIInterface.StaticSetGameState(3, false);
            return;
        }

        // The close button is hidden for boxes; SurePickUpItem is the way out.
        closeObj.SetActive(false);
        isBox = true;
        Open();
        if (tempItemDatas.Count <= 0)
        {

            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
        }
        else
        {
            //按照页面显示的数量来进行算页
            pageManage.totalPage = Mathf.CeilToInt((tempItemDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) <= 0 ? 1 : Mathf.CeilToInt((tempItemDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) + 1;
            pageManage.currentPage = 1;
            ShowCurrentPage(pageManage.currentPage);
        }
    }


    //放进页数
    void ShowCurrentPage(int page)
    {
        // The first entry shown is (page - 1) * page_Item_line. Example: page 3 with one item per
        // line shows entries 2, 3 and 4 in rows 0, 1 and 2.
        int _index = (page - 1) * page_Item_line; //根据当天页数算出第一行的下标
        bool isScrollItemIcon = false;
        int i = 0;
        for (; i < itemList.Count; i++)
        {
            int _item = _index + i;//改变下标来获取数据
            // Stops at the end of the data. i then holds the number of rows to keep visible.
            if (_item >= tempItemDatas.Count)
            {
                break;
            }
            PickUPItemData _pickObj = (PickUPItemData)itemList[i];
            ArrayList _itemArr = (ArrayList)tempItemDatas[_item];
            int _itemID = int.Parse((string)_itemArr[0]);
            int _itemCount = int.Parse((string)_itemArr[1]);

            // A money entry hides the item part and shows the count as gold.
            if (_itemID == -1)
            {
                _pickObj.itemObj.SetActive(false);
                _pickObj.goldObj.SetShopGlod(_itemCount, false);
                _pickObj.goldObj.gameObject.SetActive(true);
            }
            else
            {
                ItemInfo _itemInfo = Main.dataMgr.itemData.GetItemInfo(_itemID);

                // An ID with no ItemInfo is skipped.
                if (_itemInfo == null)
                {
                    continue;
                }

                _pickObj.itemIcon = _itemInfo.szIcon;
                _pickObj.itemName = _itemInfo.szName;
                _pickObj.itemID = _itemID;
                _pickObj.itemCount = _itemCount;

                _pickObj.itemNameLa.text = GameData.GetItemName(_pickObj.itemName) + " * " + _itemCount;
                _pickObj.itemIconSp.spriteName = _pickObj.itemIcon;
                _pickObj.itemObj.SetActive(true);
                _pickObj.goldObj.gameObject.SetActive(false);

                // Copies ItemInfo into the row's OneItemDragEvent data. OnHoverItem passes that
                // data to BagItemTipManage.OnHoverItem.
                GameUIItemDate itemDate = _pickObj.itemDrag.GetItemData();
                itemDate.itemID = _itemInfo.nID;
                itemDate.itemName = _itemInfo.szName;
                itemDate.itemIcon = _itemInfo.szIcon;
                itemDate.iconSp.spriteName = BagItemManage.CheckAtlasIcon(_itemInfo.szIcon,"1150");
                itemDate.iconSp.enabled = true;
                itemDate.iconSp.MakePixelPerfect();
                itemDate.bgType = _itemInfo.eType;
                itemDate.mBodyPart = _itemInfo.eBodyPart;
                itemDate.fCDTime = _itemInfo.nCDTime;//冷却时间
                itemDate.itemType = _itemInfo.eBodyPart.ToString();
                itemDate.itemMsg = _itemInfo.szTips;
                itemDate.needLevel = _itemInfo.nUseLevel;
                itemDate.nActorID = _itemInfo.nActorID;
                itemDate.eSexType = _itemInfo.eSexType;
                itemDate.equipAttributMsg = _itemInfo.GetEquipAttributeInfo();

                //判断自动滚轮获取
                if (isScrollMouse && currItemDragData != null && currItemDragData == _pickObj.itemDrag)
                {
                    OnHoverItem(currItemDragData.gameObject, true);
                    isScrollItemIcon = true;
                }
            }



        }

        // No row was re-hovered, so any tip is closed and the scroll flag is dropped.
        if (!isScrollItemIcon)
        {
            //不处于行，关闭Tip
            BagItemTipManage.OnHoverItem(false, null, null, 0f, 0f, 0f, false);
            isScrollMouse = false;
        }
        InitItemData(i);
    }


    //负的是上翻页，正的是下翻页
    public void OnClickChangeLine(GameObject go)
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

    public void SetCurrentPage()
    {

    }

    public void Open()
    {
        this.gameObject.SetActive(true);

        FightUIInterface.OpenUIBGBox(false);
        // The background collider is stretched to the screen size, so it covers the full screen
        // while the window is open.
        boxObj.size = new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, boxObj.size.z);
		UnityEngine.AudioClip _sound = (UnityEngine.AudioClip)Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
		if(_sound != null)
		{
			NGUITools.PlaySound( _sound, Main.audioMgr.getEffectVolume());
		}
        FightUIInterface.SetItemLayerBoxActive(true);
    }

    /// <summary>
    /// Clears the shared list, hides every row, shows the close button again for the next bag, and
    /// ends game state 3.
    /// </summary>
    public void Close()
    {
        tempItemDatas.Clear();
        InitItemData(0);
        FightUIInterface.CloseUIBGBox();
        this.gameObject.SetActive(false);
        closeObj.SetActive(true);
        FightUIInterface.StaticSetGameState(3, false);
        FightUIInterface.SetItemLayerBoxActive(false);
    }

    //是道具箱的话  直接拾取全部道具
    //是地上的道具包的话，交给掉落管理拾取
    public void SurePickUpItem(GameObject go = null)
    {
        // For a box, each entry is applied directly: -1 adds money and any other ID adds items.
        // For a bag, the DropBag from PickUpItem goes to the drop manager.
        if (isBox)
        {
            for (int i = 0; i < tempItemDatas.Count; i++)
            {
                ArrayList _itemArr = (ArrayList)tempItemDatas[i];

                int _itemID = int.Parse((string)_itemArr[0]);
                int _itemCount = int.Parse((string)_itemArr[1]);

                if (_itemID == -1)
                {
                    Main.itemMgr.ChangeMoney(_itemCount);
                }
                else
                {
                    Main.itemMgr.ObtainItem(_itemID, _itemCount);
                }
            }
            isBox = false;
        }
        else
        {
            Main.dropItemMgr.PickDropBag(itemDatas);
        }

        // Called without a button object, closing waits until the end of the frame. A button
        // callback closes immediately.
        if (go == null)
        {
            StartCoroutine(DelayCloseWnd());
        }
        else
        {
            Close();
        }
    }

    IEnumerator DelayCloseWnd()
    {
        yield return new WaitForEndOfFrame();
        Close();
    }

    /// <summary>
    /// Entries are appended, so the list must be empty from an earlier Close. Money is added first
    /// as a "-1" entry. Example: nMoney 50 and two drop items give three entries, with money in row
    /// 0.
    /// </summary>
    public void PickUpItem(DropBag i_DropBag)
    {
        closeObj.SetActive(true);
        itemDatas = i_DropBag;
        if (itemDatas.nMoney > 0)
        {
            ArrayList arr = new ArrayList();
            arr.Add("-1");
            arr.Add(itemDatas.nMoney.ToString());
            tempItemDatas.Add(arr);
        }

        for (int i = 0; i < itemDatas.arrDropItem.Count; i++)
        {
            DropItemInfo _itemInfo = (DropItemInfo)itemDatas.arrDropItem[i];
            ArrayList arr = new ArrayList();
            arr.Add(_itemInfo.nItemID.ToString());
            arr.Add(_itemInfo.nNum.ToString());
            tempItemDatas.Add(arr);
        }

        if (tempItemDatas == null)
        {
            FightUIInterface.StaticSetGameState(3, false);
            return;
        }

        if (tempItemDatas != null && tempItemDatas.Count <= 0)
        {
            FightUIInterface.StaticSetGameState(3, false);
            return;
        }
        Open();
        if (tempItemDatas.Count <= 0)
        {
            pageManage.totalPage = 0;
            pageManage.currentPage = 1;
        }
        else
        {
            //按照页面显示的数量来进行算页
            pageManage.totalPage = Mathf.CeilToInt((tempItemDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) <= 0 ? 1 : Mathf.CeilToInt((tempItemDatas.Count - pageManage.pageTotal) / (float)pageManage.lineCount) + 1;
            pageManage.currentPage = 1;
            ShowCurrentPage(pageManage.currentPage);
        }
    }
}

/// <summary>
/// References and shown values for one row of the window, built in InitAwake and filled by
/// ShowCurrentPage.
/// </summary>
public class PickUPItemData
{
    public string itemName;//道具名称
    public string itemIcon;//icon 的图片名
    public UILabel itemNameLa;
    public UISprite itemIconSp;
    public int itemID;
    public int itemCount;
    public BoxCollider boxObj;
    public UIShowGameGlod goldObj;
    public GameObject itemObj;
    /// <summary>
    /// The row object that InitItemData shows or hides.
    /// </summary>
    public GameObject parentObj;//自己的父节点
    public OneItemDragEvent itemDrag;
}
