/*
 * The martial arts window. InitAwake sets the role head list to call FlushWuGongActorData on this
 * object when a role is chosen, then initializes the arts list with this window. Open shows the
 * head list and refreshes. Each refresh redraws the arts and the skill point label for
 * UIRoleHeadList.currHeroID. Close resets the chosen role index to 0 and hides the skill tooltip.
 */
using UnityEngine;

/// <summary>
/// 武功修炼窗口: 左侧武功列表(WuGongManage, 它再带招式列表 SkillManage), 右侧人物头像, 下方修炼点.
/// </summary>
public class WuGongWindows : MonoBehaviour
{
    [HideInInspector]
    public WuGongManage wugongObj;      //武功列表
    private UIRoleHeadList actorList;   //人物头像选择
    private GameObject skillPointObj;   //修炼点(只有主角有)
    private UILabel skillPointLa;

    public void InitAwake()
    {
        transform.localPosition = Vector3.zero;
        actorList = transform.Find("ActorList").GetComponent<UIRoleHeadList>();
        actorList.InitAwake();
        actorList.isWuGongWnd = true;
        actorList.eventReceiver = gameObject;
        // The head list reaches the method through this string, so it must match the name
        // FlushWuGongActorData.
        actorList.callWhenFinished = "FlushWuGongActorData";
        skillPointObj = transform.Find("SkillPointUI").gameObject;
        skillPointLa = transform.Find("SkillPointUI/SkillPointLabel").GetComponent<UILabel>();
        skillPointLa.text = string.Empty;
        wugongObj = transform.Find("Left/WuGongUI/WuGongGrid").GetComponent<WuGongManage>();
        wugongObj.InitAwake(this);
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        actorList.Display();
        FlushWuGongActorData();
    }

    public void Close()
    {
        UIRoleHeadList.chooseRoleIndex = 0;
        WuGongTipManage.OnHoverShowTip(false, null);
        gameObject.SetActive(false);
    }

    //选择人物后刷新
    public void FlushWuGongActorData()
    {
        wugongObj.Display();
        FlushSkillPoint();
    }

    /// <summary>
    /// Only toggles the skill point panel; it does not refresh the number shown.
    /// </summary>
    public void SetSkillActive(bool flg)
    {
        skillPointObj.SetActive(flg);
    }

    public void FlushSkillPoint()
    {
        RoleStatus status = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
        // When the current hero has no status, the label keeps its old text.
        if (status == null)
        {
            return;
        }
        Attribute point = (Attribute)status.htAttr[AttributeType.SkillPoint];
        // The shown value is base plus extra, so a base of 3 and an extra of 2 show 5.
        skillPointLa.text = (point.nBaseValue + point.nExtraValue).ToString();
    }
}
