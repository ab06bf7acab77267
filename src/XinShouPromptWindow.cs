/*
 * The prompt window opened by XinShouManager. The first Open finds the label and hooks the close
 * button, so the window needs no InitAwake. Each Open sets the localized text for the key and
 * shows the window.
 */
using UnityEngine;

/// <summary>
/// 新手引导提示窗口: Open(引导项) 显示该项的说明(界面文本 "XinShou-" + 引导项), 点关闭按钮关掉.
/// isFirstLearnZhaoShi 为真时学会招式后弹出引导.
/// </summary>
public class XinShouPromptWindow : MonoBehaviour
{
    public static bool isFirstLearnZhaoShi = true;  //第一次招式
    private UILabel msgLa;

    public void Open(string key)
    {
        // The null check makes sure the close handler is hooked only once.
        if (msgLa == null)
        {
            msgLa = transform.Find("MsgLabel").GetComponent<UILabel>();
            UIEventListener.Get(transform.Find("CloseButton").gameObject).onClick += Close;
        }
        msgLa.text = Localization.Localize("XinShou-" + key);
        gameObject.SetActive(true);
    }

    public void Close(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
