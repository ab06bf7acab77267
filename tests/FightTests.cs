/*
 * Drives combat in a fresh new game per test. Helpers place one actor in front of another, cast a
 * skill and fire its first hit window by hand, then read attributes, buffs, floating numbers and
 * windows to check the result. Hit chance or dodge is raised where an outcome must be certain, and
 * frame loops advance cooldowns, buff ticks and bar fades. Hero and Foe look actors up again on
 * every read, so tests copy them into locals where the same actor must be compared across steps.
 */
using UnityEngine;
using Xunit;

// Combat, buffs, death, loot and relive in the first scene, against the sect's patrol (team 300).
public class FightTests
{
	/// <summary>
	/// Re-read on each access, so it follows whichever actor is under control at that moment.
	/// </summary>
	static Actor Hero { get { return Main.actorMgr.GetCurControlActor(); } }
	/// <summary>
	/// Found by both ID and display name each time it is read.
	/// </summary>
	static Actor Foe { get { return Main.actorMgr.GetActor(30001, "天人教徒"); } }

	static void NewGame()
	{
		GameHost.NewGame();
	}

	/// <summary>
	/// Places a dist units behind target on the z axis and turns it toward target. At 1.5 the
	/// hero's skill 101 is accepted; at 6 it is refused.
	/// </summary>
	static void Face(Actor a, Actor target, float dist)
	{
		a.moveCtrl.GetTransform().position = target.moveCtrl.GetPosition() + new Vector3(0, 0, -dist);
		a.moveCtrl.GetTransform().LookAt(target.moveCtrl.GetPosition());
	}

	// Casts and fires the first hit window, as the clip's Event_StartHit would.
	static bool Hit(Actor a, int skill, Actor target)
	{
		bool ok = a.fighter.UseSkill(skill, target);
		// The hit event fires only after a successful cast, so a refused cast leaves the target
		// untouched and the caller sees false.
		if (ok) a.GetObject().GetComponent<ActorComponent>().Event_StartHit(0);
		return ok;
	}

	static string LastNumber()
	{
		Transform ui = GameObject.Find("FightNumTweenUI").transform;
		// Takes the last child under FightNumTweenUI as the newest floating number.
		return ui.GetChild(ui.childCount - 1).Find("Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void SkillHitCostsMpDamagesFoeAndShowsNumber()
	{
		NewGame();
		Actor foe = Foe;
		int mp = Hero.attrCtrl.GetAttribute(AttributeType.MP), hp = foe.attrCtrl.GetAttribute(AttributeType.HP);
		// Hit stat raised by 100 so the test can rely on the strike landing.
		Hero.attrCtrl.ChangeAttribute(AttributeType.WuLiMingZhong, 100);
		Face(Hero, foe, 1.5f);
		Assert.True(Hit(Hero, 101, foe));
		// Skill 101 costs 20 MP, measured against the value read before the cast.
		Assert.Equal(mp - 20, Hero.attrCtrl.GetAttribute(AttributeType.MP));
		int lost = hp - foe.attrCtrl.GetAttribute(AttributeType.HP);
		Assert.True(lost > 0);
		// The damage label ends with the amount and the colour-close tag, so 37 HP lost must
		// appear as 37[-].
		Assert.Contains(lost + "[-]", LastNumber());
		// A landed hit also makes the foe the selected actor.
		Assert.Same(foe, Main.actorMgr.GetCurSelectedActor());
		// After 120 frames skill 101 is still refused for cooldown.
		GameHost.Frames(120);
		Assert.Equal(CantUseSkillReason.CDTime, Hero.skillCtrl.CanUseSkill(101));
	}

	// Main's frame loop refreshes the overhead bars: shown while the foe is selected and 3 s after each hit.
	[Fact]
	public void TabSelectedFoeShowsItsBarWhichFollowsHitsAndHidesThreeSecondsAfterTheLast()
	{
		NewGame();
		Actor foe = Foe;
		Hero.attrCtrl.ChangeAttribute(AttributeType.WuLiMingZhong, 100);
		foe.attrCtrl.ChangeAttribute(AttributeType.HPRecovery, -foe.attrCtrl.GetAttribute(AttributeType.HPRecovery)); // regen would count as an HP change
		Face(Hero, foe, 1.5f);
		// Standing 1.5 units off draws the foe into the fight; up to 300 frames are allowed for
		// that.
		Assert.True(GameHost.RunUntil(() => foe.stateCtrl.IsInFight(), 300));
		while (Main.actorMgr.GetCurSelectedActor() != foe) GameHost.PressKey(KeyCode.Tab);
		OneXueTiaoClass bar = null;
		// Several bars can exist under SceneXueTiaoUI, so the foe's bar is picked by matching
		// addXTObj to its object.
		foreach (OneXueTiaoClass b in GameObject.Find("SceneXueTiaoUI").GetComponentsInChildren<OneXueTiaoClass>()) if (b.addXTObj == foe.GetObject()) bar = b;
		Assert.True(bar.transform.Find("Obj/XueUI").gameObject.activeSelf);
		Assert.EndsWith("天人教徒", bar.transform.Find("Obj/NameLabel").GetComponent<UILabel>().text);
		Assert.True(Hit(Hero, 101, foe));
		GameHost.Frames(1);
		// One frame after the hit, the frame loop has set the bar fill to HP over MaxHP, compared
		// to 3 decimal places.
		Assert.Equal((float)foe.attrCtrl.GetAttribute(AttributeType.HP) / foe.attrCtrl.GetAttribute(AttributeType.MaxHP), bar.transform.Find("Obj/XueUI/Foreground").GetComponent<UISprite>().fillAmount, 3);
		float hit = Time.time;
		// Tab moves the selection away, but the bar stays up while the 3 s timer started by the
		// hit runs.
		GameHost.PressKey(KeyCode.Tab);
		Assert.NotSame(foe, Main.actorMgr.GetCurSelectedActor());
		Assert.True(bar.gameObject.activeSelf);
		Assert.True(GameHost.RunUntil(() => !bar.gameObject.activeSelf, 300));
		// The 2.9 to 3.2 s range allows for frame steps around the 3 s timeout.
		Assert.InRange(Time.time - hit, 2.9f, 3.2f);
	}

	[Fact]
	public void CastRefusedOutOfRangeOrOnFriendAndDodgedHitShowsMiss()
	{
		NewGame();
		Actor foe = Foe, friend = Main.actorMgr.GetActor(10200, "耶律晴");
		int mp = Hero.attrCtrl.GetAttribute(AttributeType.MP), hp = foe.attrCtrl.GetAttribute(AttributeType.HP);
		// At 6 units the cast is refused, and on the ally it is refused too; neither refusal
		// spends MP.
		Face(Hero, foe, 6f);
		Assert.False(Hit(Hero, 101, foe));
		Face(Hero, friend, 1.5f);
		Assert.False(Hit(Hero, 101, friend));
		Assert.Equal(mp, Hero.attrCtrl.GetAttribute(AttributeType.MP));
		// ShanBi raised by 200 so the strike is dodged: HP stays the same and the purple miss
		// label appears.
		foe.attrCtrl.ChangeAttribute(AttributeType.ShanBi, 200);
		Face(Hero, foe, 1.5f);
		Assert.True(Hit(Hero, 101, foe));
		Assert.Equal(hp, foe.attrCtrl.GetAttribute(AttributeType.HP));
		Assert.Equal("[9900ff]未命中！[-]", LastNumber());
	}

	[Fact]
	public void PoisonTicksShowsIconAndTipThenExpires()
	{
		NewGame();
		// Poison buff 202 is put on the hero with the foe as its source; two frames let the buff
		// grid refresh.
		Assert.True(Hero.buffCtrl.AddBuff(202, Foe, 100));
		GameHost.Frames(2);
		Transform grid = GameObject.Find("MainPanel/MajorInfo/BuffGrid").transform;
		GameObject slot = grid.GetChild(0).gameObject;
		Assert.True(slot.activeSelf);
		// Only one buff is active, so the first slot shows and the second stays hidden.
		Assert.False(grid.GetChild(1).gameObject.activeSelf);
		// Hovering the slot opens the buff tip, which names the buff.
		slot.SendMessage("OnHover", true);
		Assert.True(BuffTipManage.GetBuffTipActive());
		Assert.Equal("中毒", GameObject.Find("BuffTipUI/BuffNameLabel").GetComponent<UILabel>().text);
		GameHost.Frames(60);
		// After 60 frames a tick has landed, and the newest number is a red -10.
		Assert.Equal("[ff0000]-10[-]", LastNumber());
		// Up to 400 frames are given for the poison to expire; two more frames let the slot and
		// the tip hide.
		Assert.True(GameHost.RunUntil(() => !Hero.buffCtrl.HaveBuff(202), 400));
		GameHost.Frames(2);
		Assert.False(slot.activeSelf);
		Assert.False(BuffTipManage.GetBuffTipActive());
	}

	[Fact]
	public void TimedAttributeBuffRestoresOnExpiryAndResistanceBlocks()
	{
		NewGame();
		Actor hero = Hero;
		int speed = hero.attrCtrl.GetAttribute(AttributeType.ZuiDaYiDongSuDu);
		Assert.True(hero.buffCtrl.AddBuff(201, Foe, 100));
		// Buff 201 lowers max move speed by 20 at once and keeps it lowered after 90 frames,
		// before it expires.
		Assert.Equal(speed - 20, hero.attrCtrl.GetAttribute(AttributeType.ZuiDaYiDongSuDu));
		GameHost.Frames(90);
		Assert.Equal(speed - 20, hero.attrCtrl.GetAttribute(AttributeType.ZuiDaYiDongSuDu));
		Assert.True(GameHost.RunUntil(() => !hero.buffCtrl.HaveBuff(201), 400));
		// On expiry the exact earlier speed returns, so the buff undoes its own change.
		Assert.Equal(speed, hero.attrCtrl.GetAttribute(AttributeType.ZuiDaYiDongSuDu));
		// With DuXingKangXing raised by 100, AddBuff refuses the poison and returns false.
		hero.attrCtrl.ChangeAttribute(AttributeType.DuXingKangXing, 100);
		Assert.False(hero.buffCtrl.AddBuff(202, Foe, 100));
	}

	[Fact]
	public void KilledFoeGivesExpAndLootBagPickedUpThroughWindow()
	{
		NewGame();
		Actor foe = Foe;
		Hero.attrCtrl.ChangeAttribute(AttributeType.WuLiMingZhong, 100);
		// Adding 1 minus current HP leaves exactly 1 HP, so one hit kills; with 500 HP the change
		// is -499.
		foe.attrCtrl.ChangeAttribute(AttributeType.HP, 1 - foe.attrCtrl.GetAttribute(AttributeType.HP));
		int exp = Hero.attrCtrl.GetAttribute(AttributeType.Exp), level = Hero.attrCtrl.GetAttribute(AttributeType.Level), money = Main.itemMgr.GetMoney();
		Face(Hero, foe, 1.5f);
		Assert.True(Hit(Hero, 101, foe));
		Assert.True(foe.stateCtrl.IsDead());
		// A dead foe is dropped from arrFightActor.
		Assert.False(Main.actorMgr.arrFightActor.Contains(foe));
		Assert.True(Hero.attrCtrl.GetAttribute(AttributeType.Exp) > exp || Hero.attrCtrl.GetAttribute(AttributeType.Level) > level);
		// The pickup window is a private field of FightUIInterface, read by reflection from its
		// instance.
		GameObject win = ((PickUpItemWindow)typeof(FightUIInterface).GetField("pickupItemWnd", System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Instance).GetValue(FightUIInterface.uiInterface)).gameObject;
		((DropItem)Object.FindObjectOfType(typeof(DropItem))).LeftClicked();
		Assert.True(win.activeSelf);
		// Skips the first eight characters, the length of a colour tag such as [ff0000], and
		// strips [-] before parsing; 12[-] after the tag parses as 12.
		int bagMoney = int.Parse(win.transform.Find("ItemListGrid/OnePickUpItem0/GlodContainer/TongLa").GetComponent<UILabel>().text.Substring(8).Replace("[-]", ""));
		win.GetComponent<PickUpItemWindow>().SurePickUpItem(win.transform.Find("SureBtn").gameObject);
		Assert.False(win.activeSelf);
		Assert.Equal(money + bagMoney, Main.itemMgr.GetMoney());
		// Money rises by exactly the bag amount, which must lie between 5 and 20.
		Assert.InRange(bagMoney, 5, 20);
		GameHost.Frames(1);
		// One frame after pickup, no DropItem is left in the scene.
		Assert.Null((DropItem)Object.FindObjectOfType(typeof(DropItem)));
	}

	[Fact]
	public void HeroDeathOpensDeadWindowAndReliveNeedsHerb()
	{
		NewGame();
		Actor hero = Hero, foe = Foe;
		// The foe's hit is raised and the hero set to 1 HP, so the foe's skill 2001 kills him.
		foe.attrCtrl.ChangeAttribute(AttributeType.WuLiMingZhong, 100);
		hero.attrCtrl.ChangeAttribute(AttributeType.HP, 1 - hero.attrCtrl.GetAttribute(AttributeType.HP));
		Face(foe, hero, 1.5f);
		Assert.True(Hit(foe, 2001, hero));
		Assert.True(hero.stateCtrl.IsDead());
		GameObject win = GameObject.Find("RoleDeadWindow");
		Assert.True(win.activeSelf);
		// 40 frames pass before the relive button is pressed.
		GameHost.Frames(40);
		GameObject relive = win.transform.Find("DeadGrid/Image Button1").gameObject;
		// The first press, without the relive item, leaves the hero dead. Granting
		// s_nFreeReliveItemID lets the second press revive him.
		UIEventListener.Get(relive).onClick(relive);
		Assert.True(hero.stateCtrl.IsDead());
		Main.itemMgr.ObtainItem(ItemManager.s_nFreeReliveItemID, 1);
		UIEventListener.Get(relive).onClick(relive);
		Assert.False(hero.stateCtrl.IsDead());
		// Revival restores HP to MaxHP, applies buff 4 and closes the death window.
		Assert.Equal(hero.attrCtrl.GetAttribute(AttributeType.MaxHP), hero.attrCtrl.GetAttribute(AttributeType.HP));
		Assert.True(hero.buffCtrl.HaveBuff(4));
		Assert.False(win.activeSelf);
	}
}
