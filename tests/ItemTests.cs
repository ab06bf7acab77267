using UnityEngine;
using Xunit;

// Jobs 10 (bag), 11 (NPC shop), 13 (hotbar), 29 (treasure boxes), run from a new game.
public class ItemTests
{
	// New game, with the opening story's potions dropped so that the bag starts without 2001.
	static void NewGame()
	{
		GameHost.NewGame();
		Main.itemMgr.DropItem(2001, Count(2001));
	}

	static int Count(int id) { Item it = Main.itemMgr.GetItem(id); return it == null ? 0 : it.nNum; }

	// The bag slot now showing the item (as BagItemManage laid it out).
	static OneItemDragEvent BagSlot(int id)
	{
		for (int i = 0; i < 35; i++)
		{
			OneItemDragEvent s = GameObject.Find("BagPanel/ItemList/ItemPanel/ItemsTable/BagItemUI" + i + "/OnlyCanBox").GetComponent<OneItemDragEvent>();
			if (s.GetItemData().isHaveItem && s.GetItemData().itemID == id) return s;
		}
		return null;
	}

	[Fact]
	public void BagUsePotionEquipAndUnequipWeapon()
	{
		NewGame();
		Main.itemMgr.ObtainItem(2001, 3);
		Main.itemMgr.ObtainItem(1001, 1);
		GameHost.PressKey(KeyCode.I);
		BagWindow bag = GameHost.Find<BagWindow>("BagPanel");
		Assert.True(bag.gameObject.activeSelf);
		GameObject attr = GameObject.Find("BagPanel/AttributeGrid/AttributeUI_6/BGSprite");
		UIEventListener.Get(attr).onHover(attr, true);
		Assert.Equal("物理攻击|招式造成的物理伤害。", GameHost.Find<UILabel>("BuffTipUI/BuffNameLabel").text + "|" + GameHost.Find<UILabel>("BuffTipUI/BuffMsgLabel").text);
		UIEventListener.Get(attr).onHover(attr, false);
		BagSlot(2001).SendMessage("OnDoubleClick");
		Assert.Equal(2, Count(2001));
		bag.OnChangeItemList(GameObject.Find("BagPanel/ArmButtonList/Button1"));
		BagSlot(1001).SendMessage("OnDoubleClick");
		Assert.Equal(0, Count(1001));
		Assert.Equal(1001, ((ItemInfo)Main.actorMgr.GetEquip(10100)[BodyPart.WuQi]).nID);
		// drag out of the weapon slot: unequip into the bag
		bag.ItemUpEquit(GameObject.Find("BagPanel/EquipUI/EquipUI0").GetComponent<OneItemDragEvent>());
		Assert.Equal(1, Count(1001));
		Assert.False(Main.actorMgr.GetEquip(10100).ContainsKey(BodyPart.WuQi));
	}

	[Fact]
	public void ShopBuysAndSellsWithMoneyCheck()
	{
		NewGame();
		Main.itemMgr.ChangeMoney(100);
		// the prefab wires each price/money widget's labels and sprites in the inspector
		var golds = new System.Collections.Generic.List<UIShowGameGlod>(ShopWindow.shopWnd.GetComponentsInChildren<UIShowGameGlod>(true));
		golds.AddRange(ShopAlertManage.myShopAlert.GetComponentsInChildren<UIShowGameGlod>(true));
		foreach (UIShowGameGlod g in golds)
		{
			g.yinyuanLa = g.tongLa = new GameObject("La").AddComponent<UILabel>();
			g.yinyuanSp = g.tongSp = new GameObject("Sp").AddComponent<UISprite>();
		}
		// The opening shows the shopkeeper: standing by him, a click on him opens his window, whose button 1 is the shop.
		Actor npc = (Actor)Main.actorMgr.GetActorsFromID(20001)[0];
		Main.actorMgr.GetMajor().moveCtrl.SetPosition(npc.moveCtrl.GetPosition() + new Vector3(-1f, 0f, -1.5f));
		npc.inputCtrl.LeftClicked();
		GameObject b = null;
		Assert.True(GameHost.RunUntil(() => (b = GameObject.Find("ShopBossWnd/BtnGridListObj/Button1")) != null, 300));
		UIEventListener.Get(b).onClick(b);
		Assert.True(GameObject.Find("NpcShopPanel").activeSelf);
		ShopAlertManage alert = ShopAlertManage.myShopAlert;
		alert.SetBuyAlert(2001, "2001", 99, 20, "G金创药");
		OneShopAlert.itemNumber = 3;
		alert.SureBuyAlert();
		Assert.Equal(40, Main.itemMgr.GetMoney());
		Assert.Equal(3, Count(2001));
		alert.SetBuyAlert(2001, "2001", 99, 20, "G金创药");
		OneShopAlert.itemNumber = 3;
		alert.SureBuyAlert();   // 3 more cost 60 > 40: refused
		Assert.Equal(40, Main.itemMgr.GetMoney());
		Assert.Equal(3, Count(2001));
		alert.SetSellAlert(2001, "2001", 3, 5, "G金创药");
		OneShopAlert.itemNumber = 2;
		alert.SureSellAlert();
		Assert.Equal(50, Main.itemMgr.GetMoney());
		Assert.Equal(1, Count(2001));
		OneShopAlert.itemNumber = 2;
		alert.SureSellAlert();  // only 1 left: refused
		Assert.Equal(50, Main.itemMgr.GetMoney());
	}

	[Fact]
	public void HotbarKeyUsesItemAndLastOneClearsSlot()
	{
		NewGame();
		Main.itemMgr.ObtainItem(6001, 1);   // move book: no floating HP number (its prefab is absent)
		Actor hero = Main.actorMgr.GetCurControlActor();
		hero.shortcutCtrl.AddItemShortcut(6001, 0);
		GameHost.PressKey(KeyCode.Alpha2);   // empty slot: nothing
		Assert.Equal(1, Count(6001));
		GameHost.PressKey(KeyCode.Alpha1);
		Assert.Equal(0, Count(6001));
		Assert.False(hero.shortcutCtrl.GetShortcutList()[0].bUsed);
	}

	[Fact]
	public void TreasureBoxGivesMoneyAndItemsOnce()
	{
		NewGame();
		// the first scene's box 1, in reach of the birth point
		HandleTreasureBox box = GameObject.Find("10_DesignLevel/LevelFunc/Boxes/Box1").GetComponent<HandleTreasureBox>();
		box.mouseDown();
		box.SendMessage("DisplayItemsOnUI");   // the open clip's animation event
		Assert.True(GameObject.Find("PickUpItemPrompt").activeSelf);
		GameHost.PressKey(KeyCode.Space);
		Assert.InRange(Main.itemMgr.GetMoney(), 49, 200);
		Assert.Equal(2, Count(2001));
		Assert.Equal(1, Count(3001));   // the hall's area map
		box.mouseDown();
		box.SendMessage("DisplayItemsOnUI");
		Assert.Equal(2, Count(2001));
	}
}
