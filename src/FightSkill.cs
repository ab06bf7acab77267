/*
 * One use of a skill: the skill data, caster, target, timing and hit position, plus static
 * knockback tuning. The phase checks split the time since fUseTime into CP, cast and CBS windows,
 * and IsOver follows fSkillTimeLength. Exec picks targets through IsValidTarget, applies damage
 * through each target's fighter, runs caster-side effects, then calls JiTui for knockback.
 * targetList persists across Exec calls, so a FireContinuously use hits each actor once until Init
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗技能类
/// 使用技能时将此类压入战斗缓存
/// 角色的execfightskill将此类通过常规逻辑赋给角色上fightskillup
/// </summary>
public class FightSkill
{
    //非移动技能互相进行技能推动速度
    public static float s_fAttack1JiTuiSpeed = 10f;
    /// <summary>
    /// Each speed/distance pair replaces the skill's values in JiTui when the skill ID equals the
    /// matching Fighter normal attack ID. The push lasts distance/speed, so 1/10 gives 0.1s.
    /// </summary>
    public static float s_fAttack1JiTuiDistance = 1f;

    public static float s_fAttack2JiTuiSpeed = 10f;
    public static float s_fAttack2JiTuiDistance = 1f;

    public static float s_fAttack3JiTuiSpeed = 10f;
    public static float s_fAttack3JiTuiDistance = 1f;

    public static float s_fAttack4JiTuiSpeed = 10f;
    public static float s_fAttack4JiTuiDistance = 1f;

    public static float s_fAttack5JiTuiSpeed = 10f;
    public static float s_fAttack5JiTuiDistance = 1f;

    //非移动技能进行击飞要参考的角度范围
    public static float s_fHitMoveAngle = 30f;

    public static float s_fMinNormalAttackDistance = 2f; //2米

    // ***************************************************

    public FightSkillInfo skill;
    public Actor srcActor;
    public Actor targetActor;

    /// <summary>
    /// 当前的伤害段索引
    /// </summary>
    public int nCurHitIndex;

    /// <summary>
    /// 开始使用时间
    /// </summary>
    public float fUseTime;

    /// <summary>
    /// 技能完成时间
    /// </summary>
    public float fSkillTimeLength;

    public bool bStartHit = false;

    public bool bBatter = false;

    /// <summary>
    /// 循环播放协助技能放置点
    /// </summary>
    public bool bRatate = false;

    public Vector3 targetBottomPos = Vector3.zero;
    public Vector3 targetCenterPos = Vector3.zero;

    /// <summary>
    /// 固定放置点
    /// </summary>
    public Vector3 v3SkillHitPoint = Vector3.zero;

    /// <summary>
    /// 固定放置技能特效的方向
    /// </summary>
    public Vector3 v3Forward = Vector3.zero;

    public GameObject castEffectObj;
    public GameObject effectObj;

    /// <summary>
    /// Actors already hit by this use; only FireContinuously consults it.
    /// </summary>
    public HashSet<Actor> targetList = new HashSet<Actor>();

    /// <summary>
    /// Resets every instance field and sets fUseTime to now, so all timing windows restart from
    /// this call.
    /// </summary>
    public void Init()
    {
        srcActor = null;
        targetActor = null;
        targetBottomPos = Vector3.zero;
        targetCenterPos = Vector3.zero;
        skill = null;
        nCurHitIndex = 0;
        fUseTime = Time.time;
        fSkillTimeLength = 0;//技能持续时间结束后，技能finish
        bStartHit = false;
        bBatter = false;
        bRatate = false;

        castEffectObj = null;
        effectObj = null;

        v3SkillHitPoint = Vector3.zero;
        v3Forward = Vector3.zero;

        targetList.Clear();
    }

    /// <summary>
    /// 在cp时间内
    /// </summary>
    public bool IsInCPTime()
    {
        if (skill == null)
        {
            return false;
        }
        float currentTime = Time.time;
        // Example: fUseTime 10, fCPTime 0.2, fCastTime 0.3 and fSkillTimeLength 1 give CP
        // [10,10.2), cast [10.2,10.5] and CBS (10.5,11), and IsOver is true after 11.
        return currentTime >= fUseTime && currentTime < fUseTime + skill.fCPTime;
    }

    /// <summary>
    /// 在cast时间内
    /// </summary>
    public bool IsInCastTime()
    {
        if (skill == null)
        {
            return false;
        }
        float currentTime = Time.time;
        return currentTime >= fUseTime + skill.fCPTime && currentTime <= fUseTime + skill.fCPTime + skill.fCastTime;
    }

    /// <summary>
    /// 在cbs时间内
    /// </summary>
    public bool IsInCBSTime()
    {
        if (skill == null)
        {
            return false;
        }
        float currentTime = Time.time;
        return currentTime > fUseTime + skill.fCPTime + skill.fCastTime && currentTime < fUseTime + fSkillTimeLength;
    }

    public bool IsOver()
    {
        // With no skill, the use counts as finished.
        if (skill == null)
        {
            return true;
        }

        float currentTime = Time.time;
        return currentTime > fUseTime + fSkillTimeLength;
    }

    /// <summary>
    /// 执行技能
    /// </summary>
    public void Exec(Actor i_targetActor = null)
    {
        if (skill == null)
        {
            return;
        }

        if (skill.eCastType == CastType.Call)
        {
            return;
        }

        System.Collections.ArrayList arrTargetList = new System.Collections.ArrayList();
        // An explicit target is checked alone. Otherwise Self skills take the caster without
        // validation, nTargetNumType 1 takes targetActor, and any other value scans every fight
        // actor.
        if (i_targetActor != null) //技能送信时候的目标角色
        {
            if (IsValidTarget(i_targetActor))
            {
                arrTargetList.Add(i_targetActor);
            }
        }
        else
        {
            if (skill.eCastTargetType == TargetType.Self)
            {
                arrTargetList.Add(srcActor);
            }
            else if (skill.nTargetNumType == 1)
            {
                if (IsValidTarget(targetActor))
                {
                    arrTargetList.Add(targetActor);
                }
            }
            else
            {
                foreach (Actor actor in Main.actorMgr.arrFightActor)
                {
                    if (IsValidTarget(actor))
                    {
                        arrTargetList.Add(actor);
                    }
                }
            }
        }

		//普通攻击命中时停帧
		if (arrTargetList.Count > 0 && srcActor != null && srcActor.GetObject() != null && Fighter.IsMajorNormalAttackID(skill.nID))
        {
			srcActor.aniCtrl.PauseFrames(6);
        }

        int nHurtRate = 0;
        System.Collections.ArrayList arrBeHurtedActor = new System.Collections.ArrayList();
        foreach (Actor actor in arrTargetList)
        {
            // Actors hit by an earlier Exec of this use are skipped.
            if (skill.eCastType == CastType.FireContinuously)
            {
                if (targetList.Contains(actor))
                {
                    continue;
                }
                targetList.Add(actor);
            }

            // Attack and attacked flags are set only for enemy-targeted skills whose caster still
            // has an object.
            if (skill.eCastTargetType == TargetType.Enemy && srcActor != null && srcActor.GetObject() != null)
            {
                srcActor.fighter.AddAttackingFlag(actor);
                actor.fighter.AddBeAttackedFlag(srcActor);
            }

            // BeUsedSkill returns a hurt amount that is summed here, and may add actors to
            // arrBeHurtedActor, whose members JiTui may push.
            nHurtRate += actor.fighter.BeUsedSkill(this, arrBeHurtedActor);
        }

        // The hit sound plays once per Exec, only when the summed amount is positive.
        if (nHurtRate > 0)
        {
            srcActor.fighter.PlaySkillSound(skill.szHitSound);
        }

        //执行效果
        bool bNeedJiTui = false;
        bool bHasBeExecedEffect = false;
        // A JiTui effect not aimed at Self requests target knockback. Any effect not aimed at
        // Target runs on the caster now, and a JiTui among those requests caster knockback. An
        // effect aimed at neither does both.
        foreach (SkillEffectInfo effect in skill.arrEffect)
        {
            if (effect.eTargetType != SkillEffectTargetType.Self)
            {
                if (effect.effectType == SkillEffectType.JiTui)
                {
                    bHasBeExecedEffect = true;
                }
            }
            if (effect.eTargetType != SkillEffectTargetType.Target)
            {
                srcActor.fighter.ExecSkillEffect(effect.effectType, srcActor, skill, nHurtRate, -1);
                if (effect.effectType == SkillEffectType.JiTui)
                {
                    bNeedJiTui = true;
                }
            }

        }

        JiTui(bNeedJiTui, bHasBeExecedEffect, arrBeHurtedActor);

        Main.bUpdateUI = true;
    }

    /// <summary>
    /// 打断
    /// </summary>
    public void Break()
    {

    }

    private bool IsValidTarget(Actor i_targetActor)
    {
        if (i_targetActor == null)
        {
            return false;
        }

        // Rejection order is null, cannot be used, invalid for the cast target type, an enemy in
        // JiFei state, distance, then the cone.
        if (!i_targetActor.stateCtrl.CanBeUsedSkill())
        {
            return false;
        }

        if (!srcActor.fighter.fightAttr.IsValidCastTarget(skill.eCastTargetType, i_targetActor))
        {
            return false;
        }

        if (skill.eCastTargetType == TargetType.Enemy && i_targetActor.stateCtrl.GetState() == ActorState.JiFei)
        {
            return false;
        }

        // Distance is measured from v3SkillHitPoint, not from the caster. For example, a range of
        // 1 to 5 rejects targets at 0.5 or 6.
        float fDistance = Vector3.Distance(v3SkillHitPoint, i_targetActor.moveCtrl.GetPosition());
        if (fDistance < skill.range.fMinDistance || fDistance > skill.range.fMaxDistance)
        {
            return false;
        }

        if (skill.eCastType == CastType.Fire || skill.eCastType == CastType.FireContinuously)
        {
            Vector3 vDirection = i_targetActor.moveCtrl.GetPosition() - v3SkillHitPoint;
            float angle = Vector3.Angle(v3Forward, vDirection);
            // Fire skills reach only targets within half of nWidth either side of v3Forward, e.g.
            // nWidth 60 allows 30 degrees each way.
            if (angle > skill.range.nWidth / 2)
            {
                return false;
            }
        }

        return true;
    }

    private void JiTui(bool i_bSelfJiTui, bool i_bTargetJiTui, System.Collections.ArrayList i_arrTargetList)
    {
        // Nothing moves unless target knockback was requested, so caster knockback alone has no
        // effect.
        if (i_bTargetJiTui)
        {
            bool bPhysicalNormalAttack = false;
            if (srcActor != null && srcActor.GetObject() != null)
            {
                bPhysicalNormalAttack = Fighter.IsMajorNormalAttackID(skill.nID);
            } 

            float fJiTuiSpeed = skill.fHitMoveSpeed;
            float fJiTuiDistance = skill.fHitMoveDistance;
            if (skill.nID == Fighter.s_nNormalAttackID1)
            {
                fJiTuiSpeed = s_fAttack1JiTuiSpeed;
                fJiTuiDistance = s_fAttack1JiTuiDistance;
            }
            else if (skill.nID == Fighter.s_nNormalAttackID2)
            {
                fJiTuiSpeed = s_fAttack2JiTuiSpeed;
                fJiTuiDistance = s_fAttack2JiTuiDistance;
            }
            else if (skill.nID == Fighter.s_nNormalAttackID3)
            {
                fJiTuiSpeed = s_fAttack3JiTuiSpeed;
                fJiTuiDistance = s_fAttack3JiTuiDistance;
            }
            else if (skill.nID == Fighter.s_nNormalAttackID4)
            {
                fJiTuiSpeed = s_fAttack4JiTuiSpeed;
                fJiTuiDistance = s_fAttack4JiTuiDistance;
            }
            else if (skill.nID == Fighter.s_nNormalAttackID5)
            {
                fJiTuiSpeed = s_fAttack5JiTuiSpeed;
                fJiTuiDistance = s_fAttack5JiTuiDistance;
            }

            float fHitMoveAngle = FightSkill.s_fHitMoveAngle;
            //防止相互冲撞，只看攻击前方的哪个角度小就移动他，另外一个人也移动
            Actor otherActorForAttackSelf = null;
            foreach (Actor actor in i_arrTargetList)
            {
                //目标方是否会被击飞
                float fDrawRatio = (100 - actor.attrCtrl.GetAttribute(AttributeType.JiTui))/100f;
                float ran = Random.value;
                if (ran > fDrawRatio)
                {
                    continue;
                }

                Vector3 v3TargetPointDirectionToMove = Vector3.zero;

                float fAngle = srcActor.moveCtrl.GetActorAngle(actor, false);
                // Targets within the angle of the caster's facing are pushed along that facing,
                // and the one with the smallest angle is remembered. Other targets are pushed
                // along the caster-to-target line.
                if (fAngle < FightSkill.s_fHitMoveAngle)
                {
                    v3TargetPointDirectionToMove = srcActor.moveCtrl.GetTransform().forward;
                    if (fAngle < fHitMoveAngle)
                    {
                        fHitMoveAngle = fAngle;
                        otherActorForAttackSelf = actor;
                    }
                }
                else
                {
                    v3TargetPointDirectionToMove = actor.moveCtrl.GetPosition() - srcActor.moveCtrl.GetPosition();
                }

                actor.moveCtrl.JiTui(fJiTuiSpeed, fJiTuiDistance/fJiTuiSpeed, v3TargetPointDirectionToMove, false);
            }


            // Caster knockback is skipped for major normal attacks. If a frontal target was found,
            // that target gets the caster as its JiTui source instead of the caster being moved.
            if (i_bSelfJiTui && !bPhysicalNormalAttack)
            {
                if (otherActorForAttackSelf != null)
                {
                    otherActorForAttackSelf.moveCtrl.SetJiTuiSrcActor(srcActor);
                }
                else
                {
                    srcActor.moveCtrl.JiTui(fJiTuiSpeed, fJiTuiDistance / fJiTuiSpeed, srcActor.moveCtrl.GetTransform().forward, true);
                }
            }
        }
    }

}
