/*
 * Keeps a table of key bindings per input function, each with main, assist, mouse and joystick
 * slots, and answers input queries by polling Unity's Input with those keys. Init must run first:
 * it builds the default table, then Load copies the defaults into the current table and overlays
 * main keys saved through Main.iniHelper. SetInputKey rebinds one slot after rejecting unknown
 * functions and reserved keys, strips that key from every other slot, and saves at once. Restore
 * goes back to the defaults and turns the saved-settings flag off so later loads ignore what was
 * stored.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 游戏输入管理
/// </summary>
public class GameInputManager
{
    /// <summary>
    /// Filled only by InitDefaultValue and read afterwards as the source that RestoreDefaultValue
    /// copies from.
    /// </summary>
    private Hashtable htDefaultInputKey = new Hashtable();  // 存放默认的输入设置
    /// <summary>
    /// The table that every query and rebind works on, keyed by InputFunction; until Init runs it
    /// is empty, and then every lookup gives KeyCode.None.
    /// </summary>
    private Hashtable htInputKey = new Hashtable();         // 存放当前的输入设置

    public GameInputManager()
    {
    }

    /// <summary>
    /// Section and key of the flag that says saved bindings exist: Save writes "1", DeleteSetting
    /// writes "0", and Load reads saved keys only when it is "1".
    /// </summary>
    private static string s_strSettingTitle = "Setting";
    private static string s_strInputOpenFlagName = "Input";
    /// <summary>
    /// Section where Save writes each function's main key as an integer, under the function's enum
    /// name.
    /// </summary>
    private static string s_strMainInputTitle = "MainInput";
    private static string s_strAssistInputTitle = "AssistInput";
    private static string s_strMouseInputTitle = "MouseInput";
    private static string s_strJoystickInputTitle = "JoystickInput";

    // 取得配置文件中所有的设置
    public void Init()
    {
        htDefaultInputKey.Clear();
        htInputKey.Clear();

        // Defaults must exist before Load, because Load rebuilds the current table by copying
        // them; with no defaults it would leave no bindings at all.
        InitDefaultValue();

        // 装载设置文件
        Load();
    }

    // 设置
    #region 设置输入
    public bool SetInputKey(InputFunction i_inputFunc, KeyCode i_keyCode, KeyClass i_keyClass = KeyClass.Main)
    {
        // A function absent from the table is refused before anything changes.
        if (htInputKey.Contains(i_inputFunc) == false)
        {
            return false;
        }

        // CanUseKey rejects KeyCode.None, so this method cannot clear a slot; a slot is emptied
        // only when its key is bound somewhere else.
        if (CanUseKey(i_keyCode) == false)
        {
            return false;
        }

        // Runs before the slot is written, so the key leaves every slot of every function, this
        // one's other slots included. Example: binding Jump's main slot to KeyCode.W first clears
        // W from Up, where the defaults put it.
        RemoveSameKeyInput(i_keyCode);

        InputShourcutInfo info = (InputShourcutInfo)htInputKey[i_inputFunc];
        switch (i_keyClass)
        {
            case KeyClass.Main:
                info.keyCode1 = i_keyCode;
                break;
            case KeyClass.Assist:
                info.keyCode2 = i_keyCode;
                break;
            case KeyClass.Mouse:
                if (info.bMouseValid == true)
                {
                    info.mouseCode = i_keyCode;
                }
                break;
            case KeyClass.Joystick:
                  info.joystickCode = i_keyCode;
                break;
            default:
                return false;
        }

        // Saving after each change also writes the flag back to "1", so after a Restore the next
        // successful rebind makes stored bindings active again.
        Save();

        return true;
    }
    #endregion

    #region 得到输入
    /// <summary>
    /// Gives KeyCode.None for an unknown function, an unknown slot class, or a mouse slot whose
    /// bMouseValid is false; the polling methods skip None as unbound.
    /// </summary>
    public KeyCode GetInputKey(InputFunction i_inputFunc, KeyClass i_keyClass = KeyClass.Main)
    {
        if (htInputKey.Contains(i_inputFunc) == false)
        {
            return KeyCode.None;
        }

        InputShourcutInfo info = (InputShourcutInfo)htInputKey[i_inputFunc];
        switch (i_keyClass)
        {
            case KeyClass.Main:
                return info.keyCode1;
            case KeyClass.Assist:
                return info.keyCode2;
            case KeyClass.Mouse:
                if (info.bMouseValid == true)
                {
                    return info.mouseCode;
                }
                else
                {
                    return KeyCode.None;
                }
            case KeyClass.Joystick:
                return info.joystickCode;
            default:
                return KeyCode.None;
        }
    }
    #endregion

    // 得到按键状态
    #region GetKey
    public bool GetKey(InputFunction i_inputFunc)
    {
        KeyCode code;

        // Only the main, assist and mouse slots are polled here. Joystick bindings have no
        // effect.
        code = GetInputKey(i_inputFunc, KeyClass.Main);
        if (code != KeyCode.None)
        {
            // Input.GetKey is true on every frame the key is held, so the result is true as soon
            // as any polled slot's key is down.
            if (Input.GetKey(code))
            {
                return true;
            }
        }

        code = GetInputKey(i_inputFunc, KeyClass.Assist);
        if (code != KeyCode.None)
        {
            if (Input.GetKey(code))
            {
                return true;
            }
        }

        code = GetInputKey(i_inputFunc, KeyClass.Mouse);
        if (code != KeyCode.None)
        {
            if (Input.GetKey(code))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    // 得到按下状态
    #region GetKeyDown
    public bool GetKeyDown(InputFunction i_inputFunc)
    {
        KeyCode code;

        // Same slot order as GetKey: main first, then assist, then mouse.
        code = GetInputKey(i_inputFunc, KeyClass.Main);
        if (code != KeyCode.None)
        {
            // Input.GetKeyDown is true only in the frame the key went down, so with two slots
            // bound this fires when either is newly pressed.
            if (Input.GetKeyDown(code))
            {
                return true;
            }
        }

        code = GetInputKey(i_inputFunc, KeyClass.Assist);
        if (code != KeyCode.None)
        {
            if (Input.GetKeyDown(code))
            {
                return true;
            }
        }

        code = GetInputKey(i_inputFunc, KeyClass.Mouse);
        if (code != KeyCode.None)
        {
            if (Input.GetKeyDown(code))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Save
    /// <summary>
    /// Only keyCode1 is written for each function; assist, mouse and joystick slots are never
    /// stored and come back from the defaults on Load.
    /// </summary>
    public void Save()
    {
        //保存设置文件
        // 保存开始标志
        Main.iniHelper.WriteValue(s_strSettingTitle, s_strInputOpenFlagName, "1");

        foreach (DictionaryEntry val in htInputKey)
        {
            InputShourcutInfo info = (InputShourcutInfo)(val.Value);

            string strValue;
            strValue = info.function.ToString();
            int itemp;
            itemp = (int)info.keyCode1;
            Main.iniHelper.WriteValue(s_strMainInputTitle, strValue, itemp.ToString());
        }
    }
    #endregion

    #region Load
    /// <summary>
    /// Starts from defaults, so functions with no saved value, and every non-main slot whose key no
    /// saved main key takes, keep their default keys.
    /// </summary>
    public void Load()
    {
        //装载设置文件
        RestoreDefaultValue();

        string strValue;

        // 判断是否有设置信息
        strValue = Main.iniHelper.ReadValue(s_strSettingTitle, s_strInputOpenFlagName);
        // A missing value, or anything other than "1" such as the "0" that DeleteSetting writes,
        // leaves every binding at its default.
        if (strValue != null && String.Compare(strValue, "1") == 0)
        {
            // When two saved entries share a key, Hashtable enumeration order decides which keeps
            // it, since the later entry's RemoveSameKeyInput clears the earlier one's main slot.
            foreach (DictionaryEntry val in htInputKey)
            {
                InputShourcutInfo info = (InputShourcutInfo)(val.Value);
                strValue = info.function.ToString();

                string strMainKeyValue;
                strMainKeyValue = Main.iniHelper.ReadValue(s_strMainInputTitle, strValue);
                // A missing or empty entry keeps this function's default main key.
                if (strMainKeyValue != null && String.Compare(strMainKeyValue, string.Empty) != 0)
                {
                    try
                    {
                        // Stored numbers become KeyCode without passing CanUseKey. The key leaves
                        // every other slot first, as SetInputKey did when it was bound.
                        KeyCode keyCode = (KeyCode)GameData.ReadInt(strMainKeyValue);
                        RemoveSameKeyInput(keyCode);
                        info.keyCode1 = keyCode;
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                        // A value that fails to convert leaves the function with no main key
                        // instead of its default.
                        info.keyCode1 = KeyCode.None;
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Resets the current table and sets the flag to "0" without erasing the saved keys, so the
    /// next Load ignores them until a later Save rewrites them from the table.
    /// </summary>
    public void Restore()
    {
        RestoreDefaultValue();
        DeleteSetting();
    }

    #region 初始化、存储及读取数据
    // 初始化默认输入设置
    private void InitDefaultValue()
    {
        // Hashtable.Add throws on a key already present, so the table is cleared first and each
        // function below must appear only once.
        htDefaultInputKey.Clear();

        // 初始化默认输入设置
        htDefaultInputKey.Add(InputFunction.Up, new InputShourcutInfo(InputFunction.Up, KeyCode.W, KeyCode.UpArrow, KeyCode.None, false));
        // Movement functions get arrow keys as well as W, A, S and D, while SelectNPC gets no key
        // and never reports pressed until it is bound.
        htDefaultInputKey.Add(InputFunction.Down, new InputShourcutInfo(InputFunction.Down, KeyCode.S, KeyCode.DownArrow, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Left, new InputShourcutInfo(InputFunction.Left, KeyCode.A, KeyCode.LeftArrow, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Right, new InputShourcutInfo(InputFunction.Right, KeyCode.D, KeyCode.RightArrow, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.NormalAttack, new InputShourcutInfo(InputFunction.NormalAttack, KeyCode.J, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Jump, new InputShourcutInfo(InputFunction.Jump, KeyCode.Space, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.SelectNPC, new InputShourcutInfo(InputFunction.SelectNPC, KeyCode.None, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Pick, new InputShourcutInfo(InputFunction.Pick, KeyCode.R, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.WalkOrRun, new InputShourcutInfo(InputFunction.WalkOrRun, KeyCode.E, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.SwitchEnemy, new InputShourcutInfo(InputFunction.SwitchEnemy, KeyCode.Tab, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.RightRotate, new InputShourcutInfo(InputFunction.RightRotate, KeyCode.F, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.LeftRotate, new InputShourcutInfo(InputFunction.LeftRotate, KeyCode.H, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.UpRotate, new InputShourcutInfo(InputFunction.UpRotate, KeyCode.T, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.DownRotate, new InputShourcutInfo(InputFunction.DownRotate, KeyCode.G, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.CameraDefault, new InputShourcutInfo(InputFunction.CameraDefault, KeyCode.LeftShift, KeyCode.None, KeyCode.None, false));

        // Shortcut1 to Shortcut9 use the top-row digits 1 to 9, and Shortcut0 uses 0.
        htDefaultInputKey.Add(InputFunction.Shortcut1, new InputShourcutInfo(InputFunction.Shortcut1, KeyCode.Alpha1, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut2, new InputShourcutInfo(InputFunction.Shortcut2, KeyCode.Alpha2, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut3, new InputShourcutInfo(InputFunction.Shortcut3, KeyCode.Alpha3, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut4, new InputShourcutInfo(InputFunction.Shortcut4, KeyCode.Alpha4, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut5, new InputShourcutInfo(InputFunction.Shortcut5, KeyCode.Alpha5, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut6, new InputShourcutInfo(InputFunction.Shortcut6, KeyCode.Alpha6, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut7, new InputShourcutInfo(InputFunction.Shortcut7, KeyCode.Alpha7, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut8, new InputShourcutInfo(InputFunction.Shortcut8, KeyCode.Alpha8, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut9, new InputShourcutInfo(InputFunction.Shortcut9, KeyCode.Alpha9, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.Shortcut0, new InputShourcutInfo(InputFunction.Shortcut0, KeyCode.Alpha0, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.AttrUI, new InputShourcutInfo(InputFunction.AttrUI, KeyCode.P, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.ItemUI, new InputShourcutInfo(InputFunction.ItemUI, KeyCode.I, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.WuGongUI, new InputShourcutInfo(InputFunction.WuGongUI, KeyCode.O, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.MapUI, new InputShourcutInfo(InputFunction.MapUI, KeyCode.M, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.TaskUI, new InputShourcutInfo(InputFunction.TaskUI, KeyCode.L, KeyCode.None, KeyCode.None, false));
        htDefaultInputKey.Add(InputFunction.SystemUI, new InputShourcutInfo(InputFunction.SystemUI, KeyCode.C, KeyCode.None, KeyCode.None, false));
    }

    // 恢复默认输入设置
    private void RestoreDefaultValue()
    {
        // Rebuilds the table instead of editing it, so any rebinding made since the defaults were
        // copied is dropped.
        htInputKey.Clear();

        foreach (DictionaryEntry val in htDefaultInputKey)
        {
            InputShourcutInfo info = (InputShourcutInfo)(val.Value);
            // Each entry is a new object filled by Copy, so later changes to the current table are
            // made on it and not on the default object.
            InputShourcutInfo infoNew = new InputShourcutInfo();
            infoNew.Copy(info);
            htInputKey.Add(infoNew.function, infoNew);
        }
    }

    // 删除设置信息
    private void DeleteSetting()
    {
        Main.iniHelper.WriteValue(s_strSettingTitle, s_strInputOpenFlagName, "0");
    }

    // 删除相同的键盘设置
    private void RemoveSameKeyInput(KeyCode i_keyCode)
    {
        // Checks all four slots of every function, including the one being rebound, so afterwards
        // the key appears in no slot anywhere.
        foreach (DictionaryEntry val in htInputKey)
        {
            InputShourcutInfo info = (InputShourcutInfo)(val.Value);
            if (info.keyCode1 == i_keyCode)
            {
                info.keyCode1 = KeyCode.None;
            }
            if (info.keyCode2 == i_keyCode)
            {
                info.keyCode2 = KeyCode.None;
            }
            if (info.mouseCode == i_keyCode)
            {
                info.mouseCode = KeyCode.None;
            }
            if (info.joystickCode == i_keyCode)
            {
                info.joystickCode = KeyCode.None;
            }
        }
    }

    // 判断是否能被设置为
    private bool CanUseKey(KeyCode i_keyCode)
    {
        // Rejects None, the lock and system keys, Escape and the Insert, Home, End, Page Up, Page
        // Down and Delete block; every other KeyCode, mouse and joystick codes included, is
        // accepted.
        switch (i_keyCode)
        {
            case KeyCode.Numlock:
            case KeyCode.CapsLock:
            case KeyCode.ScrollLock:
            case KeyCode.RightCommand:
            case KeyCode.LeftCommand:
            case KeyCode.LeftWindows:
            case KeyCode.RightWindows:
            case KeyCode.AltGr:
            case KeyCode.Help:
            case KeyCode.Print:
            case KeyCode.SysReq:
            case KeyCode.Break:
            case KeyCode.Menu:
            case KeyCode.Insert:
            case KeyCode.Home:
            case KeyCode.End:
            case KeyCode.PageUp:
            case KeyCode.PageDown:
            case KeyCode.None:
            case KeyCode.Clear:
            case KeyCode.Pause:
            case KeyCode.Escape:
            case KeyCode.Delete:
                return false;
            default:
                return true;
        }
    }
    #endregion
}
