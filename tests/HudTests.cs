using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 26-27: world map, area map and minimap; HUD.
public class HudTests
{
	static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
	}

	// New game with the minimap's inspector prefabs given stand-ins: the map system clone, the icon and the hero arrow.
	static void NewGameWithMiniMap()
	{
		GameHost.Boot(750);
		MiniMapManage mini = GameHost.Find<MiniMapManage>("KGFMiniMapRoot");
		GameObject map = (GameObject)Resources.Load("HudTests/KGFMapObj", typeof(GameObject));
		map.transform.Find("KGFMapSystem").GetComponent<KGFMapSystem>();
		map.transform.Find("KGFMapSystemNGUI");
		mini.mapPrefabObj = map;
		mini.friendPrefab = (GameObject)Resources.Load("HudTests/MapIcon", typeof(GameObject));
		mini.friendPrefab.GetComponent<KGFMapIcon>();
		mini.arrowLabelObj = (GameObject)Resources.Load("HudTests/Arrow", typeof(GameObject));
		((MainMenu)Object.FindObjectOfType(typeof(MainMenu))).EnterStartGame();
		Assert.True(GameHost.PlayUntilFree());
	}

	[Fact]
	public void Explore()
	{
		StreamWriter w = new StreamWriter("/tmp/jobs-hud-tests/out.txt"); w.AutoFlush = true;
		System.Console.SetOut(w);
		NewGameWithMiniMap();
		w.WriteLine("scene " + Application.loadedLevelName + " state " + Main.stateMgr.getCurrState());
		FightUIInterface ui = FightUIInterface.uiInterface;
		MapManage map = Get<MapManage>(ui, "worldMap");
		MiniMapManage mini = Get<MiniMapManage>(ui, "mimiMap");
		w.WriteLine("mini obj " + (mini.GetMiniMapObject() != null) + " open " + Main.SceneOpenMgr.GetOpenScenes().Count);
		GameHost.PressKey(KeyCode.M);
		w.WriteLine("after M: map active " + map.gameObject.activeSelf + " state " + Main.stateMgr.getCurrState());
		Main.itemMgr.ObtainItem(3001, 1);
		GameHost.PressKey(KeyCode.M);
		w.WriteLine("after M: map active " + map.gameObject.activeSelf + " state " + Main.stateMgr.getCurrState() + " full " + mini.IsFullMiniMap());
		foreach (Transform t in map.GetComponentsInChildren<Transform>(true)) w.WriteLine("  " + t.name + " " + t.gameObject.activeSelf);
		w.WriteLine(Get<UILabel>(map, "currAreaMapName").text);
		w.Close();
	}
}
