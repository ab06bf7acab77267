/*
 * Runs the settings window, wiring sliders, checkboxes, a resolution popup and title buttons to
 * the shared settings and audio managers. InitAwake must run first, because every other method
 * uses the controls it finds by name under this object. SetFenBianLv fills the resolution list and
 * applies the stored size. It also arms four one-shot flags, so the next callback from each
 * control is swallowed instead of being written back. Open and DefaultGameSet push manager values
 * into the controls. When the window size equals the desktop size, the resolution is handed to the
 * InputSetGameWindow found on "MiniMapObj".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SystemSetWindow : MonoBehaviour
{
    /// <summary>
    /// Quality level shown on the slider; it is only written to the settings manager in
    /// SureSetHuaZhi.
    /// </summary>
    private int CurrentPosition;

    private SystemButtonStateSet titleBtns;
    private UISlider yinxiaoSlider, yinyueSlider, duihuaSlider;
    private UIPopupList fblList;

    private SliderReceiveEvent sliderEventObj;
    private Hashtable huazhiBtnList = new Hashtable();
    private Hashtable imgBtnList = new Hashtable();
    /// <summary>
    /// Desktop resolution captured in InitAwake, compared against the window size to decide when
    /// OpenStart is called.
    /// </summary>
    private Vector2 PCFenBianLv = Vector2.zero;
    private GameObject titleObj;
    private InputSetGameWindow setGameWndObj;
    private bool isOpen;
    private UICheckbox gonggaoBox;
    private UICheckbox kangJuChiBox;
    /// <summary>
    /// One-shot flags raised by SetCurrentFenBianLv; each callback that finds its flag set clears
    /// it and returns without acting.
    /// </summary>
    private bool isStart,isKangJuChi;
    private UICheckbox jingShenBox;
    private bool isJingShen;
    public UICheckbox GetNoticeBox
    {
        get
        {
            return gonggaoBox;
        }
    }
    private bool isSetScreen;

    public void InitAwake() 
    {
        // Each checkbox handler reports changes to Main.settingMgr; the label of GongGao is
        // replaced with a localized string.
        jingShenBox = transform.Find("CenterAnchor/GameSetUI/OtherSetObj/JingShen").GetComponent<UICheckbox>();
        jingShenBox.onStateChange += OnChangeJingShen;
        gonggaoBox = transform.Find("CenterAnchor/GameSetUI/OtherSetObj/GongGao").GetComponent<UICheckbox>();
        gonggaoBox.onStateChange += ChangeNoticeVisible;
        kangJuChiBox = transform.Find("CenterAnchor/GameSetUI/OtherSetObj/KangJiCi").GetComponent<UICheckbox>();

        gonggaoBox.transform.Find("Label").GetComponent<UILabel>().text = Localization.Localize("closeNotice");
        kangJuChiBox.onStateChange += SetKangJuChi;

        PCFenBianLv = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
        this.transform.localPosition = new Vector3(0, 0, 0);
        Transform titleListObj = this.transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        // Each child name is cut after its first five characters and the rest is parsed as the
        // key, so a child whose name is five characters followed by "3" is stored under 3.
        // SetGameTitleState needs these keys to run from 0 to Count-1.
        for (int j = 0; j < titleListObj.childCount; j++)
        {

            Transform curr = titleListObj.GetChild(j);
            int i = int.Parse(curr.name.Substring(5, curr.name.Length - 5));
            imgBtnList.Add(i, curr.Find("Image Button").GetComponent<UIImageButton>());
        }
        titleObj = this.transform.Find("PublicBG/UITitleAnchor").gameObject;
        setGameWndObj = GameObject.Find("MiniMapObj").GetComponent<InputSetGameWindow>();
        // Walks every descendant once, matching by exact name, to cache controls and localize
        // labels.
        foreach (Transform trans in this.GetComponentsInChildren<Transform>())
        {
            switch (trans.name)
            {
                case "Slider":
                    sliderEventObj = trans.GetComponent<SliderReceiveEvent>();
                    break;
                case "BackgroundScroll":
                    break;
                case "FenBianLvList":
                    fblList = trans.GetComponent<UIPopupList>();
                    fblList.eventReceiver = this.gameObject;
                    break;
                case "ForegroundScroll":
                    break;
                case "LeftButtonGrid":
                    titleBtns = trans.GetComponent<SystemButtonStateSet>();
                    break;
                case "HuaZhiBtnGrid":
                    // Children are keyed by the integer after their first twelve characters, and
                    // that same number picks the localized label key.
                    for (int j = 0; j < trans.childCount; j++)
                    {
                        Transform curr = trans.GetChild(j);
                        int i = int.Parse(curr.name.Substring(12, curr.name.Length - 12));
                        huazhiBtnList.Add(i, curr.GetComponent<UIImageButton>());
                        curr.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-HuaZi" + i);
                    }
                    break;
                case "TitleLabel":
                    trans.GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-TitleSet");
                    break;
                case "Close Button":
                    trans.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Btn1");
                    break;
                case "Default Button":
                    trans.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Btn0");
                    break;
                case "DongTaiAir":
                    trans.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Weather");
                    break;
                case "DuiBiDu":
                    trans.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-DBDZQiang");
                    break;
                case "JingShen":
                    trans.Find("Label").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-JinShen");
                    break;
                case "MusicSet0":
                    trans.Find("NameLabel").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Wave");
                    yinxiaoSlider = trans.Find("YinXiaoSlider").GetComponent<UISlider>();
                    yinxiaoSlider.eventReceiver = this.gameObject;
                    yinxiaoSlider.onValueChange = OnChangeYinXiaoSlider;
                    // Only the effect slider gets a press listener on its thumb, so a sample sound
                    // plays when it is released.
                    UIEventListener tempE0 = UIEventListener.Get(yinxiaoSlider.transform.Find("Thumb").gameObject);
                    tempE0.onPress += OnPressYinXiaoEvent;
                    break;
                case "MusicSet1":
                    trans.Find("NameLabel").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Music");
                    yinyueSlider = trans.Find("YinXiaoSlider").GetComponent<UISlider>();
                    yinyueSlider.eventReceiver = this.gameObject;
                    yinyueSlider.onValueChange = OnChangeYinYueSlider;
                    break;
                case "MusicSet2":
                    trans.Find("NameLabel").GetComponent<UILabel>().text = Localization.Localize("SystemSetWindow-Talk");
                    duihuaSlider = trans.Find("YinXiaoSlider").GetComponent<UISlider>();
                    duihuaSlider.eventReceiver = this.gameObject;
                    duihuaSlider.onValueChange = OnChangeDuiHuaSlider;
                    break;
            }
        }
    }
    void OnChangeJingShen(bool state)
    {
        // Consumes the first change after SetCurrentFenBianLv armed the flag, without showing a
        // prompt or saving.
        if (isJingShen)
        {
            isJingShen = false;
            return;
        }
        if (state)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("openJingShen"), 1, 3f);
        }
        else
        {
            FightUIInterface.ShowPromptText(Localization.Localize("closeJingShen"), 2, 3f);
        }
        Main.settingMgr.SetJingShenEffect(state);
    }
    void SetKangJuChi(bool state)
    {
        if (isKangJuChi)
        {
            isKangJuChi = false;
            return;
        }
        if (state)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("openKJC"), 1, 3f);
        }
        else
        {
            FightUIInterface.ShowPromptText(Localization.Localize("closeKJC"), 2, 3f);
        }
         Main.settingMgr.SetCameraEffect(state);
    }
    void ChangeNoticeVisible (bool state)
    {
        // The notice box shares the same one-shot pattern through isStart.
        if (isStart)
        {
            isStart = false;
            return;            
        }
        Main.settingMgr.SetNoticeVisible(state);
        SetGongGaoState = state;
    }
    private void OnPressYinXiaoEvent(GameObject go, bool state)
    {
        // Runs on release only; the clip is looked up each time and skipped if the asset manager
        // returns null.
        if (!state)
        {
            UnityEngine.Object soundObj = Main.assetMgr.queryConstAsset("shubiaoxiangying_S", ABdataType.Sound);
            if (soundObj != null)
            {
                NGUITools.PlaySound((AudioClip)soundObj, Main.audioMgr.getEffectVolume());
            }
        }
    }
    /// <summary>
    /// The slider handlers ignore their argument and read sliderValue from the slider itself.
    /// </summary>
    void OnChangeDuiHuaSlider(float val)
    {
        Main.audioMgr.setTalkVolume(duihuaSlider.sliderValue);
    }
    void OnChangeYinYueSlider(float val)
    {
        Main.audioMgr.setAmbienceVolume(yinyueSlider.sliderValue);
    }
    void OnChangeYinXiaoSlider(float val)
    {
        Main.audioMgr.setEffectVolume(yinxiaoSlider.sliderValue);
        // After the effect volume changes, FightUIInterface.SetAllUISound is called as well.
        FightUIInterface.SetAllUISound();
    }
    public void SetFenBianLv()
    {
        // The list must be rebuilt before the current size is selected, because
        // SetCurrentFenBianLv may append a size the list lacks.
        GetCurrFenBianLvList();
        SetCurrentFenBianLv();
    }
    private void SetCurrentFenBianLv()
    {
        ArrayList arr = Main.settingMgr.getResolution();
        int width = 0, heigth = 0;
        // A zero width or height means no resolution is stored, so the desktop size is used,
        // raised to at least 1024 by 768. For example, a desktop of 800 by 600 becomes 1024 by
        // 768.
        if ((int)arr[0] == 0 || (int)arr[1] == 0)
        {
            width = (int)PCFenBianLv.x;
            heigth = (int)PCFenBianLv.y;
            if (width < 1024)
                width = 1024;
            if (heigth < 768)
                heigth = 768;
            isSetScreen = true;
        }
        else
        {
            width = (int)arr[0];
            heigth = (int)arr[1];
            if (width == (int)PCFenBianLv.x && heigth == (int)PCFenBianLv.y)
            {
                isSetScreen = true;
            }
        }
       
        string key = width + "*" + heigth;
        
        // The chosen size is added if the screen does not report it, such as a clamped size, so
        // the selection always exists in the list.
        if (!(fblList.items.Contains(key)))
        {
            fblList.items.Add(key);
        }
        fblList.selection = key;        
        // The window is always set windowed here; OpenStart is called only when the size matches
        // or came from the desktop.
        Screen.SetResolution(width, heigth, false);
        if (isSetScreen)
        {
            setGameWndObj.OpenStart(width, heigth);            
            isSetScreen = false;
        }
        // The handler name is set only after the selection is made. While functionName is empty,
        // the programmatic selection names no handler to call.
        fblList.functionName = "OnChangeFenBianLv";
        Main.settingMgr.setResolution(width, heigth);
        // All four one-shot flags are armed here, after the controls are updated.
        isOpen = true;
        isStart = true;
        isKangJuChi = true;
        isJingShen = true;
    }
    
    #region 设置分辨率
    private void OnChangeFenBianLv(){
        // Swallows the first change after SetCurrentFenBianLv, then handles every later user
        // selection.
        if (isOpen)
        {
            isOpen = false;
            return;
        }
        string curr = fblList.selection;

        // The selection has the form "width*height"; for "1280*720" the text before '*' gives 1280
        // and the text after it gives 720.
        string width = curr.Substring(0, curr.IndexOf("*"));

        string heigth = curr.Substring(curr.IndexOf("*") + 1, (curr.Length - (curr.IndexOf("*") + 1)));
        
        int w = int.Parse(width);
        int h = int.Parse(heigth);
        Main.settingMgr.setResolution(w, h);
        Screen.SetResolution(w, h,false);
        if (isSetScreen || ((int)PCFenBianLv.x == w && (int)PCFenBianLv.y== h))
        {
            setGameWndObj.OpenStart(w, h);
            isSetScreen = false;
        }
        
    }
    
    private void GetCurrFenBianLvList()
    {
        fblList.items.Clear();
        // Sizes smaller than 1024 by 768 in either dimension are left out. If none remain, a
        // single "1024*768" entry is added so a selection always exists.
        foreach (Resolution i in Screen.GetResolution)
        {
            if (i.width < 1024 || i.height < 768)
                continue;

            fblList.items.Add(i.width + "*" + i.height);
        }
        // Clearing functionName keeps the selection made below from naming a handler;
        // SetCurrentFenBianLv sets it again.
        fblList.functionName = string.Empty;
        if (fblList.items.Count > 0)
        {
            fblList.selection = fblList.items[0];
        }
        else
        {
            fblList.items.Add("1024*768");
            fblList.selection = fblList.items[0];
        }
    }
    #endregion

    public void SetTitleVisible(bool state)
    {
        titleObj.SetActive(state);
    }

    public void Open()
    {
        SetGameTitleState(true);
        this.gameObject.SetActive(true);
        // Display runs after activation to load quality and volumes; the checkboxes are then set
        // from the manager.
        Display();     
        #region 公告开关初始化
        SetGongGaoState = Main.settingMgr.GetNoticeState();
        jingShenBox.isChecked = Main.settingMgr.GetJingShenEffect();
        kangJuChiBox.isChecked = Main.settingMgr.GetCameraEffect();
        #endregion
    }
    /// <summary>
    /// Reads and writes the notice checkbox state directly; assigning it does not go through
    /// settingMgr.
    /// </summary>
    public bool SetGongGaoState
    {
        get
        {
            return gonggaoBox.isChecked;
        }
        set
        {
            gonggaoBox.isChecked = value;
        }
    }

    public void Close()
    {
        SetGameTitleState(false);
        this.gameObject.SetActive(false);
        // Shows the title again in case SetTitleVisible(false) hid it while the window was open.
        SetTitleVisible(true);
    }

    public void setBtnListVisible(bool flg)
    {
        // In scene index 0 the box for LeftButton3 is always disabled, whatever the caller passes.
        if (Application.loadedLevel == 0)
        {
            flg = false;
        }
        titleBtns.SetBoxEnabled(flg, titleBtns.transform.Find("LeftButton3").gameObject);
    }

    private void SetGameTitleState(bool flg)
    {
        // Entry 5 is disabled and shown with its pressed sprite while the window is open. It is
        // restored to normal on close, and every entry is resized to pixel-perfect either way.
        for (int i = 0; i < imgBtnList.Count; i++)
        {
            UIImageButton img = (UIImageButton)imgBtnList[i];
            if (i == 5)
            {
                if (flg)
                {
                    img.enabled = false;
                    img.target.spriteName = img.pressedSprite;
                }
                else
                {
                    img.enabled = true;
                    img.target.spriteName = img.normalSprite;
                }
            }
            img.target.MakePixelPerfect();
        }
    }

    private void Display()
    {
        CurrentPosition = Main.settingMgr.getCurrQuality();
        sliderEventObj.SetScrollValuePoint(CurrentPosition);
        GetWaveValue();
    }

    private void GetWaveValue()
    {
        yinxiaoSlider.sliderValue = Main.audioMgr.getEffectVolume();
        yinyueSlider.sliderValue = Main.audioMgr.getAmvienceVolume();
        duihuaSlider.sliderValue = Main.audioMgr.getTalkVolume();
    }

    public void DefaultGameSet()
    {
        // After the manager resets its values, every control is refreshed from it so the UI
        // matches the defaults.
        Main.settingMgr.SetDefault();
        CurrentPosition = Main.settingMgr.getCurrQuality();
        sliderEventObj.SetScrollValuePoint(CurrentPosition);
        GetWaveValue();
        jingShenBox.isChecked = Main.settingMgr.GetJingShenEffect();
        SetGongGaoState = Main.settingMgr.GetNoticeState();
        kangJuChiBox.isChecked = Main.settingMgr.GetCameraEffect();
        // Only when the window already matches the desktop size is OpenStart rerun, one frame
        // later through the coroutine.
        if (Screen.width == (int)PCFenBianLv.x && Screen.height == (int)PCFenBianLv.y)
        {
            StartCoroutine(SetJiaQuanPing());
        }
    }

    public void SliderSetCurrHuaZhiPos()
    {
        // Copies the slider position only; the setting is saved when SureSetHuaZhi runs.
        CurrentPosition = sliderEventObj.currPosition;
    }

    public void SureSetHuaZhi()
    {
        // Saves the quality, closes the background window and, at desktop size, reapplies the
        // resolution through OpenStart.
        Main.settingMgr.setCurrQuality(CurrentPosition);
        Main.uiMgr.CloseBGWindow();
        if (Screen.width == (int)PCFenBianLv.x && Screen.height == (int)PCFenBianLv.y)
        {
            StartCoroutine(SetJiaQuanPing());
        }
    }


    public void FlushFullScreen()
    {
        if (Screen.width == (int)PCFenBianLv.x && Screen.height == (int)PCFenBianLv.y)
        {
            setGameWndObj.OpenStart((int)PCFenBianLv.x, (int)PCFenBianLv.y);
        }
    }
    IEnumerator SetJiaQuanPing()
    {
        // Waits until the end of the frame before calling OpenStart with the desktop size.
        yield return new WaitForEndOfFrame();
        setGameWndObj.OpenStart((int)PCFenBianLv.x, (int)PCFenBianLv.y);
    }
}
