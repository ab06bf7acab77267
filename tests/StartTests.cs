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
		GameHost.Find<MainMenu>("EnterGameButtonPanel").EnterStartGame();
		Assert.True(GameHost.RunUntil(() => Main.sceneMgr.currSceneName == "TianRenJiaoZongTan" && Main.actorMgr.GetCurControlActor() != null, 900));
	}

	[Fact]
	public void BannedWordIsMasked()
	{
		GameHost.Boot(750);
		Assert.Equal("用**开挂", FightUIInterface.GetMinGanCi("用外挂开挂"));
		Assert.Equal("找**", FightUIInterface.GetMinGanCi("找代练"));
		Assert.Equal("a *******", FightUIInterface.GetMinGanCi("a badword"));
	}

	static void NewGame()
	{
		GameHost.Boot(750);
		GameHost.Find<MainMenu>("EnterGameButtonPanel").EnterStartGame();
		Assert.True(InScene("TianRenJiaoZongTan"));
	}

	static Actor Npc() { return Main.actorMgr.GetActor(20001, "药店掌柜"); }

	static bool InScene(string name)
	{
		return GameHost.RunUntil(() => Main.sceneMgr.currSceneName == name && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal && Main.actorMgr.GetMajor() != null, 1200);
	}

	[Fact]
	public void DoorLeadsToNextSceneAndSceneRemembersNpcs()
	{
		NewGame();
		Assert.False(Npc().GetObject().activeSelf);
		GameObject door = new GameObject("Door");
		door.AddComponent<ScreenCollider>().nextscreen = "TianRenJiaoHouYuan";
		door.SendMessage("OnTriggerEnter", Main.actorMgr.GetMajor().moveCtrl.GetTransform().collider);
		Assert.True(InScene("TianRenJiaoHouYuan"));
		Main.sceneMgr.ChangeSceneData("TianRenJiaoZongTan", new System.Collections.Generic.List<int> { 20001 }, true);
		Main.sceneMgr.LoadScene("TianRenJiaoZongTan", "1");
		Assert.True(InScene("TianRenJiaoZongTan"));
		Assert.True(Npc().GetObject().activeSelf);
	}

	[Fact]
	public void ContinueLoadsNewestSave()
	{
		NewGame();
		Main.archiveMgr.Save(0);
		Main.sceneMgr.LoadMainMenu();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu" && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal, 900));
		Assert.True(Main.archiveMgr.AlreadyHaveSave());
		Main.archiveMgr.AutoContinueGame();
		Assert.True(InScene("TianRenJiaoZongTan"));
	}
}
