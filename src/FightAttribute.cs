/*
 * Combat formulas for one actor. The owning actor is the caster in IsValidCastTarget and the
 * defender in MingZhong and CalcFinalHurt, where i_fighter is the attacker. Raw damage comes from
 * skill-level coefficients in CalcPhysicalAttack and CalcNeiGongAttack. CalcStrongAttack rolls a
 * crit, and CalcFinalHurt applies defenses and QiangGong/JianShang scaling. Init must run first,
 * since actor is set only there.
 */
using UnityEngine;
using DataJson;
using System;

/// <summary>
/// 战斗属性计算
/// </summary>
public class FightAttribute
{
    private Actor actor;

    public FightAttribute() { }

    public void Init(Actor i_actor)
    {
        actor = i_actor;
    }

    /// <summary>
    /// 是否出手不能抵达的目标
    /// </summary>
    public bool IsValidCastTarget(TargetType i_eTargetType, Actor i_target)
    {
        //永久不能被选中的目标
        if (actor.attrCtrl.IsAbsoluteNeutral() || i_target.attrCtrl.IsAbsoluteNeutral())
        {
            // A neutral caster or target fails every target type.
            return false;
        }

        if (i_eTargetType == TargetType.Self)
        {
            return (actor == i_target);
        }
        else if (i_eTargetType == TargetType.Enemy)
        {
            return actor.attrCtrl.IsEnemy(i_target);
        }
        else if (i_eTargetType == TargetType.OurTeam)
        {
            return actor.attrCtrl.IsFriend(i_target);
        }
        // Any TargetType other than Self, Enemy and OurTeam is never valid.
        return false;
    }

    /// <summary>
    /// 命中，出手人的命中和被攻击人的闪避
    /// </summary>
    public bool MingZhong(Actor i_fighter, FightSkillInfo i_skill)
    {
        int nMingZhong = i_fighter.attrCtrl.GetAttribute(AttributeType.WuLiMingZhong);
        int nShanBi = actor.attrCtrl.GetAttribute(AttributeType.ShanBi);

        // The chance is clamped to [0,1]. For example, WuLiMingZhong 120 against ShanBi 40 gives
        // 0.8, and ShanBi at or above WuLiMingZhong gives 0.
        float fMingZhong = (nMingZhong - nShanBi) / 100f;
        if (fMingZhong < 0)
        {
            fMingZhong = 0;
        }
        else if (fMingZhong > 1)
        {
            fMingZhong = 1;
        }

        float ran = UnityEngine.Random.value;
        // A roll equal to the chance counts as a hit, so even at 0 a roll of exactly 0 hits.
        if (ran > fMingZhong)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    ///  计算物理伤害
    /// </summary>
    public float CalcPhysicalAttack(Actor i_fighter, FightSkillInfo i_skill)
    {

        // Level 1 is used for controlled major normal attacks and item skills. Otherwise the
        // fighter's skill status level is used, and a skill without status deals 0.
        int nSkillLevel = 0;
        if (i_fighter.IsBeControlled() && Fighter.IsMajorNormalAttackID(i_skill.nID))
        {
            nSkillLevel = 1;
        }
        else if (i_skill.eType == SkillType.Item)
        {
            //道具技能伤害设定为等级1
            nSkillLevel = 1;
        }
        else
        {
            FightSkillStatus skillStauts = i_fighter.skillCtrl.GetSkillStatus(i_skill.nID);
            if (skillStauts == null)
            {
                return 0;
            }
            nSkillLevel = skillStauts.nLevel;
        }

        int nWuLiGongJi = i_fighter.attrCtrl.GetAttribute(AttributeType.WuLiGongJi);
        // Example: GetC 150 with WuLiGongJi 200 gives 300.
        float fPhysicalAttack = i_skill.GetC(nSkillLevel) * nWuLiGongJi / 100f;

        if (fPhysicalAttack < 0)
        {
            fPhysicalAttack = 0;
        }
        return fPhysicalAttack;
    }

    /// <summary>
    /// 计算内功伤害
    /// </summary>
    /// <param name="i_fighter"></param>
    /// <param name="i_skill"></param>
    /// <returns></returns>
    public float CalcNeiGongAttack(Actor i_fighter, FightSkillInfo i_skill)
    {
        int nSkillLevel = 0;
        if (i_fighter.IsBeControlled() && Fighter.IsMajorNormalAttackID(i_skill.nID))
        {
            nSkillLevel = 1;
        }
        else if (i_skill.eType == SkillType.Item)
        {
            //道具技能伤害设定为等级1
            nSkillLevel = 1;
        }
        else
        {
            FightSkillStatus skillStauts = i_fighter.skillCtrl.GetSkillStatus(i_skill.nID);
            if (skillStauts == null)
            {
                return 0;
            }
            nSkillLevel = skillStauts.nLevel;
        }

        // The base comes from GetA. A mapped NeiGong type adds GetB times that attribute over 100,
        // e.g. 50 + 80*100/100 = 130; an unmapped type leaves only the base.
        float fNeiGongAttack = i_skill.GetA(nSkillLevel);

        //计算五行杀伤
        AttributeType shangHaiType = GetNeiGongShangHaiType(i_skill.eNeiGongType);
        if (shangHaiType != AttributeType.None)
        {
            int nAtt = i_fighter.attrCtrl.GetAttribute(shangHaiType);
            fNeiGongAttack += i_skill.GetB(nSkillLevel) * nAtt / 100f;
        }

        if (fNeiGongAttack < 0)
        {
            fNeiGongAttack = 0;
        }

        return fNeiGongAttack;
    }

    /// <summary>
    ///  暴击计算
    /// </summary>
    public bool CalcStrongAttack(Actor i_fighter, ref float o_fStrongAttackRatio)
    {
        // Roll in [0,100]; a crit needs a roll not above HuiXin, so HuiXin acts as a percent
        // chance.
        float ran = UnityEngine.Random.value * 100f;
        if (ran > i_fighter.attrCtrl.GetAttribute(AttributeType.HuiXin))
        {
            return false;
        }

        // Written only on a crit; for example, BiSha 20 gives 1.7.
        o_fStrongAttackRatio = (float)(1.5 + i_fighter.attrCtrl.GetAttribute(AttributeType.BiSha) * 0.01);

        return true;
    }

    /// <summary>
    ///  计算最终HP减少值
    /// </summary>
    public float CalcFinalHurt(Actor i_fighter, float fPhysicalAttack, float fNeiGongAttack, NeiGongType skillNeiGongType)
    {
        // Defense minus WuLiPoFang, floored at 0 so penetration beyond defense adds nothing.
        float fWuLiFangYu = actor.attrCtrl.GetAttribute(AttributeType.WuLiFangYu) - i_fighter.attrCtrl.GetAttribute(AttributeType.WuLiPoFang);
        if (fWuLiFangYu < 0)
        {
            fWuLiFangYu = 0;
        }

        // With d as this defense, the factor equals 1/(1+0.008d). For example, d 125 gives 0.5,
        // and the factor shrinks toward 0 as d grows.
        float fFinalPhysicalHurt = fPhysicalAttack * (1 - 0.008f * fWuLiFangYu / (1 + 0.008f * fWuLiFangYu));

        if (fFinalPhysicalHurt < 0)
        {
            fFinalPhysicalHurt = 0;
        }

        float fFinalNeiGongHurt = 0;
        // NeiGong damage counts only when the skill type maps to a defense attribute; otherwise
        // only physical damage remains.
        AttributeType fangyuType = GetNeiGongFangYuType(skillNeiGongType);
        if (fangyuType != AttributeType.None)
        {
            float fNeiFangyu = actor.attrCtrl.GetAttribute(fangyuType) - i_fighter.attrCtrl.GetAttribute(AttributeType.NeiGongPoFang);
            if (fNeiFangyu < 0)
            {
                fNeiFangyu = 0;
            }
            fFinalNeiGongHurt = fNeiGongAttack * (1 - 0.008f * fNeiFangyu / (1 + 0.008f * fNeiFangyu));
            if (fFinalNeiGongHurt < 0)
            {
                fFinalNeiGongHurt = 0;
            }
        }

        float fQiangGong = i_fighter.attrCtrl.GetAttribute(AttributeType.QiangGong);
        float fJianShang = actor.attrCtrl.GetAttribute(AttributeType.JianShang);

        // Example: QiangGong 20 and JianShang 10 scale by 1.1. JianShang above 100 plus QiangGong
        // makes this negative, and the clamp turns it into 0.
        float fFinalHurt = (fFinalPhysicalHurt + fFinalNeiGongHurt) * (100 + fQiangGong - fJianShang) / 100;

        if (fFinalHurt < 0)
        {
            fFinalHurt = 0;
        }

        return fFinalHurt;
    }

    /// <summary>
    /// Only the four listed types map; any other returns None, which callers treat as no NeiGong
    /// component.
    /// </summary>
    private AttributeType GetNeiGongShangHaiType(NeiGongType i_neiGongType)
    {
        switch (i_neiGongType)
        {
            case NeiGongType.YinXing: return AttributeType.YinXingNeiGongShangHai;
            case NeiGongType.YangXing: return AttributeType.YangXingNeiGongShangHai;
            case NeiGongType.DuXing: return AttributeType.DuXingNeiGongShangHai;
            case NeiGongType.HunYuan: return AttributeType.HunYuanNeiGongShangHai;
        }
        return AttributeType.None;
    }

    private AttributeType GetNeiGongFangYuType(NeiGongType i_neiGongType)
    {
        switch (i_neiGongType)
        {
            case NeiGongType.YinXing: return AttributeType.YinXingNeiGongFangYu;
            case NeiGongType.YangXing: return AttributeType.YangXingNeiGongFangYu;
            case NeiGongType.DuXing: return AttributeType.DuXingNeiGongFangYu;
            case NeiGongType.HunYuan: return AttributeType.HunYuanNeiGongFangYu;
        }
        return AttributeType.None;
    }
}
