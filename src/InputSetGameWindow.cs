using UnityEngine;

/// <summary>
/// 窗口化全屏(假全屏): 分辨率等于桌面大小时, 以无边框窗口铺满桌面.
/// </summary>
public class InputSetGameWindow : MonoBehaviour
{
    [HideInInspector]
    public bool isJiaQuanPing;  //当前是否假全屏

    public void OpenStart(int w, int h)
    {
        isJiaQuanPing = true;
        // Windowed at the given size; isJiaQuanPing records that this is the pseudo-fullscreen
        // state.
        Screen.SetResolution(w, h, false);
    }
}
