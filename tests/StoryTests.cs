/*
 * Plays the opening story of a new game through GameHost's boot and frame stepping, then checks
 * the game's state against it: task records, talk window text, favour, NPC chat bubbles, the
 * tutorial prompt, the chat window, head bubbles and world map unlocks. Each test boots from
 * scratch. Most then wait in PickOption for talk node "10102" before clicking a row. Timing rests
 * on frames: RunUntil polls a condition once per frame up to a limit, and Frames gives fixed
 * waits, so changing a story's length can break the limits. Small helpers read labels by transform
 * path and turn task saves into "taskid-partid" strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Story, tasks, dialogue, chat bubbles, tutorial prompts and map unlocks, from New Game on.
public class StoryTests
{
	/// <summary>
	/// Unlike GameHost.NewGame, this stops as soon as scene "TianRenJiaoZongTan" is loaded and a
	/// task part is running, so the opening talk is still on screen and no option has been clicked;
	/// the assertion fails if this takes more than 900 frames.
	/// </summary>
	static void NewGame()
	{
		GameHost.Boot(750);
		GameHost.Find<MainMenu>("EnterGameButtonPanel").EnterStartGame();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "TianRenJiaoZongTan" && Main.taskMgr.taskStatus, 900));
	}

	static UILabel Label(Transform root, string path) { return root.Find(path).GetComponent<UILabel>(); }

	/// <summary>
	/// ConvertAll keeps list order, so the asserts below check order as well; taskid 101 with
	/// partid 1010 gives "101-1010".
	/// </summary>
	static List<string> Ids(List<TaskSaveData> lst) { return lst.ConvertAll(t => t.taskid + "-" + t.partid); }

	// Runs the talk node out and clicks option row n of the option node.
	static void PickOption(int n)
	{
		// Transform.Find returns null for a missing row, so a wrong n throws on .gameObject rather
		// than failing an assert; rows count from Choose_0.
		Assert.True(GameHost.RunUntil(() => Main.talkMgr.curID == "10102", 900));
		GameHost.Frames(30);
		GameObject bg = FightUIInterface.talkWindow.transform.Find("ChooseUI/ChooseGrid/Choose_" + n + "/NormalBG").gameObject;
		UIEventListener.Get(bg).onClick(bg);
	}

	[Fact]
	public void StoryPart1010RunsFromNewGameToTaskLog()
	{
		NewGame();
		// The opening talk holds the state at Talking until an option is picked.
		Assert.Equal(GameStateManager.GameState.Talking, Main.stateMgr.getCurrState());
		PickOption(0);
		// Option 0 ends part 1010: no part running, state back to Normal, 1010 finished and 1011
		// saved as the current part.
		Assert.False(Main.taskMgr.taskStatus);
		Assert.Equal(GameStateManager.GameState.Normal, Main.stateMgr.getCurrState());
		TaskArchive td = Main.taskMgr.getTaskData();
		Assert.Equal(new[] { "101-1011" }, Ids(td.taskSave));
		Assert.Equal(new[] { "101-1010" }, Ids(td.finshTask));
		Assert.True(Main.itemMgr.HaveItem(2001, 3));
		Assert.True(((Actor)Main.actorMgr.GetActorsFromID(20001)[0]).GetObject().activeSelf);

		GameHost.PressKey(KeyCode.L);
		// GameObject.Find only returns active objects, so finding TaskPanel here shows that L
		// opened it.
		Transform log = GameObject.Find("TaskPanel").transform;
		Assert.Equal("药店", Label(log, "CurrentTaskUI/ZhuXianUI/StageTitleLabel").text);
		GameObject finishBtn = log.Find("TitleList/FinishTaskButton").gameObject;
		UIEventListener.Get(finishBtn).onClick(finishBtn);
		Assert.Equal("天人推演", Label(log, "FinishTaskUI/TitlePanel/TaskTitleGrid/TaskItem0/Label").text);
		Assert.Equal("在总坛中四处看看。", Label(log, "FinishTaskUI/TaskMsgLabel").text);
	}

	[Fact]
	public void TalkNodeShowsLineAndOptionAddsFavour()
	{
		NewGame();
		Transform talk = FightUIInterface.talkWindow.transform;
		Assert.True(talk.gameObject.activeSelf);
		Assert.Equal("这里就是天人教总坛了。", Label(talk, "TalkUI/TalkLabel").text);
		Assert.Equal("南宫离", Label(talk, "TalkUI/NameLabel").text);
		// Favour is read before the click, so the check is relative: the option adds exactly 5.
		int before = Main.actorMgr.GetFavorability(FavorabilityType.YeLvQing);
		PickOption(1);
		Assert.Equal(before + 5, Main.actorMgr.GetFavorability(FavorabilityType.YeLvQing));
		Assert.False(talk.gameObject.activeSelf);
	}

	[Fact]
	public void SpaceSkipsOneLineButNotTheOptions()
	{
		NewGame();
		Transform talk = FightUIInterface.talkWindow.transform;
		GameHost.Frames(15);
		// One Space press moves the label on by exactly one line.
		GameHost.PressKey(KeyCode.Space);
		Assert.Equal("先四处看看，再去药店买些伤药。", Label(talk, "TalkUI/TalkLabel").text);
		Assert.True(GameHost.RunUntil(() => Main.talkMgr.curID == "10102", 900));
		GameHost.Frames(15);
		// At the option node Space changes nothing: the window stays in option mode with its rows
		// shown and the part still running.
		GameHost.PressKey(KeyCode.Space);
		Assert.Equal(TalkWindowType.option, FightUIInterface.talkWindow.GetTalkType());
		Assert.True(talk.Find("ChooseUI/ChooseGrid/Choose_1").gameObject.activeSelf);
		Assert.True(Main.taskMgr.taskStatus);
	}

	[Fact]
	public void LockedOrUnknownPartsDoNotStart()
	{
		NewGame();
		PickOption(0);
		// A finished part no longer counts as a task; StartTask given an unknown task, that
		// finished part and an unknown part starts none of them, and 1011 stays the current one.
		Assert.False(Main.taskMgr.CheckWhetherTask(new List<string> { "101-1010" }));
		Main.taskMgr.StartTask(new List<string> { "999-1", "101-1010", "101-9999" });
		Assert.False(Main.taskMgr.taskStatus);
		Assert.True(Main.taskMgr.CheckWhetherTask(new List<string> { "101-1011" }));
	}

	static string Bubbles()
	{
		// Each active bubble's text is added with a leading "|", so "" means no bubble is showing
		// and a single bubble gives "|text".
		string s = "";
		foreach (NpcTalkAutoWindowTest w in Object.FindObjectsOfType(typeof(NpcTalkAutoWindowTest)))
			if (w.gameObject.activeSelf) s += "|" + w.transform.Find("Label").GetComponent<UILabel>().text;
		return s;
	}

	// With the shopkeeper's part done, talking to him again shows the chat bubbles of the current part range.
	[Fact]
	public void NpcChatBubblesShowTalkThenCoolDown()
	{
		NewGame();
		PickOption(0);
		GameHost.ShopkeeperButton(0);
		// The first click runs the shopkeeper's part; only after it ends does a second click give
		// chat bubbles.
		Assert.True(GameHost.RunUntil(() => !Main.taskMgr.taskStatus, 600));
		GameHost.ShopkeeperButton(0);
		Assert.Contains("|总坛近来不太平啊。", Bubbles());
		Assert.Contains("|钓鱼要有耐心。", Bubbles());
		// The two opening bubbles give way to a single reply, and then all bubbles clear, each
		// within 200 frames.
		Assert.True(GameHost.RunUntil(() => Bubbles() == "|是啊，听说有外人闯了进来。", 200));
		Assert.True(GameHost.RunUntil(() => Bubbles() == "", 200));
		// A click straight after the chat shows nothing; after 330 more frames a click starts the
		// chat again from its first line.
		GameHost.ShopkeeperButton(0);
		Assert.Equal("", Bubbles());
		GameHost.Frames(330);
		GameHost.ShopkeeperButton(0);
		Assert.Equal("|总坛近来不太平啊。", Bubbles());
	}

	[Fact]
	public void FirstPartEndShowsMovePromptOnceAndAutosaveKeepsIt()
	{
		NewGame();
		PickOption(0);
		Transform wnd = GameObject.Find("XinShouPromptWindow").transform;
		Assert.Equal("用W、A、S、D键移动，按住鼠标右键转动视角。", Label(wnd, "MsgLabel").text);
		Assert.True(Main.xinshouMgr.GetXinShouData().saveShowStage.Contains("roleMove"));
		// InitXinShouData clears the tutorial data, so "roleMove" can only come back from archive
		// slot 0, written when the part ended.
		Main.xinshouMgr.InitXinShouData();
		Main.archiveMgr.Load(0);
		Assert.True(Main.xinshouMgr.GetXinShouData().saveShowStage.Contains("roleMove"));
	}

	// Talking to the shopkeeper runs part 1011: his line, the back garden opened on the world map, then the story black screen's
	// centred narration, which clears; the WuXianChi part comes next.
	[Fact]
	public void ShopkeeperPartOpensBackGardenOnWorldMapAndEndsOnTheBlackScreen()
	{
		NewGame();
		PickOption(0);
		// No scene is open on the world map before the shopkeeper's part.
		Assert.Empty(Main.SceneOpenMgr.GetOpenScenes());
		GameHost.ShopkeeperButton(0);
		Assert.Equal("10111", Main.talkMgr.curID);
		SetBGBlock black = null;
		// The black screen object only exists once the part reaches it, so it is polled for; the
		// lambda stores it in black.
		Assert.True(GameHost.RunUntil(() => (black = (SetBGBlock)Object.FindObjectOfType(typeof(SetBGBlock))) != null, 600));
		UILabel centre = black.transform.Find("CenterLabel").GetComponent<UILabel>();
		Assert.True(GameHost.RunUntil(() => centre.text == "谢过掌柜，南宫离记下了去后园的路。", 300));
		Assert.True(GameHost.RunUntil(() => !Main.taskMgr.taskStatus, 600));
		// Unity's == treats a destroyed object as null, so this waits until the black screen's
		// label has been destroyed.
		Assert.True(GameHost.RunUntil(() => centre == null, 300));
		Assert.Equal(new[] { "101-1010", "101-1011" }, Ids(Main.taskMgr.getTaskData().finshTask));
		Assert.Equal(new[] { "101-1012" }, Ids(Main.taskMgr.getTaskData().taskSave));
		FightUIInterface.uiInterface.OpenWorldMap();
		Transform grid = GameObject.Find("WorldMapPanel").transform.Find("WorldObject/MapGrid");
		Assert.True(grid.Find("TianRenJiaoHouYuan").gameObject.activeSelf);
		Assert.False(grid.Find("HuaBeiGuanDao").gameObject.activeSelf);
	}

	// Chat window: scene entry (Main.EnterScene → FightUIInterface.PlaySceneNameTween) opens it, a server line
	// (FightUIInterface.GetServerChatMessage) shows in it, and while its input is selected the window keys are ignored
	// until the collapse button (OpenAndCloseChatControl) folds it and drops the selection.
	[Fact]
	public void ChatWindowOpensOnSceneEntryShowsLineAndHoldsKeysWhileTyping()
	{
		// Here the full GameHost.NewGame is used, which plays on to free play, where the scene
		// entry has opened the chat window.
		GameHost.NewGame();
		ChatManage chat = FightUIInterface.uiInterface.GetChatObj();
		Assert.True(chat.gameObject.activeSelf);
		FightUIInterface.uiInterface.GetServerChatMessage("甲", "你好", 1);
		FightUIInterface.uiInterface.GetServerChatMessage("乙", "在");
		// Lines are joined with "\n"; the 1 passed for the first line gives it the [ffff00] colour
		// tag, while the second line, sent without it, gets [ffffff].
		Assert.Equal("[ffff00]甲:[-]你好\n[ffffff]乙:[-]在", Label(chat.transform, "ChatPanel/ChatLabel").text);
		chat.SetTextSelected(true);
		GameHost.PressKey(KeyCode.O);
		// With the input selected, O (which opens WuGongPanel once the selection is dropped) opens
		// nothing.
		Assert.Null(GameObject.Find("WuGongPanel"));
		FightUIInterface.uiInterface.OpenAndCloseChatControl(null);
		Assert.False(chat.GetTextSelected());
		Assert.False(chat.transform.Find("ChatPanel").gameObject.activeSelf);
		GameHost.PressKey(KeyCode.O);
		Assert.True(GameObject.Find("WuGongPanel").activeSelf);
	}

	// Head bubbles (CloneAutoWindowManage.MakeAutoWnd through FightUIInterface.ShowNpcHeadWindow): the hero walking into
	// a dungeon's forbidden zone (FBHandleArc, a level object; its parent holds the path mover) is stopped with two
	// bubbles, which go after 3 s, and after 5 s he is put back at the zone's return point.
	[Fact]
	public void ForbiddenZoneShowsHeadBubblesAndSendsHeroBack()
	{
		GameHost.NewGame();
		GameObject hero = Main.actorMgr.GetMajor().GetObject();
		// The zone is built at runtime as a child of the hero; FBBirth is its return point at (3,
		// 0, 4).
		GameObject zone = new GameObject("FBArc", typeof(MeshRenderer));
		zone.transform.parent = hero.transform;
		FBHandleArc arc = zone.AddComponent<FBHandleArc>();
		arc.FBBirth = new GameObject("FBBirth").transform;
		arc.FBBirth.position = new Vector3(3, 0, 4);
		// One frame passes so the new component has run its first frame before the trigger
		// arrives.
		GameHost.Frames(1);
		// The trigger is sent directly with the hero's CharacterController as the entering
		// collider.
		zone.SendMessage("OnTriggerEnter", hero.GetComponent<CharacterController>());
		Assert.Equal("|前方危险，不可再走了。|此路不通。", Bubbles());
		Assert.Equal(GameStateManager.GameState.Talking, Main.stateMgr.getCurrState());
		// After 95 frames the bubbles are gone; after 60 more, 155 in all, the hero has been moved
		// and play is free again.
		GameHost.Frames(95);
		Assert.Equal("", Bubbles());
		GameHost.Frames(60);
		Assert.Equal(new Vector3(3, 0, 4), Main.actorMgr.GetMajor().moveCtrl.GetPosition());
		Assert.Equal(GameStateManager.GameState.Normal, Main.stateMgr.getCurrState());
	}
}
