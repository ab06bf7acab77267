/*
 * Shows one prompt label for a number of seconds, counting down in Update. A new call replaces the
 * text and restarts the timer.
 */
using UnityEngine;

/// <summary>
/// 屏幕提示文字: 显示 time 秒后隐藏. ShowText 按颜色序号上色, ShowNGUIText 的文字自带 NGUI 颜色标记.
/// </summary>
public class ShowTimeLabelPrompt : MonoBehaviour
{
    private UILabel promptLa;
    private float showTime;
    // 颜色序号: 1普通(白) 2错误(红) 3获得(黄) 4重要(绿), 其余为白色
    private string[] colors = new string[] { "ffffff", "ffffff", "ff0000", "ffff00", "00ff00" };

    public void InitAwake()
    {
        promptLa = transform.Find("Label").GetComponent<UILabel>();
        promptLa.text = string.Empty;
        promptLa.gameObject.SetActive(false);
    }

    public void ShowText(string str, float time, int color)
    {
        // Colors outside 0 to 4 fall back to index 0, which is white. Color 2 turns "msg" into
        // "[ff0000]msg[-]".
        string c = (color >= 0 && color < colors.Length) ? colors[color] : colors[0];
        ShowNGUIText("[" + c + "]" + str + "[-]", time);
    }

    public void ShowNGUIText(string str, float time)
    {
        promptLa.text = str;
        promptLa.gameObject.SetActive(true);
        showTime = time;
    }

    //顶部公告(克隆出来的第二个提示)
    public void ShowTopNGUIText(string str, float time)
    {
        // This uses the same label and timer as ShowNGUIText.
        ShowNGUIText(str, time);
    }

    private void Update()
    {
        if (showTime > 0)
        {
            // Times of zero or less are never counted down, so such a prompt stays shown.
            showTime -= Time.deltaTime;
            if (showTime <= 0)
            {
                promptLa.text = string.Empty;
                promptLa.gameObject.SetActive(false);
            }
        }
    }
}
