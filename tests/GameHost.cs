using System;
using System.IO;
using UnityEngine;

// Boots the game as start/ does (MainObject with Main, then the frame loop) on a private copy of Assets/.
public static class GameHost
{
	static string dataPath, source;
	static StringWriter log;

	// What the game logged since the last boot (Debug writes to the console).
	public static string Log { get { return log.ToString(); } }

	public static string DataPath
	{
		get
		{
			if (dataPath == null)
			{
				source = Engine.DataPath;
				dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
				Copy(source, dataPath);
				Engine.DataPath = dataPath;
			}
			return dataPath;
		}
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from))
			if (Path.GetFileName(d) != "UserData") Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	// Puts the shipped settings ini back into the copy (a story cut short leaves its lowered music volume there).
	public static void RestoreSettings()
	{
		string copy = Path.Combine(DataPath, "Config/Setting.ini");
		File.Copy(Path.Combine(source, "Config/Setting.ini"), copy, true);
	}

	// Boots to the main menu: the logos play out and the menu opens.
	public static void Boot(int frames = 400)
	{
		Engine.DataPath = DataPath;
		string user = Path.Combine(DataPath, "UserData");
		if (Directory.Exists(user)) Directory.Delete(user, true);
		Engine.Reset();
		Console.SetOut(log = new StringWriter());
		new GameObject("MainObject").AddComponent<Main>();
		Engine.Run(frames);
	}

	public static void Frames(int n) { Engine.Run(n); }

	// In a play scene with the hero made and free to play (no load, story or window running).
	public static bool InPlay()
	{
		return Application.loadedLevelName != "MainMenu" && Main.actorMgr.GetMajor() != null
			&& Main.stateMgr.getCurrState() == GameStateManager.GameState.Normal;
	}

	// Runs frames until in play; story talks run by themselves, and where options are offered the first is clicked.
	public static bool PlayUntilFree(int limit = 1500)
	{
		for (int i = 0; i < limit && !InPlay(); i++)
		{
			DynamicCreateLabel options = (DynamicCreateLabel)UnityEngine.Object.FindObjectOfType(typeof(DynamicCreateLabel));
			if (options != null && i % 10 == 0) options.CurrentClickObj("Option0");
			Engine.Step();
		}
		return InPlay();
	}

	// Boot, then New Game through the code behind the licence and login checks (MainMenu.EnterStartGame), into play.
	public static void NewGame()
	{
		Boot(750);
		((MainMenu)UnityEngine.Object.FindObjectOfType(typeof(MainMenu))).EnterStartGame();
		if (!PlayUntilFree()) throw new InvalidOperationException("new game not in play: " + Application.loadedLevelName);
		if (Log.Contains("Exception:")) throw new InvalidOperationException("new game logged an exception:\n" + Log);
	}

	// Runs frames until the condition holds (or the limit passes); answers whether it held.
	public static bool RunUntil(Func<bool> done, int limit = 600)
	{
		for (int i = 0; i < limit; i++)
		{
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	// Opens the first scene's treasure box (in reach of the birth point; its open clip's event is sent here) and takes its loot.
	public static void OpenBox(int id)
	{
		HandleTreasureBox box = Find<HandleTreasureBox>("10_DesignLevel/LevelFunc/Boxes/Box" + id);
		box.mouseDown();
		box.SendMessage("DisplayItemsOnUI");
		PressKey(KeyCode.Space);
	}

	// Standing by the shopkeeper 20001 (walking up is the click-to-move test's), a click on him opens his window; its button is
	// pressed (0: talk, story or chat; 1: the shop).
	public static void ShopkeeperButton(int button)
	{
		Actor npc = (Actor)Main.actorMgr.GetActorsFromID(20001)[0];
		Main.actorMgr.GetMajor().moveCtrl.SetPosition(npc.moveCtrl.GetPosition() + new Vector3(-1f, 0f, -1.5f));
		npc.inputCtrl.LeftClicked();
		GameObject b = null;
		if (!RunUntil(() => (b = GameObject.Find("ShopBossWnd/BtnGridListObj/Button" + button)) != null, 300))
			throw new InvalidOperationException("the shopkeeper's window did not open");
		UIEventListener.Get(b).onClick(b);
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static void PressKey(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Step();
		Input.SetKey(key, false);
		Engine.Step();
	}
}
