/*
 * Holds the bindings for one InputFunction: two keyboard keys, a mouse button, a joystick button
 * and the bMouseValid flag. The five-argument constructor leaves joystickCode at KeyCode.None,
 * while Copy overwrites every field including joystickCode, so copying replaces any existing
 * joystick binding.
 */
using UnityEngine;

/// <summary>
/// 一个功能的按键设置: 主键, 辅键, 鼠标键, 手柄键
/// </summary>
public class InputShourcutInfo
{
    public InputFunction function;
    public KeyCode keyCode1 = KeyCode.None;
    public KeyCode keyCode2 = KeyCode.None;
    public KeyCode mouseCode = KeyCode.None;
    public KeyCode joystickCode = KeyCode.None;
    public bool bMouseValid;

    public InputShourcutInfo()
    {
    }

    public InputShourcutInfo(InputFunction i_function, KeyCode i_keyCode1, KeyCode i_keyCode2, KeyCode i_mouseCode, bool i_bMouseValid)
    {
        function = i_function;
        keyCode1 = i_keyCode1;
        keyCode2 = i_keyCode2;
        mouseCode = i_mouseCode;
        bMouseValid = i_bMouseValid;
    }

    public void Copy(InputShourcutInfo info)
    {
        function = info.function;
        keyCode1 = info.keyCode1;
        keyCode2 = info.keyCode2;
        mouseCode = info.mouseCode;
        joystickCode = info.joystickCode;
        bMouseValid = info.bMouseValid;
    }
}
