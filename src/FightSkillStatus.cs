/*
 * Holds one character's live state for a single fight skill (level, cooldown deadline, and whether
 * a passive skill is switched on) and converts it to and from a SkillStatusArchive. SetSkill or
 * LoadArchive must run first, because GetCDTime, IsUpgradeToTop and Active all read
 * fightSkillInfo. CanStudy and CanUpgrade also need SetSkillCtrl to have been called. The cooldown
 * is kept as an absolute deadline on the Time.time clock and is saved as remaining seconds, so a
 * reloaded skill waits out only what was left.
 */
using UnityEngine;

public class FightSkillStatus
{
    public string strName			= string.Empty;
    /// <summary>
    /// Null until SetSkill or a successful LoadArchive; most methods below dereference it without
    /// checking.
    /// </summary>
    public FightSkillInfo   fightSkillInfo;
	public int				nLevel;
	public float			fCanUseTime;			// 再次使用时间
	public float			fLeftTimeToUse;			// 用于技能CD条显示
	public bool				bActive;				// 启动或关闭被动技能
	public int              nLockMPRate;			// 开启被动技能后锁住的内力百分比

	private SkillController skillCtrl;				// 角色技能控制器

    public FightSkillStatus()
    {
    }
	
	public void SetSkill( FightSkillInfo i_skillInfo )
	{
		if( i_skillInfo != null )
		{
			fightSkillInfo	= i_skillInfo;
			strName			= i_skillInfo.szName;
			nLevel			= 0;
			// A deadline equal to the current time means a newly set skill is already off
			// cooldown.
			fCanUseTime		= Time.time;
			fLeftTimeToUse	= 0.0f;
			bActive			= false;

			// nLockMPRate is set only for passive skills; for other types it keeps its previous
			// value.
			if( i_skillInfo.eType == SkillType.Passive )
				nLockMPRate	= i_skillInfo.nCostMP;
		}
	}

    public bool CreateArchive(SkillStatusArchive i_skillArchive)
    {
        if (fightSkillInfo == null)
        {
            return false;
        }
        i_skillArchive.nSkillID         = fightSkillInfo.nID;
        i_skillArchive.strName          = strName;
        i_skillArchive.nLevel			= nLevel;
        // Turns the absolute deadline into seconds still to wait. For example, deadline 130.0 at
        // Time.time 100.0 saves 30.0, and a deadline already passed is stored as 0.
        i_skillArchive.fLeftTimeToUse	= fCanUseTime - Time.time;
        if (i_skillArchive.fLeftTimeToUse < 0.0f)
            i_skillArchive.fLeftTimeToUse = 0.0f;

        i_skillArchive.bActive			= bActive;

        return true;
    }

    /// <summary>
    /// 读取存档
    /// </summary>
    /// <param name="i_skillArchive"></param>
    /// <returns></returns>
    public bool LoadArchive(SkillStatusArchive i_skillArchive)
    {
        // The definition is looked up again by ID instead of being read from the archive. On an
        // unknown ID, fightSkillInfo becomes null, false is returned and the other fields are left
        // unchanged.
        fightSkillInfo = Main.dataMgr.skillData.GetFightSkill(i_skillArchive.nSkillID);
        if (fightSkillInfo == null)
        {
            return false;
        }

        strName         = i_skillArchive.strName;

        nLevel			= i_skillArchive.nLevel;
		// Rebuilds the deadline on the current clock: 30.0 saved seconds loaded at Time.time 5.0
		// gives 35.0.
		fCanUseTime		= Time.time + i_skillArchive.fLeftTimeToUse;
		fLeftTimeToUse	= i_skillArchive.fLeftTimeToUse;
		bActive			= i_skillArchive.bActive;
		
    	if( fightSkillInfo.eType == SkillType.Passive )
			nLockMPRate = fightSkillInfo.nCostMP;

        return true;
    }

	public void SetSkillCtrl( SkillController i_skillCtrl )
	{
		skillCtrl = i_skillCtrl;
	}
	
	public float GetCDTime()
	{
		return fightSkillInfo.GetCDTime( nLevel );
	}
	
	public bool HasLearned()
	{
		return nLevel > 0;
	}
		
	public bool CanStudy()
	{
		// Both this check and CanUpgrade ask the controller; the level then separates them, so
		// level 0 can only be studied and any higher level can only be upgraded.
		return skillCtrl.CanUpgradeSkill( fightSkillInfo.nID ) && nLevel == 0;
	}

	public bool CanUpgrade()
	{
		return skillCtrl.CanUpgradeSkill( fightSkillInfo.nID ) && nLevel > 0;
	}
	
	public void UpgradeToTop()
	{
		nLevel = fightSkillInfo.nMaxSkillLevel;
	}
	
	public bool IsUpgradeToTop()
	{
		return nLevel == fightSkillInfo.nMaxSkillLevel;
	}
	
	public bool Active()
	{
		// Returning false when the skill is already active keeps a repeat call from restarting the
		// cooldown.
		if( bActive )
			return false;
			
		bActive	= true;
		// The cooldown length comes from the current level, so activating at a different level
		// changes the wait.
		fCanUseTime	= Time.time + GetCDTime();
		return true;
	}
	
	public bool InActive()
	{
		if( !bActive )
			return false;
			
		bActive	= false;
		return true;
	}
}
