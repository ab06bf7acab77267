using UnityEngine;
using Xunit;

// Bag, NPC shop, hotbar and treasure boxes, run from a new game.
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
	public void BagShowsMoneyUsesPotionEquipsAndUnequipsWeaponByDrag()
	{
		NewGame();
		Main.itemMgr.ObtainItem(2001, 3);
		Main.itemMgr.ObtainItem(1001, 1);
		Main.itemMgr.ObtainItem(1101, 1);
		Main.itemMgr.ChangeMoney(1234 - Main.itemMgr.GetMoney());
		GameHost.PressKey(KeyCode.I);
		BagWindow bag = GameHost.Find<BagWindow>("BagPanel");
		Assert.True(bag.gameObject.activeSelf);
		Assert.Equal("1|234", GameObject.Find("BagPanel/Money/YinLa").GetComponent<UILabel>().text + "|" + GameObject.Find("BagPanel/Money/TongLa").GetComponent<UILabel>().text);
		GameObject attr = GameObject.Find("BagPanel/AttributeGrid/AttributeUI_6/BGSprite");
		UIEventListener.Get(attr).onHover(attr, true);
		Assert.Equal("物理攻击|招式造成的物理伤害。", GameHost.Find<UILabel>("BuffTipUI/BuffNameLabel").text + "|" + GameHost.Find<UILabel>("BuffTipUI/BuffMsgLabel").text);
		UIEventListener.Get(attr).onHover(attr, false);
		BagSlot(2001).SendMessage("OnDoubleClick");
		Assert.Equal(2, Count(2001));
		bag.OnChangeItemList(GameObject.Find("BagPanel/ArmButtonList/Button1"));
		Drag(BagSlot(1101), GameObject.Find("BagPanel/ItemList").transform);   // the robe released over no slot: the drag ends
		Assert.True(BagSlot(1101).transform.Find("ItemSprite").GetComponent<UISprite>().enabled);
		Assert.NotEqual(UIDragMouseState.MouseDrag, OneItemDragEvent.mouseState);
		Assert.DoesNotContain("Exception:", GameHost.Log);
		OneItemDragEvent arm = GameObject.Find("BagPanel/EquipUI/OnlyArm0").GetComponent<OneItemDragEvent>();
		Drag(BagSlot(1001), GameObject.Find("BagPanel/EquipUI/OnlyArm2").transform);   // not the robe's slot
		Assert.Equal(1, Count(1001));
		Drag(BagSlot(1001), arm);
		Assert.Equal(0, Count(1001));
		Assert.Equal(1001, ((ItemInfo)Main.actorMgr.GetEquip(10100)[BodyPart.WuQi]).nID);
		Assert.Equal(1001, arm.GetItemData().itemID);
		Drag(arm, GameObject.Find("BagPanel/ItemList").transform);   // out of the weapon slot: unequipped into the bag
		Assert.Equal(1, Count(1001));
		Assert.False(Main.actorMgr.GetEquip(10100).ContainsKey(BodyPart.WuQi));
	}

	// Drags the open dialog's count slider by its thumb to count of max.
	static void SlideCount(string dialog, int count, int max)
	{
		UISlider bar = GameObject.Find("ShopAlertManage/" + dialog + "/CountScroll Bar").GetComponent<UISlider>();
		bar.sliderValue = (float)count / max;
		bar.thumb.gameObject.SendMessage("OnDrag", Vector2.zero);
	}

	// The item a shop list's slot shows, 0 where the slot is hidden.
	static int ShopSlot(string list, int i)
	{
		Transform s = ShopWindow.shopWnd.transform.Find(list + "/ItemListUI/ShopItemUI" + i);
		return s.gameObject.activeSelf ? s.Find("ItemIconUI").GetComponent<OneItemDragEvent>().GetItemData().itemID : 0;
	}

	[Fact]
	public void ShopBuysAndSellsWithMoneyCheck()
	{
		NewGame();
		Main.itemMgr.ChangeMoney(100);
		GameHost.ShopkeeperButton(1);   // the opening shows him
		Assert.True(GameObject.Find("NpcShopPanel").activeSelf);
		Assert.Equal("2001|4443|0", ShopSlot("TopAnchor/BuyItemUI", 0) + "|" + ShopSlot("TopAnchor/BuyItemUI", 1) + "|" + ShopSlot("TopAnchor/BuyItemUI", 2));
		ShopAlertManage alert = ShopAlertManage.myShopAlert;
		alert.SetBuyAlert(2001, "2001", 99, 20, "G金创药");
		GameObject input = GameObject.Find("ShopAlertManage/ShopBuyAlert/Input");
		foreach (string key in new[] { "\b", "a", "3" }) UIEventListener.Get(input).onInput(input, key);   // a letter in the emptied box is ignored
		Assert.Equal(3, OneShopAlert.itemNumber);
		SlideCount("ShopBuyAlert", 3, 99);
		alert.SureBuyAlert();
		Assert.Equal(40, Main.itemMgr.GetMoney());
		Assert.Equal(3, Count(2001));
		Assert.Equal(2001, ShopSlot("Right/BagItemUI", 0));
		alert.SetBuyAlert(2001, "2001", 99, 20, "G金创药");
		SlideCount("ShopBuyAlert", 3, 96);
		alert.SureBuyAlert();   // 3 more cost 60 > 40: refused
		Assert.Equal(40, Main.itemMgr.GetMoney());
		Assert.Equal(3, Count(2001));
		alert.SetSellAlert(2001, "2001", 3, 5, "G金创药");
		SlideCount("ShopSellAlert", 2, 3);
		alert.SureSellAlert();
		Assert.Equal(50, Main.itemMgr.GetMoney());
		Assert.Equal(1, Count(2001));
		OneShopAlert.itemNumber = 2;
		alert.SureSellAlert();  // only 1 left: refused
		Assert.Equal(50, Main.itemMgr.GetMoney());
	}

	// A drag as NGUI sends it: the slot starts dragging, the pointer leaves it, the button is released over the target.
	static void Drag(OneItemDragEvent from, Component to)
	{
		from.SendMessage("OnDrag", Vector2.zero);
		from.SendMessage("OnHover", false);
		UICamera.lastHit = new RaycastHit { collider = to.GetComponent<BoxCollider>() };
		from.SendMessage("OnPress", false);
		to.SendMessage("OnDrop", from.gameObject);
	}

	[Fact]
	public void PotionDraggedOntoHotbarShowsItsCountWhichItsKeyUsesDown()
	{
		NewGame();
		Main.itemMgr.ObtainItem(2001, 3);
		Actor hero = Main.actorMgr.GetCurControlActor();
		hero.attrCtrl.ChangeAttribute(AttributeType.HP, -300);
		GameHost.PressKey(KeyCode.I);
		Transform slot = GameObject.Find("MainPanel/MajorInfo/ItemContainer/OneDaoJuLanItem1").transform;
		Drag(BagSlot(2001), slot);
		UISprite digit = slot.Find("ItemNumberGrid/ImgNum0").GetComponent<UISprite>();
		Assert.Equal("zd_58", digit.spriteName);   // 3
		GameHost.PressKey(KeyCode.I);
		GameHost.PressKey(KeyCode.Alpha1);   // empty slot: nothing
		Assert.Equal(3, Count(2001));
		GameHost.PressKey(KeyCode.Alpha2);
		Assert.Equal(2, Count(2001));
		Assert.Equal("zd_57", digit.spriteName);
		Assert.True(slot.Find("DaoJiShiUI/ImgNum0").gameObject.activeSelf);   // the cooldown counts down
		Assert.True(GameHost.RunUntil(() => { GameHost.PressKey(KeyCode.Alpha2); return Count(2001) == 0; }, 600));
		Assert.False(hero.shortcutCtrl.GetShortcutList()[1].bUsed);
		Assert.DoesNotContain("Exception:", GameHost.Log);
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
