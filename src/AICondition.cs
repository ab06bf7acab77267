/*
 * Base class for data-driven AI conditions. CreateInstance maps a condition type to its subclass
 * and returns null for other types; the owning AI fills in actor, thresholds, target type and
 * result before calling Reach each tick. Reach resets the per-check result, applies the owner's HP
 * percentage gate and the skill's usability check, then ReachSelf picks the nearest candidate from
 * GetTargetList that passes IsActorInvalid and CanUseSkillToTarget. Subclasses change only
 * IsActorInvalid, where true means the target passes. The chosen target, distance, block reason
 * and cooldown end are left in result for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 条件策略
/// </summary>
public class AICondition
{
    public Actor actor;
    /// <summary>
    /// Owner HP gate in percent; 0 or less disables it.
    /// </summary>
    public int nHPLessThan;
    public TargetType eTargetType;
    public int nConditionNo;        // 子类指定条件
    /// <summary>
    /// Created once and reused. Reach clears its per-check fields on each call, while eType and
    /// skill keep their configured values.
    /// </summary>
    public AIResult result = new AIResult();

    public static AICondition CreateInstance(AIConditionType i_eType)
    {
        AICondition condition = null;

        switch (i_eType)
        {
            case AIConditionType.HP:
                condition = new HP();
                break;
            case AIConditionType.HPRank:
                condition = new HPRank();
                break;
            case AIConditionType.Gather:
                condition = new Gather();
                break;
            case AIConditionType.NearestActorKind:
                condition = new NearestActorKind();
                break;
            case AIConditionType.AttackFriend:
                condition = new AttackFriend();
                break;
            case AIConditionType.HaveStatus:
                condition = new HaveStatus();
                break;
            case AIConditionType.MP:
                condition = new MP();
                break;
            case AIConditionType.NPCGrade:
                condition = new NPCGrade();
                break;
            case AIConditionType.Surrounded:
                condition = new Surrounded();
                break;
            case AIConditionType.TeamHP:
                condition = new TeamHP();
                break;
            case AIConditionType.AttackTarget:
                condition = new AttackTarget();
                break;
            case AIConditionType.BeAttackedByEnemy:
                condition = new BeAttackedByEnemy();
                break;
            case AIConditionType.ChouHen:
                condition = new ChouHen();
                break;
            case AIConditionType.SurroundMe:
                condition = new SurroundMe();
                break;
            default:
                break;
        }

        return condition;
    }

    public bool Reach()
    {
        result.Reset();

        if (nHPLessThan > 0)
        {
            float hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
            float maxHp = actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
            // Passes only when the owner's HP is at most nHPLessThan percent of max. Example: with
            // 30, 400 of 1000 HP fails because 400 > 300, while 250 passes.
            if (hp > maxHp * nHPLessThan / 100.0f)
                return false;
        }

        // Runs before ReachSelf so that result.reason and fCDTime are filled for AlartStandAI even
        // when no target is looked up.
        if (!CanUseSkill())
            return false;

        return ReachSelf();
    }

    // 检查子类自身条件是否满足
    protected virtual bool ReachSelf()
    {
        Actor theActor = null;
        float fDistance = 0.0f;

        ArrayList arrActorInfo = GetTargetList();

        foreach (AITargetInfo ti in arrActorInfo)
        {
            if (IsActorInvalid(ti.actor) == false)
                continue;

            if (CanUseSkillToTarget(ti.actor) == false)
                continue;

            // The nearest passing candidate wins, and a tie keeps the earlier one. Example:
            // distances 8, 3 and 5 pick 3.
            if ((theActor == null) || (ti.fDistance < fDistance))
            {
                theActor = ti.actor;
                fDistance = ti.fDistance;
            }
        }

        if (theActor != null)
        {
            result.aiTarget = theActor;
            result.fDistance = fDistance;
            return true;
        }

        return false;
    }

    protected void Reset()
    {
        result.aiTarget = null;
        result.fDistance = 0.0f;
        result.reason = CantUseSkillReason.Others;
        result.fCDTime = 0.0f;
    }

    protected ArrayList GetTargetList()
    {
        ArrayList arrTargetInfo = new ArrayList();

        // Self targeting yields only the owner at distance 0, skipping the neutral and state
        // filters.
        if (eTargetType == TargetType.Self)
        {
            AITargetInfo ti;
            ti.actor = actor;
            ti.fDistance = 0.0f;

            arrTargetInfo.Add(ti);
            return arrTargetInfo;
        }

        foreach (Actor target in Main.actorMgr.arrFightActor)
        {
            if (target.attrCtrl.IsNeutral())
                continue;

            // Only OurTeam and Enemy filter by team, so any other target type keeps candidates of
            // every team. Neutral actors and those that cannot receive skills are always dropped.
            if ((eTargetType == TargetType.OurTeam) && (target.attrCtrl.GetTeam() != actor.attrCtrl.GetTeam()))
                continue;

            if ((eTargetType == TargetType.Enemy) && (target.attrCtrl.GetTeam() == actor.attrCtrl.GetTeam()))
                continue;

            if (!target.stateCtrl.CanBeUsedSkill())
                continue;

            float dist = Vector3.Distance(actor.moveCtrl.GetPosition(), target.moveCtrl.GetPosition());

            AITargetInfo ti;
            ti.actor = target;
            ti.fDistance = dist;
            arrTargetInfo.Add(ti);
        }

        return arrTargetInfo;
    }

    // 子类重写检查实际目标是否是符合条件的目标
    protected virtual bool IsActorInvalid(Actor i_actor)
    {
        // The base rule accepts every candidate; true means the target passes.
        return true;
    }

    protected bool CanUseSkillToTarget(Actor i_target)
    {
        // Only skill results are checked. The fighter must report None for this target, and
        // enemy-targeting skills skip targets in the JiFei state.
        if (result.eType == AIResultType.UseSkill)
        {
            CantUseSkillReason tip = actor.fighter.IsValidTarget(result.skill.nID, i_target);
            if (tip != CantUseSkillReason.None)
            {
                return false;
            }

            if (result.skill.eCastTargetType == TargetType.Enemy && i_target.stateCtrl.GetState() == ActorState.JiFei)
            {
                return false;
            }
        }

        return true;
    }

    protected bool CanUseSkill()
    {
        if (result.eType == AIResultType.UseSkill)
        {
            int skillID = result.skill.nID;
            // None means no blocking reason, so the skill is usable. On a
            // cooldown block the skill's next usable time is recorded for the idle logic.
            result.reason = actor.fighter.CanUseSkill(ref skillID, null);
            if (result.reason == CantUseSkillReason.None)
                return true;

            if (result.reason == CantUseSkillReason.CDTime)
            {
                FightSkillStatus fightSkillStatus = actor.skillCtrl.GetSkillStatus(result.skill.nID);
                result.fCDTime = fightSkillStatus.fCanUseTime;
            }

            return false;
        }
        return true;
    }
}

// 目标正在被我方其他成员攻击
public class AttackFriend : AICondition
{
    protected override bool IsActorInvalid(Actor i_actor)
    {
        bool bAttackedByFriend = false;
        foreach (Actor attacker in Main.actorMgr.arrFightActor)
        {
            // True when another member of the owner's team, not the owner itself, is currently
            // attacking the candidate.
            if (attacker != actor && attacker.attrCtrl.GetTeam() == actor.attrCtrl.GetTeam()
                && attacker.fighter.GetAttackingActors().Contains(i_actor))
            {
                bAttackedByFriend = true;
                break;
            }
        }
        return bAttackedByFriend;
    }
}

// 目标正在被我攻击
public class AttackTarget : AICondition
{
    protected override bool IsActorInvalid(Actor i_actor)
    {
        return actor.fighter.GetAttackingActors().Contains(i_actor);
    }
}

// 目标正在攻击我
public class BeAttackedByEnemy : AICondition
{
    protected override bool IsActorInvalid(Actor i_actor)
    {
        return i_actor.fighter.GetAttackingActors().Contains(actor);
    }
}

public class Gather : AICondition
{
    protected override bool IsActorInvalid(Actor i_actor)
    {
        return false;
    }
}

// 目标血量低于指定比例
public class HP : AICondition
{
    private static float[] aHPValues = new float[] { 1.0f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f };

    protected override bool IsActorInvalid(Actor i_actor)
    {
        // nConditionNo indexes the fraction table, and out-of-range values reject every target.
        // Example: 3 selects 0.7, so a target with 600 of 1000 HP passes because 600 < 700.
        if (nConditionNo < 0 || nConditionNo > aHPValues.Length - 1)
            return false;

        float fRate = aHPValues[nConditionNo];
        int hp = i_actor.attrCtrl.GetAttribute(AttributeType.HP);
        int maxHp = i_actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
        return hp < fRate * maxHp;
    }
}

// 目标拥有指定状态
public class HaveStatus : AICondition
{
    protected override bool IsActorInvalid(Actor i_actor)
    {
        // nConditionNo is read directly as a BuffType1 value.
        BuffType1 buffType = (BuffType1)nConditionNo;
        return i_actor.buffCtrl.HaveBuff1(buffType);
    }
}
