/*
 * Tracks an actor's martial skills (WuGong, each holding a list of FightSkillStatus entries) and
 * inner skills (NeiGong, at most one of them current), and answers whether a skill ID can be
 * upgraded, cast or toggled. The constructor learns the skills listed for the actor's ID in
 * fightNpcData, and Init then selects the first inner skill and refills HP and MP, so Init belongs
 * after construction. Skill lookups scan every WuGong's arrFightSkill in learn order and stop at
 * the first matching skill ID. Active passive skills hold locked MP and added buffs, and the
 * current NeiGong's buffs are added when it is selected and removed when another is chosen.
 * CreateArchive and LoadArchive copy both lists and the current inner skill ID to and from a
 * SkillArchive.
 */
using UnityEngine;
using System.Collections;

public class SkillController
{
	/// <summary>
	/// Owner whose attrCtrl, buffCtrl, shortcutCtrl, stateCtrl and fighter are used for attributes,
	/// buffs, shortcuts, state checks and casting.
	/// </summary>
	Actor actor;
    public ArrayList arrWuGong = new ArrayList();    //武功列表
    public ArrayList arrNeiGong = new ArrayList();	//内功列表
	/// <summary>
	/// Set by this class only to an entry of arrNeiGong, or to null when none is selected or after
	/// a load finds no matching ID.
	/// </summary>
	public NeiGong	curNeiGong = null;
	
	/// <summary>
	/// If fightNpcData has no entry for the actor's ID, both lists stay empty. Skills are learned
	/// with i_bInitializing true, so no prompt text is shown.
	/// </summary>
	public SkillController(Actor i_actor)
	{
		actor = i_actor;
		
		FightCharacter fightNpcData = Main.dataMgr.fightNpcData.GetFightCharacter(actor.GetID());
		if(null != fightNpcData)
        {
			//学习武功
            foreach(int nWuGongID in fightNpcData.arrWuGongID)
            {
				LearnWuGong(nWuGongID, true);
				// Actors that are neither MajorPlayer nor Minor get every skill of each WuGong
				// raised to top level at once. This also runs when LearnWuGong rejects a duplicate
				// ID, and then it upgrades the WuGong already in the list.
				if(actor.attrCtrl.GetCharacterType() != FightCharacterType.MajorPlayer && actor.attrCtrl.GetCharacterType() != FightCharacterType.Minor)
					UpgradeWuGongToTop(nWuGongID);
			}
			
			if(actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor)
			{
				// Runs after the loop, so the level-based upgrade covers every WuGong just
				// learned.
				AutoUpgradeSkill();
			}
			
			//学习内功
			foreach(int nNeiGongID in fightNpcData.arrNeiGongID)
			{
				LearnNeiGong(nNeiGongID, true);
			}
		}
	}
	
	public void Init()
	{
		// Does nothing once an inner skill is current or when none is learned. Passing true to
		// SetCurNeiGong suppresses its prompt, and HP and MP are filled only after the inner
		// skill's buffs have been added.
		if(null == curNeiGong && arrNeiGong.Count > 0)
		{
			NeiGong neigong = (NeiGong)arrNeiGong[0];
			SetCurNeiGong(neigong.neiGongInfo.nID, true);
			
			//加满hp和mp
			actor.attrCtrl.HPMPToFull();
        }
	}
	
	/// <summary>
    /// 创建存档
    /// </summary>
    public void CreateArchive(SkillArchive i_skillArchive)
    {
		//创建武功存档
        i_skillArchive.wuGongArchiveList.Clear();
        // Each WuGong fills a fresh archive entry, and only entries whose CreateArchive returns
        // true are saved.
        foreach(WuGong wuGong in arrWuGong)
        {
            WuGongArchive wuGongArchive = new WuGongArchive();
            if (wuGong.CreateArchive(wuGongArchive))
            {
				i_skillArchive.wuGongArchiveList.Add(wuGongArchive);
            }
        }
		
		//创建内功存档
		i_skillArchive.neiGongArchiveList.Clear();
		foreach(NeiGong neiGong in arrNeiGong)
		{
			NeiGongArchive neiGongArchive = new NeiGongArchive();
			if(neiGong.CreateArchive(neiGongArchive))
			{
				i_skillArchive.neiGongArchiveList.Add(neiGongArchive);
			}
		}
		
		// 0 is stored when nothing is current; LoadArchive restores curNeiGong by matching this ID
		// against the IDs of the loaded NeiGong.
		if(null != curNeiGong)
			i_skillArchive.nCurNeigongID = curNeiGong.neiGongInfo.nID;
		else
			i_skillArchive.nCurNeigongID = 0;
    }
	
	/// <summary>
    /// 读取存档
    /// </summary>
    public void LoadArchive(SkillArchive i_skillArchive)
    {
		//读取武功存档
        arrWuGong.Clear();
        foreach(WuGongArchive wuGongArchive in i_skillArchive.wuGongArchiveList)
        {
            // The WuGong starts with null info and gets its data from the archive; entries that
            // fail to load are dropped, so the list can end up shorter than the archive.
            WuGong wuGong = new WuGong(null);
            if (wuGong.LoadArchive(wuGongArchive))
            {
                // Links the loaded WuGong back to this controller, the same step LearnWuGong
                // performs.
                wuGong.SetSkillCtrl(this);
                arrWuGong.Add(wuGong);
            }
        }
		
		//读取内功存档
		arrNeiGong.Clear();
		// Cleared before the loop so no reference to a discarded NeiGong survives. If several
		// loaded entries match the saved ID, the last one wins. No NeiGong buffs are added on this
		// path.
		curNeiGong = null;
		foreach(NeiGongArchive neiGongArchive in i_skillArchive.neiGongArchiveList)
		{
			NeiGong neiGong = new NeiGong();
			if(neiGong.LoadArchive(neiGongArchive))
			{
				arrNeiGong.Add(neiGong);
				if(neiGong.neiGongInfo.nID == i_skillArchive.nCurNeigongID)
				{
					curNeiGong = neiGong;
				}
			}
		}
    }
	
	/// <summary>
	/// 学会指定的武功和内功
	/// </summary>
	public bool UseSkillBook(int i_nWuGongID, int i_nNeiGongID)
	{
		//只有玩家和佣兵可已用秘籍
		if(actor.attrCtrl.GetCharacterType() != FightCharacterType.MajorPlayer && actor.attrCtrl.GetCharacterType() != FightCharacterType.Minor)
			return false;
		
		// An ID of 0 means no book for that kind. The inner skill is tried first, and the result
		// is true if either learn succeeds; both learns pass false, so their prompts are shown.
		bool bSuccess = false;
		
		if (i_nNeiGongID != 0)
            if (actor.skillCtrl.LearnNeiGong(i_nNeiGongID))
            {
				bSuccess = true;
            }		
		
		if(i_nWuGongID != 0)
			if (actor.skillCtrl.LearnWuGong(i_nWuGongID))
			{
				bSuccess = true;
			}
		
		return bSuccess;
	}
	
	/// <summary>
	/// 获取武功列表
	/// </summary>
	public ArrayList GetWuGong()
	{
		return arrWuGong;
	}
	
	/// <summary>
    /// 查找武功
    /// </summary>
    public FightSkillStatus GetSkillStatus(int i_nSkillID)
	{
        // Returns the first skill with this ID in learn order, or null; SetSkillName,
        // SkillMPIsEnough, the passive toggles and the realize methods all rely on it.
        foreach(WuGong wuGong in arrWuGong)
        {
            foreach(FightSkillStatus FightSkillStatus in wuGong.arrFightSkill)
            {
                if(FightSkillStatus.fightSkillInfo.nID == i_nSkillID)
                {
                    return FightSkillStatus;
                }
            }
        }
        return null;
    }
	
	/// <summary>
	/// 获取内功列表
	/// </summary>
	public ArrayList GetNeiGong()
	{
		return arrNeiGong;
	}
	
	public NeiGong GetCurNeiGong()
	{
		return curNeiGong;
	}
	
	/************************外部接口**********************/
	
	/// <summary>
    /// 改变武功名称
    /// </summary>
    public void SetSkillName(int i_nSkillID, string i_strName)
	{
        FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
        // Unknown IDs are ignored.
        if(null != fightSkillStatus)
        {
           fightSkillStatus.strName = i_strName;
        }	
    }
	
	/// <summary>
	/// 武功是否已学
	/// </summary>
	public bool IsWuGongLearned(int i_nWuGongID)
	{
		foreach(WuGong wuGongTemp in arrWuGong)
        {
            if(wuGongTemp.wuGongInfo.nID == i_nWuGongID)
                return true;
		}
		return false;
	}
	
	/// <summary>
    /// 获取指定技能是否学习过
    /// </summary>
    public bool IsSkillLearned(int i_nSkillID)
    {
        // Only the first skill with this ID decides the answer; an ID found in no WuGong counts as
        // not learned.
        foreach(WuGong wuGong in arrWuGong)
        {
            foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
                if(fightSkillStatus.fightSkillInfo.nID == i_nSkillID)
                {
                    return fightSkillStatus.HasLearned();
                }
            }
        }
        return false;
    }
	
	/// <summary>
    /// 技能是否可以升级
    /// </summary>
    public bool CanUpgradeSkill(int i_nSkillID)
	{
		//检测技能是否有效
        if(!SkillIsValid(i_nSkillID))
            return false;
		
		//查找指定技能
		foreach(WuGong wuGong in arrWuGong)
        {
            foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
                if(fightSkillStatus.fightSkillInfo.nID != i_nSkillID)
                {
                    continue;
                }
                // Example: level 3 with nMaxSkillLevel 5 gives true, and level 5 gives false.
                // SkillIsValid above has already checked the actor level and the preceding skill.
                return fightSkillStatus.nLevel < fightSkillStatus.fightSkillInfo.nMaxSkillLevel;
            }
        }
		
		//找不到指定武功
        return false;
    }
	
	/// <summary>
    /// 升级技能
    /// </summary>
    public bool UpgradeSkill(int i_nSkillID)
	{
		//不能升级技能
        if(!CanUpgradeSkill(i_nSkillID))
            return false;

        // Each upgrade costs exactly one SkillPoint. The level cap and validity are checked before
        // the points, so a shortage prompt only appears for a skill that could otherwise rise.
        int nSkillPoint = actor.attrCtrl.GetAttribute(AttributeType.SkillPoint);
        if(nSkillPoint < 1)
        {
            FightUIInterface.ShowPromptText(Localization.Localize("GameTip-pointNotEnough"), (int)PromptTextType.Normal, 3.0f);
            return false;
        }

		//查找指定技能
		foreach(WuGong wuGong in arrWuGong)
        {
            for(int i = 0; i < wuGong.arrFightSkill.Count; i++)
            {
                FightSkillStatus fightSkillStatus = (FightSkillStatus)wuGong.arrFightSkill[i];
                if(fightSkillStatus.fightSkillInfo.nID != i_nSkillID)
                {
                    continue;
                }
				//升级
				actor.attrCtrl.ChangeAttribute(AttributeType.SkillPoint, -1, true);
				// The point is deducted before the level rises; _UpgradeSkill also adds a shortcut
				// when the level reaches 1.
				_UpgradeSkill(fightSkillStatus);
                return true;
            }
        }
		
		//找不到指定武功
        return false;
    }
	
	/// <summary>
    /// 设置技能可使用时间（防止技能冷却中）
    /// </summary>
    public void SetSkillCanUseTime(int i_nSkillID)
	{
		//查找指定技能
		foreach(WuGong wuGong in arrWuGong)
        {
            foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
                if(fightSkillStatus.fightSkillInfo.nID != i_nSkillID)
                {
                    continue;
                }

                // Example: Time.time 10 and a CD of 2.5 give 12.5; CanUseSkill reports CDTime
                // while Time.time is below that.
                fightSkillStatus.fCanUseTime = Time.time + fightSkillStatus.GetCDTime();
                return;
            }
        }
    }

	/// <summary>
	/// 技能是否能释放
	/// </summary>
	public CantUseSkillReason CanUseSkill(int i_nSkillID)
	{
		//查找指定技能
		foreach(WuGong wuGong in arrWuGong)
        {
            // The checks run in a fixed order, learned first, then cooldown, then cost, so the
            // first failing one is the reason reported.
            foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
                if(fightSkillStatus.fightSkillInfo.nID != i_nSkillID)
                {
                    continue;
                }
				
				//是否学会
				if(!fightSkillStatus.HasLearned())
				{
					return CantUseSkillReason.NotLearned;
				}

                //是否已冷却
                if (Time.time < fightSkillStatus.fCanUseTime)
                {
                    return CantUseSkillReason.CDTime;
                }

                //查看hp和mp是否足够
				if(fightSkillStatus.fightSkillInfo.eType == SkillType.Initiative)
				{
					// HP is checked before MP, so a skill short of both reports HPNotEnough. Skill
					// types other than Initiative and Passive skip every cost check.
					CantUseSkillReason checkResult = CostIsEnough(fightSkillStatus.fightSkillInfo);
		            if(checkResult == CantUseSkillReason.HPNotEnough)
		            {
		                return CantUseSkillReason.HPNotEnough;
		            }
		            else if(checkResult == CantUseSkillReason.MPNotEnough)
		            {
		                return CantUseSkillReason.MPNotEnough;
		            }
				}
				else if(fightSkillStatus.fightSkillInfo.eType == SkillType.Passive)
				{
					if(fightSkillStatus.bActive)
					{
						return CantUseSkillReason.Actived;
					}
					
					// A passive skill is ready only if the actor can lock its nLockMPRate share of
					// MP, the same amount ActivePassiveSkill locks.
					if(!actor.attrCtrl.CanLockMP(fightSkillStatus.nLockMPRate))
					{
						return CantUseSkillReason.LeftMPNotEnough;
					}
				}

				//技能可以使用
				return CantUseSkillReason.None;
            }
        }
		
		// An ID found in no WuGong is reported the same way as an unlearned skill.
		return CantUseSkillReason.NotLearned;
    }
	
	/// <summary>
	/// Runs the cost checks of CanUseSkill without the cooldown check. Unlike CanUseSkill, an
	/// already active passive skill counts as usable here.
	/// </summary>
	public bool SkillMPIsEnough(int i_nSkillID)
	{
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
		if(null == fightSkillStatus)
			return false;
		
		if( !fightSkillStatus.HasLearned() )
			return false;
		
		if(fightSkillStatus.fightSkillInfo.eType == SkillType.Initiative)
		{
			CantUseSkillReason checkResult = CostIsEnough(fightSkillStatus.fightSkillInfo);
            if(checkResult == CantUseSkillReason.HPNotEnough)
            {
                return false;
            }
            else if(checkResult == CantUseSkillReason.MPNotEnough)
            {
                return false;
            }
		}
		else if(fightSkillStatus.fightSkillInfo.eType == SkillType.Passive)
		{
			if(fightSkillStatus.bActive)
			{
				return true;
			}
			
			if(!actor.attrCtrl.CanLockMP(fightSkillStatus.nLockMPRate))
			{
				return false;
			}
		}
		
        return true;
	}

	
	/// <summary>
	/// 获取融会技能表
	/// </summary>
	public ArrayList GetRealizeSkillInfo(int i_nSrcSkillID, int i_nItemID)
	{
		//没有这个物品
		if(!Main.itemMgr.HaveItem(i_nItemID))
			return null;
		
		//没到顶级
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSrcSkillID);
        // Fusion needs the item in the inventory and the source skill at top level; otherwise null
        // comes back, which RealizeSkill treats as failure.
        if(null == fightSkillStatus || !fightSkillStatus.IsUpgradeToTop())
			return null;
		
		return Main.dataMgr.realizationData.GetDestSkill(i_nSrcSkillID, i_nItemID);
	}

    /// <summary>
    /// 融会武功(融会成功返回新武功ID,否则返回0)
    /// </summary>
    public int RealizeSkill(int i_nSrcSkillID, int i_nItemID)
	{
		ArrayList realizeSkillInfoList = GetRealizeSkillInfo(i_nSrcSkillID, i_nItemID);
		if(null == realizeSkillInfoList)
		{
			return 0;
		}
		
		//获取随机数
		int nRandom = (int)(100 * UnityEngine.Random.value);
		int nRatioSum = 0;
		foreach(RealizeSkillInfo realizeSkillInfo in realizeSkillInfoList)
		{
			nRatioSum += realizeSkillInfo.nRatio;
			if(nRandom < nRatioSum)
			{                				
				//扣掉融会道具
				Main.itemMgr.DropItem(i_nItemID, 1);
				//替换武功
				ConvertToNewSkill(i_nSrcSkillID, realizeSkillInfo.nSkillID);
				return realizeSkillInfo.nSkillID;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// 设置新的内功
	/// </summary>
	public bool SetCurNeiGong(int i_nNeiGongID, bool i_bInitializing = false)
	{
		//是否和当前内功相同
		if(null != curNeiGong && curNeiGong.neiGongInfo.nID == i_nNeiGongID)
		{
			// Reselecting the current inner skill changes nothing and reports false.
			return false;
		}

		// Removes the old inner skill's buffs before the new one's are added.
		CancelCurNeiGong();
		
		//查找指定内功
		foreach(NeiGong neiGong in arrNeiGong)
        {
            if(neiGong.neiGongInfo.nID != i_nNeiGongID)
            {
                continue;
            }
			
			//应用新的内功
			curNeiGong = neiGong;
			//获取内功buff
			foreach(int nBuffID in curNeiGong.neiGongInfo.buffList)
			{
				actor.buffCtrl.AddBuff(nBuffID, actor);
			}
			
			//提示玩家
			if(!i_bInitializing)
				FightUIInterface.ShowPromptText(Localization.Localize("GameTip-jihuoneigong") + curNeiGong.neiGongInfo.szName, (int)PromptTextType.ImportantInfo, 3);
			return true;
		}
		
		return false;
	}
	
	public bool UsePassiveSkill(int i_nSkillID)
	{
		// The stateCtrl check comes first, with a prompt, before the skill is looked up.
		if(!actor.stateCtrl.CanUseSkill())
		{
			FightUIInterface.ShowPromptText(Localization.Localize("GameTip-zanshiNotUse"), (int)PromptTextType.Normal, 3.0f);
            return false;
		}
		
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
		if(null == fightSkillStatus)
			return false;
		
		// Works as a toggle: an inactive skill goes through fighter.UseSkill, and an active one is
		// switched off directly.
		if(!fightSkillStatus.bActive)
		{
			return actor.fighter.UseSkill(fightSkillStatus.fightSkillInfo.nID, null);
		}
		else
		{
			return InActivePassiveSkill(fightSkillStatus.fightSkillInfo.nID);
		}
	}
	
	public void RefreshPassiveSkill()
	{
		// IDs are collected first so that all skills are switched off before any is switched on
		// again, which releases all locked MP and buffs and then relocks and re-adds them. A skill
		// whose MP can no longer be locked stays off.
		ArrayList arrTemp = new ArrayList();
		//先关闭
		foreach(WuGong wugong in arrWuGong)
		{
			foreach(FightSkillStatus skillStatus in wugong.arrFightSkill)
			{
				if(skillStatus.bActive)
				{
					arrTemp.Add(skillStatus.fightSkillInfo.nID);
				}
			}
		}
		
		foreach(int nSkillID in arrTemp)
		{
			InActivePassiveSkill(nSkillID);
		}
		
		//再开启
		foreach(int nSkillID in arrTemp)
		{
			ActivePassiveSkill(nSkillID);
		}
	}
	
	/// <summary>
	/// 激活被动技能
	/// </summary>
	public bool ActivePassiveSkill(int i_nSkillID)
	{
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
		if(null == fightSkillStatus || fightSkillStatus.bActive)
			return false;
		
		//锁定mp
		if(actor.attrCtrl.LockMP(fightSkillStatus.nLockMPRate))
		{
			if(fightSkillStatus.Active())
			{
				foreach(int nBuffID in fightSkillStatus.fightSkillInfo.arrAddBuffList)
				{
					//给自己(被动技能用)添加Buff
					actor.buffCtrl.AddBuff(nBuffID, actor);
				}
				
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
    /// 取消激活被动技能
    /// </summary>
    public bool InActivePassiveSkill(int i_nSkillID)
    {
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
        if(null == fightSkillStatus)
            return false;
		
		// Unlocks the same nLockMPRate and removes the same arrAddBuffList that ActivePassiveSkill
		// used, but only when InActive() returns true.
		if(fightSkillStatus.InActive())
        {
            //解锁mp
            actor.attrCtrl.UnlockMP(fightSkillStatus.nLockMPRate);
			
			foreach(int nBuffID in fightSkillStatus.fightSkillInfo.arrAddBuffList)
			{
				//去掉Buff
				actor.buffCtrl.RemoveBuff(nBuffID);
			}
			
			return true;
		}

        return false;
	}
	
	public bool CanMoveToShortcutItem(int i_nSkillID)
	{
		FightSkillStatus fightSkillStatus = GetSkillStatus(i_nSkillID);
		if(null == fightSkillStatus)
			return false;

		// Only learned skills can be placed on the shortcut bar.
		return fightSkillStatus.HasLearned();
	}
	
	/// <summary>
	/// 随着等级自动提升武功（庸兵用）
	/// </summary>
	public void AutoUpgradeSkill()
	{
		// Each unlearned skill whose nNeedLevel is at most the actor's level jumps straight to top
		// level. Skills already learned are left as they are, even below top level.
		int nLevel = actor.attrCtrl.GetAttribute(AttributeType.Level);
		foreach(WuGong wuGong in arrWuGong)
        {
            for(int i = 0; i < wuGong.arrFightSkill.Count; i++)
            {
                FightSkillStatus fightSkillStatus = (FightSkillStatus)wuGong.arrFightSkill[i];
				if(fightSkillStatus.HasLearned())
					continue;
				
				if(nLevel >= fightSkillStatus.fightSkillInfo.nNeedLevel)
				{
					fightSkillStatus.UpgradeToTop();
				}
			}	
		}	
	}
	
	/************************内部调用**********************/

	/// <summary>
    /// 习得武功
    /// </summary>
    bool LearnWuGong(int i_nWuGongID, bool i_bInitializing = false)
    {
		// A duplicate ID is rejected with false.
		foreach(WuGong wuGongTemp in arrWuGong)
        {
            if(wuGongTemp.wuGongInfo.nID == i_nWuGongID)
                return false;
		}
		
        WuGongInfo wuGongInfo = Main.dataMgr.wuGongData.GetWuGongInfo(i_nWuGongID);
        if(null == wuGongInfo)
            return false;

        WuGong newWuGong = new WuGong(wuGongInfo);
        // A WuGong with no fight skills is rejected before it is added to the list.
        if(0 >= newWuGong.arrFightSkill.Count)
            return false;

		newWuGong.SetSkillCtrl(this);
        arrWuGong.Add(newWuGong);

		//学习之后，对应的技能就第1级
		FightSkillStatus fightSkillStatus = (FightSkillStatus)newWuGong.arrFightSkill[0];
		// Raises the WuGong's first skill from its starting level; if that level was 0, the skill
		// becomes learned and gets a shortcut.
		_UpgradeSkill(fightSkillStatus);
		
		if(!i_bInitializing)
		{
			FightUIInterface.ShowPromptText(Localization.Localize("GameTip-learnwugong") + wuGongInfo.szName, (int)PromptTextType.ImportantInfo, 3);
		}
		return true;
    }

    /// <summary>
    /// 习得内功
    /// </summary>
    bool LearnNeiGong(int i_nNeiGongID, bool i_bInitializing = false)
    {
		// Duplicate or unknown IDs are rejected with false. A newly learned inner skill is not
		// made current; SetCurNeiGong or Init does that.
		foreach(NeiGong neiGongTemp in arrNeiGong)
        {
            if(neiGongTemp.neiGongInfo.nID == i_nNeiGongID)
                return false;
		}
		
		//读取内功数据
		NeiGongInfo neiGongInfo = Main.dataMgr.neiGongData.GetNeiGongInfo(i_nNeiGongID);
		if(null == neiGongInfo)
			return false;
		
		NeiGong neiGong = new NeiGong();
		neiGong.neiGongInfo = neiGongInfo;
		neiGong.nLevel = 1;
	
		//学会内功，直接1级
		arrNeiGong.Add(neiGong);
		
		if(!i_bInitializing)
		{
			FightUIInterface.LearnNGOpenXSWnd();
			FightUIInterface.ShowPromptText(Localization.Localize("GameTip-learnwugong") + neiGongInfo.szName, (int)PromptTextType.ImportantInfo, 3);
		}
        return true;
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    void _UpgradeSkill(FightSkillStatus i_skillStatus)
    {
        i_skillStatus.nLevel++;
        // The shortcut is added only on the step to level 1, so later upgrades do not add it
        // again.
        if(i_skillStatus.nLevel == 1)
        {
			actor.shortcutCtrl.AddSkillShortcut(i_skillStatus);
        }
        // Sets a global flag rather than updating UI directly.
        Main.bUpdateUI = true;
    }
    
    /// <summary>
    /// 提升到顶级
    /// </summary>
    void UpgradeWuGongToTop(int i_nWuGongID)
    {
        // Only the first WuGong with this ID is upgraded.
        foreach (WuGong wuGong in arrWuGong)
		{
			if (wuGong.wuGongInfo.nID != i_nWuGongID)
			{
				continue;
			}
			
			foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
				fightSkillStatus.UpgradeToTop();
			}
			break;
		}
	}
	
	/// <summary>
	/// 消耗是否足够
	/// </summary>
	CantUseSkillReason CostIsEnough(FightSkillInfo i_skill)
	{
		// A cost of 0 or less never blocks. Example: nCostMP 20 with MP 15 gives MPNotEnough.
		if(i_skill.nCostHP > 0 && actor.attrCtrl.GetAttribute(AttributeType.HP) < i_skill.nCostHP)
		{
            return CantUseSkillReason.HPNotEnough;
        }
	
        if(i_skill.nCostMP > 0 && actor.attrCtrl.GetAttribute(AttributeType.MP) < i_skill.nCostMP)
        {
            return CantUseSkillReason.MPNotEnough;
        }

		return CantUseSkillReason.None;
	}
	
	/// <summary>
    /// 技能是否有效
    /// </summary>
    bool SkillIsValid(int i_nSkillID)
	{
		//检测技能是否存在
        FightSkillInfo skill = Main.dataMgr.skillData.GetFightSkill(i_nSkillID);	//返回的skill是静态数据
        if(null == skill)
            return false;

		//检测等级
		int nLevel = actor.attrCtrl.GetAttribute(AttributeType.Level);
        if(nLevel < skill.nNeedLevel)
        {
           return false;
        }

		//是否已学会
        foreach(WuGong wuGong in arrWuGong)
        {
            // Besides the actor level, a skill is valid only when the skill just before it in the
            // same WuGong has level above 0; the first skill is always valid. Example: with skills
            // A (level 2), B (level 0) and C, B is valid but C is not.
            bool bNeedJudge = true;
            foreach(FightSkillStatus fightSkillStatus in wuGong.arrFightSkill)
            {
                if(fightSkillStatus.fightSkillInfo.nID != i_nSkillID)
                {
                    bNeedJudge = fightSkillStatus.nLevel > 0;
                }
                else
                {
                    return bNeedJudge;
                }
            }
        }

        return false;
    }

	/// <summary>
	/// 取消当前内功
	/// </summary>
	void CancelCurNeiGong()
	{
		if(null == curNeiGong)
			return;
		
		//获取内功buff
		foreach(int nBuffID in curNeiGong.neiGongInfo.buffList)
		{
			// Buffs are removed by the nID from buffData, so buff IDs missing from that table are
			// not removed. curNeiGong itself is not cleared here; SetCurNeiGong reassigns it.
			BuffInfo BuffInfo = Main.dataMgr.buffData.GetBuffInfo(nBuffID);	 //返回的buff是静态数据
            if (null != BuffInfo)
            {
				actor.buffCtrl.RemoveBuff(BuffInfo.nID);
			}
		}
		
	}
	
	/// <summary>
    /// 替换成新的技能
    /// </summary>
    void ConvertToNewSkill(int nSrcSkillID, int nDestSkillID)
	{
		FightSkillStatus fightSkillStatus = GetSkillStatus(nSrcSkillID);
		if(null == fightSkillStatus)
			return;
		
		//如果被动技能已激活，关闭
		if(fightSkillStatus.fightSkillInfo.eType == SkillType.Passive)
		{
			// A passive source is switched off while it still has its old data, so its MP rate and
			// buffs are the ones released.
			InActivePassiveSkill(nSrcSkillID);
		}
		
		FightSkillInfo newFightSkillInfo = Main.dataMgr.skillData.GetFightSkill(nDestSkillID);
		if(null != newFightSkillInfo)
		{
			//静态数据改成新的
			fightSkillStatus.SetSkill(newFightSkillInfo);
			fightSkillStatus.SetSkillCtrl(this);
			//升级新的技能
			fightSkillStatus.UpgradeToTop();
		}
	}
}
