/*
 * Checks character growth and the martial-arts UI from a new game: exp and levels, learning and
 * upgrading moves, tooltips, the inner-art window, enlightening a move with an item, the cheat
 * panel and passive arts. State is set through the managers, then the UI is driven by calling its
 * event handlers or listener delegates directly. Slot reads children of the skill grid, which is
 * filled only after OpenSwordArt (or a direct OnChooseWuGong) has picked a row. Cheat reaches the
 * private cheatWindow field by reflection and opens it before its inputs are typed into.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// Attributes and exp, martial/inner arts window, move enlightenment, cheat panel.
public class SkillTests
{
	/// <summary>
	/// Path prefix of the arts window's left side; Slot and the grid lookups append to it.
	/// </summary>
	const string Grid = "WuGongPanel/Left/WuGongUI/";

	// New Game behind the licence check, through the opening talk (first option) back to Normal.
	static Actor NewGame()
	{
		GameHost.NewGame();
		return Main.actorMgr.GetCurControlActor();
	}

	static int Attr(Actor a, AttributeType t) { return a.attrCtrl.GetAttribute(t); }

	static string Prompt() { return GameHost.Find<UILabel>("TimeLabelPrompt/Label").text; }

	// Opens the martial-arts window with the O key and picks row 1 (天人剑法: 101, 102).
	static SkillManage OpenSwordArt()
	{
		GameHost.PressKey(KeyCode.O);
		Assert.True(GameObject.Find("WuGongPanel").activeSelf);
		// Choosing row 1 fills the skill grid with that art's moves; without it the Slot lookups
		// find nothing.
		GameHost.Find<WuGongManage>(Grid + "WuGongGrid").OnChooseWuGong(GameObject.Find(Grid + "WuGongGrid/WuGongRow1"));
		return GameHost.Find<SkillManage>(Grid + "SkillGrid");
	}

	static GameObject Slot(int i, string child) { return GameObject.Find(Grid + "SkillGrid/SkillUI" + i + "/" + child); }

	[Fact]
	public void ExpLevelsUpAndAttributeWindowShowsIt()
	{
		Actor hero = NewGame();
		// From level 1, 50 exp is exactly enough for level 2, which grants one skill point.
		Main.actorMgr.AddExp(50);
		Assert.Equal(2, Attr(hero, AttributeType.Level));
		Assert.Equal(1, Attr(hero, AttributeType.SkillPoint));
		GameHost.PressKey(KeyCode.P);
		Assert.True(GameObject.Find("AttributePanel").activeSelf);
		Assert.Equal("lv2", GameHost.Find<UILabel>("AttributePanel/RoleLevelLabel").text);
		Assert.Equal("12\n", GameHost.Find<UILabel>("AttributePanel/AttributeUIList/Attribute00/AttributeLabel").text);
		GameObject bg = GameObject.Find("AttributePanel/RightAttributeUIList/Attribute01/BGSprite");
		UIEventListener.Get(bg).onHover(bg, true);
		Assert.Equal("闪避|躲开对手招式的机会。", GameHost.Find<UILabel>("BuffTipUI/BuffNameLabel").text + "|" + GameHost.Find<UILabel>("BuffTipUI/BuffMsgLabel").text);
	}

	[Fact]
	public void LargeExpGainPassesSeveralLevelsAndKeepsRemainder()
	{
		Actor hero = NewGame();
		// 50 reaches level 2 and 87 more reaches level 3, leaving 5 exp carried over; each level
		// adds one point, so two in all.
		Main.actorMgr.AddExp(50 + 87 + 5);
		Assert.Equal(3, Attr(hero, AttributeType.Level));
		Assert.Equal(5, Attr(hero, AttributeType.Exp));
		Assert.Equal(2, Attr(hero, AttributeType.SkillPoint));
	}

	[Fact]
	public void LearnMoveSpendsPointAndUpgradeWithoutPointFails()
	{
		Actor hero = NewGame();
		Main.actorMgr.AddExp(50);
		SkillManage sm = OpenSwordArt();
		Assert.Equal("1", GameHost.Find<UILabel>("WuGongPanel/SkillPointUI/SkillPointLabel").text);
		// The tutorial note is closed first so the learn button beneath it can be checked and
		// clicked.
		GameObject close = GameObject.Find("XinShouPromptWindow/CloseButton");   // the level-up tutorial note is closed
		UIEventListener.Get(close).onClick(close);
		Assert.True(Slot(1, "LearnImgBtn").activeSelf);
		// Learning move 102 spends the single point, which is why the upgrade of move 101 below
		// fails and its level stays 1.
		sm.OnClickLearnSkill(Slot(1, "LearnImgBtn"));
		Assert.Equal(1, hero.skillCtrl.GetSkillStatus(102).nLevel);
		Assert.Equal(0, Attr(hero, AttributeType.SkillPoint));
		Assert.Equal("0", GameHost.Find<UILabel>("WuGongPanel/SkillPointUI/SkillPointLabel").text);
		Assert.Equal(Localization.Localize("XinShou-learnZhaoShi"), GameHost.Find<UILabel>("XinShouPromptWindow/MsgLabel").text);
		sm.OnClickUpgrade(Slot(0, "LevelImgBtn"));
		Assert.Equal(1, hero.skillCtrl.GetSkillStatus(101).nLevel);
	}

	[Fact]
	public void HoverMoveShowsTooltip()
	{
		NewGame();
		OpenSwordArt();
		GameObject icon = Slot(0, "ItemSprite");
		UIEventListener.Get(icon).onHover(icon, true);
		Assert.True(GameObject.Find("WuGongTipUI").activeSelf);
		Assert.Equal("破空", GameHost.Find<UILabel>("WuGongTipUI/SkillNameLabel").text);
		UIEventListener.Get(icon).onHover(icon, false);
		// Hovering off destroys the tooltip rather than hiding it, so Find returns null.
		Assert.Null(GameObject.Find("WuGongTipUI"));
	}

	[Fact]
	public void InnerArtWindowListsCurrentArt()
	{
		NewGame();
		FightUIInterface.OpenNeiGongWindows();
		Assert.Equal("天人心法", GameHost.Find<UILabel>("AttributePanel/NeiGongWindow/CurNeiGongName").text);
		Assert.StartsWith("[00ffff]天人心法", GameHost.Find<UILabel>("AttributePanel/NeiGongWindow/NeiGongGrid/NeiGongItem0/NameLabel").text);
	}

	[Fact]
	public void EnlightenTopMoveWithStoneAndNameIt()
	{
		Actor hero = NewGame();
		// Level 3 gives two skill points; both go into the two upgrades of the top move below,
		// which makes its enlightenment button appear.
		Main.actorMgr.AddExp(50 + 87);
		Main.itemMgr.ObtainItem(7001, 1);
		SkillManage sm = OpenSwordArt();
		sm.OnClickUpgrade(Slot(0, "LevelImgBtn"));
		sm.OnClickUpgrade(Slot(0, "LevelImgBtn"));
		Assert.True(Slot(0, "LingWuImgBtn").activeSelf);
		sm.OnClickLingWu(Slot(0, "LingWuImgBtn"));
		GameObject stone = GameObject.Find("WuGongPanel/Right/ItemUIList/ItemList/ItemPanel/ItemsTable/BagItemUI0/OnlyCanBox");
		// Clicking the stone in the enlightenment bag opens the confirm window; confirming then
		// opens the name input.
		GameHost.Find<LingWuBagManage>("WuGongPanel/Right/ItemUIList/ItemList").ItemOnClickEvent(stone.GetComponent<OneItemDragEvent>());
		Assert.True(LingWuSureWindow.IsOpenSkillInputNameWnd());
		sm.OnClickSureLingWuSkill();
		Assert.True(SkillInputManage.IsOpenSkillInputWnd());
		GameHost.Find<UIInput>("SkillInputManage/Input").text = "惊雷破空";
		GameHost.Find<SkillInputManage>("SkillInputManage").OnSureSkillName();
		Assert.False(SkillInputManage.IsOpenSkillInputWnd());
		// Enlightenment replaces move 101 with 103 carrying the typed name, and consumes item
		// 7001.
		Assert.Null(hero.skillCtrl.GetSkillStatus(101));
		Assert.Equal("惊雷破空", hero.skillCtrl.GetSkillStatus(103).strName);
		Assert.False(Main.itemMgr.HaveItem(7001));
		// The grid shows a long name split over two labels, so both are joined before comparing.
		Assert.Equal("惊雷破空", GameHost.Find<UILabel>(Grid + "SkillGrid/SkillUI0/NameLabel0").text + GameHost.Find<UILabel>(Grid + "SkillGrid/SkillUI0/NameLabel1").text);
	}

	static GameCheatWindow Cheat()
	{
		// The window is a private instance field of FightUIInterface, read by reflection since no
		// public opener is used here.
		var f = typeof(FightUIInterface).GetField("cheatWindow", BindingFlags.NonPublic | BindingFlags.Instance);
		var w = (GameCheatWindow)f.GetValue(FightUIInterface.uiInterface);
		w.Open();
		return w;
	}

	static void Type(GameCheatWindow w, string path, string text) { w.transform.Find(path).GetComponent<UIInput>().text = text; }

	[Fact]
	public void CheatPanelSetsFavorMoneyItemSkill()
	{
		Actor hero = NewGame();
		GameCheatWindow w = Cheat();
		int money = Main.itemMgr.GetMoney();
		// Favour is applied by its own AddHaoGan call; the other fields take effect only when
		// StartApplication runs.
		w.transform.Find("HaoGanDuUI/HaoGanRoleName List").GetComponent<UIPopupList>().selection = "ZhaoHeXian";
		Type(w, "HaoGanDuUI/HaoGanInput", "300");
		w.transform.Find("HaoGanDuUI").GetComponent<CheatHaoGanSetManage>().AddHaoGan();
		Type(w, "GoldInput", "500");
		Type(w, "ItemUI/SkillInput", "7001");
		Type(w, "SkillUI/SkillInput", "102");
		w.StartApplication();
		Assert.Equal(300, Main.actorMgr.GetFavorability(FavorabilityType.ZhaoHeXian));
		Assert.Equal(money + 500, Main.itemMgr.GetMoney());
		Assert.True(Main.itemMgr.HaveItem(7001));
		Assert.Equal(1, hero.skillCtrl.GetSkillStatus(102).nLevel);
	}

	[Fact]
	public void CheatTaskIdIsCheckedAndNonNumbersAreIgnored()
	{
		Actor hero = NewGame();
		GameCheatWindow w = Cheat();
		int money = Main.itemMgr.GetMoney();
		// A task id the panel rejects, alongside a gold value and a skill id that do not parse as
		// numbers.
		Type(w, "TaskUI/StartTask/TaskInput", "12-1011");
		Type(w, "GoldInput", "5x");
		Type(w, "SkillUI/SkillInput", "abc");
		w.StartApplication();
		Assert.Contains("编辑任务ID错误", Prompt());
		Assert.Equal(money, Main.itemMgr.GetMoney());
		// Status 102 exists at level 0 before learning, so nLevel can be read; contrast move 101
		// after enlightenment, whose status is null.
		Assert.Equal(0, hero.skillCtrl.GetSkillStatus(102).nLevel);
	}

	// The book 6003 from the first scene's box 2, read.
	static void ReadBookFromBox(Actor hero)
	{
		// Opening box 2 puts the book into the bag; using it teaches passive 112.
		GameHost.OpenBox(2);
		Main.itemMgr.UseItem(hero, 6003);
	}

	// Passive art: the book 6003 teaches 青锋剑意 (passive 112: locks 10% MP, buff 101 attack +20); the hotbar key
	// switches it on (the clip's hit event fires the passive), a click on its icon in the arts window switches it off.
	[Fact]
	public void PassiveSkillOnByHotbarOffByArtsWindow()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetCurControlActor();
		int atk = Attr(hero, AttributeType.WuLiGongJi), mp = Attr(hero, AttributeType.MP);
		ReadBookFromBox(hero);
		FightSkillStatus st = hero.skillCtrl.GetSkillStatus(112);
		Assert.Equal(1, st.nLevel);
		// Finds the hotbar slot the learned passive was placed in; Alpha1 plus the index gives its
		// key, as Unity's digit KeyCodes are consecutive.
		int slot = System.Array.FindIndex(hero.shortcutCtrl.GetShortcutList(), s => s.skillStatus == st);
		// The key is held across one frame so per-frame input polling sees it, then released after
		// the hit event.
		Input.SetKey(KeyCode.Alpha1 + slot, true);
		GameHost.Frames(1);
		hero.GetObject().GetComponent<ActorComponent>().Event_StartHit(0);   // the clip (absent) would fire it in its one frame
		Input.SetKey(KeyCode.Alpha1 + slot, false);
		Assert.True(st.bActive);
		Assert.Equal(atk + 20, Attr(hero, AttributeType.WuLiGongJi));
		// The lock is a tenth of full MaxMP with integer division: a MaxMP of 255 would lock 25.
		Assert.Equal(mp - hero.attrCtrl.GetFullAttribute(AttributeType.MaxMP) / 10, Attr(hero, AttributeType.MP));
		GameHost.Frames(30);
		GameHost.PressKey(KeyCode.O);
		// Row 2 is where the learned passive art is listed, so slot 0 holds the passive's icon.
		GameHost.Find<WuGongManage>(Grid + "WuGongGrid").OnChooseWuGong(GameObject.Find(Grid + "WuGongGrid/WuGongRow2"));
		GameObject icon = Slot(0, "ItemSprite");
		UIEventListener.Get(icon).onClick(icon);
		Assert.False(st.bActive);
		Assert.Equal(atk, Attr(hero, AttributeType.WuLiGongJi));
		// Switching off gives back both the attack bonus and the locked MP, so both return to
		// their values from before the book.
		Assert.Equal(mp, Attr(hero, AttributeType.MP));
	}

	// Switching a passive on needs the MP it locks free: with less, the arts-window click is refused with a prompt.
	[Fact]
	public void PassiveSkillRefusedWithoutFreeMpToLock()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetCurControlActor();
		ReadBookFromBox(hero);
		int atk = Attr(hero, AttributeType.WuLiGongJi);
		// Adds the difference so MP ends at exactly 20; with MP 150 the change is -130.
		hero.attrCtrl.ChangeAttribute(AttributeType.MP, 20 - Attr(hero, AttributeType.MP));
		GameHost.PressKey(KeyCode.O);
		GameHost.Find<WuGongManage>(Grid + "WuGongGrid").OnChooseWuGong(GameObject.Find(Grid + "WuGongGrid/WuGongRow2"));
		GameObject icon = Slot(0, "ItemSprite");
		UIEventListener.Get(icon).onClick(icon);
		Assert.False(hero.skillCtrl.GetSkillStatus(112).bActive);
		Assert.Equal("[ff0000]剩余内力不足[-]", Prompt());
		Assert.Equal(atk, Attr(hero, AttributeType.WuLiGongJi));
		// MP stays at 20, so a refused switch locks nothing.
		Assert.Equal(20, Attr(hero, AttributeType.MP));
	}
}
