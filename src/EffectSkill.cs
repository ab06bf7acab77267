/*
 * Delivers a skill's hits from an effect object. SetSkill copies the caster's FightSkill into a
 * private instance. SkillExec or HandleArrowSkillExec then takes target, hit point and forward
 * from this object's transform and starts hitting. Update fires a delayed first hit after hitTime
 * and, for Timer skills, repeats every fExecInterval.
 */
using UnityEngine;

/// <summary>
/// 处理技能的效果信息
/// </summary>
public class EffectSkill : MonoBehaviour {

    /// <summary>
    /// Delay in seconds from SkillExec to the first hit. At 0 or below the first hit runs at once;
    /// below 0, Update never executes.
    /// </summary>
    public float hitTime = 0;
    private FightSkill fightSkill;
    private float fNextExecTime = 0;
    private int nHitNum = 0;
    private bool bStartHit = false;

    void Update()
    {
        if (fightSkill == null || !bStartHit)
        {
            return;
        }

        if (hitTime < 0)
        {
            return;
        }

        // After the first hit only Timer skills continue. For example, hitTime 0.5 and interval 1
        // hit at t+0.5, t+1.5 and so on.
        if (nHitNum == 0 || fightSkill.skill.eExecType == SkillExecType.Timer)
        {
            if (Time.time > fNextExecTime)
            {
                fightSkill.Exec();
                fNextExecTime = Time.time + fightSkill.skill.fExecInterval;
                nHitNum++;
            }
        }
    }

    public void SetSkill(FightSkill i_fightSkill)
    {
        // A fresh instance, so target, hit point and targetList changes here leave the caller's
        // FightSkill untouched; its target and positions are not copied.
        fightSkill = new FightSkill();
        fightSkill.srcActor = i_fightSkill.srcActor;
        fightSkill.skill = i_fightSkill.skill;
        fightSkill.fUseTime = i_fightSkill.fUseTime;
        fightSkill.bBatter = i_fightSkill.bBatter;
        fightSkill.bRatate = i_fightSkill.bRatate;
    }

    public void SkillExec(Actor i_targetActor)
    {
        if (fightSkill == null)
        {
            return;
        }
        fightSkill.targetActor = i_targetActor;
        fightSkill.v3SkillHitPoint = transform.position;
        fightSkill.v3Forward = transform.forward;
        bStartHit = true;
        if (hitTime > 0)
        {
            fNextExecTime = Time.time + hitTime;
        }
        else
        {
            fightSkill.Exec();
            nHitNum++;
            if (fightSkill.skill.eExecType == SkillExecType.Timer)
            {
                fNextExecTime = Time.time + fightSkill.skill.fExecInterval;
            }
        }
    }

    /// <summary>
    /// 处理箭技能特效碰撞攻击
    /// </summary>
    public void HandleArrowSkillExec(Actor i_targetActor)
    {
        if (fightSkill == null)
        {
            return;
        }
        fightSkill.targetActor = i_targetActor;
        fightSkill.v3SkillHitPoint = transform.position;
        fightSkill.v3Forward = transform.forward;
        bStartHit = true;

        //执行伤害
        nHitNum++;
        // The given actor is the only candidate for this hit, and hitTime is ignored.
        fightSkill.Exec(i_targetActor);
    }

}
