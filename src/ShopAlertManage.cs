/*
 * Runs the quantity pop-ups for buying and selling shop items. Awake finds the two child pop-ups,
 * hides them and publishes this instance through a static field, so item slots can call
 * SetBuyAlert or SetSellAlert. Those calls store the chosen item ID in a static field and open a
 * pop-up. The matching Sure method then uses that ID and the quantity held in
 * OneShopAlert.itemNumber to call the item manager's BuyItem or SellItem. The buy pop-up also
 * records whether the purchase goes through the net shop, which decides which bag view is
 * refreshed afterwards.
 */
using UnityEngine;

public class ShopAlertManage : MonoBehaviour {
    private OneShopAlert buyalert;
    private OneShopAlert sellalert;
    public static ShopAlertManage myShopAlert;
    /// <summary>
    /// Static, so it is shared by both pop-ups. Only the most recent Set call decides which item a
    /// Sure call acts on.
    /// </summary>
    private static int currItemID;
	public PopUpWindowManage popWnd;
    /// <summary>
    /// Set by SetBuyAlert and read later by SureBuyAlert. SetSellAlert also passes it on, with
    /// whatever value the last buy left.
    /// </summary>
    bool isNetShop = false;
    /// <summary>
    /// Starts true in Awake and is cleared after the first SetChinaText, so the labels are
    /// localized only once.
    /// </summary>
    bool isInit;
	// Use this for initialization
	void Awake () {
        // Static access to the pop-ups depends on this assignment, so IsOpenAlertWnd and the slot
        // handlers only work after Awake has run.
        myShopAlert = this;
        isInit = true;
        // The pop-ups are matched by exact child name, so both "ShopBuyAlert" and "ShopSellAlert"
        // must exist under this object for the SetActive calls below to succeed.
        Transform[] optionTransList = transform.GetComponentsInChildren<Transform>();
        foreach (Transform trans in optionTransList)
        {
            if (trans.name == "ShopBuyAlert")
            {
                buyalert = trans.GetComponent<OneShopAlert>();
            }
            else if (trans.name == "ShopSellAlert")
            {
                sellalert = trans.GetComponent<OneShopAlert>();
            }
        }
        buyalert.gameObject.SetActive(false);
        sellalert.gameObject.SetActive(false);
	}

    public static bool IsOpenAlertWnd()
    {
        if (myShopAlert.buyalert.gameObject.activeSelf || myShopAlert.sellalert.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Writes localized text into the button and title labels of both pop-ups. It is called every
    /// time a pop-up opens, but does its work only on the first call.
    /// </summary>
    void SetChinaText()
    {
        if(isInit == false)
        {
            return;
        }
        buyalert.transform.Find("BuyButton/Label").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-Buy");
        buyalert.transform.Find("CloseBtn/Label").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-cancel");
        buyalert.transform.Find("BuyLabel").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-BuyTitle");

        sellalert.transform.Find("BuyButton/Label").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-Sell");
        sellalert.transform.Find("CloseBtn/Label").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-cancel");
        sellalert.transform.Find("BuyLabel").GetComponent<UILabel>().text = Localization.Localize("ShopAlertManage-SellTitle");
        isInit = false;
    }

    public void SetBuyAlert(int itemID, string iconName, int mostValue, int onePrice, string itemName, bool isNetShops = false)
    {
        Item addItem = Main.itemMgr.GetItem(itemID);
        isNetShop = isNetShops;
        // The bag holds up to 99 of an item, so the cap is 99 minus the current count. For
        // example, 40 owned gives 59; an item not yet owned gives 99.
        int havaValue = addItem == null ? 99 : 99 - addItem.nNum;   //它是道具,计算出背包最多能装多少个

        // With a full stack, only a prompt is shown and the pop-up stays closed.
        if (havaValue == 0)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-ItemFull"), 3, 2f); 
            return;
        }

        SetChinaText();
        buyalert.gameObject.SetActive(true);
        currItemID = itemID;
        buyalert.SetCurrentData(iconName, havaValue, onePrice, itemName, isNetShops);

        buyalert.SetDefaultOnePos(havaValue, onePrice);
    }

    public void SetSellAlert(int itemID, string iconName, int mostValue, int onePrice, string itemName)
    {
        SetChinaText();
        sellalert.gameObject.SetActive(true);
        currItemID = itemID;
        sellalert.SetCurrentData(iconName, mostValue, onePrice, itemName, isNetShop);
        sellalert.SetMaxValue(mostValue, onePrice);
    }

    public void ExitBuyAlert()
    {
        // InitAlertUI runs before hiding so the pop-up is in its starting state the next time it
        // opens.
        buyalert.InitAlertUI();
        buyalert.gameObject.SetActive(false);
    }

    public void ExitSellAlert()
    {
        sellalert.InitAlertUI();
        sellalert.gameObject.SetActive(false);
    }

    public void SureBuyAlert()
    {
        // The pop-up closes before the purchase is attempted, so it is gone whether the purchase
        // succeeds or fails.
        buyalert.gameObject.SetActive(false);
        if (isNetShop)
        {
            // In the net-shop branch a failed purchase shows no prompt; a success refreshes the
            // net-shop bag instead of the shop window list.
            bool mallBuy =  Main.itemMgr.BuyItem(currItemID, OneShopAlert.itemNumber);
            if(mallBuy)
            {
                FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-BuyItemSuccess"), (int)PopupType.POPUP_NORMAL, 2f);
                FightUIInterface.FlushNetShopBag(true);
            }
        }
        else
        {
            bool isBuzhu = Main.itemMgr.BuyItem(currItemID, OneShopAlert.itemNumber);
            if (isBuzhu)
            {
                FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-BuyItemSuccess"), (int)PopupType.POPUP_NORMAL, 2f);
                ShopWindow.shopWnd.FlushBagList(true);
            }
            else
            {
                FightUIInterface.ShowPromptText(Localization.Localize("GameTip-yinliangBuZu"), (int)PopupType.POPUP_WRONG, 2f);
            }
        }
    }

    public void SureSellAlert()
    {
        sellalert.gameObject.SetActive(false);
        // The sale is made to the NPC whose shop is currently open, read from
        // ShopWindow.nShopNpcID.
        bool isBaita = Main.itemMgr.SellItem(ShopWindow.nShopNpcID, currItemID, OneShopAlert.itemNumber);
		if( isBaita )
		{
            FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-SellItemSuccess"), (int)PopupType.POPUP_NORMAL, 2f);
			ShopWindow.shopWnd.FlushBagList(true);
		}	
		else
		{
            FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-SellItemLose"), (int)PopupType.POPUP_WRONG, 2f);
        }
    }
}
