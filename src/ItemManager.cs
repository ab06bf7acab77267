/*
 * Keeps the controlled player's inventory (slItem, one Item per ID), silver money and gold count,
 * and reconciles it with server-sent mall item counts in slMailItem and physical prize items in
 * slRealItem. The lists and EnterScene may arrive in either order: each check runs once both its
 * list and scene entry have happened, and again on every later list. Mall-priced items are not
 * granted locally. BuyItem and UseItem send requests through netMgr and return false, and
 * ResponseBuyItem and ResponseUseItem finish the work. GetItemData and LoadArchive save and
 * restore the bag and money.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


//玩家角色的物品管理器
public class ItemManager
{
	/// <summary>
	/// Set when the matching server list arrives and never cleared here, so EnterScene after Init
	/// still runs the check.
	/// </summary>
	public bool bReceiveMailItem = false;
	public bool bReceiveRealItem = false;
	
	/// <summary>
	/// False until EnterScene; until then, received lists are only stored.
	/// </summary>
	bool bEnterScene = false; //进入场景
	/// <summary>
	/// ChangeMoney refuses to take it below 0 and caps it at 999999999.
	/// </summary>
	int nMoney = 0;			//银两
	int nGoldNum = 0;		//元宝数量
		
	/// <summary>
	/// Server count per mall item ID. CheckMailItem tops the bag up to these counts, and BuyItem
	/// refuses an ID whose count is above 0.
	/// </summary>
	public SortedList<int, int> slMailItem = new SortedList<int, int>(); //邮件商城物品ID-数量
    public SortedList<int, RealItemInfo> slRealItem = new SortedList<int, RealItemInfo>(); //实物物品ID-实物物品信息
	
	/// <summary>
	/// Target remembered by UseItem while a mall item's use request is pending; ResponseUseItem
	/// uses it and then clears it.
	/// </summary>
	Actor mailItemUseTarget; //使用商城物品的目标
	
    /// <summary>
    /// One Item per ID, with nNum as its stack size; DropItem removes the entry once nNum falls
    /// below 1.
    /// </summary>
    SortedList<int, Item> slItem = new SortedList<int, Item>();    //物品ID - 物品数据

    //设置时装
    public static int s_nShiZhuang1 = 8001;
    public static int s_nShiZhuang2 = 8002;
    public static int s_nShiZhuang3 = 8003;
    public static int s_nShiZhuang4 = 8004;

    public static int s_nFreeReliveItemID = 4443;  //免费复活物品ID

    // Use this for initialization
	public bool Init ()
	{
		// Scene entry is reset so that the next EnterScene reconciles again; the received lists,
		// their flags and nGoldNum are kept.
		bEnterScene = false;
		slItem.Clear ();

		nMoney = 0;
		mailItemUseTarget = null;
		
		return true;	
	}
	
	//接收邮件物品信息
    public void ReceiveMailItems(ArrayList i_arrMailItemList)
	{
		// Each list replaces the previous one; for a duplicate ID, only the first entry's count is
		// kept.
		slMailItem.Clear ();
		foreach (MailItemInfo info in i_arrMailItemList)
		{
			if(!slMailItem.ContainsKey(info.nID))
			{
                slMailItem.Add(info.nID, info.nNum);
			}
		}
		bReceiveMailItem = true;
		
		if( bEnterScene )
		{
			CheckMailItem ();	
		}
	}
	
    //接收实物物品信息
    public void ReceiveRealItems(ArrayList i_arrRealItemList)
    {
        slRealItem.Clear();
        foreach (RealItemInfo info in i_arrRealItemList)
        {
            // As with mall items, the first entry wins for a duplicate ID.
            if(!slRealItem.ContainsKey(info.nID))
            {
                slRealItem.Add(info.nID, info);
            }
        }
        bReceiveRealItem = true;

        if (bEnterScene)
        {
            CheckRealItem();
        }
        
    }

	//进入场景,开始进行物品进行校正
	public void EnterScene()
	{
		// bEnterScene is set after the checks, so whichever of list arrival and scene entry comes
		// last triggers the check.
		if(bReceiveMailItem)
		{
			CheckMailItem();	
		}
        if(bReceiveRealItem)
        {
            CheckRealItem();
        }
		bEnterScene = true;
	}
	
	//检查商城物品是否正确
    public void CheckMailItem()
    {
        // IDs are collected first and removed afterwards, because removing from slItem inside its
        // foreach would break the enumeration. Only mall-priced items missing from the server list
        // are dropped; higher bag counts are not reduced.
        ArrayList arr = new ArrayList();
        foreach (KeyValuePair<int, Item> kv in this.slItem)
        {
            Item item = kv.Value;
            if (item.itemInfo != null
                && item.itemInfo.nMallPrice > 0
                && !slMailItem.ContainsKey(item.nID))
            {
                arr.Add(item.nID);
            }
        }
        foreach (int nID in arr)
        {
            slItem.Remove(nID);
        }

        // Each major and minor actor's equipCtrl.CheckMailItem runs before the equipped copies are
        // counted below.
        ArrayList actorList = Main.actorMgr.GetMajorMinorActors();
        for (int i = 0; i < actorList.Count; ++i)
        {
            Actor actor = (Actor)actorList[i];
            actor.equipCtrl.CheckMailItem();
        }

        foreach (KeyValuePair<int, int> kv in this.slMailItem)
        {
            int nItemID = kv.Key;
            int nNum = kv.Value;

            int nInUseNum = 0;
            for (int i = 0; i < actorList.Count; ++i)
            {
                Actor actor = (Actor)actorList[i];
                if (actor.equipCtrl.HaveEquip(nItemID))
                {
                    nInUseNum++;
                }
            }

            if (this.slItem.ContainsKey(nItemID))
            {
                Item item = slItem[nItemID];
                nInUseNum += item.nNum;
            }

            // Example: the server count is 2, one actor has the item equipped and the bag holds 0,
            // so nInUseNum is 1 and 1 more is obtained. Shortages are filled through ObtainItem,
            // so its prompts and guide windows fire too.
            if (nInUseNum < nNum)
            {
                ObtainItem(nItemID, nNum - nInUseNum);
            }
        }
    }

    //检查实物物品是否正确
    public void CheckRealItem()
    {
        ArrayList arr = new ArrayList();
        foreach (KeyValuePair<int, Item> kv in this.slItem)
        {
            Item item = kv.Value;
            if (item.eType == ItemType.RealItem && !slMailItem.ContainsKey(item.nID))
            {
                arr.Add(item.nID);
            }
        }
        foreach (int nID in arr)
        {
            this.slItem.Remove(nID);
        }

        foreach (KeyValuePair<int, RealItemInfo> kv in this.slRealItem)
        {
            int nItemID = kv.Key;
            RealItemInfo realItemInfo = kv.Value;

		    // The bag count is overwritten with the server count rather than added to.
		    if (slItem.ContainsKey(nItemID)) 
			{
			    Item item = slItem[nItemID];
			    item.nNum = realItemInfo.nNum;
		    } 
            else 
			{
			    // Entries created here get no itemInfo and an empty icon, unlike those from
			    // ObtainItem.
			    Item item = new Item();
			    item.nID = nItemID;
				item.strName = realItemInfo.strName;
                item.strIcon = string.Empty;
			    item.eType = ItemType.RealItem;
			    item.nNum = realItemInfo.nNum;
			    slItem.Add(item.nID, item);
		    }
        }
    }

	//获得归档数据
	public ItemArchive GetItemData ()
	{
		ItemArchive itemArchive = new ItemArchive();
		
		foreach (KeyValuePair<int, Item> kv in this.slItem) 
		{
			Item item = kv.Value;
			OneItemArchive oneItemArchive = new OneItemArchive();
			// Items whose CreateArchive returns false are left out, and gold is not archived.
			if (item.CreateArchive (oneItemArchive)) {
				itemArchive.itemList.Add (oneItemArchive);
			}	
		}
		
		itemArchive.nMoney = nMoney;

		return itemArchive;
	}
	
	//从归档加载数据
	public void LoadArchive (ItemArchive i_itemArchive)
	{
	
		// Init already clears slItem, money and scene entry, so the next EnterScene checks the
		// loaded bag against the server lists.
		Init ();
		this.slItem.Clear ();
 
		foreach (OneItemArchive oneItemArchive in i_itemArchive.itemList) 
		{
			Item item = new Item ();
			if (item.LoadArchive (oneItemArchive)) {
				// SortedList.Add throws if two archived items share an ID.
				slItem.Add (item.nID, item);
			}
		}

		this.nMoney = i_itemArchive.nMoney;
	}
	
	//取得银两数量
	public int GetMoney ()
	{
		return nMoney;
	}
	
	//取得元宝数量
	public int GetGold ()
	{
		return nGoldNum;
	}
	
	//得到所有物品
	public SortedList<int, Item> GetAllItems ()
	{
		// Returns the live list, not a copy, so changes made by callers alter the bag.
		return this.slItem;
	}
	
	//获取物品数据
    public Item GetItem(int i_nItemID)
	{
		if (!slItem.ContainsKey (i_nItemID)) {
			return null;	
		}
		
        return this.slItem[i_nItemID];
	}
	
	//改变银两
	public bool ChangeMoney (int i_nMoney)
	{
		// Example: holding 50, a change of -80 is refused and money stays 50, while -50 leaves 0.
		// Gains past the cap are cut to 999999999 and still return true.
		if (i_nMoney < 0 && nMoney < -i_nMoney) {
			// 取出银两时银两不足时返回
			return false;	
		}
		
		nMoney += i_nMoney;
		if (nMoney > 999999999) {
			nMoney = 999999999;	
		}
		
		return true;
	}

    //设置元宝数量
    public void SetGold(int i_nNum)
    {
        nGoldNum = i_nNum;
    }
	
	//获得物品
    public void ObtainItem(int i_nItemID, int i_nNum)
    {
        ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(i_nItemID);
        // IDs missing from the item data are ignored without a prompt.
        if (itemInfo == null)
        {
            return;
        }

        Item item;
        if (this.slItem.ContainsKey(i_nItemID))
        {
            item = slItem[i_nItemID];
        }
        else
        {
            item = new Item();
            item.itemInfo = itemInfo;
            item.nID = itemInfo.nID;
            item.strName = itemInfo.szName;
            item.strIcon = itemInfo.szIcon;
            item.eType = itemInfo.eType;
            slItem.Add(i_nItemID, item);
        }

        // Both new and existing stacks get their count through item.Add.
        item.Add(i_nNum);

        if (itemInfo.eType == ItemType.SkillBook)
        {
            string strHead = Localization.Localize("GameTip-huodemiji");
            string strName = GameData.GetItemName(itemInfo.szName);
            FightUIInterface.NGUILabelShowPromptText(strHead + strName, 3.0f);
        }
        else if (i_nItemID == s_nFreeReliveItemID)
        {
            string strHead = Localization.Localize("GameTip-huodefuhuoyao");
            string strName = GameData.GetItemName(itemInfo.szName);
            FightUIInterface.NGUILabelShowPromptText(strHead + strName, 3.0f);
        }

        // The new-player guide window opens on every gain of equipment, RealizeSkill items, and
        // skill books with a WuGong or NeiGong ID.
        XinShouItemType triggerType = GetXinShouItemType(item);

        if (triggerType != XinShouItemType.None)
        {
            FightUIInterface.GetItemTypeShowXinShouWnd(item, triggerType);
        }
    }
	
	//获得实物物品
	public void ObtainBonus(int i_nItemID, string i_strName, int i_nNum)
	{
		// Updates the bag stack and slRealItem together, because CheckRealItem later overwrites
		// the bag count with the count in slRealItem.
		Item item;
		if (this.slItem.ContainsKey (i_nItemID)) {
			item = slItem[i_nItemID];
		} 
		else {
			item = new Item();
            item.nID = i_nItemID;
			item.strName = i_strName;
            item.strIcon = string.Empty;
			item.eType = ItemType.RealItem;
			slItem.Add(i_nItemID, item);
		}
		item.Add (i_nNum);
		
		RealItemInfo info;
		if (this.slRealItem.ContainsKey (i_nItemID)) {
			info = slRealItem[i_nItemID];
		} 
		else {
			info = new RealItemInfo();
            info.nID = i_nItemID;
			info.strName = i_strName;
			info.nNum = 0;
			slRealItem.Add(info.nID, info);
		}
		info.nNum += i_nNum;
		
		FightUIInterface.FlushBagItemData();
		FightUIInterface.ShowPromptText(Localization.Localize("Item-GetRealItem") + i_strName, 4, 3.0f);
	}
	
    //向商店购买物品
	public bool BuyItem (int i_nItemID,int i_nNum)
	{
        ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(i_nItemID);
        if (itemInfo == null)
        {
            return false;
        }

        // Mall items are bought through the server, so this branch always returns false and the
        // bag only changes in ResponseBuyItem. The purchase is refused if one is already owned,
        // the server count is above 0, or more than 1 is asked for.
        if (itemInfo.nMallPrice > 0)
        {
			//购买商城物品的有限制
			if( HaveItem(i_nItemID, 1) )
			{
				FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-OnlyBuyOne"), 2, 3.0f);
				return false;
			}
			if(this.slMailItem.ContainsKey(i_nItemID))
			{
				int nMailItemNum = this.slMailItem[i_nItemID];
				if( nMailItemNum > 0 )
				{
					FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-OnlyBuyOne"), 2, 3.0f);
					return false;
				}
			}
			if( i_nNum > 1 )
			{
				FightUIInterface.ShowPromptText(Localization.Localize("ShopAlertManage-OnlyBuyOne"), 2, 3.0f);
				return false;
			}
			
			Main.netMgr.BuyItem( (uint)i_nItemID, (uint)i_nNum );
			return false;
        }

        // Example: nBuyPrice 30 and i_nNum 4 cost 120. The balance was checked first, so
        // ChangeMoney cannot refuse it.
        int nConsumeMoney = itemInfo.nBuyPrice * i_nNum;

        if (nMoney < nConsumeMoney)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("GameTip-yinliangBuZu"), 2, 3.0f);
            return false;
        }
		
		this.ChangeMoney (-nConsumeMoney);
		this.ObtainItem (i_nItemID, i_nNum);

        return true;

    }

    //响应从商品购买物品
    public bool ResponseBuyItem(int i_nItemID, int i_nNum)
	{
		int nPreNum = 0;
		if(this.slItem.ContainsKey (i_nItemID))
        {
            Item item = slItem[i_nItemID];
            nPreNum = item.nNum;
		}
		// i_nNum is treated as the new total: with 1 in the bag and i_nNum 3, 2 are obtained, and
		// a lower total removes nothing. The indexer below adds or overwrites the server count.
		if( i_nNum > nPreNum )
		{
			ObtainItem (i_nItemID, i_nNum - nPreNum);
		}

		this.slMailItem [i_nItemID] = i_nNum;
		
		FightUIInterface.FlushNetShopBag(false);
		
		return true;
	}
	
    //是否能购买商品
	public bool CanBuyItem (int i_nItemID, int i_nNum)
	{
        ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(i_nItemID);
        if (itemInfo == null)
        {
            return false;
        }

		// Applies the same limits as BuyItem without prompts, except that the silver check also
		// applies to mall items and a count above 1 is not refused.
		int nConsumeMoney = itemInfo.nBuyPrice * i_nNum;
		
		if (nMoney < nConsumeMoney) {
			return false;	
		}
		
		if (itemInfo.nMallPrice > 0) 
		{
			//购买商城物品的有限制
			if( HaveItem(i_nItemID, 1) )
			{
				return false;
			}
			
			if(this.slMailItem.ContainsKey(i_nItemID))
			{
				int nMailItemNum = this.slMailItem[i_nItemID];
				if( nMailItemNum > 0 )
				{
					return false;
				}
			}
				
		}
		
		return true;
	}

    //出售物品
	public bool SellItem (int i_nShopNpcID,int i_nItemID,int i_nNum)
	{
		//验证是否有物品出售
		if (!HaveItem (i_nItemID,i_nNum)) {
			return false;	
		}
		
		// HaveItem has confirmed the stack, so DropItem cannot fail. Money is paid at
		// GetRealSellPrice for this shop NPC, times the count.
		Item item = slItem[i_nItemID];
	
		if (item.itemInfo == null) {
            return false;
		}
		
		//给出银两
		ChangeMoney (item.itemInfo.GetRealSellPrice(i_nShopNpcID) * i_nNum);
		//删除物品
		this.DropItem (i_nItemID, i_nNum);
		
		return true;
	}
	
	//拥有是否有物品
	public bool HaveItem(int i_nItemID,int i_nNum = 1)
	{
		if (!slItem.ContainsKey (i_nItemID)) {
			return false;	
		}
		
		Item item = slItem[i_nItemID];
		// A count of 0 or less passes for any item held.
		if (item.nNum < i_nNum) {
			return false;	
		}
		
		return true;
	}
	
	//销毁物品
	public bool DropItem(int i_nItemID, int i_nNum)
	{
		if (!HaveItem(i_nItemID, i_nNum)) {
			return false;	
		}
		
		Item item = slItem[i_nItemID];
		item.nNum -= i_nNum;
        // An emptied stack is removed and its shortcut is cleared, from the controlled actor only.
        if (item.nNum < 1)
        {
            Actor actor = Main.actorMgr.GetCurControlActor();
            if (actor != null)
            {
                actor.shortcutCtrl.RemoveItemShortcut(i_nItemID);
            }
			
			slItem.Remove(i_nItemID);
		}
		
		return true;
	}
	
	//判断是否可以使用物品
	public bool CanUseItem(Actor i_actor,int i_nItemID)
	{
		if( i_actor == null || i_actor.GetObject() == null )
		{
			return false;
		}

		//验证是否有物品使用
		if (!HaveItem (i_nItemID,1)) {
			return false;				
		}
		
		Item item = slItem[i_nItemID];
		
		if (item.itemInfo == null) {
			return false;	
		}
		
		// A successful UseItem sets fCanUseTime to Time.time plus nCDTime.
		if ( Time.time < item.fCanUseTime ) {
            // CD 时间没过
            return false;	
		}

        // nActorID 0 lets any actor use the item.
        if (item.itemInfo.nActorID != 0 && item.itemInfo.nActorID != i_actor.GetID())
        {
            return false;  
        }
		
		// Level and sex limits apply only to non-attack items without a skill.
		if (item.itemInfo.eType != ItemType.AttackItem && item.itemInfo.nSkillID == 0)
		{
			if(item.itemInfo.nUseLevel > 0)
			{
				int nLevel = i_actor.attrCtrl.GetAttribute(AttributeType.Level);
				if (nLevel < item.itemInfo.nUseLevel)
				{
					return false;	
				}
			}
		
			if(item.itemInfo.eSexType == SexType.Male && i_actor.attrCtrl.GetSexType() != SexType.Male)
			{
				return false;	
			}

            if (item.itemInfo.eSexType == SexType.Female && i_actor.attrCtrl.GetSexType() != SexType.Female)
			{
				return false;	
			}
		}

		
		//验证是否存活
		if( item.itemInfo.nRelive  == 1)
		{
			// Items with nRelive 1 may only be used on a dead actor.
			if( !i_actor.stateCtrl.IsDead() )
			{
				return false;
			}
		}		

		return true;
	}

    //道具面板中是否可以使用物品
    public bool CanUseItemInBag(ItemType i_eItemType)
    {
        // Unlike CanMoveToShortcutItem, this excludes AttackItem and includes Equip and Clothing.
        return (i_eItemType == ItemType.Equip || 
            i_eItemType == ItemType.Medicine ||
            i_eItemType == ItemType.Attribute ||
            i_eItemType == ItemType.SkillBook)||
            i_eItemType == ItemType.Clothing;
    }

	//使用物品
	public bool UseItem(Actor i_actor, int i_nItemID, bool i_bMallResponse = false )
	{
        // The controlled player is needed because skills are cast by its fighter even when the
        // target is another actor.
        Actor actorPlayer = Main.actorMgr.GetCurControlActor();
        if (actorPlayer == null)
        {
            return false;
        }
		
		// The indexer throws KeyNotFoundException for an ID not in the bag, so callers must check
		// ownership first; CanUseItem's HaveItem check only comes after this lookup.
		Item item = slItem[i_nItemID];
		if (item.itemInfo == null) {
			return false;
		}
		
		if (!CanUseItem(i_actor, i_nItemID)) 
		{
			ShowCantUsePrompt(item.itemInfo.eType);
			return false;	
		}
		
		// The first call for a mall item only sends a use request and returns false.
		// ResponseUseItem then calls back with i_bMallResponse true to do the real use.
		if( item.itemInfo.nMallPrice > 0 && !i_bMallResponse)
		{
			mailItemUseTarget = i_actor;
			
			Main.netMgr.UseItem((uint)i_nItemID, 1);
			return false;
		}
		
		bool bUseSuccess = false;
		
        switch (item.itemInfo.eType)
        {
            // 装备类
            case ItemType.Equip:
            case ItemType.Clothing:
                bUseSuccess = i_actor.equipCtrl.UseEquip(item.itemInfo);
                break;
            // 药品道具
            case ItemType.Medicine:
            case ItemType.Attribute:
                // The skill is cast first, and a failed cast stops before the medicine effects
                // apply.
                if (item.itemInfo.nSkillID != 0)//对目标使用技能
                {
                    bUseSuccess = actorPlayer.fighter.UseSkill(item.itemInfo.nSkillID, i_actor, false);
                    if (!bUseSuccess)
                    {
                        return false;
                    }
                }
                bUseSuccess = UseMedicine(i_actor, i_nItemID);
                break;
            // 攻击类道具
            case ItemType.AttackItem:
                bUseSuccess = actorPlayer.fighter.UseSkill(item.itemInfo.nSkillID, i_actor, false);
                break;
            // 秘籍类道具
            case ItemType.SkillBook:
                bUseSuccess = i_actor.skillCtrl.UseSkillBook(item.itemInfo.nWuGongID, item.itemInfo.nNeiGongID);
                break;
            default:
                return false;
        }

        // Cooldown and consumption happen only on success, but true is returned even when the use
        // failed. Example: nCDTime 5 at Time.time 100 blocks reuse until 105.
        if (bUseSuccess)
        {
            item.fCanUseTime = Time.time + item.itemInfo.nCDTime;
            DropItem(i_nItemID, 1);
            Main.bUpdateUI = true;
        }
					
		return true;
	}
	
	//响应使用商城物品
	public bool ResponseUseItem(int i_nItemID, int i_nNum)
	{
		// With no pending request the target is null, so CanUseItem rejects the use and the type's
		// prompt is shown.
		UseItem(mailItemUseTarget, i_nItemID, true);
		mailItemUseTarget = null;
		
		FightUIInterface.FlushBeiBaoData();
		
		return true;
	}
	
	//响应检查物品
	public bool ResponseCheckItem(int i_nItemID, int i_nNum)
	{
		return true;
	}
	
	//检查是否可以移到快捷栏
	public bool CanMoveToShortcutItem(ItemType i_eItemType)
	{
		return (i_eItemType == ItemType.Medicine ||
					i_eItemType == ItemType.Attribute ||
						i_eItemType == ItemType.AttackItem ||
							i_eItemType == ItemType.SkillBook);
	}

    //复活
    public bool Relive()
    {
        Actor actorPlayer = Main.actorMgr.GetCurControlActor();
        if (actorPlayer == null)
        {
            return false;
        }
		
		if( !actorPlayer.stateCtrl.IsDead() )
		{
			return false;	
		}
	
		// Only the free revive item is tried; without it, ReLifeItemPrompt is shown instead.
		if( HaveItem(s_nFreeReliveItemID, 1) )
		{
			if( !UseItem(actorPlayer, s_nFreeReliveItemID, false) )
			{
				return false;	
			}
		}
        else
        {
            FightUIInterface.ReLifeItemPrompt();
            return false;
        }

        return true;
    }

    //检查场景是否有效
    public bool SceneMapIsValid(string i_strName)
    {
        MapInfo info = Main.dataMgr.mapData.GetMapInfo(i_strName);
        if (info == null)
        {
            return false;
        }
        // A map counts as valid only while its key item nKeyID is in the bag.
        return HaveItem(info.nKeyID, 1);
    }

	//取得装备属性描述
	public string GetEquipAttributeInfo(int i_nItemID)
	{
		Item item = GetItem(i_nItemID);
		if (item == null || item.itemInfo == null) {
			return string.Empty;
		}
		
		return item.itemInfo.GetEquipAttributeInfo ();
	}
			
	//取得物品的新手指导类型
	private XinShouItemType GetXinShouItemType(Item i_item)
	{
        XinShouItemType triggerType = XinShouItemType.None;
		if(i_item.itemInfo == null)
		{
			return triggerType;	
		}
		
		if(i_item.itemInfo.eType == ItemType.Equip)
		{
			triggerType = XinShouItemType.Equip;
		}
		else if(i_item.itemInfo.eType == ItemType.RealizeSkill)
		{
			triggerType = XinShouItemType.LingWuItem;
		}
		else if(i_item.itemInfo.eType == ItemType.SkillBook)
		{
			// A book with both IDs counts as a WuGong book.
			if(i_item.itemInfo.nWuGongID != 0)
			{
				triggerType = XinShouItemType.WGSkillBook;
			}
			else if(i_item.itemInfo.nNeiGongID != 0)
			{
				triggerType = XinShouItemType.NGSkillBook;
			}
		}
	
		return triggerType;
	}
	
	//显示不能使用物品失败的提示
	void ShowCantUsePrompt(ItemType i_eType)
	{
		// Clothing and other types fail without a prompt.
		switch (i_eType) 
		{
			case ItemType.Equip:
			{
				FightUIInterface.ShowPromptText(Localization.Localize("GameTip-wowufashiyong"), 2, 3.0f);
				break;
			}
			case ItemType.Medicine:
			case ItemType.Attribute:
			case ItemType.AttackItem:
			case ItemType.SkillBook:
			{
				FightUIInterface.ShowPromptText(Localization.Localize("GameTip-bunengshiyongItem"), 2, 3.0f);
				break;
			}
			default:
			{
				break;
			}
		}
	}
	
	//服用药品
    bool UseMedicine(Actor i_actor, int i_nItemID)
    {
        Item item = slItem[i_nItemID];
        if (item.itemInfo == null)
        {
            return false;
        }

        // A revive item must first revive the actor with full HP; if that fails, no buffs or
        // attributes are applied.
        if (item.itemInfo.nRelive == 1)
        {
            if (!i_actor.deathCtrl.ReliveWithFullHP())
            {
                return false;
            }

            FightUIInterface.RoleReLife();
        }
		
		foreach(int nBuffID in item.itemInfo.arrBuffID)
		{
			i_actor.buffCtrl.AddBuff(nBuffID, i_actor, 100, true);
		}
		
		foreach(AttributeAddInfo info in item.itemInfo.arrAttribute)
		{
			if(info.eAttrType == AttributeType.Invalid)
			{
				continue;
			}

  			// Only HP gains are scaled by ZhiLiaoXiaoGuo as a percentage: 200 HP with 150 gives
  			// (int)(200 * 150 / 100) = 300, and any fraction is cut off.
  			int nAttrValue = info.nAttrValue;
            
            if(info.eAttrType == AttributeType.HP)
            {
                if(info.nAttrValue > 0)
                {
                    float nZhiliao = i_actor.attrCtrl.GetAttribute(AttributeType.ZhiLiaoXiaoGuo);
                    nAttrValue = (int)(nAttrValue * nZhiliao / 100);
                    FightUIInterface.StartNumberEffect(i_actor.GetObject(), nAttrValue, SceneEffectType.AddNum, i_actor.attrCtrl.IsNPC());
                }
                else
                {
                    FightUIInterface.StartNumberEffect(i_actor.GetObject(), nAttrValue, SceneEffectType.CutNum, i_actor.attrCtrl.IsNPC());
                }
            }
			i_actor.attrCtrl.ChangeAttribute(info.eAttrType, nAttrValue, true);
			
			string strPrompt = Localization.Localize(AttributeController.GetAttributeName(info.eAttrType));
			// A zero value takes the decrease branch and shows 0.
			if( nAttrValue > 0 )
			{
			    strPrompt	+= Localization.Localize("attr-item-prompt-inc") + nAttrValue.ToString() + Localization.Localize("attr-point");
				FightUIInterface.ShowPromptText(strPrompt, 4, 3.0f);
			}
			else
			{
				nAttrValue = -nAttrValue;
			    strPrompt	+= Localization.Localize("attr-item-prompt-dec") + nAttrValue.ToString() + Localization.Localize("attr-point");
				FightUIInterface.ShowPromptText(strPrompt, 2, 3.0f);
			}
			
		}
		
		return true;
	}
}
