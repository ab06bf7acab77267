/*
 * Shows one hover tooltip for buffs. Awake stores the instance in a static field, reads the tip
 * size from BGSprite's scale and hides the object. OnHoverShowTip then fills both labels, moves
 * the tip beside the mouse and shows it.
 */
using UnityEngine;

/// <summary>
/// Buff和属性说明的提示框, 静态方法指向 Awake 时的唯一实例.
/// </summary>
public class BuffTipManage : MonoBehaviour
{
    static BuffTipManage tipObj;
    static Vector2 tooltipWH;
    UILabel buffNameLa;
    UILabel buffMsgLa;

    void Awake()
    {
        tipObj = this;
        buffNameLa = transform.Find("BuffNameLabel").GetComponent<UILabel>();
        buffMsgLa = transform.Find("BuffMsgLabel").GetComponent<UILabel>();
        Transform bg = transform.Find("BGSprite");
        // The size is read once here. Changing the BGSprite scale later does not move the clamping
        // edges.
        tooltipWH = new Vector2(bg.localScale.x, bg.localScale.y);
        gameObject.SetActive(false);
    }

    // 提示框位置: 鼠标右边15像素, 不出屏幕右边和下边 (wh 为提示框大小)
    public static Vector3 MousePosition(Vector2 wh)
    {
        // Positions are relative to the screen centre. Example on a 1920x1080 screen with wh
        // 300x200 and the mouse at (1800, 500): posX is 855, which overflows and becomes 660, and
        // the returned centre x of 810 puts the tip's right edge exactly at 960.
        float posX = Input.mousePosition.x - Screen.width / 2 + 15;
        float posY = Input.mousePosition.y - Screen.height / 2;
        if (posX + wh.x > Screen.width / 2)
            posX = Screen.width / 2 - wh.x;
        // If the tip would drop below the bottom of the screen, it is moved up so its lower edge
        // sits on the bottom.
        if (Input.mousePosition.y - wh.y < 0)
            posY = wh.y - Screen.height / 2;
        return new Vector3(posX + wh.x / 2, posY - wh.y / 2, -1f);
    }

    public static bool GetBuffTipActive()
    {
        return tipObj != null && tipObj.gameObject.activeSelf;
    }

    public static void OnHoverShowTip(bool state, UIBuffData buffData)
    {
        if (tipObj == null)
        {
            return;
        }
        // A false state or null data hides the tip, so a hover exit needs no buff data.
        if (!state || buffData == null)
        {
            tipObj.gameObject.SetActive(false);
            return;
        }
        tipObj.transform.localPosition = MousePosition(tooltipWH);
        tipObj.buffNameLa.text = buffData.buffName;
        tipObj.buffMsgLa.text = buffData.buffMsg;
        tipObj.gameObject.SetActive(true);
    }
}
