/*
 * The activation window. Open shows the stored account and clears the code box. The sure button
 * starts the network coroutine on this component with the stored account, password and typed code.
 * Close deselects the input, hides the window and turns the title back on, undoing
 * EnterGameOpen(false). GetDuiHuanInput lets other code check whether the code box has focus.
 */
using UnityEngine;

/// <summary>
/// 激活窗口: 显示当前帐号, 输入激活(兑换)码后通过 Main.netMgr.SendActivationAndReg 交给服务器.
/// </summary>
public class UnJiHuoWindow : MonoBehaviour
{
    private GameObject titleObj;    //上方标题(游戏中打开时显示)
    private UILabel accountLa;      //帐号
    private UIInput duiHuanInput;   //激活码

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        titleObj = transform.Find("PublicBG/UITitleAnchor").gameObject;
        accountLa = transform.Find("JiHuoUI/AccountLabel").GetComponent<UILabel>();
        duiHuanInput = transform.Find("JiHuoUI/DuiHuanInput").GetComponent<UIInput>();
        UIEventListener.Get(transform.Find("JiHuoUI/SureButton").gameObject).onClick += OnClickJiHuo;
        gameObject.SetActive(false);
    }

    //从开始界面打开时不显示标题
    public void EnterGameOpen(bool flg)
    {
        titleObj.SetActive(flg);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        accountLa.text = JXNetConfig.userAccount;
        duiHuanInput.text = string.Empty;
    }

    public void Close()
    {
        duiHuanInput.selected = false;
        gameObject.SetActive(false);
        titleObj.SetActive(true);
    }

    //激活码输入框选中时屏蔽快捷键
    public bool GetDuiHuanInput()
    {
        return duiHuanInput.selected;
    }

    public void OnClickJiHuo(GameObject go)
    {
        // The code is sent exactly as typed, even when empty. The coroutine runs on this object,
        // so Unity stops it if the window is deactivated.
        StartCoroutine(Main.netMgr.SendActivationAndReg(JXNetConfig.userAccount, JXNetConfig.userPass, duiHuanInput.text));
    }
}
