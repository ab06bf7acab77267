/*
 * Drives a shop window that lists what the current NPC sells beside the player's own items, both
 * filtered by the selected category tab, and shows the player's money. InitAwake must run first:
 * it stores the static shopWnd reference and wires the child list, tab and money components that
 * every later call uses. Open then stores the NPC id and selects the first of five tabs that has
 * goods for sale. Tab clicks and refresh calls rebuild both lists for the current tab and re-read
 * the money.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour {
    /// <summary>
    /// Shared with other code; the buy-list filter reads it, so Display sets it before building any
    /// list.
    /// </summary>
    public static int nShopNpcID = 0;

    private string currUI = "shop";

    private UIRoleHeadList uiActorList;
    private ShopTitleManage shopBtnObj;

    private ShopItemManage buyItemList;
    private ShopItemManage bagItemList;
    private int currOpenType = 0;
    /// <summary>
    /// Set by InitAwake so other code can reach the single window without a scene lookup.
    /// </summary>
    public static ShopWindow shopWnd;

    private UIShowGameGlod glodObj;



    public void InitAwake() {
        this.transform.localPosition = new Vector3(0, 0, 0);
        shopWnd = this;

        // Walks every descendant, inactive ones included, and matches exact child names; a missing
        // name leaves its field null.
        Transform[] ts = this.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; ++i) {
            if (ts[i].name == "ActorList") {                
                uiActorList = ts[i].GetComponent<UIRoleHeadList>();
                uiActorList.InitAwake();
            }
            else if (ts[i].name == "ArmButtonList") {
                shopBtnObj = ts[i].GetComponent<ShopTitleManage>();
                shopBtnObj.InitAwake();
            }
        }

        this.buyItemList = this.transform.Find("TopAnchor/BuyItemUI").GetComponent<ShopItemManage>();
        this.buyItemList.InitAwake();
        this.buyItemList.itemUIType = "buy";

        this.bagItemList = this.transform.Find("Right/BagItemUI").GetComponent<ShopItemManage>();
        this.bagItemList.InitAwake();
        this.bagItemList.itemUIType = "sell";

        this.glodObj = this.transform.Find("PublicBG/Money").GetComponent<UIShowGameGlod>();
    }


    public void Open(int i_nNpcID) {
        this.gameObject.SetActive(true);

        uiActorList.Display();
        this.Display(i_nNpcID);
    }

    public void Close() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tries tabs 0 to 4 in order and opens the first one with goods for sale. If none has any, it
    /// falls back to tab 0, leaving the buy list cleared.
    /// </summary>
    private void Display(int i_nNpcID) {
        this.glodObj.SetCurrGlod(Main.itemMgr.GetMoney());
        nShopNpcID = i_nNpcID;
        bool hasShowItem = false;
        for (int i = 0; i < 5; ++i) {
            if (this.ShowShopBuyItem(i)) {
                this.shopBtnObj.SetIndexShowItemList(i);
                this.ShowBagItemList(i);
                this.currOpenType = i;
                hasShowItem = true;
                break;
            }
        }

        if (hasShowItem == false) {
            this.shopBtnObj.SetIndexShowItemList(0);
            this.ShowBagItemList(0);
            this.currOpenType = 0;
        }
    }

    private bool ShowShopBuyItem(int index,bool isIntoPage = false) {
        ArrayList resultItemList = new ArrayList();

        ArrayList srhItemList = Main.shopMgr.GetShopItemList(ShopWindow.nShopNpcID);
        ArrayList itemTypeList = this.buyItemList.GetItemType(index);

        foreach (ItemInfo itemInfo in srhItemList) {
            bool canContine = false;
            for (int i = 0; i < itemTypeList.Count; ++i) { 
                int iItemType = (int)itemTypeList[i];
                // Tab type values are offset by one from item types; tab type 2 matches items
                // whose eType is 3.
                if ((int)itemInfo.eType == iItemType + 1) {
                    canContine = true;
                    break;
                }
            }
            if (canContine == false) continue;

            resultItemList.Add(itemInfo);
        }

        // An empty result also clears the bag list. Every caller here then rebuilds the bag list
        // with ShowBagItemList.
        if (resultItemList.Count > 0) {
            this.buyItemList.isBuyNotItems = false;
            this.buyItemList.Display(resultItemList, this.currUI,isIntoPage);
            return true;
        }
        else {
            this.buyItemList.isBuyNotItems = true;
            this.buyItemList.ClearItemData(0);
            this.bagItemList.ClearItemData(0);
            return false;
           
        }
    }

    /// <summary>
    /// Uses the same type-plus-one matching as the buy list. Bag entries without item info are
    /// never shown.
    /// </summary>
    private void ShowBagItemList(int index,bool isIntoPage = false) {
        SortedList<int, Item> myItemList = Main.itemMgr.GetAllItems();
        ArrayList itemTypeList = this.bagItemList.GetItemType(index);

        ArrayList resultItemList = new ArrayList();
        foreach (KeyValuePair<int, Item> itemPair in myItemList) {
            Item itemInfo = itemPair.Value;
            if (itemInfo.itemInfo == null) continue;
            bool canContine = false;
            for (int i = 0; i < itemTypeList.Count; ++i) {
                int iItemType = (int)itemTypeList[i];
                if ((int)itemInfo.itemInfo.eType == iItemType + 1) {
                    canContine = true;
                    break;
                }
            }
            if (canContine == false) {
                continue;
            }

            resultItemList.Add(itemInfo);
        }

        this.bagItemList.Display(resultItemList, this.currUI,isIntoPage);
    }

    /// <summary>
    /// Takes the tab index from the clicked object's name.
    /// </summary>
    public void OpenChooseItem(GameObject go) {
        // Skips the first six characters and parses the rest, so a six-character prefix followed
        // by "3" gives index 3. A shorter name or a non-numeric rest throws.
        int itemType = int.Parse(go.name.Substring(6, go.name.Length - 6));
        this.ShowShopBuyItem(itemType);
        this.ShowBagItemList(itemType);
        this.currOpenType = itemType;
    }

    /// <summary>
    /// Rebuilds both lists for the last selected tab and re-reads the money, for use after a
    /// purchase or sale changes the inventory.
    /// </summary>
    public void FlushBagList(bool isIntoPage = false) {
        this.ShowShopBuyItem(this.currOpenType, isIntoPage);
        this.ShowBagItemList(this.currOpenType,isIntoPage);
        this.glodObj.SetCurrGlod(Main.itemMgr.GetMoney());
    }

    /// <summary>
    /// Passes true for isIntoPage, unlike the default call.
    /// </summary>
    public void FlushShopAllUI() {
        this.FlushBagList(true);
    }
}
