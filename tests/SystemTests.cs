using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 23-28: settings, key bindings, audio, maps, HUD, fishing.
public class SystemTests : System.IDisposable
{
	// The settings jobs write the shared ini of the test copy: each test puts it back.
	readonly string ini = Path.Combine(GameHost.DataPath, "Config/Setting.ini");
	readonly string saved;
	public SystemTests() { saved = File.ReadAllText(ini); }
	public void Dispose() { File.WriteAllText(ini, saved); }

	static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	static void NewGame()
	{
		GameHost.Boot(720);
		GameObject.Find("EnterGameButtonPanel").GetComponent<MainMenu>().EnterStartGame();
		Assert.True(GameHost.RunUntil(() => Main.sceneMgr.currSceneName == "TianRenJiaoZongTan", 900));
		GameHost.Frames(30);
	}

	static string Ini(string section, string key) { return Main.iniHelper.ReadValue(section, key); }

	[Fact]
	public void SettingsWindowSavesToIniAndNextBootReadsThemBack()
	{
		NewGame();
		FightUIInterface ui = FightUIInterface.uiInterface;
		GameHost.PressKey(KeyCode.C);
		Assert.True(Get<SystemTitleWindow>(ui, "systemTitleWnd").gameObject.activeSelf);
		ui.OpenSystemSetWindow();
		SystemSetWindow w = Get<SystemSetWindow>(ui, "systemSetWindow");
		Assert.True(w.gameObject.activeSelf);
		Get<UISlider>(w, "yinyueSlider").sliderValue = 0.5f;
		Get<UISlider>(w, "yinxiaoSlider").sliderValue = 0.2f;
		Get<UISlider>(w, "duihuaSlider").sliderValue = 0.6f;
		Get<SliderReceiveEvent>(w, "sliderEventObj").SetScrollValuePoint(1);
		w.SliderSetCurrHuaZhiPos();
		w.SureSetHuaZhi();
		UIPopupList list = Get<UIPopupList>(w, "fblList");
		list.selection = "1600*900";
		list.selection = "1366*768";
		w.GetNoticeBox.isChecked = false;
		Get<UICheckbox>(w, "kangJuChiBox").isChecked = false;
		Get<UICheckbox>(w, "jingShenBox").isChecked = false;
		Assert.Equal("50|20|60|1|1366|0|0", Ini("Setting", "MusicVal") + "|" + Ini("Setting", "SoundEffectVal") + "|" + Ini("Setting", "TalkVal") + "|"
			+ Ini("Setting", "DisplayVal") + "|" + Ini("Setting", "DmPelsWidth") + "|" + Ini("Setting", "CameraEffect") + "|" + Ini("Notice", "gonggao"));

		GameHost.Boot(720);
		GameSettingManager s = Main.settingMgr;
		Assert.Equal(1, s.getCurrQuality());
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(1366, Screen.width);
		Assert.False(s.GetNoticeState() || s.GetCameraEffect() || s.GetJingShenEffect());
		Assert.Equal(0.5f, Main.audioMgr.getAmvienceVolume(), 3);
		Assert.Equal(0.6f, Main.audioMgr.getTalkVolume(), 3);
	}
}
