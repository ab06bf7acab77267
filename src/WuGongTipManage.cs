/*
 * The skill tooltip. Awake stores this instance in a static field, reads the background's scale as
 * the tooltip size, and hides itself. The static OnHoverShowTip then shows or hides that single
 * instance. Showing places it with BuffTipManage.MousePosition at that size, picks the active or
 * passive sprite, and appends the MP cost and cooldown lines only when they are above zero.
 */
using UnityEngine;

/// <summary>
/// 招式说明的提示框: 名字, 主动/被动框, 说明, 耗内力和冷却; 静态方法指向 Awake 时的唯一实例.
/// </summary>
public class WuGongTipManage : MonoBehaviour
{
    static WuGongTipManage tipObj;
    /// <summary>
    /// This field is static, so it holds the size read by the most recent Awake.
    /// </summary>
    static Vector2 tooltipWH;
    UILabel skillNameLa;
    UISprite skillTypeSp;
    UILabel skillMsgLa;

    void Awake()
    {
        tipObj = this;
        skillNameLa = transform.Find("SkillNameLabel").GetComponent<UILabel>();
        skillTypeSp = transform.Find("SkillTypeSprite").GetComponent<UISprite>();
        skillMsgLa = transform.Find("SkillMsgLabel").GetComponent<UILabel>();
        Transform bg = transform.Find("BGSprite");
        tooltipWH = new Vector2(bg.localScale.x, bg.localScale.y);
        gameObject.SetActive(false);
    }

    public static void OnHoverShowTip(bool state, GameUIItemDate skillData)
    {
        // Before any Awake has run there is no instance, so hover calls do nothing.
        if (tipObj == null)
        {
            return;
        }
        // A null skill hides the tip just as ending the hover does; WuGongWindows.Close calls it
        // with (false, null).
        if (!state || skillData == null)
        {
            tipObj.gameObject.SetActive(false);
            return;
        }
        tipObj.transform.localPosition = BuffTipManage.MousePosition(tooltipWH);
        tipObj.skillNameLa.text = skillData.itemName;
        tipObj.skillTypeSp.spriteName = skillData.skillType == SkillType.Initiative ? "zhudong" : "beidong";
        string msg = skillData.itemMsg;
        if (skillData.lossMP > 0)
            msg += "\nMP -" + skillData.lossMP;
        if (skillData.fCDTime > 0)
            msg += "\nCD " + skillData.fCDTime + "s";
        tipObj.skillMsgLa.text = msg;
        tipObj.gameObject.SetActive(true);
    }
}
