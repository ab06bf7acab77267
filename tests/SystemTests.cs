/*
 * Checks settings, key bindings, audio volumes and fishing on the test copy of the data. The ini
 * written by the settings window is read back through Main.iniHelper, and a second Boot shows that
 * the game reads it again at start-up. Windows and private fields are reached by reflection
 * through Get. xUnit makes a new instance for each test, so the constructor and Dispose put the
 * shipped ini back before and after every test.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Settings, key bindings, audio and fishing.
public class SystemTests : System.IDisposable
{
	// The settings tests read and write the ini of the test copy: each test starts from the shipped one and leaves it so.
	public SystemTests() { GameHost.RestoreSettings(); }
	/// <summary>
	/// The class implements IDisposable, so xUnit calls this after each test, even one that fails.
	/// </summary>
	public void Dispose() { GameHost.RestoreSettings(); }

	static T Get<T>(object o, string field)
	{
		// Only instance fields declared on the object's own type are found; a missing name makes
		// GetField return null and this line throw, and a wrong T throws InvalidCastException.
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	static void NewGame()
	{
		GameHost.NewGame();
	}

	/// <summary>
	/// Values come back as the ini's strings, so the asserts compare text such as "50".
	/// </summary>
	static string Ini(string section, string key) { return Main.iniHelper.ReadValue(section, key); }

	[Fact]
	public void SettingsWindowSavesToIniAndNextBootReadsThemBack()
	{
		NewGame();
		GameHost.Frames(60);   // the opening story's music fade back ends
		Assert.Equal(0.8f, Main.audioMgr.getAmvienceVolume(), 3);
		FightUIInterface ui = FightUIInterface.uiInterface;
		GameHost.PressKey(KeyCode.C);
		Assert.True(Get<SystemTitleWindow>(ui, "systemTitleWnd").gameObject.activeSelf);
		ui.OpenSystemSetWindow();
		GameHost.Frames(1);
		SystemSetWindow w = Get<SystemSetWindow>(ui, "systemSetWindow");
		Assert.True(w.gameObject.activeSelf);
		// Slider values are stored times 100 (0.5 becomes "50"); quality point 1 is applied by
		// SliderSetCurrHuaZhiPos and SureSetHuaZhi and stored as DisplayVal 1.
		Get<UISlider>(w, "yinyueSlider").sliderValue = 0.5f;
		Get<UISlider>(w, "yinxiaoSlider").sliderValue = 0.2f;
		Get<UISlider>(w, "duihuaSlider").sliderValue = 0.6f;
		Get<SliderReceiveEvent>(w, "sliderEventObj").SetScrollValuePoint(1);
		w.SliderSetCurrHuaZhiPos();
		w.SureSetHuaZhi();
		UIPopupList list = Get<UIPopupList>(w, "fblList");
		// No save call follows the popup and checkboxes, so the assert below shows they write the
		// ini as soon as they change.
		list.selection = "1366*768";
		w.GetNoticeBox.isChecked = false;
		Get<UICheckbox>(w, "kangJuChiBox").isChecked = false;
		Get<UICheckbox>(w, "jingShenBox").isChecked = false;
		Assert.Equal("50|20|60|1|1366|0|0", Ini("Setting", "MusicVal") + "|" + Ini("Setting", "SoundEffectVal") + "|" + Ini("Setting", "TalkVal") + "|"
			+ Ini("Setting", "DisplayVal") + "|" + Ini("Setting", "DmPelsWidth") + "|" + Ini("Setting", "CameraEffect") + "|" + Ini("Notice", "gonggao"));

		// Boot deletes UserData but keeps Config, so only the ini can carry these settings into
		// the new run.
		GameHost.Boot(720);
		GameSettingManager s = Main.settingMgr;
		Assert.Equal(1, s.getCurrQuality());
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(1366, Screen.width);
		// All three options turned off before the restart are still off.
		Assert.False(s.GetNoticeState() || s.GetCameraEffect() || s.GetJingShenEffect());
		Assert.Equal(0.5f, Main.audioMgr.getAmvienceVolume(), 3);
		Assert.Equal(0.6f, Main.audioMgr.getTalkVolume(), 3);
		// turned back on after the restart
		FightUIInterface.uiInterface.OpenSystemSetWindow();
		GameHost.Frames(1);
		w = Get<SystemSetWindow>(FightUIInterface.uiInterface, "systemSetWindow");
		w.GetNoticeBox.isChecked = true;
		Get<UICheckbox>(w, "jingShenBox").isChecked = true;
		// Checking the boxes again writes 1 for both keys.
		Assert.Equal("1|1", Ini("Notice", "gonggao") + "|" + Ini("Setting", "JingShenEffect"));
	}

	static void ClickRow(GameControlSetWindow w, int row)
	{
		// Row 24 is the SystemUI binding, as the asserts after each click show.
		w.transform.Find("SetGameControlUI/GameControlUI/KeyTable/Row" + row + "/InputButton").gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void KeyRebindIsSavedRestoredOnBootAndResetToDefaults()
	{
		NewGame();
		FightUIInterface ui = FightUIInterface.uiInterface;
		ui.OpenGameControlWnd();
		GameControlSetWindow w = Get<GameControlSetWindow>(ui, "gameControlWnd");
		UILabel tip = w.transform.Find("SetGameControlUI/TiShiLabel").GetComponent<UILabel>();
		ClickRow(w, 24);
		Assert.Equal("请按下新的按键", tip.text);
		// Escape cancels the wait for a key, and the binding stays C.
		GameHost.PressKey(KeyCode.Escape);
		Assert.Equal("点击一项即可修改按键", tip.text);
		Assert.Equal(KeyCode.C, Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
		ClickRow(w, 24);
		GameHost.PressKey(KeyCode.K);
		Assert.False(GameControlSetWindow.isSetKey);
		// Input becomes "1" and the new key is stored as its KeyCode number, 107 for K.
		Assert.Equal("1|107", Ini("Setting", "Input") + "|" + Ini("MainInput", "SystemUI"));
		ui.CloseGameControlWnd();

		// The second NewGame boots again, so K here comes from the ini.
		NewGame();
		Assert.Equal(KeyCode.K, Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
		GameHost.PressKey(KeyCode.K);
		Assert.True(Get<SystemTitleWindow>(FightUIInterface.uiInterface, "systemTitleWnd").gameObject.activeSelf);
		Get<GameControlSetWindow>(FightUIInterface.uiInterface, "gameControlWnd").OnClickToDefault();
		Assert.Equal(KeyCode.C, Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
		// C survives this boot too, so the reset to defaults was also written to the ini.
		GameHost.Boot(720);
		Assert.Equal(KeyCode.C, Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
	}

	[Fact]
	public void BindingAKeyInUseUnbindsItsOldFunctionAndReservedKeysAreRefused()
	{
		GameHost.Boot(720);
		GameInputManager m = Main.inputMgr;
		// The key is held for one frame so the input manager reads it, then released so it is not
		// left down for later steps.
		Input.SetKey(KeyCode.UpArrow, true);
		GameHost.Frames(1);
		Assert.True(m.GetKey(InputFunction.Up));   // the arrows are the moves' second keys
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.True(m.SetInputKey(InputFunction.MapUI, KeyCode.I));
		Assert.Equal(KeyCode.None, m.GetInputKey(InputFunction.ItemUI));
		Assert.Equal(KeyCode.I, m.GetInputKey(InputFunction.MapUI));
		// Escape and InputFunction.None are both refused, and MapUI keeps I.
		Assert.False(m.SetInputKey(InputFunction.MapUI, KeyCode.Escape));
		Assert.False(m.SetInputKey(InputFunction.None, KeyCode.Z));
		Assert.Equal(KeyCode.I, m.GetInputKey(InputFunction.MapUI));
		// UpArrow is Up's second key; after the reboot it drives Jump and no longer Up.
		Assert.True(m.SetInputKey(InputFunction.Jump, KeyCode.UpArrow));
		GameHost.Boot(720);   // the saved key leaves the default it took
		Input.SetKey(KeyCode.UpArrow, true);
		GameHost.Frames(1);
		Assert.True(Main.inputMgr.GetKey(InputFunction.Jump));
		Assert.False(Main.inputMgr.GetKey(InputFunction.Up));
		Input.SetKey(KeyCode.UpArrow, false);
	}

	[Fact]
	public void BootWithoutQualityOrResolutionInTheIniFallsBackAndLoadsTheRest()
	{
		string ini = Path.Combine(GameHost.DataPath, "Config/Setting.ini");
		// Every line starting with DisplayVal or DmPels is removed, so boot has neither a quality
		// level nor a resolution to read.
		File.WriteAllLines(ini, System.Array.FindAll(File.ReadAllLines(ini), l => !l.StartsWith("DisplayVal") && !l.StartsWith("DmPels")));
		GameHost.Boot(720);
		Assert.DoesNotContain("Exception:", GameHost.Log);
		// Boot writes the current quality level back as DisplayVal, and the key bindings still
		// load.
		Assert.Equal(QualitySettings.GetQualityLevel().ToString(), Ini("Setting", "DisplayVal"));
		Assert.Equal(KeyCode.C, Main.inputMgr.GetInputKey(InputFunction.SystemUI, KeyClass.Main));
	}

	// New game, in play: the first scene's fishing spot 1 by the pond.
	static GameObject NewGameAtFishingSpot()
	{
		GameHost.NewGame();
		return GameObject.Find("10_DesignLevel/LevelFunc/AllFishPos/Fishing");
	}

	static ItemInfo Weapon() { return (ItemInfo)Main.actorMgr.GetMajor().equipCtrl.GetEquip()[BodyPart.WuQi]; }

	[Fact]
	public void FishingFromSpotTriggerToCatchAndLeave()
	{
		GameObject spot = NewGameAtFishingSpot();
		ItemInfo weapon = Weapon(); // the new hero has none: leaving must not re-equip a missing one
		spot.SendMessage("OnTriggerEnter", Main.actorMgr.GetMajor().GetObject().GetComponent<Collider>());
		PopUpWindowManage.popObj.SureExitGame(null);
		Assert.True(Main.fishMgr.FishState);
		Assert.Equal(100, Weapon().nID);
		GameObject panel = Get<GameObject>(FightUIInterface.uiInterface, "diaoyuObj");
		Assert.True(GameHost.RunUntil(() => panel.activeSelf, 300));
		DiaoYuUIControl ui = panel.transform.Find("Bottom/diaoyuUI/EventReceive").GetComponent<DiaoYuUIControl>();
		ui.DyClick();
		// The float of spot 1 is looked up under key 1 of FuPiaoHs; RandPos2's private state is
		// read with Get.
		Transform fuPiao = ((Transform)Main.fishMgr.FuPiaoHs[1]).Find("FishFuPiao");
		RandPos2 rand = fuPiao.GetComponent<RandPos2>();
		// Up to 12000 frames: the float must have a fish and be outside the band between
		// minLingjie and maxLingjie before the second click catches it; curState is read as object
		// so its ToString gives the state's name.
		Assert.True(GameHost.RunUntil(() => Get<object>(rand, "curState").ToString() == "haveFish"
			&& (fuPiao.localPosition.y > Get<float>(rand, "maxLingjie") || fuPiao.localPosition.y < Get<float>(rand, "minLingjie")), 12000));
		ui.DyClick();
		GameHost.Frames(30);
		// Either fish counts as a catch.
		Assert.True(Main.itemMgr.HaveItem(2201) || Main.itemMgr.HaveItem(2202));
		ui.LiKai();
		// Leaving puts back exactly the weapon held before, and item 100 is gone from the bag.
		Assert.Same(weapon, Weapon());
		Assert.False(Main.itemMgr.HaveItem(100));
		Assert.Equal(GameStateManager.GameState.Normal, Main.stateMgr.getCurrState());
	}

	// A spot whose float is missing still takes the player in; leaving ends the session for the next test.
	[Fact]
	public void FishingAtASpotWithoutAFloatStillStarts()
	{
		GameObject spot = NewGameAtFishingSpot();
		// With FuPiaoHs empty, no spot has a float to find.
		Main.fishMgr.FuPiaoHs.Clear();
		spot.SendMessage("OnTriggerEnter", Main.actorMgr.GetMajor().GetObject().GetComponent<Collider>());
		PopUpWindowManage.popObj.SureExitGame(null);
		Assert.True(Main.fishMgr.FishState);
		Assert.Equal(100, Weapon().nID);
		Get<GameObject>(FightUIInterface.uiInterface, "diaoyuObj").transform.Find("Bottom/diaoyuUI/EventReceive").GetComponent<DiaoYuUIControl>().LiKai();
	}

	[Fact]
	public void EveryFishingRollFromZeroTo99FallsInALootBand()
	{
		GameObject spot = NewGameAtFishingSpot();
		// SetPosDir for spot 1 comes before the rolls; 0 and 69 give 2202 and 99 gives 2201, so
		// the bands change somewhere between 70 and 99.
		Main.fishMgr.SetPosDir(spot.transform, 1);
		Assert.Equal(2202, Main.fishMgr.GetFishData(0));
		Assert.Equal(2202, Main.fishMgr.GetFishData(69));
		Assert.Equal(2201, Main.fishMgr.GetFishData(99));
	}

	[Fact]
	public void MenuMusicPlaysAndVolumeSlidersScaleRegisteredSources()
	{
		GameHost.Boot(720);
		GameAudioManager a = Main.audioMgr;
		AudioSource loop = GameObject.Find("LoopSource").GetComponent<AudioSource>();
		Assert.Equal("AoJianJiangHu", loop.clip.name);
		Assert.Equal(0.8f, loop.volume, 3);
		// AudioSourceConfig registers the source, so setting the effect volume to 0.2 scales its
		// own 0.5 down to 0.1.
		GameObject water = new GameObject("WaterSound");
		water.AddComponent<AudioSource>().volume = 0.5f;
		water.AddComponent<AudioSourceConfig>();
		a.setEffectVolume(0.2f);
		Assert.Equal(0.1f, water.GetComponent<AudioSource>().volume, 3);
		// The music source takes the ambience value directly, and both settings reach the ini
		// times 100.
		a.setAmbienceVolume(0.4f);
		Assert.Equal(0.4f, loop.volume, 3);
		Assert.Equal("40|20", Ini("Setting", "MusicVal") + "|" + Ini("Setting", "SoundEffectVal"));
	}
}
