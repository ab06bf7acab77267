/*
 * Resizes a tooltip background to fit its label text and places the tooltip near the mouse inside
 * the screen. The setters for bgSpriteTrans, messageLabel and moveTransUI record starting scales
 * and positions as a baseline for OnHoverShowTipPosition. All three, plus tipMtrans, must be
 * assigned before that call, or it dereferences null.
 */
using UnityEngine;

/// <summary>
/// 用于设置提示／命令信息控制
/// 1．用于动态修改文字区域大小；
/// 2．计算属性区域大小，以免超过屏幕区域；
/// 3．用于针对特殊图片区域进行平移其位置；
/// ps:所有的使用这个脚本的地方初始化时都必须显示调用 OnHoverShowTipPosition(string,bool);
/// </summary>
public class ScaleTipManage : MonoBehaviour
{
    int startLineIndex = 6;//开始缩放文本区域时的文字行数
    /// <summary>
    /// Extra padding added once to the background height whenever the text exceeds startLineIndex
    /// lines.
    /// </summary>
    float addOneLineSize = 2;

    Transform tipObj;
    Vector2 tooltipWH;
    Transform bgSp;
    UILabel itemMsgLa;
    float addLine;//保存文本时增加一行的文本的大小；
    Transform otherUITrans;
    public static Transform saveMTrans = null;

    /// <summary>
    /// Baselines captured by the property setters; each resize is measured from these, not from the
    /// current values.
    /// </summary>
    Vector3 oldOtherPos;
    Vector3 oldSpScale;
    Vector3 oldSpPosition;
    Vector3 oldMsgLaPostion;

    /// <summary>
    /// 为外部提供文字区域大小多少行开始设置method.可用以实现其它功能；如坐标位置与提示区域关系
    /// </summary>
    public int startLineScale
    {
        get { return startLineIndex; }
        set { startLineIndex = value; }
    }

    /// <summary>
    /// 用于设置每一行的尺寸大小
    /// </summary>
    public float addOneLineSpace
    {
        get { return addOneLineSize; }
        set { addOneLineSize = value; }
    }
    /// <summary>
    /// 相对于背景图片移动的UI物件．
    /// </summary>
    public Transform moveTransUI
    {
        get { return otherUITrans; }
        set
        {
            otherUITrans = value;
            oldOtherPos = otherUITrans.localPosition;
        }
    }
    /// <summary>
    /// 设置提示背景图片
    /// </summary>
    public Transform bgSpriteTrans
    {
        get { return bgSp; }
        set
        {
            bgSp = value;
            oldSpScale = bgSp.localScale;
            oldSpPosition = bgSp.localPosition;
            // Width and height used later to keep the tooltip inside the screen.
            tooltipWH = new Vector2(bgSp.localScale.x, bgSp.localScale.y);
        }
    }

    /// <summary>
    /// 设置提示面板文字区域
    /// </summary>
    public UILabel messageLabel
    {
        get { return itemMsgLa; }
        set
        {
            itemMsgLa = value;
            oldMsgLaPostion = itemMsgLa.transform.localPosition;
            // The label's y scale serves as the height of one text line.
            addLine = itemMsgLa.transform.localScale.y;
        }
    }

    /// <summary>
    ///提示背景面板
    /// </summary>
    public Transform tipMtrans
    {
        get { return tipObj; }
        set
        {
            tipObj = value;
        }
    }

    /// <summary>
    /// 设置文字区域大小
    /// </summary>
    /// <param name="msg">要显示的内容．</param>
    public void OnHoverShowTipPosition(string msg, bool isInToPos = true)
    {
     
        itemMsgLa.text = msg;
       
        // relativeSize.y is treated as the label's line count.
        if (itemMsgLa.relativeSize.y > startLineIndex)
        {
            // Example: with 8 lines, startLineIndex 6, addLine 20, addOneLineSize 2 and a base
            // height of 100, bgY is 2*20+2+100 = 142.
            var bgY = (itemMsgLa.relativeSize.y - startLineIndex) * addLine + addOneLineSize + oldSpScale.y;

         
            bgSp.localScale = new Vector3(bgSp.localScale.x, bgY, bgSp.localScale.z);
            // Sets y to half the new height, 71 for 142.
            bgSp.localPosition = new Vector3(bgSp.localPosition.x, bgSp.localScale.y / 2, bgSp.localPosition.z);

            tooltipWH = new Vector2(bgSp.localScale.x, bgSp.localScale.y);
            // The other UI and the label move by the same offset the background moved from its
            // baseline.
            otherUITrans.localPosition = new Vector3()
            {
                x = otherUITrans.localPosition.x,
                y = oldOtherPos.y + (bgSp.localPosition.y - oldSpPosition.y),
                z = otherUITrans.localPosition.z
            };
            itemMsgLa.transform.localPosition = new Vector3()
            {
                x = itemMsgLa.transform.localPosition.x,
                y = oldMsgLaPostion.y + (bgSp.localPosition.y - oldSpPosition.y),
                z = itemMsgLa.transform.localPosition.z
            };
        }
        else
        {
            // Restoring the baselines undoes growth left by an earlier, longer message.
            bgSp.localScale = oldSpScale;
            bgSp.localPosition = oldSpPosition;
            tooltipWH = new Vector2(bgSp.localScale.x, bgSp.localScale.y);
            otherUITrans.localPosition = oldOtherPos;
            itemMsgLa.transform.localPosition = oldMsgLaPostion;
        }
        // When isInToPos is false, only the size is updated.
        if (!isInToPos)
            return;
        // Converts mouse pixels to centre-origin coordinates and shifts 15 pixels right.
        float toolX = Input.mousePosition.x - Screen.width / 2 + 15;
        float toolY = Input.mousePosition.y - Screen.height / 2;;
        // If the tooltip would pass the right edge, its right side is pinned to that edge.
        if (toolX + tooltipWH.x > (Screen.width / 2))
        {
            toolX = (Screen.width / 2) - tooltipWH.x;
        }
        // If it would extend below the screen bottom, it is raised so its bottom sits on that
        // edge.
        if ((Input.mousePosition.y - tooltipWH.y) < 0)
        {
            toolY = tooltipWH.y - Screen.height / 2;
        }

        // Adding half the width and subtracting half the height turns the corner position into a
        // centre position.
        tipObj.transform.localPosition = new Vector3(toolX + tooltipWH.x / 2, toolY - tooltipWH.y / 2, -1f);
    }
}
