/*
 * Drives the save system from a new game each time: it saves through the save window or the
 * archive manager, loads back through the read window, or starts a second new game, then checks
 * files under the data folder, the listed rows and the restored state. State packs scene name,
 * hero position, money, potion count and the number of saved tasks into one string, so a state
 * taken before saving and one taken after loading compare in a single assertion.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static string SaveDir { get { return GameHost.DataPath + "/UserData/"; } }

	static GameObject Row(string grid, int i) { return GameObject.Find(grid + "/SaveGrid" + i); }

	static string State()
	{
		// Reads item 2001's count without a null check, so the bag must hold 2001 when this runs;
		// the load test obtains three potions before saving.
		return Application.loadedLevelName + " " + Main.actorMgr.GetMajor().GetObject().transform.position + " "
			+ Main.itemMgr.GetMoney() + " " + Main.itemMgr.GetItem(2001).nNum + " " + Main.taskMgr.getTaskData().taskSave.Count;
	}

	[Fact]
	public void SaveWindowWritesSaveAndThumbnailAndListsIt()
	{
		GameHost.NewGame();
		// The opening story ends in a Save node, which autosaves into slot 0.
		Assert.True(File.Exists(SaveDir + "Save/GameData.save_0"));
		FightUIInterface.uiInterface.OpenSaveWindow();
		GameObject.Find("SavePanel").GetComponent<SaveWindows>().OnClickNewSaveGame();
		GameHost.Frames(3);
		Assert.True(File.Exists(SaveDir + "Save/GameData.save_1"));
		Assert.True(File.Exists(SaveDir + "Snapshot/thumb_1.jpg"));
		// Two save files exist by now (the autosave in slot 0 and the new one in slot 1), yet the
		// test expects one shown entry, so the autosave is not listed here.
		Assert.Single(Main.archiveMgr.getArchiveShowDatas());
		UILabel rowLa = Row("SavePanel/CenterAnchor/SaveGridUI", 0).transform.Find("Label").GetComponent<UILabel>();
		Assert.Equal(MiniMapConfig.GetChinaSceneName(Application.loadedLevelName), rowLa.text);
		// Contains rather than Equal: the time label must include the archive's local time among
		// its other text.
		Assert.Contains(Main.archiveMgr.getCurrShowData().localTime, GameObject.Find("SavePanel/RightAnchor/SaveGameTimeLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void LoadThroughReadWindowRestoresTheGame()
	{
		GameHost.NewGame();
		Main.itemMgr.ChangeMoney(1234);
		Main.itemMgr.ObtainItem(2001, 3);
		Main.actorMgr.GetMajor().GetObject().transform.position += new Vector3(2f, 0f, 3f);
		// The state is captured only after three frames have run past the save, as the first test
		// also waits before checking its files.
		Main.archiveMgr.Save(0);
		GameHost.Frames(3);
		string saved = State();

		// Money, potion count and position are all changed after saving, so a load that restored
		// any one of them wrongly would make the final State differ.
		Main.itemMgr.ChangeMoney(-1000);
		Main.itemMgr.ObtainItem(2001, 5);
		Main.actorMgr.GetMajor().GetObject().transform.position += new Vector3(10f, 0f, -4f);
		// Back at the menu, the read window's row 1 (the newest manual save) is double-clicked.
		Main.sceneMgr.LoadMainMenu(false);
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu"
			&& Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal));
		// On the menu the read window's opener sits behind the licence check, so the window is opened directly.
		((ReadWindows)typeof(FightUIInterface).GetField("readWindow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.GetValue(FightUIInterface.uiInterface)).Open();
		GameObject row = Row("ReadPanel/CenterAnchor/MoveUI/SaveGridUI", 1);
		UIEventListener.Get(row).onDoubleClick(row);
		// Waits for play to become free again after the load; only then are the scene and hero
		// ready to be read by State.
		Assert.True(GameHost.PlayUntilFree());
		Assert.Equal(saved, State());
	}

	[Fact]
	public void NewGameAfterLoadedOneForgetsUsedAutosaveZones()
	{
		GameHost.NewGame();
		// Marks autosave zone "1" as used; after a fresh New Game from the menu the set must be
		// empty again.
		Main.archiveMgr.addTriggeredAutoSave("1");
		Main.sceneMgr.LoadMainMenu(false);
		GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu" && Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal);
		((MainMenu)Object.FindObjectOfType(typeof(MainMenu))).EnterStartGame();
		Assert.True(GameHost.PlayUntilFree());
		Assert.Empty(Main.archiveMgr.sceneAutoSave);
	}
}
