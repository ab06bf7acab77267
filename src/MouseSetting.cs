/*
 * Draws a custom cursor texture at the mouse position on every GUI pass. ChangeMousesor loads the
 * texture for a MouseType from Resources by its enum name and skips the load when the type is
 * unchanged and a texture is already loaded.
 */
using UnityEngine;

/// <summary>
/// 鼠标样式: 按 MouseType 换光标图 (Resources/UIResource/Mouse/类型名), 在 OnGUI 中画在鼠标位置.
/// </summary>
public class MouseSetting : MonoBehaviour
{
    public MouseType curMouseType = MouseType.Default;
    private Texture2D cursorTex;

    public void ChangeMousesor(MouseType type)
    {
        if (type == curMouseType && cursorTex != null)
        {
            return;
        }
        curMouseType = type;
        // A missing resource leaves cursorTex null, so nothing is drawn, and the next call with
        // the same type tries again.
        cursorTex = (Texture2D)Resources.Load("UIResource/Mouse/" + type.ToString(), typeof(Texture2D));
    }

    void OnGUI()
    {
        if (cursorTex == null)
        {
            return;
        }
        // A lower depth draws on top, so the cursor covers other OnGUI content.
        GUI.depth = -100;
        Vector3 pos = Input.mousePosition;
        // GUI coordinates grow downward, hence Screen.height - y; the 32×32 texture's top-left
        // corner sits at the pointer.
        GUI.DrawTexture(new Rect(pos.x, Screen.height - pos.y, 32, 32), cursorTex);
    }
}
