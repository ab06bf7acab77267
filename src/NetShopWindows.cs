/*
 * Shop window that lists every item-table entry with a positive nMallPrice as buyable, shows the
 * bag items that have such a price, and shows the player's gold. InitAwake must run first: it
 * finds the two lists and the gold display by child path, sets each list's itemUIType and hides
 * the window. Open shows the window and refreshes it through FlushBag, which can also be called on
 * its own after a purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 商城: 上方是商城物品(元宝价 nMallPrice), 右侧是背包里的商城物品; 购买走 ShopAlertManage → ItemManager.BuyItem → Main.netMgr.BuyItem.
/// </summary>
public class NetShopWindows : MonoBehaviour
{
    private ShopItemManage buyItemList;     //商城物品
    private ShopItemManage bagItemList;     //已有的商城物品
    private UIShowGameGlod glodObj;         //元宝

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        // Find returns null for a wrong path, so renaming a child makes GetComponent throw here.
        buyItemList = transform.Find("TopAnchor/BuyItemUI").GetComponent<ShopItemManage>();
        buyItemList.InitAwake();
        buyItemList.itemUIType = "netShopBuy";
        bagItemList = transform.Find("Right/BagItemUI").GetComponent<ShopItemManage>();
        bagItemList.InitAwake();
        bagItemList.itemUIType = "bag";
        glodObj = transform.Find("PublicBG/Money").GetComponent<UIShowGameGlod>();
        // The window starts hidden after setup; Open shows it.
        gameObject.SetActive(false);
    }

    public void Open(int npcId)
    {
        gameObject.SetActive(true);
        glodObj.InitNetShopUI();
        // Opening always refreshes with isIntoPage false.
        FlushBag(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    //刷新商城物品, 背包和元宝
    public void FlushBag(bool isIntoPage)
    {
        ArrayList mallItems = new ArrayList();
        // The list is rebuilt on every call from the whole item table, in table order.
        foreach (ItemInfo info in Main.dataMgr.itemData.allItems)
        {
            if (info.nMallPrice > 0)
            {
                mallItems.Add(info);
            }
        }
        // Both lists are displayed in "netShop" mode, while their itemUIType values differ.
        buyItemList.Display(mallItems, "netShop", isIntoPage);

        ArrayList bagItems = new ArrayList();
        foreach (KeyValuePair<int, Item> pair in Main.itemMgr.GetAllItems())
        {
            // Bag items without item info are skipped rather than treated as unpriced.
            if (pair.Value.itemInfo != null && pair.Value.itemInfo.nMallPrice > 0)
            {
                bagItems.Add(pair.Value);
            }
        }
        bagItemList.Display(bagItems, "netShop", isIntoPage);
        glodObj.SetNetShopGlod(Main.itemMgr.GetGold());
    }
}
