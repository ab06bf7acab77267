/*
 * Covers booting, the main menu and scene flow: a refused login, New Game placing the hero at a
 * birth point, doors between two scenes, Continue, net-shop buying paid and unpaid, the system
 * menu, credits and quit, and movie and camera-fade end callbacks. The static menu field is set by
 * NewGame or the credits test and read later, so tests that check it call NewGame first. InScene
 * waits until the named scene is current, no scene change is running and the major actor exists.
 * PlayOpening clicks the first choice of the opening talk and waits for the Normal state, which
 * the hall's shopkeeper and the shop tests rely on.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	static string Prompt() { return GameObject.Find("TimeLabelPrompt").transform.Find("Label").GetComponent<UILabel>().text; }

	[Fact]
	public void LoginIsRefusedWithPrompt()
	{
		GameHost.Boot(750);
		MainMenu menu = GameHost.Find<MainMenu>("EnterGameButtonPanel");
		menu.StartGame();
		Assert.Contains(Localization.Localize("machinecode"), Prompt());
		Assert.True(menu.gameObject.activeSelf);
		FightUIInterface.OpenDengLuNetWindow();
		Assert.False(menu.gameObject.activeSelf);
		DengLuZhuCeWindow win = GameHost.Find<DengLuZhuCeWindow>("NetDengLuWindow");
		Transform grid = win.transform.Find("DengLuUI/JiHuoMaUI/InputGrid");
		// All five activation-code boxes get the same text; the login must then fail, leaving the
		// login flag off and the account empty.
		for (int i = 0; i < 5; i++) grid.GetChild(i).GetComponent<UIInput>().text = "ABCDE";
		win.OnClickDengLu(null);
		GameHost.Frames(3);
		Assert.False(Main.netMgr.loginFlag);
		Assert.Contains(Localization.Localize("NetMgr-DengLuShiBai"), Prompt());
		Assert.Equal(string.Empty, JXNetConfig.userAccount);
	}

	[Fact]
	public void NewGameEntersFirstScene()
	{
		GameHost.Boot(750);
		NewGameAtBirthPoint();
	}

	// New Game from the menu: the hero is placed at the level's birth point 1.
	static void NewGameAtBirthPoint()
	{
		GameHost.Find<MainMenu>("EnterGameButtonPanel").EnterStartGame();
		Assert.True(GameHost.RunUntil(() => Main.sceneMgr.currSceneName == "TianRenJiaoZongTan" && Main.actorMgr.GetCurControlActor() != null, 900));
		AtBirthPoint("BirthPos1");
	}

	// The hero stands on the level's birth point (raised 0.1 as ActorManager places him).
	static void AtBirthPoint(string name)
	{
		// The hero is placed 0.1 above the marker, so that offset is added before the distance
		// check with a 0.01 tolerance.
		Vector3 p = GameObject.Find("10_DesignLevel/LevelFunc/BirthPos/" + name).transform.position + new Vector3(0f, 0.1f, 0f);
		Assert.True(Vector3.Distance(p, Main.actorMgr.GetCurControlActor().moveCtrl.GetPosition()) < 0.01f);
	}

	[Fact]
	public void BannedWordIsMasked()
	{
		GameHost.Boot(750);
		// Each character of a matched word becomes one asterisk: two characters give "**", and the
		// seven letters of "badword" give seven asterisks while "a " is kept.
		Assert.Equal("用**开挂", FightUIInterface.GetMinGanCi("用外挂开挂"));
		Assert.Equal("找**", FightUIInterface.GetMinGanCi("找代练"));
		Assert.Equal("a *******", FightUIInterface.GetMinGanCi("a badword"));
	}

	/// <summary>
	/// Shared between tests: set by NewGame and the credits test, read by
	/// SystemMenuReturnsToMainMenu.
	/// </summary>
	static MainMenu menu;

	static void NewGame()
	{
		GameHost.Boot(750);
		menu = GameHost.Find<MainMenu>("EnterGameButtonPanel");
		menu.EnterStartGame();
		Assert.True(InScene("TianRenJiaoZongTan"));
	}

	// Plays the opening talk out (option 0) to free play, as a player would.
	static void PlayOpening()
	{
		// Waits until the talk reaches node "10102", then lets 30 frames pass before its first
		// choice is clicked.
		Assert.True(GameHost.RunUntil(() => Main.talkMgr.curID == "10102", 900));
		GameHost.Frames(30);
		GameObject bg = FightUIInterface.talkWindow.transform.Find("ChooseUI/ChooseGrid/Choose_0/NormalBG").gameObject;
		UIEventListener.Get(bg).onClick(bg);
		Assert.True(GameHost.RunUntil(() => Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal, 300));
	}

	static Actor Npc() { return Main.actorMgr.GetActor(20001, "药店掌柜"); }

	static bool InScene(string name)
	{
		return GameHost.RunUntil(() => Main.sceneMgr.currSceneName == name && Main.stateMgr.getCurrState() != GameStateManager.GameState.ChangeScene && Main.actorMgr.GetMajor() != null, 1200);
	}

	static void Through(string door)
	{
		// Sends the door's trigger message with the hero's collider, as if the hero had walked
		// into it.
		GameObject.Find("10_DesignLevel/LevelFunc/Door/" + door).SendMessage("OnTriggerEnter", Main.actorMgr.GetMajor().moveCtrl.GetTransform().collider);
	}

	// The opening shows the shopkeeper; through the door to the back garden and back, each arrival at the birth point named after
	// the scene left, and the hall still shows him.
	[Fact]
	public void DoorsLeadBetweenHallAndGardenAndTheHallRemembersItsNpcs()
	{
		NewGame();
		// Before the opening is played the shopkeeper is inactive; the opening switches him on.
		Assert.False(Npc().GetObject().activeSelf);
		PlayOpening();
		Assert.True(Npc().GetObject().activeSelf);
		Through("DoorHouYuan");
		Assert.True(InScene("TianRenJiaoHouYuan"));
		AtBirthPoint("BirthPosZongTan");
		Through("DoorZongTan");
		Assert.True(InScene("TianRenJiaoZongTan"));
		// Returning from the garden lands at the point named after it, and the hall still has the
		// shopkeeper active.
		AtBirthPoint("BirthPosHouYuan");
		Assert.True(Npc().GetObject().activeSelf);
	}

	[Fact]
	public void ContinueLoadsNewestSave()
	{
		NewGame();
		Main.archiveMgr.Save(0);
		Main.sceneMgr.LoadMainMenu();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu" && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal, 900));
		// The save made in slot 0 must be seen from the menu before AutoContinueGame can load it.
		Assert.True(Main.archiveMgr.AlreadyHaveSave());
		Main.archiveMgr.AutoContinueGame();
		Assert.True(InScene("TianRenJiaoZongTan"));
		// back at the menu, New Game starts afresh from the birth point
		Main.sceneMgr.LoadMainMenu();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu" && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal, 900));
		// After a continued game, New Game must still start at birth point 1 rather than the saved
		// position.
		NewGameAtBirthPoint();
	}

	// The shop button's message opens the net shop.
	static NetShopWindows OpenNetShop()
	{
		// SendMessage calls OpenNetShop on the UI object's components; the window is then found by
		// type.
		FightUIInterface.uiInterface.gameObject.SendMessage("OpenNetShop");
		return (NetShopWindows)Object.FindObjectOfType(typeof(NetShopWindows));
	}

	static void BuyFirstNetShopItem(NetShopWindows shop)
	{
		GameObject slot = shop.transform.Find("TopAnchor/BuyItemUI/ItemListUI/ShopItemUI0/ItemIconUI").gameObject;
		Assert.True(slot.transform.parent.gameObject.activeSelf);
		// The double-click opens the buy alert for the first item, which SureBuyAlert then
		// confirms.
		UIEventListener.Get(slot).onDoubleClick(slot);
		ShopAlertManage.myShopAlert.SureBuyAlert();
	}

	[Fact]
	public void NetShopPurchaseIsRefusedUnpaid()
	{
		NewGame();
		PlayOpening();
		// The count is taken before the bonus calls, so the final equality also shows those calls
		// added no items.
		int count = Main.itemMgr.GetAllItems().Count;
		Main.netMgr.GetUserBonusItems();
		Main.netMgr.TryGetBonus();
		NetShopWindows shop = OpenNetShop();
		Assert.True(shop.gameObject.activeSelf);
		BuyFirstNetShopItem(shop);
		Assert.Contains(Localization.Localize("NetMgr-WeiZhiFu"), Prompt());
		Assert.False(Main.itemMgr.HaveItem(5001, 1));
		Assert.Equal(count, Main.itemMgr.GetAllItems().Count);
	}

	[Fact]
	public void PaidNetShopItemArrivesOnlyOnce()
	{
		NewGame();
		PlayOpening();
		NetShopWindows shop = OpenNetShop();
		// The paid flag is static game state, so it is cleared in finally for the tests that
		// follow.
		GameServer.SetBillingPaidForTest(true);
		try
		{
			BuyFirstNetShopItem(shop);
			Assert.Equal(1, Main.itemMgr.GetItem(5001).nNum);
			BuyFirstNetShopItem(shop);
			// A second purchase of the same item is refused with the one-only prompt and the count
			// stays 1.
			Assert.Contains(Localization.Localize("ShopAlertManage-OnlyBuyOne"), Prompt());
			Assert.Equal(1, Main.itemMgr.GetItem(5001).nNum);
		}
		finally { GameServer.SetBillingPaidForTest(false); }
	}

	[Fact]
	public void SystemMenuReturnsToMainMenu()
	{
		NewGame();
		PlayOpening();
		// The key is looked up from the input manager so the test follows whatever key the system
		// menu is bound to.
		GameHost.PressKey(Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
		SystemTitleWindow title = GameHost.Find<SystemTitleWindow>("SystemTitlePanel");
		title.BackGameEnter();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu" && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal, 900));
		Assert.True(menu.gameObject.activeSelf);
		Assert.False(title.gameObject.activeSelf);
	}

	[Fact]
	public void CreditsCloseAndQuitPromptQuits()
	{
		GameHost.Boot(750);
		menu = GameHost.Find<MainMenu>("EnterGameButtonPanel");
		FightUIInterface.uiInterface.OpenGameZhiZuoQun(menu.gameObject);
		ZhiZuoQunWindow credits = GameHost.Find<ZhiZuoQunWindow>("ZhiZuoGamePanel");
		Assert.False(menu.gameObject.activeSelf);
		GameHost.PressKey(KeyCode.Escape);
		Assert.False(credits.gameObject.activeSelf);
		Assert.True(menu.gameObject.activeSelf);
		PopUpWindowManage pop = PopUpWindowManage.popObj;
		// Opening with null shows the exit question; closing it must not request a quit, while
		// confirming does.
		pop.OpenPopWindow(null);
		Assert.Equal(Localization.Localize("PopUpWindowManage-ExitGame"), pop.transform.Find("PopupWindow/WindowMsg").GetComponent<UILabel>().text);
		pop.ClosePopWindow();
		Assert.False(Engine.QuitRequested);
		pop.OpenPopWindow(null);
		pop.SureExitGame(null);
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>
	/// Counts Done messages, which the movie and fade send by method name to the object given.
	/// </summary>
	class Receiver : MonoBehaviour { public int calls; void Done() { calls++; } }

	[Fact]
	public void MovieAndCameraFadeReportTheirEnd()
	{
		GameHost.Boot(750);
		Receiver rec = new GameObject("Receiver").AddComponent<Receiver>();
		// A two-second movie must not report its end within 20 frames, then must report it exactly
		// once.
		FightUIInterface.CreateMovieUI(new MovieTexture { duration = 2f }, rec.gameObject, "Done");
		GameObject root = GameObject.Find("MovieRoot");
		GameHost.Frames(20);
		Assert.Equal(0, rec.calls);
		Assert.True(GameHost.RunUntil(() => rec.calls == 1, 300));
		GameHost.Frames(1);
		// Unity's == treats a destroyed object as null, so this passes once MovieRoot is
		// destroyed, where a plain null check would not.
		Assert.True(root == null);
		CameraFadeInOrOut fade = FightUIInterface.AddCameraFadeInOrOut();
		fade.eventObj = rec.gameObject;
		fade.cameraOutFunName = "Done";
		fade.FadeOut();
		Assert.True(GameHost.RunUntil(() => rec.calls == 2, 300));
		FightUIInterface.ClearCameraFadeInOut();
		// After clearing, adding again must create a new fade component rather than return the
		// cleared one.
		Assert.NotSame(fade, FightUIInterface.AddCameraFadeInOrOut());
	}
}
