/*
 * A full-screen backdrop. Open activates it and can show its sprite; Close only deactivates it.
 * InitAwake must run first to find the sprite, and it leaves the window closed.
 */
using UnityEngine;

/// <summary>
/// 打开界面时的背景遮挡(UIBoxColliderPanel): 挡住场景的点击, 可选显示半透明黑底.
/// </summary>
public class UIBGWindow : MonoBehaviour
{
    // 换界面时保留背景, 不被关闭
    public static bool isNotCloseBG;
    private UISprite bgSp;

    public void InitAwake()
    {
        bgSp = transform.Find("Sprite").GetComponent<UISprite>();
        Close();
    }

    public void Open(bool isShowBG)
    {
        gameObject.SetActive(true);
        // With isShowBG false, only the sprite is turned off; the object itself stays active.
        bgSp.enabled = isShowBG;
        // 铺满屏幕
        bgSp.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
