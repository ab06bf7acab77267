/*
 * Checks the map windows and the HUD in a fresh new game per test, reaching private UI fields by
 * reflection and reading label text and active flags by object path. A scene's area map opens only
 * after the matching treasure box has been looted, and the world map lists only the current scene
 * and scenes marked open. HUD tests change HP, experience, buffs and hover state, then run a frame
 * or two so the frame loop refreshes sliders and labels before they are read.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// World map, area map and minimap; HUD (hero, teammates, boss, overhead bars, prompts, pop-up).
public class HudTests
{
	/// <summary>
	/// Reads a private instance field by name. A wrong name makes GetField return null, and the
	/// GetValue call on it then throws.
	/// </summary>
	static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	/// <summary>
	/// worldMap and mimiMap are private fields of the UI interface, fetched again on each read.
	/// </summary>
	static MapManage Map { get { return Get<MapManage>(FightUIInterface.uiInterface, "worldMap"); } }
	static MiniMapManage Mini { get { return Get<MiniMapManage>(FightUIInterface.uiInterface, "mimiMap"); } }
	static string Text(string obj, string child) { return GameObject.Find(obj).transform.Find(child).GetComponent<UILabel>().text; }
	/// <summary>
	/// The prompt label's text, which is empty once the prompt has timed out.
	/// </summary>
	static string Prompt { get { return Text("TimeLabelPrompt", "Label"); } }
	/// <summary>
	/// True when the named child of the world map window is active.
	/// </summary>
	static bool Shown(string mapChild) { return Map.transform.Find(mapChild).gameObject.activeSelf; }

	[Fact]
	public void MapKeyOpensTheAreaMapOnlyWithTheScenesMapItemAndClosesIt()
	{
		GameHost.NewGame();
		// Kept so the same minimap object can be checked after the area map closes.
		GameObject mini = Mini.GetMiniMapObject();
		Assert.True(mini.activeSelf);
		Assert.Equal("天忍教总坛", Text("MiniMapPanel", "Label"));
		// Without the area map item, M only shows the red prompt and the map stays closed.
		GameHost.PressKey(KeyCode.M);
		Assert.False(Map.gameObject.activeSelf);
		Assert.Equal("[ff0000]打开区域地图[-]", Prompt);
		GameHost.OpenBox(1);   // the hall's area map
		GameHost.PressKey(KeyCode.M);
		// With the item, M shows the area map texture instead of the world list, and the minimap
		// goes full. A second M closes both and leaves the game in Normal state.
		Assert.True(Shown("AreaMapTexture") && !Shown("WorldObject") && Mini.IsFullMiniMap());
		Assert.Equal("天忍教总坛", Text("WorldMapPanel", "AreaMapTexture/AreaMapName"));
		GameHost.PressKey(KeyCode.M);
		Assert.False(Map.gameObject.activeSelf || Mini.IsFullMiniMap());
		Assert.True(mini.activeSelf);
		Assert.Equal(GameStateManager.GameState.Normal, Main.stateMgr.getCurrState());
	}

	[Fact]
	public void WorldMapButtonListsTheCurrentAndOpenedScenesOnly()
	{
		GameHost.NewGame();
		FightUIInterface.uiInterface.OpenWorldMap();
		Assert.Equal("[ff0000]打开区域地图[-]", Prompt);
		// The grid shows the current scene; scenes not yet opened stay hidden.
		Assert.True(Shown("WorldObject") && Shown("OpenWorldMap") && Shown("WorldObject/MapGrid/TianRenJiaoZongTan"));
		Assert.False(Shown("WorldObject/MapGrid/TianRenJiaoHouYuan") || Shown("WorldObject/MapGrid/HuaBeiGuanDao"));
		// Marking a scene open shows up only after OpenWorldMap rebuilds the list.
		Main.SceneOpenMgr.SetOneSceneState("TianRenJiaoHouYuan", "open", "");
		Map.OpenWorldMap();
		Assert.True(Shown("WorldObject/MapGrid/TianRenJiaoHouYuan"));
		Assert.False(Shown("WorldObject/MapGrid/HuaBeiGuanDao"));
	}

	[Fact]
	public void WorldMapOpensAnotherScenesAreaMapOnlyWithItsKeyAndEscapeRestoresTheMiniMap()
	{
		GameHost.NewGame();
		Main.SceneOpenMgr.SetOneSceneState("TianRenJiaoHouYuan", "open", "");
		Map.OpenWorldMap();
		GameObject houYuan = Map.transform.Find("WorldObject/MapGrid/TianRenJiaoHouYuan").gameObject;
		// Clicking an open scene whose map item is not held leaves the world list showing.
		UIEventListener.Get(houYuan).onClick(houYuan);
		Assert.True(Shown("WorldObject"));
		GameHost.OpenBox(2);   // the back garden's area map
		UIEventListener.Get(houYuan).onClick(houYuan);
		// Five frames let the area map replace the world list.
		GameHost.Frames(5);
		Assert.True(Shown("AreaMapTexture") && !Shown("WorldObject"));
		Assert.Equal("天忍教后院", Text("WorldMapPanel", "AreaMapTexture/AreaMapName"));
		// Escape closes the map and the full minimap, and currSceneIndex reads 1 afterwards.
		GameHost.PressKey(KeyCode.Escape);
		Assert.False(Map.gameObject.activeSelf || Mini.IsFullMiniMap());
		Assert.Equal(1, MiniMapManage.currSceneIndex);
		Assert.True(Mini.GetMiniMapObject().activeSelf);
	}

	[Fact]
	public void MiniMapMarksTheOtherActorsAndItsButtonFoldsItAcrossTheAreaMap()
	{
		GameHost.NewGame();
		int icons = 0;
		foreach (RoleStatus r in Main.actorMgr.GetAllActorStatus())
			foreach (KGFMapIcon icon in r.obj.GetComponentsInChildren<KGFMapIcon>()) icons += r.obj == Main.actorMgr.GetMajor().GetObject() ? 100 : 1;
		Assert.Equal(Main.actorMgr.GetAllActorStatus().Count - 1, icons);
		// A bare object with sprite and image-button components is enough for VisibleMiniMap to
		// toggle and reskin.
		GameObject btn = new GameObject("MiniMapButton", typeof(UISprite), typeof(UIImageButton));
		Mini.VisibleMiniMap(btn);
		Assert.False(Mini.GetMiniMapObject().activeSelf);
		// Folding sets the button sprite to b_xl_0; unfolding sets it to b_sq_0.
		Assert.Equal("b_xl_0", btn.GetComponent<UIImageButton>().target.spriteName);
		GameHost.OpenBox(1);   // the hall's area map
		GameHost.PressKey(KeyCode.M);
		// Opening and then closing the area map leaves a folded minimap folded.
		GameHost.PressKey(KeyCode.M);
		Assert.False(Mini.GetMiniMapObject().activeSelf);
		Mini.VisibleMiniMap(btn);
		Assert.True(Mini.GetMiniMapObject().activeSelf);
		Assert.Equal("b_sq_0", btn.GetComponent<UIImageButton>().target.spriteName);
	}

	static Transform Hud(string path) { return GameObject.Find("MainPanel").transform.Find(path); }

	[Fact]
	public void HudShowsTheHerosHealthRegenLevelAndExperience()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetMajor();
		Assert.Equal("LV 1", Hud("MajorInfo/LevelLabel").GetComponent<UILabel>().text);
		// Taking 107 from full HP gives a fill of 400/507, and while hurt the regen label shows
		// +5.
		hero.attrCtrl.ChangeAttribute(AttributeType.HP, -107);
		GameHost.Frames(1);
		Assert.Equal(400f / 507, Hud("MajorInfo/PlayerRedSlider/Foreground").GetComponent<UISprite>().fillAmount, 4);
		Assert.Equal("+5", Hud("MajorInfo/RedLabel").GetComponent<UILabel>().text);
		// 60 experience raises level 1 to 2 with 10 left over, so the bar reads 10/87. The regen
		// label is then empty.
		Main.actorMgr.AddExp(60);
		GameHost.Frames(1);
		Assert.Equal("LV 2", Hud("MajorInfo/LevelLabel").GetComponent<UILabel>().text);
		Assert.Equal(10f / 87, Hud("MajorInfo/PlayerEXP").GetComponent<UISprite>().fillAmount, 4);
		Assert.Equal("", Hud("MajorInfo/RedLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TeammatePanelsShowTheParty()
	{
		GameHost.NewGame();
		Assert.Equal("温思久|耶律晴", Hud("TeammateTable/Teammate0/TeammateName").GetComponent<UILabel>().text + "|" + Hud("TeammateTable/Teammate1/TeammateName").GetComponent<UILabel>().text);
		// With two teammates the third panel stays hidden.
		Assert.False(Hud("TeammateTable/Teammate2").gameObject.activeSelf);
	}

	[Fact]
	public void BossInFightGetsAHudPanelAndAnOverheadNameAndBarOnHover()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetMajor(), boss = (Actor)Main.actorMgr.GetActorsFromID(30002)[0];
		Assert.False(Hud("EnemyGrid/EnemyInfo0").gameObject.activeSelf);
		// Placing the hero 3 units from the boss draws it into the fight; GetBossStatus then lists
		// it, and two frames later its HUD panel shows.
		hero.moveCtrl.GetTransform().position = boss.moveCtrl.GetPosition() + new Vector3(0, 0, -3);
		Assert.True(GameHost.RunUntil(() => Main.actorMgr.GetBossStatus().Count > 0, 300));
		GameHost.Frames(2);
		Assert.True(Hud("EnemyGrid/EnemyInfo0").gameObject.activeSelf);
		Assert.False(Hud("EnemyGrid/EnemyInfo1").gameObject.activeSelf);
		Assert.Equal("天人教护法|LV. 3", Hud("EnemyGrid/EnemyInfo0/EnemyName").GetComponent<UILabel>().text + "|" + Hud("EnemyGrid/EnemyInfo0/LevelLabel").GetComponent<UILabel>().text);
		Assert.True(boss.buffCtrl.AddBuff(202, hero, 100));
		GameHost.Frames(2);
		// The poison on the boss shows as exactly one icon in its panel's buff grid.
		Assert.Single(Hud("EnemyGrid/EnemyInfo0/BuffGrid").GetComponentsInChildren<OneBuffData>());
		// Over the boss only its name: its bar is the HUD panel. An enemy in the fight gets level, name and bar.
		Main.actorMgr.SetMouseEnterActor(boss);
		// The first bar found is taken as the boss's hover bar, which shows the name without the
		// health bar.
		OneXueTiaoClass bar = GameObject.Find("SceneXueTiaoUI").GetComponentInChildren<OneXueTiaoClass>();
		Assert.Same(boss.GetObject(), bar.addXTObj);
		Assert.Equal("天人教护法", bar.transform.Find("Obj/NameLabel").GetComponent<UILabel>().text);
		Assert.False(bar.transform.Find("Obj/XueUI").gameObject.activeSelf);
		Actor foe = (Actor)Main.actorMgr.GetActorsFromID(30001)[0];
		Assert.True(foe.stateCtrl.IsInFight());
		// Half of MaxHP is removed, so the foe's bar should read 0.5.
		foe.attrCtrl.ChangeAttribute(AttributeType.HP, -foe.attrCtrl.GetAttribute(AttributeType.MaxHP) / 2);
		Main.actorMgr.SetMouseEnterActor(foe);
		// Hovering the foe hides the boss's name-only bar, and the foe's own bar shows its level,
		// name and health.
		Assert.False(bar.gameObject.activeSelf);
		bar = null;
		foreach (OneXueTiaoClass b in GameObject.Find("SceneXueTiaoUI").GetComponentsInChildren<OneXueTiaoClass>()) if (b.addXTObj == foe.GetObject()) bar = b;
		Assert.Equal("LV." + foe.attrCtrl.GetAttribute(AttributeType.Level) + " 天人教徒", bar.transform.Find("Obj/NameLabel").GetComponent<UILabel>().text);
		Assert.Equal(0.5f, bar.transform.Find("Obj/XueUI/Foreground").GetComponent<UISprite>().fillAmount, 2);
		Main.actorMgr.SetMouseEnterActor(null);
		Assert.True(bar.transform.Find("Obj/XueUI").gameObject.activeSelf); // hurt less than 3 s ago
		// hurt again as the boss falls to poison: the foe's bar follows the fight
		foe.attrCtrl.ChangeAttribute(AttributeType.HP, -foe.attrCtrl.GetAttribute(AttributeType.MaxHP) / 4);
		// The boss is left at 1 HP so the poison kills it within 60 frames.
		boss.attrCtrl.ChangeAttribute(AttributeType.HP, 1 - boss.attrCtrl.GetAttribute(AttributeType.HP));
		Assert.True(boss.buffCtrl.AddBuff(202, hero, 100));
		Assert.True(GameHost.RunUntil(() => boss.stateCtrl.IsDead(), 60));
		GameHost.Frames(1);
		// The foe lost a half and then a quarter of MaxHP from full, so its fill is 0.25.
		Assert.Equal(0.25f, bar.transform.Find("Obj/XueUI/Foreground").GetComponent<UISprite>().fillAmount, 2);
	}

	[Fact]
	public void MapKeyWithoutTheAreaMapItemPromptsInRedUntilThePromptTimeRunsOut()
	{
		GameHost.NewGame();
		GameHost.PressKey(KeyCode.M);
		Assert.Equal("[ff0000]打开区域地图[-]", Prompt);
		Assert.False(Map.gameObject.activeSelf);
		// The prompt is still red at 80 frames and empty at 100, so it lasts somewhere in between.
		GameHost.Frames(80);
		Assert.Equal("[ff0000]打开区域地图[-]", Prompt);
		GameHost.Frames(20);
		Assert.Equal("", Prompt);
	}

	[Fact]
	public void NetShopPromptOverTheDeadHeroReopensTheDeathWindowWhenClosed()
	{
		GameHost.NewGame();
		// Calling Dead directly opens the death window without a fight.
		Main.actorMgr.GetMajor().Dead();
		GameObject dead = GameObject.Find("RoleDeadWindow");
		Assert.True(dead.activeSelf);
		// Relive fails without the herb and swaps the death window for a pop-up pointing to the
		// net shop.
		Assert.False(Main.itemMgr.Relive());
		GameObject pop = GameObject.Find("PopUpWindow").transform.Find("PopupWindow").gameObject;
		Assert.True(pop.activeSelf && !dead.activeSelf);
		Assert.Equal(Localization.Localize("HeroDeadWindow-GoToNetShop"), Text("PopUpWindow", "PopupWindow/WindowMsg"));
		// Closing the pop-up brings the death window back.
		PopUpWindowManage.popObj.ClosePopWindow();
		Assert.False(pop.activeSelf);
		Assert.True(dead.activeSelf);
	}
}
