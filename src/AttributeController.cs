/*
 * Keeps the combat attributes, team and identity of one actor, loaded from NPC and fight-character
 * config data, and answers or applies every read and change to them. All values live in one
 * Hashtable keyed by AttributeType; reads go through GetFullAttribute, which adds percent buffs,
 * and GetAttribute, which also takes the locked share off MaxMP. Writes go through ChangeAttribute
 * or ChangeExtraAttribute, which clamp HP and MP against their current maximums and recompute
 * derived stats from the primary ones. Experience gains run DealLevel and Upgrade, which raise
 * stats and refill HP and MP. Update must be called each frame to drive the once-per-interval
 * regeneration and the low-HP alert.
 */
using System;
using System.Collections;
using UnityEngine;

public class AttributeController
{
	/// <summary>
	/// Fills name, sex and resource from NPC info, then team, exp and the attribute table from the
	/// fight character. If NPC info is missing the table stays empty; if only the fight character
	/// is missing, eFightType becomes None and the table also stays empty. In both cases most
	/// getters then return false or -1.
	/// </summary>
	public AttributeController(Actor i_actor)
	{
		actor = i_actor;
		NPCInfo npcInfo = Main.dataMgr.npcData.GetNPCInfo(actor.GetID());
		if (npcInfo == null)
		{
			return;
		}
		szName = npcInfo.szName;
		eSexType = npcInfo.eSexType;
		strResourceID = npcInfo.szResource;
		FightCharacter fightCharacter = Main.dataMgr.fightNpcData.GetFightCharacter(actor.GetID());
		if (fightCharacter == null)
		{
			eFightType = FightCharacterType.None;
			return;
		}
		eFightType = fightCharacter.eType;
		eTeam = fightCharacter.eTeam;
		eOriginTeam = fightCharacter.eTeam;
		eFightTeam = fightCharacter.eFightTeam;
		bDisappear = fightCharacter.bDisappear;
		nExp = fightCharacter.nExp;
		// Each configured attribute gets 0, its GetMaxValue cap and the configured value.
		// Hashtable.Add throws on a duplicate key, so the configured list must not itself contain
		// HP, MP, MaxSP, SP, ChouHen, SkillPoint or Exp, which are added below.
		foreach (FightAtt fightAtt in fightCharacter.GetAttributeList())
		{
			AttributeType attributeType = (AttributeType)fightAtt.key;
			int attValue = fightAtt.attValue;
			int maxValue = GetMaxValue(attributeType);
			Attribute attribute = new Attribute(attributeType, 0, maxValue, attValue);
			this.htAttribute.Add(attributeType, attribute);
		}
		// HP and MP are added after the configured list so they can start at the configured MaxHP
		// and effective MaxMP. MaxSP starts at its cap of 300, and SP, ChouHen, SkillPoint and Exp
		// start at 0.
		Attribute attribute2 = new Attribute(AttributeType.HP, 0, GetMaxValue(AttributeType.HP), GetAttribute(AttributeType.MaxHP));
		this.htAttribute.Add(AttributeType.HP, attribute2);
		Attribute attribute3 = new Attribute(AttributeType.MP, 0, GetMaxValue(AttributeType.MP), GetAttribute(AttributeType.MaxMP));
		this.htAttribute.Add(AttributeType.MP, attribute3);
		Attribute attribute4 = new Attribute(AttributeType.MaxSP, 0, GetMaxValue(AttributeType.MaxSP), GetMaxValue(AttributeType.MaxSP));
		this.htAttribute.Add(AttributeType.MaxSP, attribute4);
		Attribute attribute5 = new Attribute(AttributeType.SP, 0, GetMaxValue(AttributeType.SP), 0);
		this.htAttribute.Add(AttributeType.SP, attribute5);
		Attribute attribute6 = new Attribute(AttributeType.ChouHen, 0, GetMaxValue(AttributeType.ChouHen), 0);
		this.htAttribute.Add(AttributeType.ChouHen, attribute6);
		Attribute attribute7 = new Attribute(AttributeType.SkillPoint, 0, GetMaxValue(AttributeType.SkillPoint), 0);
		this.htAttribute.Add(AttributeType.SkillPoint, attribute7);
		Attribute attribute8 = new Attribute(AttributeType.Exp, 0, GetMaxValue(AttributeType.Exp), 0);
		this.htAttribute.Add(AttributeType.Exp, attribute8);
		// Only these two types get their derived stats from the primary stats. That step needs
		// MaxHP and the eight attack and defence entries to be in the table already.
		if (this.GetCharacterType() == FightCharacterType.MajorPlayer || this.GetCharacterType() == FightCharacterType.Minor)
		{
			this.UpdateClass2Attribute();
		}
		this.fPreUpdateTime = Time.time;
		this.fPreHPChangeTime = Time.time;
	}

	/// <summary>
	/// Maps a type to a fixed text key. MaxHP and HP share one key, MaxMP and MP share another, and
	/// any type not listed here gives string.Empty.
	/// </summary>
	public static string GetAttributeName(AttributeType i_eType)
	{
		switch (i_eType)
		{
		case AttributeType.Level:
			return "UIActorSummary-Level";
		case AttributeType.TiZhi:
			return "AttributeWindow-TiZhi";
		case AttributeType.TiZhiChengZhang:
			return "AttributeWindow-TiZhiChengZhang";
		case AttributeType.GenGu:
			return "AttributeWindow-GenGu";
		case AttributeType.GenGuChengZhang:
			return "AttributeWindow-GenGuChengZhang";
		case AttributeType.LiDao:
			return "AttributeWindow-LiDao";
		case AttributeType.LiDaoChengZhang:
			return "AttributeWindow-LiDaoChengZhang";
		case AttributeType.ShenFa:
			return "AttributeWindow-ShenFa";
		case AttributeType.ShenFaChengZhang:
			return "AttributeWindow-ShenFaChengZhang";
		case AttributeType.YuanQi:
			return "AttributeWindow-YuanQi";
		case AttributeType.YuanQiChengZhang:
			return "AttributeWindow-YuanQiChengZhang";
		case AttributeType.MaxHP:
			return "AttributeWindow-QiXue";
		case AttributeType.HPRecovery:
			return "AttributeWindow-QiXueChengZhang";
		case AttributeType.MaxMP:
			return "AttributeWindow-NeiLi";
		case AttributeType.MPRecovery:
			return "AttributeWindow-NeiLiChengZhang";
		case AttributeType.WuLiGongJi:
			return "AttributeWindow-WuLiAtt";
		case AttributeType.WuLiFangYu:
			return "AttributeWindow-WuLiDef";
		case AttributeType.YinXingNeiGongShangHai:
			return "AttributeWindow-YinXNGHurt";
		case AttributeType.YangXingNeiGongShangHai:
			return "AttributeWindow-YangXNGHurt";
		case AttributeType.DuXingNeiGongShangHai:
			return "AttributeWindow-DuXingNGHurt";
		case AttributeType.HunYuanNeiGongShangHai:
			return "AttributeWindow-HunYuanNGHurt";
		case AttributeType.ZhaoShiMingZhong:
			return "BagWindow-ZhaoShiMingZhong";
		case AttributeType.YinXingNeiGongFangYu:
			return "AttributeWindow-YinXingNGDef";
		case AttributeType.YangXingNeiGongFangYu:
			return "AttributeWindow-YangXingNGDef";
		case AttributeType.DuXingNeiGongFangYu:
			return "AttributeWindow-DuXingNGDef";
		case AttributeType.HunYuanNeiGongFangYu:
			return "AttributeWindow-HunYuanNGDef";
		case AttributeType.ShanBi:
			return "AttributeWindow-ShanDuo";
		case AttributeType.WuLiMingZhong:
			return "AttributeWindow-WuLiMingZhong";
		case AttributeType.ZuiDaYiDongSuDu:
			return "AttributeWindow-ZuiDaYiDongSuDu";
		case AttributeType.JiTui:
			return "AttributeWindow-JiTui";
		case AttributeType.YunGongSuDuJiaCheng:
			return "AttributeWindow-YunGongSuDuJiaCheng";
		case AttributeType.HuiXin:
			return "AttributeWindow-HuiXin";
		case AttributeType.BiSha:
			return "AttributeWindow-BiSha";
		case AttributeType.WuLiPoFang:
			return "AttributeWindow-WuLiPoFang";
		case AttributeType.NeiGongPoFang:
			return "AttributeWindow-NeiGongPoFang";
		case AttributeType.ZhiLiaoXiaoGuo:
			return "AttributeWindow-ZhiLiaoXiaoGuo";
		case AttributeType.JiangZhi:
			return "AttributeWindow-JiangZhi";
		case AttributeType.BaTi:
			return "AttributeWindow-BaTi";
		case AttributeType.JianShang:
			return "AttributeWindow-JianShang";
		case AttributeType.QiangGong:
			return "AttributeWindow-QiangGong";
		case AttributeType.JiFei:
			return "AttributeWindow-JiFei";
		case AttributeType.YinXingKangXing:
			return "AttributeWindow-YinXingKangXing";
		case AttributeType.YangXingKangXing:
			return "AttributeWindow-YangXingKangXing";
		case AttributeType.DuXingKangXing:
			return "AttributeWindow-DuXingKangXing";
		case AttributeType.HunYuanKangXing:
			return "AttributeWindow-HunYuanKangXing";
		case AttributeType.HP:
			return "AttributeWindow-QiXue";
		case AttributeType.MP:
			return "AttributeWindow-NeiLi";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Replaces the archive's list with fresh Attribute copies of every entry, so later changes to
	/// the live table don't reach the archive. The list order follows Hashtable enumeration, which
	/// is unordered.
	/// </summary>
	public void CreateArchive(AttributeArchive i_attributeArchive)
	{
		i_attributeArchive.szName = this.szName;
		i_attributeArchive.eTeam = this.eTeam;
		i_attributeArchive.arrAttributeList.Clear();
		foreach (object obj in this.htAttribute)
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
			Attribute attribute = (Attribute)dictionaryEntry.Value;
			Attribute attribute2 = new Attribute();
			attribute2.eType = attribute.eType;
			attribute2.nMaxValue = attribute.nMaxValue;
			attribute2.nMinValue = attribute.nMinValue;
			attribute2.nBaseValue = attribute.nBaseValue;
			attribute2.nExtraValue = attribute.nExtraValue;
			attribute2.nLockRate = attribute.nLockRate;
			i_attributeArchive.arrAttributeList.Add(attribute2);
		}
	}

	/// <summary>
	/// An empty archived name keeps the current one. The table is cleared and rebuilt from the list
	/// alone, so types missing from the archive vanish, and a repeated eType in the list makes Add
	/// throw. HP and MP are not re-clamped here.
	/// </summary>
	public void LoadArchive(AttributeArchive i_attributeArchive)
	{
		if (i_attributeArchive.szName.CompareTo(string.Empty) != 0)
		{
			this.szName = i_attributeArchive.szName;
		}
		this.eTeam = i_attributeArchive.eTeam;
		this.htAttribute.Clear();
		foreach (Attribute attribute in i_attributeArchive.arrAttributeList)
		{
			Attribute attribute2 = new Attribute();
			attribute2.eType = attribute.eType;
			attribute2.nMaxValue = attribute.nMaxValue;
			attribute2.nMinValue = attribute.nMinValue;
			attribute2.nBaseValue = attribute.nBaseValue;
			attribute2.nExtraValue = attribute.nExtraValue;
			attribute2.nLockRate = attribute.nLockRate;
			this.htAttribute.Add(attribute.eType, attribute2);
		}
	}

	/// <summary>
	/// The assignment comes before the type check, so the early return for MajorPlayer only skips
	/// the UI notification.
	/// </summary>
	public void SetTeam(TeamFlag eTeamFlag)
	{
		this.eTeam = eTeamFlag;
		if (this.GetCharacterType() == FightCharacterType.MajorPlayer)
		{
			Debug.Log("major cant change team!!!");
			return;
		}
		FightUIInterface.UpdataPlayMsg(UIUpdateDataType.TeamFlag, 0);
	}

	public string GetName()
	{
		return this.szName;
	}

	public void SetName(string i_strName)
	{
		this.szName = i_strName;
	}

	public SexType GetSexType()
	{
		return this.eSexType;
	}

	public FightCharacterType GetCharacterType()
	{
		return this.eFightType;
	}

	public string GetResourceID()
	{
		return this.strResourceID;
	}

	public bool IsNPC()
	{
		return this.eFightType == FightCharacterType.BOSS || this.eFightType == FightCharacterType.NPC;
	}

	public TeamFlag GetTeam()
	{
		return this.eTeam;
	}

	public TeamFlag GetOriginTeam()
	{
		return this.eOriginTeam;
	}

	public TeamFlag GetFightTeam()
	{
		return this.eFightTeam;
	}

	public bool IsDisappearAfterDeath()
	{
		return this.bDisappear;
	}

	public int GetDeathExp()
	{
		return this.nExp;
	}

	public bool IsAbsoluteNeutral()
	{
		return this.eTeam == TeamFlag.None;
	}

	/// <summary>
	/// PassiveFight counts as neutral here but not in IsAbsoluteNeutral, which IsEnemy uses to tell
	/// the two apart.
	/// </summary>
	public bool IsNeutral()
	{
		return this.eTeam == TeamFlag.None || this.eTeam == TeamFlag.PassiveFight;
	}

	public bool IsFriend(Actor i_actor)
	{
		return !this.IsNeutral() && this.GetTeam() == i_actor.attrCtrl.GetTeam();
	}

	/// <summary>
	/// A neutral self is never hostile, and an absolutely neutral target is never an enemy. A
	/// PassiveFight target is an enemy only when this actor is the controlled one. Otherwise,
	/// differing teams decide. Example: Player self against a PassiveFight target gives true only
	/// if actor.IsBeControlled().
	/// </summary>
	public bool IsEnemy(Actor i_actor)
	{
		if (this.IsNeutral())
		{
			return false;
		}
		if (i_actor.attrCtrl.IsAbsoluteNeutral())
		{
			return false;
		}
		if (i_actor.attrCtrl.IsNeutral())
		{
			return this.actor.IsBeControlled();
		}
		return this.GetTeam() != i_actor.attrCtrl.GetTeam();
	}

	/// <summary>
	/// Attackable when the attacker's team differs and this actor's team isn't None; a PassiveFight
	/// actor can only be attacked by a MajorPlayer.
	/// </summary>
	public bool CanBeAttacked(FightCharacterType i_eCharacterType, TeamFlag i_eTeamFlag)
	{
		return this.actor.attrCtrl.GetTeam() != i_eTeamFlag && this.actor.attrCtrl.GetTeam() != TeamFlag.None && (this.actor.attrCtrl.GetTeam() != TeamFlag.PassiveFight || i_eCharacterType == FightCharacterType.MajorPlayer);
	}

	/// <summary>
	/// The Hashtable indexer returns null for a missing key, so an actor without an HP entry is
	/// never reported dead.
	/// </summary>
	public bool IsDead()
	{
		Attribute attribute = (Attribute)this.htAttribute[AttributeType.HP];
		return attribute != null && attribute.GetValue() == 0;
	}

	/// <summary>
	/// Runs regeneration at most once per s_fRecoverTime seconds of game time. For the controlled
	/// actor it also sets the HP-bar alert. Example: MaxHP 1000 gives the alert at HP 299 but not
	/// at 300.
	/// </summary>
	public void Update()
	{
		if (Time.time > this.fPreUpdateTime + AttributeController.s_fRecoverTime)
		{
			this.AttrAutoRecover();
			this.fPreUpdateTime = Time.time;
			if (this.actor.IsBeControlled())
			{
				int attribute = this.GetAttribute(AttributeType.MaxHP);
				int attribute2 = this.GetAttribute(AttributeType.HP);
				FightUIInterface.SetRoleXueTiaoState((float)attribute2 < (float)attribute * AttributeController.s_fHPAlartPercent);
			}
		}
	}

	/// <summary>
	/// Only MaxMP is cut by its lock rate, with integer division. Example: full 200 and lock 25
	/// give 200 * 75 / 100 = 150.
	/// </summary>
	public int GetAttribute(AttributeType i_eType)
	{
		int fullAttribute = this.GetFullAttribute(i_eType);
		if (i_eType == AttributeType.MaxMP && this.htAttribute.Contains(i_eType))
		{
			Attribute attribute = (Attribute)this.htAttribute[i_eType];
			return fullAttribute * (100 - attribute.GetLockRate()) / 100;
		}
		return fullAttribute;
	}

	/// <summary>
	/// HPDec and MPDec are computed as the missing amount below the effective maximum and are never
	/// looked up in the table. Any other absent type returns -1.
	/// </summary>
	public int GetFullAttribute(AttributeType i_eType)
	{
		if (i_eType == AttributeType.HPDec)
		{
			return this.GetAttribute(AttributeType.MaxHP) - this.GetAttribute(AttributeType.HP);
		}
		if (i_eType == AttributeType.MPDec)
		{
			return this.GetAttribute(AttributeType.MaxMP) - this.GetAttribute(AttributeType.MP);
		}
		if (!this.htAttribute.Contains(i_eType))
		{
			return -1;
		}
		int num = 0;
		Attribute attribute = (Attribute)this.htAttribute[i_eType];
		num = attribute.GetValue();
		// Adds each plain AttributePercent buff that targets this type, taking a percentage of the
		// source attribute's raw value without buffs. Example: source 500 and percent 10 add
		// (int)50f = 50. Buffs whose source type is absent are skipped.
		if (this.actor.buffCtrl != null)
		{
			ArrayList buffList = this.actor.buffCtrl.GetBuffList();
			foreach (object obj in buffList)
			{
				Buff buff = (Buff)obj;
				if (buff.buffInfo.eAttributeType == i_eType && buff.buffInfo.eType3 == BuffType3.None && buff.buffInfo.eActionType == global::BuffActionType.AttributePercent && buff.buffInfo.eSrcObjectType == BuffEffectSrcObjectType.None && this.htAttribute.Contains(buff.buffInfo.eSrcAttributeType))
				{
					Attribute attribute2 = (Attribute)this.htAttribute[buff.buffInfo.eSrcAttributeType];
					int num2 = (int)((float)attribute2.GetValue() * buff.buffInfo.nSrcAttributePercent / 100f);
					num += num2;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Returns false for types not in the table. HP and MP changes go through the clamping setters
	/// and return early; every other type changes its base value and then gets a type-specific
	/// follow-up.
	/// </summary>
	public bool ChangeAttribute(AttributeType i_eType, int i_nValue, bool i_bUpdateUI = true)
	{
		if (!this.htAttribute.Contains(i_eType))
		{
			return false;
		}
		Attribute attribute = (Attribute)this.htAttribute[i_eType];
		if (i_eType == AttributeType.HP)
		{
			// Only nonzero HP changes during a fight restart the three-second HP display window
			// used by SetNameHPDisplay. Regeneration in a fight counts too.
			if (i_nValue != 0 && this.actor.stateCtrl.IsInFight())
			{
				this.fPreHPChangeTime = Time.time;
			}
			this.SetHP(attribute.GetValue() + i_nValue, i_bUpdateUI);
			return true;
		}
		if (i_eType == AttributeType.MP)
		{
			this.SetMP(attribute.GetValue() + i_nValue, i_bUpdateUI);
			return true;
		}
		attribute.ChangeBaseValue(i_nValue);
		switch (i_eType)
		{
		// A changed maximum re-applies the current HP so it is clamped to the new limit.
		case AttributeType.MaxHP:
		{
			Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.HP];
			this.SetHP(attribute2.GetValue(), i_bUpdateUI);
			break;
		}
		case AttributeType.MaxMP:
		{
			Attribute attribute3 = (Attribute)this.htAttribute[AttributeType.MP];
			this.SetMP(attribute3.GetValue(), i_bUpdateUI);
			break;
		}
		// Primary stats feed the derived attack, defence and MaxHP values, so those are recomputed
		// at once.
		case AttributeType.TiZhi:
		case AttributeType.GenGu:
		case AttributeType.LiDao:
		case AttributeType.ShenFa:
		case AttributeType.YuanQi:
			this.UpdateClass2Attribute();
			break;
		case AttributeType.Exp:
			if (this.GetTeam() == TeamFlag.Player)
			{
				FightUIInterface.StartNumberEffect(this.actor.GetObject(), i_nValue, SceneEffectType.AddExp, this.IsNPC());
			}
			// DealLevel subtracts experience with another ChangeAttribute(Exp) call, which comes
			// back here. Several level-ups can therefore chain from one large gain.
			this.DealLevel();
			break;
		case AttributeType.ZuiDaYiDongSuDu:
			this.actor.moveCtrl.ResetMoveSpeed();
			break;
		}
		if (i_bUpdateUI)
		{
			Main.bUpdateUI = true;
		}
		return true;
	}

	/// <summary>
	/// Changes the extra part instead of the base. Passing i_bUpdateHPMP false leaves HP and MP
	/// untouched, so they may exceed a lowered maximum until the next SetHP or SetMP or a ResetHPMP
	/// call. The re-clamp never sets the UI flag itself.
	/// </summary>
	public bool ChangeExtraAttribute(AttributeType i_eType, int i_nValue, bool i_bUpdateHPMP = true, bool i_bUpdateUI = true)
	{
		if (!this.htAttribute.Contains(i_eType))
		{
			return false;
		}
		Attribute attribute = (Attribute)this.htAttribute[i_eType];
		attribute.ChangeExtraValue(i_nValue);
		if (i_eType == AttributeType.MaxHP && i_bUpdateHPMP)
		{
			Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.HP];
			this.SetHP(attribute2.GetValue(), false);
		}
		else if (i_eType == AttributeType.MaxMP && i_bUpdateHPMP)
		{
			Attribute attribute3 = (Attribute)this.htAttribute[AttributeType.MP];
			this.SetMP(attribute3.GetValue(), false);
		}
		if (i_bUpdateUI)
		{
			Main.bUpdateUI = true;
		}
		return true;
	}

	/// <summary>
	/// The total lock may not pass 100%, and current MP must cover the newly locked share of the
	/// full MaxMP. Example: full MaxMP 200 and rate 30 need MP of at least 60.
	/// </summary>
	public bool CanLockMP(int i_nLockRate)
	{
		if (!this.htAttribute.Contains(AttributeType.MaxMP) || !this.htAttribute.Contains(AttributeType.MP))
		{
			return false;
		}
		Attribute attribute = (Attribute)this.htAttribute[AttributeType.MaxMP];
		if (attribute.GetLockRate() + i_nLockRate > 100)
		{
			return false;
		}
		int attribute2 = this.GetAttribute(AttributeType.MP);
		int fullAttribute = this.GetFullAttribute(AttributeType.MaxMP);
		return attribute2 >= fullAttribute * i_nLockRate / 100;
	}

	/// <summary>
	/// The lock is applied before MP is reduced, so SetMP clamps against the already lowered
	/// maximum. Example: full 200, MP 200 and rate 30 give lock 30 and MP 200 - 60 = 140.
	/// </summary>
	public bool LockMP(int i_nRate)
	{
		if (!this.htAttribute.Contains(AttributeType.MaxMP) || !this.htAttribute.Contains(AttributeType.MP))
		{
			return false;
		}
		if (!this.CanLockMP(i_nRate))
		{
			return false;
		}
		Attribute attribute = (Attribute)this.htAttribute[AttributeType.MaxMP];
		if (!attribute.Lock(i_nRate))
		{
			return false;
		}
		int fullAttribute = this.GetFullAttribute(AttributeType.MaxMP);
		return this.ChangeAttribute(AttributeType.MP, -(fullAttribute * i_nRate / 100), true);
	}

	/// <summary>
	/// Has no capacity check of its own. MP is refunded by the same share of the full MaxMP, and
	/// SetMP caps it at the raised effective maximum.
	/// </summary>
	public void UnlockMP(int i_nRate)
	{
		if (!this.htAttribute.Contains(AttributeType.MaxMP) || !this.htAttribute.Contains(AttributeType.MP))
		{
			return;
		}
		Attribute attribute = (Attribute)this.htAttribute[AttributeType.MaxMP];
		attribute.Unlock(i_nRate);
		int fullAttribute = this.GetFullAttribute(AttributeType.MaxMP);
		this.ChangeAttribute(AttributeType.MP, fullAttribute * i_nRate / 100, true);
	}

	/// <summary>
	/// Writes base values directly, skipping SetHP and SetMP, so no UI flag is set and no MP
	/// notification is sent. MP fills only to the lock-reduced maximum.
	/// </summary>
	public void HPMPToFull()
	{
		if (this.htAttribute.Contains(AttributeType.MaxHP) && this.htAttribute.Contains(AttributeType.HP))
		{
			int attribute = this.GetAttribute(AttributeType.MaxHP);
			Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.HP];
			attribute2.SetBaseValue(attribute);
		}
		if (this.htAttribute.Contains(AttributeType.MaxMP) && this.htAttribute.Contains(AttributeType.MP))
		{
			int attribute3 = this.GetAttribute(AttributeType.MaxMP);
			Attribute attribute4 = (Attribute)this.htAttribute[AttributeType.MP];
			attribute4.SetBaseValue(attribute3);
		}
	}

	/// <summary>
	/// Only ever lowers HP. Example: MaxHP 1000 and HP 800 with 50% give a change of -300, so HP
	/// becomes 500; with 90% the difference is +100 and nothing changes.
	/// </summary>
	public void SetHPPercent(int i_nPercent)
	{
		if (!this.htAttribute.Contains(AttributeType.MaxHP) || !this.htAttribute.Contains(AttributeType.HP))
		{
			return;
		}
		int attribute = this.GetAttribute(AttributeType.HP);
		int attribute2 = this.GetAttribute(AttributeType.MaxHP);
		int num = i_nPercent * attribute2 / 100 - attribute;
		if (num < 0)
		{
			this.ChangeAttribute(AttributeType.HP, num, true);
		}
	}

	/// <summary>
	/// HP and MP are not re-clamped here; ResetHPMP does that against the new maximums.
	/// </summary>
	public void ClearExtraAttribute()
	{
		foreach (object obj in this.htAttribute)
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
			Attribute attribute = (Attribute)dictionaryEntry.Value;
			attribute.SetExtraValue(0);
		}
	}

	/// <summary>
	/// Re-applies the current HP and MP through the clamping setters without the UI flag. SetMP
	/// still notifies the controlled actor's MP UI. HP and MP entries must exist, or the null cast
	/// fails on GetValue.
	/// </summary>
	public void ResetHPMP()
	{
		Attribute attribute = (Attribute)this.htAttribute[AttributeType.HP];
		this.SetHP(attribute.GetValue(), false);
		Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.MP];
		this.SetMP(attribute2.GetValue(), false);
	}

	/// <summary>
	/// Gives the cap passed into each new Attribute. Types not listed get 0.
	/// </summary>
	public int GetMaxValue(AttributeType i_eAttributeType)
	{
		switch (i_eAttributeType)
		{
		case AttributeType.Exp:
			return 999999;
		case AttributeType.MaxHP:
		case AttributeType.HPRecovery:
		case AttributeType.HP:
			return 99999999;
		case AttributeType.MaxMP:
		case AttributeType.MPRecovery:
		case AttributeType.MP:
			return 99999;
		case AttributeType.WuLiGongJi:
		case AttributeType.WuLiFangYu:
		case AttributeType.YinXingNeiGongShangHai:
		case AttributeType.YangXingNeiGongShangHai:
		case AttributeType.DuXingNeiGongShangHai:
		case AttributeType.HunYuanNeiGongShangHai:
		case AttributeType.YinXingNeiGongFangYu:
		case AttributeType.YangXingNeiGongFangYu:
		case AttributeType.DuXingNeiGongFangYu:
		case AttributeType.HunYuanNeiGongFangYu:
			return 9999999;
		case AttributeType.WuLiPoFang:
		case AttributeType.NeiGongPoFang:
		case AttributeType.ChouHen:
			return 9999;
		case AttributeType.ZhaoShiMingZhong:
		case AttributeType.ShanBi:
		case AttributeType.WuLiMingZhong:
		case AttributeType.ZuiDaYiDongSuDu:
		case AttributeType.YunGongSuDuJiaCheng:
		case AttributeType.BiSha:
		case AttributeType.QiangGong:
			return 999;
		case AttributeType.MaxSP:
		case AttributeType.SP:
			return 300;
		case AttributeType.ZhiLiaoXiaoGuo:
			return 200;
		case AttributeType.JiTui:
		case AttributeType.HuiXin:
		case AttributeType.JiangZhi:
		case AttributeType.BaTi:
		case AttributeType.JianShang:
		case AttributeType.JiFei:
		case AttributeType.YinXingKangXing:
		case AttributeType.YangXingKangXing:
		case AttributeType.DuXingKangXing:
		case AttributeType.HunYuanKangXing:
			return 100;
		case AttributeType.Level:
		case AttributeType.SkillPoint:
			return 99;
		case AttributeType.TiZhi:
		case AttributeType.TiZhiChengZhang:
		case AttributeType.GenGu:
		case AttributeType.GenGuChengZhang:
		case AttributeType.LiDao:
		case AttributeType.LiDaoChengZhang:
		case AttributeType.ShenFa:
		case AttributeType.ShenFaChengZhang:
		case AttributeType.YuanQi:
		case AttributeType.YuanQiChengZhang:
			return 9999;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Fills a display snapshot; it returns without touching the status if NPC info is missing.
	/// nMaxMP is the full, unlocked maximum and nLockMP is the locked part. Example: full 200 at
	/// 25% lock gives nLockMP 200 - 150 = 50.
	/// </summary>
	public void GetRoleStatus(RoleStatus i_roleStatus)
	{
		NPCInfo npcInfo = Main.dataMgr.npcData.GetNPCInfo(this.actor.GetID());
		if (npcInfo == null)
		{
			return;
		}
		i_roleStatus.szName = this.szName;
		i_roleStatus.szIcon = npcInfo.szIcon;
		i_roleStatus.nMaxHP = this.GetAttribute(AttributeType.MaxHP);
		i_roleStatus.nHP = this.GetAttribute(AttributeType.HP);
		i_roleStatus.nHPRecover = this.GetAttribute(AttributeType.HPRecovery);
		i_roleStatus.nMaxMP = this.GetFullAttribute(AttributeType.MaxMP);
		i_roleStatus.nLockMP = i_roleStatus.nMaxMP - this.GetAttribute(AttributeType.MaxMP);
		i_roleStatus.nMP = this.GetAttribute(AttributeType.MP);
		i_roleStatus.nMPRecover = this.GetAttribute(AttributeType.MPRecovery);
		i_roleStatus.nLevel = this.GetAttribute(AttributeType.Level);
		i_roleStatus.nExp = this.GetAttribute(AttributeType.Exp);
		i_roleStatus.nUpgradeExp = this.GetUpgradeExp();
		i_roleStatus.bDead = this.IsDead();
		i_roleStatus.eFightType = this.eFightType;
		i_roleStatus.eTeamFlag = this.eTeam;
		if (i_roleStatus.htAttr == null)
		{
			i_roleStatus.htAttr = new Hashtable();
		}
		// Reuses or creates one entry per type. Base holds the raw value and extra holds what
		// buffs add; MaxMP uses the full value so the lock doesn't show as a negative extra.
		foreach (object obj in this.htAttribute)
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
			AttributeType attributeType = (AttributeType)((int)dictionaryEntry.Key);
			Attribute attribute = (Attribute)dictionaryEntry.Value;
			Attribute attribute2 = null;
			if (i_roleStatus.htAttr.Contains(attributeType))
			{
				attribute2 = (Attribute)i_roleStatus.htAttr[attributeType];
			}
			else
			{
				attribute2 = new Attribute();
				i_roleStatus.htAttr.Add(attributeType, attribute2);
			}
			attribute2.nBaseValue = attribute.GetValue();
			if (attributeType == AttributeType.MaxMP)
			{
				attribute2.nExtraValue = this.GetFullAttribute(attributeType) - attribute2.nBaseValue;
			}
			else
			{
				attribute2.nExtraValue = this.GetAttribute(attributeType) - attribute2.nBaseValue;
			}
		}
		this.SetNameHPDisplay(i_roleStatus);
	}

	/// <summary>
	/// Clamps only at the current effective MaxHP. Any lower bound is left to
	/// Attribute.SetBaseValue.
	/// </summary>
	private void SetHP(int i_nHP, bool i_bUpdateUI = true)
	{
		int attribute = this.GetAttribute(AttributeType.MaxHP);
		if (i_nHP > attribute)
		{
			i_nHP = attribute;
		}
		Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.HP];
		attribute2.SetBaseValue(i_nHP);
		if (i_bUpdateUI)
		{
			Main.bUpdateUI = true;
		}
	}

	private void SetMP(int i_nMP, bool i_bUpdateUI = true)
	{
		int attribute = this.GetAttribute(AttributeType.MaxMP);
		if (i_nMP > attribute)
		{
			i_nMP = attribute;
		}
		Attribute attribute2 = (Attribute)this.htAttribute[AttributeType.MP];
		attribute2.SetBaseValue(i_nMP);
		if (i_bUpdateUI)
		{
			Main.bUpdateUI = true;
		}
		// The controlled actor's MP UI is told even when i_bUpdateUI is false.
		if (this.actor.IsBeControlled())
		{
			FightUIInterface.OnChangeRoleNeiLi();
		}
	}

	/// <summary>
	/// Dead actors don't regenerate. Recovery is added only when below the maximum, and overshoot
	/// is clamped by SetHP and SetMP.
	/// </summary>
	private void AttrAutoRecover()
	{
		if (this.IsDead())
		{
			return;
		}
		int attribute = this.GetAttribute(AttributeType.HP);
		int attribute2 = this.GetAttribute(AttributeType.MaxHP);
		if (attribute < attribute2)
		{
			int attribute3 = this.GetAttribute(AttributeType.HPRecovery);
			this.ChangeAttribute(AttributeType.HP, attribute3, true);
		}
		int attribute4 = this.GetAttribute(AttributeType.MP);
		int attribute5 = this.GetAttribute(AttributeType.MaxMP);
		if (attribute4 < attribute5)
		{
			int attribute6 = this.GetAttribute(AttributeType.MPRecovery);
			this.ChangeAttribute(AttributeType.MP, attribute6, true);
		}
	}

	/// <summary>
	/// The threshold is read before Upgrade raises the level, so the old level's cost is
	/// subtracted. Example: level 1 with 150 exp becomes level 2 with 100, then level 3 with 13,
	/// and stops because level 3 needs 140.
	/// </summary>
	private void DealLevel()
	{
		int upgradeExp = this.GetUpgradeExp();
		int attribute = this.GetAttribute(AttributeType.Exp);
		if (attribute >= upgradeExp)
		{
			this.Upgrade();
			this.ChangeAttribute(AttributeType.Exp, -upgradeExp, false);
		}
	}

	/// <summary>
	/// Quadratic in level: level 1 needs 8 + 13 + 29 = 50 and level 2 needs 32 + 26 + 29 = 87.
	/// </summary>
	private int GetUpgradeExp()
	{
		int attribute = this.GetAttribute(AttributeType.Level);
		return 8 * attribute * attribute + 13 * attribute + 29;
	}

	/// <summary>
	/// Does nothing without fight-character data. Each primary stat grows by its ChengZhang value,
	/// and each of those calls recomputes the derived stats. Level and SkillPoint then rise by one
	/// and the derived stats are recomputed once more before HP and MP refill to the new maximums.
	/// </summary>
	private void Upgrade()
	{
		FightCharacter fightCharacter = Main.dataMgr.fightNpcData.GetFightCharacter(this.actor.GetID());
		if (fightCharacter == null)
		{
			return;
		}
		this.ChangeAttribute(AttributeType.TiZhi, this.GetAttribute(AttributeType.TiZhiChengZhang), true);
		this.ChangeAttribute(AttributeType.LiDao, this.GetAttribute(AttributeType.LiDaoChengZhang), true);
		this.ChangeAttribute(AttributeType.ShenFa, this.GetAttribute(AttributeType.ShenFaChengZhang), true);
		this.ChangeAttribute(AttributeType.GenGu, this.GetAttribute(AttributeType.GenGuChengZhang), true);
		this.ChangeAttribute(AttributeType.YuanQi, this.GetAttribute(AttributeType.YuanQiChengZhang), true);
		this.ChangeAttribute(AttributeType.Level, 1, true);
		this.ChangeAttribute(AttributeType.SkillPoint, 1, true);
		this.UpdateClass2Attribute();
		int attribute = this.GetAttribute(AttributeType.MaxHP);
		int attribute2 = this.GetAttribute(AttributeType.MaxMP);
		Attribute attribute3 = (Attribute)this.htAttribute[AttributeType.HP];
		attribute3.SetBaseValue(attribute);
		attribute3 = (Attribute)this.htAttribute[AttributeType.MP];
		attribute3.SetBaseValue(attribute2);
		if (this.GetTeam() == TeamFlag.Player)
		{
			FightUIInterface.StartNumberEffect(this.actor.GetObject(), 0, SceneEffectType.LevelUp, this.actor.attrCtrl.IsNPC());
			this.actor.aniCtrl.AddEffect(AttributeController.s_strUpgradeEffect, ParticleSite.Foot);
			this.actor.fighter.PlaySkillSound("shengji");
		}
		if (this.GetCharacterType() == FightCharacterType.Minor)
		{
			this.actor.skillCtrl.AutoUpgradeSkill();
		}
		if (this.actor.IsBeControlled())
		{
			FightUIInterface.OnChangeRoleNeiLi();
		}
	}

	/// <summary>
	/// Overwrites the base of MaxHP and eight attack and defence stats with config base plus stat^k
	/// * k * stat, truncated. That discards any base change made to them with ChangeAttribute.
	/// Buffed primary values are used. Example: TiZhi 100 with k = 0.35 adds (int)175.4 = 175 to
	/// MaxHP, and LiDao 100 with k = 0.3 adds 119 to WuLiGongJi.
	/// </summary>
	private void UpdateClass2Attribute()
	{
		FightCharacter fightCharacter = Main.dataMgr.fightNpcData.GetFightCharacter(this.actor.GetID());
		if (fightCharacter == null)
		{
			return;
		}
		int attribute = this.GetAttribute(AttributeType.TiZhi);
		int attribute2 = this.GetAttribute(AttributeType.LiDao);
		int attribute3 = this.GetAttribute(AttributeType.ShenFa);
		int attribute4 = this.GetAttribute(AttributeType.GenGu);
		int attribute5 = this.GetAttribute(AttributeType.YuanQi);
		Attribute attribute6 = (Attribute)this.htAttribute[AttributeType.MaxHP];
		// HP isn't re-clamped here, so a lower MaxHP can leave HP above it until the next SetHP.
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.MaxHP) + (int)(Mathf.Pow((float)attribute, 0.35f) * 0.35f * (float)attribute));
		attribute6 = (Attribute)this.htAttribute[AttributeType.WuLiGongJi];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.WuLiGongJi) + (int)(Mathf.Pow((float)attribute2, 0.3f) * 0.3f * (float)attribute2));
		attribute6 = (Attribute)this.htAttribute[AttributeType.WuLiFangYu];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.WuLiFangYu) + (int)(Mathf.Pow((float)attribute3, 0.3f) * 0.3f * (float)attribute3));
		attribute6 = (Attribute)this.htAttribute[AttributeType.YinXingNeiGongShangHai];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.YinXingNeiGongShangHai) + (int)(Mathf.Pow((float)attribute4, 0.3f) * 0.3f * (float)attribute4));
		attribute6 = (Attribute)this.htAttribute[AttributeType.YangXingNeiGongShangHai];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.YangXingNeiGongShangHai) + (int)(Mathf.Pow((float)attribute4, 0.3f) * 0.3f * (float)attribute4));
		attribute6 = (Attribute)this.htAttribute[AttributeType.DuXingNeiGongShangHai];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.DuXingNeiGongShangHai) + (int)(Mathf.Pow((float)attribute4, 0.3f) * 0.3f * (float)attribute4));
		attribute6 = (Attribute)this.htAttribute[AttributeType.HunYuanNeiGongShangHai];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.HunYuanNeiGongShangHai) + (int)(Mathf.Pow((float)attribute4, 0.3f) * 0.3f * (float)attribute4));
		attribute6 = (Attribute)this.htAttribute[AttributeType.YinXingNeiGongFangYu];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.YinXingNeiGongFangYu) + (int)(Mathf.Pow((float)attribute5, 0.3f) * 0.3f * (float)attribute5));
		attribute6 = (Attribute)this.htAttribute[AttributeType.YangXingNeiGongFangYu];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.YangXingNeiGongFangYu) + (int)(Mathf.Pow((float)attribute5, 0.3f) * 0.3f * (float)attribute5));
		attribute6 = (Attribute)this.htAttribute[AttributeType.DuXingNeiGongFangYu];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.DuXingNeiGongFangYu) + (int)(Mathf.Pow((float)attribute5, 0.3f) * 0.3f * (float)attribute5));
		attribute6 = (Attribute)this.htAttribute[AttributeType.HunYuanNeiGongFangYu];
		attribute6.SetBaseValue(fightCharacter.GetAttributeValue((int)AttributeType.HunYuanNeiGongFangYu) + (int)(Mathf.Pow((float)attribute5, 0.3f) * 0.3f * (float)attribute5));
	}

	/// <summary>
	/// The name shows on hover, or when selected for types other than MajorPlayer and Minor. HP
	/// shows only for NPCs in a fight that are selected, hovered or hit within the last three
	/// seconds. Both are hidden once the actor is at least Actor.s_fDisplayNameDistance from the
	/// major actor.
	/// </summary>
	private void SetNameHPDisplay(RoleStatus i_roleStatus)
	{
		i_roleStatus.bDisplayName = false;
		i_roleStatus.bDisplayHP = false;
		if (this.actor == Main.actorMgr.GetCurMouseEnterActor())
		{
			i_roleStatus.bDisplayName = true;
		}
		else if (this.actor == Main.actorMgr.GetCurSelectedActor() && this.eFightType != FightCharacterType.MajorPlayer && this.eFightType != FightCharacterType.Minor)
		{
			i_roleStatus.bDisplayName = true;
		}
		if (this.eFightType == FightCharacterType.NPC && this.actor.stateCtrl.IsInFight())
		{
			if (this.actor == Main.actorMgr.GetCurSelectedActor() || this.actor == Main.actorMgr.GetCurMouseEnterActor())
			{
				i_roleStatus.bDisplayHP = true;
			}
			else if (Time.time < this.fPreHPChangeTime + 3f)
			{
				i_roleStatus.bDisplayHP = true;
			}
		}
		if (i_roleStatus.bDisplayName || i_roleStatus.bDisplayHP)
		{
			bool flag = this.actor.moveCtrl.GetDistance(Main.actorMgr.GetMajor()) < Actor.s_fDisplayNameDistance;
			if (!flag)
			{
				i_roleStatus.bDisplayName = false;
				i_roleStatus.bDisplayHP = false;
			}
		}
	}

	/// <summary>
	/// Logs every table entry with a 1-based counter and its GetValue result.
	/// </summary>
	private void LogAttribute()
	{
		int num = 0;
		foreach (object obj in this.htAttribute)
		{
			DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
			num++;
			Attribute attribute = (Attribute)dictionaryEntry.Value;
			Debug.Log(string.Concat(new object[]
			{
				num,
				": ",
				attribute.eType,
				" extra value: ",
				attribute.GetValue()
			}));
		}
	}

	/// <summary>
	/// Seconds of game time between regeneration ticks in Update.
	/// </summary>
	private static float s_fRecoverTime = 1f;

	private static string s_strUpgradeEffect = "shengji_E";

	/// <summary>
	/// HP fraction of MaxHP below which Update raises the controlled actor's HP-bar alert.
	/// </summary>
	private static float s_fHPAlartPercent = 0.3f;

	private Actor actor;

	private string szName;

	private SexType eSexType;

	private FightCharacterType eFightType;

	private TeamFlag eTeam;

	/// <summary>
	/// Set only in the constructor; SetTeam and LoadArchive change eTeam but not this.
	/// </summary>
	private TeamFlag eOriginTeam;

	private TeamFlag eFightTeam;

	private bool bDisappear;

	/// <summary>
	/// Returned by GetDeathExp; separate from the Exp entry in the attribute table.
	/// </summary>
	private int nExp;

	private string strResourceID = string.Empty;

	/// <summary>
	/// Maps AttributeType to its Attribute. HP, MP and Exp live here alongside the stats, and a
	/// missing key is treated as absent by the lookups above.
	/// </summary>
	private Hashtable htAttribute = new Hashtable();

	private float fPreUpdateTime;

	/// <summary>
	/// Time of the last nonzero HP change in a fight; starts the three-second HP display window.
	/// </summary>
	private float fPreHPChangeTime;
}
