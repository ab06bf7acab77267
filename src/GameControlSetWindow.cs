/*
 * Drives a key-rebinding panel for the main key set. InitAwake collects the title buttons and key
 * rows into tables keyed by the integer in each child's name, and wires click and hover handlers.
 * It also builds the gameKeys list of rebindable functions. Open shows the panel and fills every
 * row through Display. Clicking a row puts it into edit mode: its label shows a blinking "|", and
 * the next key Update detects is handed to Main.inputMgr.SetInputKey. currSetKeyUI, currKeyName
 * and the static isSetKey carry the edit state between the click handlers, Update and Close.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameControlSetWindow : MonoBehaviour
{
    /// <summary>
    /// Title image buttons, keyed by the integer parsed from each child name; SetGameTitleState
    /// reads them by index 0..Count-1.
    /// </summary>
    private System.Collections.Hashtable imgBtnList = new System.Collections.Hashtable();
    /// <summary>
    /// Key rows as KeySetUIData, keyed by the integer after the first three characters of each row
    /// name; Display and InitKeyUI look them up by index 0..Count-1.
    /// </summary>
    private System.Collections.Hashtable keyChilds = new System.Collections.Hashtable();
    /// <summary>
    /// Label text the active row showed before entering edit mode, so it can be put back on cancel
    /// or when another row is picked; empty means there is nothing to restore.
    /// </summary>
    private string currKeyName = string.Empty;
    /// <summary>
    /// Row currently waiting for a key, or null when no row is in edit mode.
    /// </summary>
    private KeySetUIData currSetKeyUI;
    /// <summary>
    /// Every KeyCode value, scanned in Update to find which key went down.
    /// </summary>
    private Array arrKeys;
    /// <summary>
    /// Static, so code outside this window can read it; true from a row click until a key is bound,
    /// Escape is pressed or Close runs.
    /// </summary>
    public static bool isSetKey = false;
    private UILabel tishiLabel;
    //可以设置imgButton的键值
    private KeyCode[] gameKeys = new KeyCode[25];

    /// <summary>
    /// Countdown for the cursor blink; it is reset to showTime, so the "|" label toggles about
    /// every 0.3 s.
    /// </summary>
    private float showTimeCount = 0.0f;
    private float showTime = 0.3f;

    private CustomScrollBar uiBar;

    public void InitAwake()
    {
        // Cached once so Update does not rebuild the value list on every key press.
        arrKeys = Enum.GetValues(typeof(KeyCode));
        base.transform.localPosition = new Vector3(0, 0, 0);

        Transform uiTitlePar = base.transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        for (int i = 0; i < uiTitlePar.childCount; i++)
        {
            Transform trans = uiTitlePar.GetChild(i);
            // Strips the first five characters and parses the rest, so a five-character prefix
            // followed by "12" gives key 12; a non-numeric remainder makes int.Parse throw.
            int index = int.Parse(trans.name.Substring(5, trans.name.Length - 5));
            imgBtnList.Add(index, trans.Find("Image Button").GetComponent<UIImageButton>());
        }
        uiBar = base.transform.Find("SetGameControlUI/DragBar/BagScrollBar").GetComponent<CustomScrollBar>();
        Transform keyTablePar = base.transform.Find("SetGameControlUI/GameControlUI/KeyTable");
        for (int i = 0; i < keyTablePar.childCount; i++)
        {
            Transform trans = keyTablePar.GetChild(i);
            // Same scheme with a three-character prefix; OnClickInput, OnClickBG and OnHoverBG
            // parse the parent name the same way, so the row name and these handlers must agree.
            int index = int.Parse(trans.name.Substring(3, trans.name.Length - 3));
            KeySetUIData data = new KeySetUIData();
            keyChilds.Add(index, data);
            data.functionLa = trans.Find("KeyPromptLabel").GetComponent<UILabel>();
            data.keyNameLa = trans.Find("InputButton/Label").GetComponent<UILabel>();
            // Puts the key label at z = -5, which is in front of the row's other widgets.
            data.keyNameLa.transform.localPosition = new Vector3(data.keyNameLa.transform.localPosition.x, data.keyNameLa.transform.localPosition.y, -5);
            data.bgImgBtn = trans.Find("BGImageButton").GetComponent<UIImageButton>();
            data.inputImgBtn = trans.Find("InputButton").GetComponent<UIImageButton>();
            UIEventListener em=UIEventListener.Get(data.bgImgBtn.gameObject);
            // Both the background and the input button report hover through OnHoverBG, so the row
            // highlight follows the pointer over either part.
            em.onHover += OnHoverBG;
            em.onClick += OnClickBG;
            UIEventListener em1=UIEventListener.Get(data.inputImgBtn.gameObject);
            em1.onClick += OnClickInput;
            em1.onHover += OnHoverBG;
            data.obj = trans.gameObject;
        }
        tishiLabel = base.transform.Find("SetGameControlUI/TiShiLabel").GetComponent<UILabel>();
        tishiLabel.text = string.Empty;

        // Keeps InputFunction values by position and skips positions 0, 7 and 11 to 15. Positions
        // 1–6 go to slots 0–5, 8–10 to slots 6–8, and 16 onward from slot 9. gameKeys has 25
        // slots, so only the first 25 kept values fit.
        Array arr_enums = Enum.GetValues(typeof(InputFunction));
        int j = 0;
        for (int i = 0; i < arr_enums.Length; i++)
        {
            if (i == 0 || (i > 10 && i < 16) || i == 7)
            {
                continue;
            }
            gameKeys.SetValue((KeyCode)((int)arr_enums.GetValue(i)), j);
            j++;
        }
    }
    /// <summary>
    /// Puts the clicked row into edit mode. Any other row already being edited is unhighlighted and
    /// gets its saved text back first. Clicking the row that is already active does nothing.
    /// </summary>
    private void OnClickInput(GameObject go)
    {
        string name = go.transform.parent.name;
        int index = int.Parse(name.Substring(3, name.Length - 3));
        KeySetUIData uiData = (KeySetUIData)keyChilds[index];
        if (this.currSetKeyUI != null)
        {
            if (this.currSetKeyUI == uiData)
            {
                return;
            }
            this.SetOneKeyUIState(this.currSetKeyUI, false);
            this.SetUIInputBGState(this.currSetKeyUI, false);
            if (this.currKeyName != string.Empty)
            {
                this.currSetKeyUI.keyNameLa.text = this.currKeyName;
                this.currSetKeyUI.keyNameLa.enabled = true;
            }
        }
        isSetKey = true;
        this.currSetKeyUI = uiData;
        // The current text must be saved before SetUIInputBGState(true) overwrites it with "|".
        this.currKeyName = this.currSetKeyUI.keyNameLa.text;
        this.SetOneKeyUIState(this.currSetKeyUI, true);
        this.SetUIInputBGState(this.currSetKeyUI, true);
    }
    /// <summary>
    /// Same edit-mode switch as OnClickInput, reached from the row's background button.
    /// </summary>
    private void OnClickBG(GameObject go)
    {
        string name = go.transform.parent.name;
        int index = int.Parse(name.Substring(3, name.Length - 3));
        KeySetUIData uiData = (KeySetUIData)keyChilds[index];
        if (this.currSetKeyUI != null)
        {
            if (this.currSetKeyUI == uiData)
            {
                return;
            }
            this.SetOneKeyUIState(this.currSetKeyUI, false);
            this.SetUIInputBGState(this.currSetKeyUI, false);
            if (this.currKeyName != string.Empty)
            {
                this.currSetKeyUI.keyNameLa.text = this.currKeyName;
                this.currSetKeyUI.keyNameLa.enabled = true;
            }
        }
        isSetKey = true;
        this.currSetKeyUI = uiData;
        this.currKeyName = this.currSetKeyUI.keyNameLa.text;
        this.SetOneKeyUIState(this.currSetKeyUI, true);
        this.SetUIInputBGState(this.currSetKeyUI, true);
    }
    /// <summary>
    /// Highlights or unhighlights a row on hover. The row in edit mode is skipped, so moving the
    /// pointer off it cannot clear its highlight.
    /// </summary>
    private void OnHoverBG(GameObject go, bool state)
    {
        string name = go.transform.parent.name;
        int index = int.Parse(name.Substring(3, name.Length - 3));
        KeySetUIData uiData = (KeySetUIData)keyChilds[index];
        if (this.currSetKeyUI != null && this.currSetKeyUI == uiData)
        {
            return;
        }
        this.SetOneKeyUIState(uiData, state);
    }
    /// <summary>
    /// Shows or clears the input part of a row. With state true it shows the pressed sprite, sets
    /// the "|" cursor, shows the key-press hint and restarts the blink timer. This branch enables
    /// the label through this.currSetKeyUI rather than the parameter, so currSetKeyUI must already
    /// point at the row. The button component is disabled while active, so the sprite set here
    /// stays in place.
    /// </summary>
    private void SetUIInputBGState(KeySetUIData setKeyUI, bool state)
    {
        if (state)
        {
            setKeyUI.inputImgBtn.target.spriteName = setKeyUI.inputImgBtn.pressedSprite;
            setKeyUI.keyNameLa.text = "|";
            tishiLabel.text = Localization.Localize("keyTiShi1");
            this.showTimeCount = this.showTime;
            this.currSetKeyUI.keyNameLa.enabled = true;
        }
        else
        {
            setKeyUI.inputImgBtn.target.spriteName = setKeyUI.inputImgBtn.normalSprite;
            tishiLabel.text = Localization.Localize("keyTiShi0");
        }
        setKeyUI.inputImgBtn.enabled = !state;
    }
    /// <summary>
    /// Yellow function text and the hover sprite mark a highlighted row; the button component is
    /// disabled while highlighted, so the sprite set here stays.
    /// </summary>
    private void SetOneKeyUIState(KeySetUIData setKeyUI, bool state)
    {
        if (state)
        {
            setKeyUI.bgImgBtn.target.spriteName = setKeyUI.bgImgBtn.hoverSprite;
            setKeyUI.functionLa.color = Color.yellow;
        }
        else
        {
            setKeyUI.bgImgBtn.target.spriteName = setKeyUI.bgImgBtn.normalSprite;
            setKeyUI.functionLa.color = Color.white;
        }
        setKeyUI.bgImgBtn.enabled = !state;
    }

    /// <summary>
    /// Title button highlight first, then activation, then Display refreshes every row from the
    /// input manager.
    /// </summary>
    public void Open()
    {
        this.SetGameTitleState(true);
        base.gameObject.SetActive(true);
        Display();
    }
    /// <summary>
    /// Leaves edit mode without restoring currKeyName, so a row closed mid-edit keeps "|" until the
    /// next Display on Open overwrites it.
    /// </summary>
    public void Close()
    {
        this.SetGameTitleState(false);
        base.gameObject.SetActive(false);
        if (currSetKeyUI != null)
        {
            SetOneKeyUIState(currSetKeyUI, false);
            SetUIInputBGState(currSetKeyUI, false);
            currSetKeyUI = null;
            currKeyName = string.Empty;
        }
        isSetKey = false;
    }

    private void Update()
    {
        // Blinks the cursor only while the active row still shows "|". With 0.016 s frames the
        // count drops from 0.3 to zero after about 19 frames, then the label toggles.
        if (currSetKeyUI != null && currSetKeyUI.keyNameLa.text == "|")
        {
            showTimeCount -= Time.deltaTime;
            if (showTimeCount <= 0)
            {
                showTimeCount = showTime;
                currSetKeyUI.keyNameLa.enabled = !currSetKeyUI.keyNameLa.enabled;
            }
        }
        if (Input.anyKeyDown)
        {
            // Escape is checked before the key scan, so it cancels editing instead of being bound.
            // The row gets back its saved text.
            if (Input.GetKeyDown(KeyCode.Escape) && isSetKey)
            {
                SetOneKeyUIState(currSetKeyUI, false);
                SetUIInputBGState(currSetKeyUI, false);
                currSetKeyUI.keyNameLa.text = currKeyName;
                currSetKeyUI.keyNameLa.enabled = true;
                isSetKey = false;
                currSetKeyUI = null;
                return;
            }
            if (currSetKeyUI != null && currSetKeyUI.keyNameLa.text == "|")
            {
                // The first KeyCode reported down ends the scan. Mouse and joystick buttons stop
                // the scan without binding, leaving the row in edit mode.
                for (int i = 0; i < arrKeys.Length; i++)
                {
                    if (Input.GetKeyDown((KeyCode)(int)arrKeys.GetValue(i)))
                    {
                        string name = arrKeys.GetValue(i).ToString();
                        if (name.Contains("Mouse") || name.Contains("JoystickButton"))
                        {
                            break;
                        }
                        // A false result keeps the row in edit mode and shows the "notSetkey"
                        // prompt.
                        bool success=Main.inputMgr.SetInputKey(currSetKeyUI.enumKey,(KeyCode)(int)arrKeys.GetValue(i), KeyClass.Main);
                        if (!success)
                        {
                            FightUIInterface.ShowPromptText(Localization.Localize("notSetkey"), 2, 3.0f);
                            break;
                        }
                        SetOneKeyUIState(currSetKeyUI, false);
                        SetUIInputBGState(currSetKeyUI, false);
                        currSetKeyUI.keyNameLa.text = GetKeyName((KeyCode)(int)arrKeys.GetValue(i));
                        currSetKeyUI.keyNameLa.enabled = true;
                        currKeyName = string.Empty;
                        isSetKey = false;
                        currSetKeyUI = null;
                        // When Return is the key just bound, NGUI's selected object is cleared.
                        if (name == "Return")
                        {
                            UICamera.selectedObject = null;
                        }
                        // Display re-reads every row's binding from the input manager, not just
                        // the one changed here.
                        this.Display();
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Turns a KeyCode into display text. Number-row keys become digits and None becomes empty.
    /// Several keys, matched by numeric value, get a localized prefix such as "left", "right" or
    /// "smallKey". Punctuation maps to a symbol, and anything else uses the enum name, so KeyCode.A
    /// gives "A".
    /// </summary>
    private string GetKeyName(KeyCode key)
    {
        if (key == KeyCode.Alpha0)
        {
            return "0";
        }
        if (key == KeyCode.Alpha9)
        {
            return "9";
        }
        if (key == KeyCode.Alpha1)
        {
            return "1";
        }
        if (key == KeyCode.Alpha2)
        {
            return "2";
        }
        if (key == KeyCode.Alpha3)
        {
            return "3";
        }
        if (key == KeyCode.Alpha4)
        {
            return "4";
        }
        if (key == KeyCode.Alpha5)
        {
            return "5";
        }
        if (key == KeyCode.Alpha6)
        {
            return "6";
        }
        if (key == KeyCode.Alpha7)
        {
            return "7";
        }
        if (key == KeyCode.Alpha8)
        {
            return "8";
        }
        if (key == KeyCode.None)
        {
            return string.Empty;
        }
        if ((int)key == 306)
        {
            return Localization.Localize("left") + "Ctrl";
        }
        if ((int)key == 305)
        {
            return Localization.Localize("right") + "Ctrl";
        }
        if ((int)key == 307)
        {
            return Localization.Localize("right") + "Alt";
        }
        if ((int)key == 308)
        {
            return Localization.Localize("left") + "Alt";
        }
        if ((int)key == 303)
        {
            return Localization.Localize("right") + "Shift";
        }
        if ((int)key == 304)
        {
            return Localization.Localize("left") + "Shift";
        }
        if (key == KeyCode.Return)
        {
            return "Enter";
        }
        if ((int)key == 271)
        {
            return Localization.Localize("smallKey") + "Enter";
        }
        if (key == KeyCode.Semicolon)
        {
            return ";";
        }
        if (key == KeyCode.Quote)
        {
            return "\'";
        }
        if (key == KeyCode.LeftBracket)
        {
            return "[";
        }
        if (key == KeyCode.RightBracket)
        {
            return "]";
        }
        if (key == KeyCode.Backslash)
        {
            return "|";
        }
        if (key == KeyCode.Minus)
        {
            return "-";
        }
        if (key == KeyCode.Equals)
        {
            return "+";
        }
        if (key == KeyCode.BackQuote)
        {
            return "~";
        }
        if ((int)key == 266)
        {
            return Localization.Localize("smallKey") + ".";
        }
        if ((int)key == 267)
        {
            return Localization.Localize("smallKey") + "/";
        }
        if ((int)key == 268)
        {
            return Localization.Localize("smallKey") + "*";
        }
        if ((int)key == 269)
        {
            return Localization.Localize("smallKey") + "-";
        }
        if ((int)key == 270)
        {
            return Localization.Localize("smallKey") + "+";
        }
        if ((int)key == 256)
        {
            return Localization.Localize("smallKey") + "0";
        }
        if ((int)key == 257)
        {
            return Localization.Localize("smallKey") + "1";
        }
        if ((int)key == 258)
        {
            return Localization.Localize("smallKey") + "2";
        }
        if ((int)key == 259)
        {
            return Localization.Localize("smallKey") + "3";
        }
        if ((int)key == 260)
        {
            return Localization.Localize("smallKey") + "4";
        }
        if ((int)key == 261)
        {
            return Localization.Localize("smallKey") + "5";
        }
        if ((int)key == 262)
        {
            return Localization.Localize("smallKey") + "6";
        }
        if ((int)key == 263)
        {
            return Localization.Localize("smallKey") + "7";
        }
        if ((int)key == 264)
        {
            return Localization.Localize("smallKey") + "8";
        }
        if ((int)key == 265)
        {
            return Localization.Localize("smallKey") + "9";
        }
        if ((int)key == 273)
        {
            return "Up";
        }
        if ((int)key == 276)
        {
            return "Left";
        }
        if ((int)key == 275)
        {
            return "Right";
        }
        if ((int)key == 274)
        {
            return "Down";
        }
        if (key == KeyCode.Comma)
        {
            return ",";
        }
        if (key == KeyCode.Period)
        {
            return ".";
        }
        if (key == KeyCode.Slash)
        {
            return "/";
        }
        return key.ToString();

    }

    /// <summary>
    /// Title buttons are read by index 0..Count-1, so their keys must run from 0 without gaps. Only
    /// entry 5 changes state: pressed and disabled while the panel is open, normal and enabled when
    /// closed.
    /// </summary>
    private void SetGameTitleState(bool flg)
    {
        for (int i = 0; i < this.imgBtnList.Count; i++)
        {
            UIImageButton imgBtn = (UIImageButton)this.imgBtnList[i];
            if (i == 5)
            {
                if (flg)
                {
                    imgBtn.enabled = false;
                    imgBtn.target.spriteName = imgBtn.pressedSprite;
                }
                else
                {
                    imgBtn.enabled = true;
                    imgBtn.target.spriteName = imgBtn.normalSprite;
                }
            }
            imgBtn.target.MakePixelPerfect();
        }
    }

    private void Display()
    {
        // Resets every row and hides rows beyond gameKeys.Length before filling the visible ones.
        InitKeyUI(gameKeys.Length);
        for (int i = 0; i < gameKeys.Length; i++)
        {
            // Needs a row keyed by every index below gameKeys.Length; a missing index gives null
            // and the next line throws.
            KeySetUIData uiData = (KeySetUIData)keyChilds[i];
            uiData.enumKey = (InputFunction)((int)gameKeys.GetValue(i));
            // Function captions come from localization keys "key0", "key1" and so on, in slot
            // order.
            uiData.functionLa.text = Localization.Localize("key" + i);
            uiData.keyNameLa.text = GetKeyName(Main.inputMgr.GetInputKey((InputFunction)((int)gameKeys.GetValue(i)), KeyClass.Main));
        }
    }

    /// <summary>
    /// Each step moves the bar by 1 / gameKeys.Length, which is 0.04 for 25 slots, clamped to 0..1.
    /// From 0.98, one step down gives 1.02 and is clamped to 1.0. The button named
    /// "BottomImageButton" increases the value; any other name decreases it.
    /// </summary>
    public void OnClickChangeLine(GameObject go)
    {
        if (go.name == "BottomImageButton")
        {
            uiBar.scrollValue += 1.0f / gameKeys.Length;
            if (uiBar.scrollValue >= 1.0f)
            {
                uiBar.scrollValue = 1.0f;
            }
        }
        else
        {
            uiBar.scrollValue -= 1.0f / gameKeys.Length;
            if (uiBar.scrollValue <= 0f)
            {
                uiBar.scrollValue = 0;
            }
        }
    }
    /// <summary>
    /// Restores the default bindings, then Display rewrites every label from them.
    /// </summary>
    public void OnClickToDefault()
    {
        Main.inputMgr.Restore();
        this.Display();
        FightUIInterface.ShowPromptText(Localization.Localize("keyDefault"), 4, 3.0f);
    }

    /// <summary>
    /// Clears both highlight states on every row, which also resets the hint label to "keyTiShi0".
    /// Rows whose index is below the given count are shown; the rest are hidden.
    /// </summary>
    private void InitKeyUI(int index)
    {
        for (int i = 0; i < keyChilds.Count; i++)
        {
            KeySetUIData uiData = (KeySetUIData)keyChilds[i];
            SetUIInputBGState(uiData, false);
            SetOneKeyUIState(uiData, false);
            uiData.obj.SetActive(i < index ? true : false);
        }
    }
}
/// <summary>
/// One key row's widgets and the InputFunction that row rebinds.
/// </summary>
public class KeySetUIData
{
    public UILabel functionLa;
    public UILabel keyNameLa;
    public UIImageButton bgImgBtn;
    public UIImageButton inputImgBtn;
    public InputFunction enumKey;//该按钮对应的按键功能
    /// <summary>
    /// Row root, shown or hidden by InitKeyUI.
    /// </summary>
    public GameObject obj;
}
