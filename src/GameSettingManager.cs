/*
 * Holds player options (quality level, resolution, camera effect, depth-of-field effect, notice
 * visibility, chat window) and mirrors them to an ini file through Main.iniHelper. Init reads each
 * key and keeps the field default when a key is empty, then applies the quality through
 * setCurrQuality, which also writes it back. Setters update the field, apply the change to the
 * near camera where relevant, and write the ini value at once. Getters return the fields.
 */
using UnityEngine;
using System.Collections;

public class GameSettingManager {
    public const string FLAG = "flag";
    public const string QUALITY = "QualityLevel";
    /// <summary>
    /// True only when Init read a stored quality between 0 and 5.
    /// </summary>
    public bool setted;
    public int qualityLevel; 
    public GameQualitySetting qualitySetting;

    

    public int displayWidth;
    public int displayHeight;
    

	/// <summary>
	/// The flag camera effect.
	/// </summary>
	public bool flagCameraEffect = true;
	
	public bool noticeVisible;

    public bool jingShenEffect = true;

    public int chatWindowIndex = 1;




	#region	interface

    public int GetChatWindowState()
    {
        return chatWindowIndex;
    }

    public void SetChatWindowState(int index)
    {
        chatWindowIndex = index;
        // Same section and key that Init reads back.
        Main.iniHelper.WriteValue("ChatWindowState", "ChateWindow", index.ToString());
	}
    #region //精神分裂
    /// <summary>
    /// 获取精神分裂
    /// </summary>
    /// <returns></returns>
    public bool GetJingShenEffect()
    {
        return this.jingShenEffect;
    }

    /// <summary>
    /// 设置精神分裂
    /// </summary>
    /// <param name="state"></param>
    public void SetJingShenEffect(bool state)
    {
        this.jingShenEffect = state;
        // Turns depth of field on the near camera on or off, and stores the choice as "1" or "0".
        Main.cameraMgr.changeCameraDOFC(Main.cameraMgr.nearCamera, state);
        Main.iniHelper.WriteValue("Setting", "JingShenEffect", state ? "1" : "0");
    }
    #endregion
    /// <summary>
    /// 获取画面效果标记
    /// </summary>
    /// <returns>画面效果开关（运动模糊、血屏）</returns>
    public bool GetCameraEffect()
    {
        return this.flagCameraEffect;
    }

    /// <summary>
    /// 设置画面效果标记
    /// </summary>
    /// <param name="state">画面效果开关</param>
    public void SetCameraEffect(bool state)
    {
        this.flagCameraEffect = state;
        Main.cameraMgr.changeCameraEffect(Main.cameraMgr.nearCamera, state);
        Main.iniHelper.WriteValue("Setting", "CameraEffect", state ? "1" : "0");
    }
	#endregion

    public void Init() {
         // Requires a MainObject in the scene that carries a GameQualitySetting.
         qualitySetting = GameObject.Find("MainObject").GetComponent<GameQualitySetting>();
        string strLevel = Main.iniHelper.ReadValue("Setting", "DisplayVal");
        // A missing or non-numeric value is treated as out of range. A missing or non-numeric width or
        // height below reads as 0, which the settings window takes as no resolution stored.
        int tempint;
        if (!int.TryParse(strLevel, out tempint)) {
            tempint = -1;
        }
        // Accepted levels are 0 to 5. A stored "7" gives setted false and falls back to Unity's
        // current quality level.
        if (tempint < 0 || tempint > 5) {
            setted = false;

            qualityLevel = QualitySettings.GetQualityLevel();
        } else {
            
            setted = true;
            qualityLevel = tempint;
        }

        int.TryParse(Main.iniHelper.ReadValue("Setting", "DmPelsWidth"), out displayWidth);
        int.TryParse(Main.iniHelper.ReadValue("Setting", "DmPelsHeight"), out displayHeight);

		// An empty key keeps the field default; any value other than "1" means off.
		if (Main.iniHelper.ReadValue ("Setting", "CameraEffect") != string.Empty) 
		{
			flagCameraEffect = Main.iniHelper.ReadValue ("Setting", "CameraEffect") == "1" ? true : false;
		}

		if (Main.iniHelper.ReadValue ("Notice", "gonggao") != string.Empty) 
		{
			noticeVisible = Main.iniHelper.ReadValue ("Notice", "gonggao") == "1" ? true : false;
		}
        

       
        if (Main.iniHelper.ReadValue("Setting", "JingShenEffect") != string.Empty)
        {
            jingShenEffect = Main.iniHelper.ReadValue("Setting", "JingShenEffect") == "1" ? true : false;
        }
        if (Main.iniHelper.ReadValue("ChatWindowState", "ChateWindow") != string.Empty)
        {
            // int.Parse throws if the stored value is not numeric.
            chatWindowIndex = int.Parse(Main.iniHelper.ReadValue("ChatWindowState", "ChateWindow"));
        }

		FightUIInterface.SetGameFenBianLv ();
        // Rewrites DisplayVal, so an out-of-range stored value is replaced by the level in use.
        setCurrQuality(qualityLevel);
    }

	public void SetNoticeVisible(bool state) {
		noticeVisible = state;
        Main.iniHelper.WriteValue("Notice", "gonggao", noticeVisible == true ? "1" : "0");
    }

    public bool GetNoticeState()
    {
        return noticeVisible;
    }

    /// <summary>
    /// Width at index 0 and height at index 1, as boxed ints.
    /// </summary>
    public ArrayList getResolution() {
        ArrayList tempresol = new ArrayList();
        tempresol.Add(displayWidth);
        tempresol.Add(displayHeight);
        return tempresol;
    }

    public void setResolution(int width ,int height) {
        displayWidth = width;
        displayHeight = height;
        Main.iniHelper.WriteValue("Setting", "DmPelsWidth", displayWidth.ToString());
        Main.iniHelper.WriteValue("Setting", "DmPelsHeight", displayHeight.ToString());
    }


	public int getCurrQuality() {
        return qualityLevel;
    }

    /// <summary>
    /// Stores the level and then rebuilds quality: game, scene and quality settings are set up in
    /// that order, applied together, and the camera is refreshed afterwards.
    /// </summary>
    public void setCurrQuality(int level)
    {
		qualityLevel = level;
        Main.iniHelper.WriteValue("Setting", "DisplayVal", qualityLevel.ToString());
		
        qualitySetting.InitializeGameSettings();
        qualitySetting.InitializeSceneSettings();
        qualitySetting.InitializeQualitySettings(qualityLevel);
        qualitySetting.UpdateAllSettings();

        Main.cameraMgr.UpdateSSandCE();

    }

    /// <summary>
    /// Stores the level without applying it; it takes effect the next time Init reads it.
    /// </summary>
    public void AutoSetQuality(int level)
    {
        qualityLevel = level;
        Main.iniHelper.WriteValue("Setting", "DisplayVal", qualityLevel.ToString());
    }

    public void SetDefault()
    {
        Main.audioMgr.setDefaultVolume();

        setCurrQuality(3);
        SetCameraEffect(true);
        SetNoticeVisible(false);
        SetJingShenEffect(true);
    }

}
