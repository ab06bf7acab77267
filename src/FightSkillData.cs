/*
 * Turns table rows into skill definitions and serves them by ID. SkillData.ReadData builds one
 * FightSkillInfo per DataRow. Its getData reads the row's columns strictly in order and splits
 * several '|'-separated cells into per-level lists, effect entries and damage-section fractions.
 * Rows whose ID reads as 0 are dropped. Init must run before GetFightSkill, because lookups go
 * through a table that only Init fills. The level getters map a skill level onto the per-level
 * lists, and GetUseDistance picks which stored distance applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;

[System.Serializable]
public class RangeInfo {
	public float fMaxDistance = 0f;
	public float fMinDistance = 0f;
	public int nWidth = 0;
}

[System.Serializable]
public class SkillEffectInfo {
	public SkillEffectType effectType;
	public SkillEffectTargetType eTargetType;
}

[System.Serializable]
public class FightSkillInfo {
	public int nID = 0;
	public string szName = string.Empty;
	public string szTips = string.Empty;
	public int nCostMP = 1;
	public int nCostHP = 0;
	public int nCostSP = 0;
	public List<float> arrCDTime = new List<float>();		// 技能冷却时间
	public SkillType eType = SkillType.Initiative;	// 技能类型
	public TargetType eCastTargetType = TargetType.Enemy;	// 技能目标类型
	public bool bSelectTarget = false;			// 是否选择目标
	public int nTargetNumType = 1;				// 目标数量类型1表示只打瞄准目标，2表示范围内所有 3:表示选中目标以及周围目标
	public CastType eCastType; // 技能(施放方式)
	public float fCastDistance = 0f;			// 技能施放距离
	public RangeInfo range = new RangeInfo();
	public SkillExecType eExecType = SkillExecType.Once;// 技能执行类型
	public float fExecInterval = 0f;			// 每轮执行间隔(持续伤害技能)
	public List<SkillEffectInfo> arrEffect = new List<SkillEffectInfo>();
	public float fMoveSpeed = 0f;
	public float fMoveDistance = 0f;
	public float fMoveToTime = 0f;
	public int nHurtSectionNum = 1;					// 技能伤害分段数
	public List<float> arrSectionHurtRate = new List<float>(); // 技能分段伤害比例
	public List<int> arrA = new List<int>();							// 参数A
	public List<int> arrB = new List<int>();							// 参数B
	public List<int> arrC = new List<int>();							// 参数C
	public NeiGongType eNeiGongType;
	public int nIncHPRate = 0;				// 每秒增加HP
	public int nDecMP = 0;					// 每秒减少MP
	public int nIncMP = 0;					// 每秒增加MP
	public int nDecSP = 0;					// 每秒减少SP
	public int nIncSP = 0;					// 没秒增加SP
	public int nIncOT = 0;				// 内功增加的时间（每个效果的总时间是一样的）
	public int nAddBuffRate = 0;			// 施放Buff概率
	public List<int> arrAddBuffList = new List<int>();				// 增加Buff
	public int nRemoveBuffRate = 0;			// 清除Buff概率
	public BuffType1 eRemoveBuffType1;		// 清除Buff类型1
	public BuffType2 eRemoveBuffType2;		// 清除Buff类型2
	public int nCallNpcID = 0;				// 召唤Npc编号
	public int nCallNpcNum = 0;				// 召唤Npc数量
	public float fHitMoveSpeed = 0f;			// 技能击飞速度
	public float fHitMoveDistance = 0f;		// 技能击飞距离
	public float fCPTime = 0.5f;
	public float fCastTime = 0.5f;				// 技能持续时间
	public float fCBSTime = 0f;				// 技能表现后摇时间
	public string szAction = string.Empty;		// 技能战斗动作
	public bool bTrail = false;		// 拖尾.
	public string szCastParticle = string.Empty;// 技能特效
	public bool bCastParticleFollow = true;		// 施法特效是否跟随
	public List<string> arrSpecialCastParticle = new List<string>();//特殊施放特效
	public string szParticle = string.Empty;	// 技能中途播放的特效
	public string szHitParticle = string.Empty;	// 受击特效
	public string szIcon = string.Empty;		// 图标
	public int nNeedLevel = 0;					// 技能学习等级
	public int nMaxSkillLevel = 0;				// 最大技能等级
	public int nNextSkillID = 0;				// 下一个技能升级ID
	public int nShakeStrength = 0;				// 震动强度 
	public string szCastSound =string.Empty;	// 施法音效
	public string szShotSound = string.Empty;	// 飞行音效
	public string szHitSound =string.Empty;		// 击中音效
	
	/// <summary>
	/// Each read takes data[i++], so the order of these statements is the column order of the
	/// table. Adding, removing or reordering a column means moving the matching read; otherwise
	/// every later field is filled from the wrong column.
	/// </summary>
	public void getData(object[] data){
		int i = 0;
		nID = GameData.ReadInt (data [i++]);
		szName = data [i++].ToString ();
		szTips = data [i++].ToString ();
		// The cell holds MP|SP|HP in that order, which is not the field order. Any count of parts
		// other than three keeps the defaults (MP 1, SP 0, HP 0). Example: "20|5|0" gives nCostMP
		// 20, nCostSP 5, nCostHP 0.
		string strCostmpAndSp = data [i++].ToString ();
		string[] strArray = strCostmpAndSp.Split ('|');
		if (strArray.Length == 3) {
			nCostMP = GameData.ReadInt (strArray [0]);
			nCostSP = GameData.ReadInt (strArray [1]);
			nCostHP = GameData.ReadInt (strArray [2]);
		}
		
		// Per-level cooldowns. Empty segments are skipped rather than ending the list, so "3||2.5"
		// yields [3, 2.5]. Index 0 holds level 1, which is how GetCDTime reads it.
		arrCDTime.Clear ();
		string strCdstring = data [i++].ToString ();
		string[] drCd = strCdstring.Split ('|');
		for (int j = 0; j < drCd.Length; j++) {
			if (drCd[j] == null || drCd[j].CompareTo(string.Empty) == 0) {
				continue ;
			}
			arrCDTime.Add(GameData.ReadFloat(drCd[j]));
		}
		
		eType = (SkillType)GameData.ReadInt (data [i++]);
		eCastTargetType = (TargetType)GameData.ReadInt (data [i++]);
		
		// Only the value 1 counts as true; any other number gives false. bTrail and
		// bCastParticleFollow follow the same rule.
		bSelectTarget = GameData.ReadInt (data [i++]) == 1 ? true : false;
		nTargetNumType = GameData.ReadInt (data [i++]);
		eCastType = (CastType)GameData.ReadInt (data [i++]);
		fCastDistance = GameData.ReadFloat (data [i++]);
		range.fMaxDistance = GameData.ReadFloat (data [i++]);
		range.fMinDistance = GameData.ReadFloat(data [i++]);
		range.nWidth = GameData.ReadInt(data [i++]);
		eExecType = (SkillExecType)GameData.ReadInt (data [i++]);
		fExecInterval = GameData.ReadFloat (data [i++]);
		
		// Effect types and target types are two parallel cells matched by position, and parsing
		// stops at the first empty effect segment. Example: effects "3|5" with targets "1" gives
		// effect 3 with target type 1, and effect 5 with SkillEffectTargetType.Target because its
		// target segment is missing.
		string strEffectString = data [i++].ToString ();
		string strEffectTargetType = data [i++].ToString ();
		string[] szEffectStringArray = strEffectString.Split('|');
		string[] szEffectTargetTypeArray = strEffectTargetType.Split('|');
		for (int j = 0; j < szEffectStringArray.Length; j++) {
			if(szEffectStringArray[j] == string.Empty) 
				break;
			SkillEffectInfo info = new SkillEffectInfo ();
			info.effectType = (SkillEffectType)GameData.ReadInt (szEffectStringArray[j]);
			if(j < szEffectTargetTypeArray.Length && szEffectTargetTypeArray[j] != string.Empty)
				info.eTargetType = (SkillEffectTargetType)GameData.ReadInt (szEffectTargetTypeArray[j]);
			else
				info.eTargetType = SkillEffectTargetType.Target;
			arrEffect.Add(info);
		}
		fMoveSpeed = GameData.ReadFloat(data [i++]);
		fMoveDistance = GameData.ReadFloat (data [i++]);
		fMoveToTime = GameData.ReadFloat (data [i++]);
		// The section cell is read before the check below, so the column index still advances when
		// the sections are not parsed.
		nHurtSectionNum = GameData.ReadInt (data [i++]);
		string szCBHurtSection = data [i++].ToString ();
		// Section weights become fractions of their sum. The list length therefore comes from the
		// cell, and nHurtSectionNum only decides whether parsing happens. Example: "1|1|2" sums to
		// 4 and gives rates 0.25, 0.25, 0.5; parsing stops at the first empty segment.
		if ( nHurtSectionNum > 0 && szCBHurtSection != string.Empty) {
			int nHurtSectionSum = 0;
			List<int> arrCBHurtSection = new List<int> ();
			string[] arrCbhBab = szCBHurtSection.Split ('|');
			for (int j = 0; j < arrCbhBab.Length; j++ ) {
				if (arrCbhBab [j] == string.Empty)
					break;
				int _nSection = GameData.ReadInt (arrCbhBab [j]);
				nHurtSectionSum += _nSection;
				arrCBHurtSection.Add (_nSection);
			}
			for (int i1 = 0; i1 < arrCBHurtSection.Count; i1 ++ ) {
				float _fRate = (float)arrCBHurtSection[i1] / (float)nHurtSectionSum;
				arrSectionHurtRate.Add (_fRate);
			}
		}
		
		// Parameters A, B and C are per-level integer lists parsed like the cooldowns: the list is
		// cleared first, empty segments are skipped, and index 0 holds level 1.
		arrA.Clear ();
		string strAstring = data [i++].ToString ();
		string[] szArrA = strAstring.Split ('|');
		for (int j = 0; j < szArrA.Length; j++) {
			if (szArrA [j] == null || szArrA [j].CompareTo (string.Empty) == 0) {
				continue ;
			}
			arrA.Add (GameData.ReadInt (szArrA [j]));
		}
		
		arrB.Clear ();
		string strBstring = data [i++].ToString ();
		string[] szArrB = strBstring.Split ('|');
		for (int j = 0; j < szArrB.Length; j++) {
			if (szArrB [j] == null || szArrB [j].CompareTo (string.Empty) == 0) {
				continue ;
			}
			arrB.Add (GameData.ReadInt (szArrB [j]));
		}
		
		arrC.Clear();
		string strCstring = data[i++].ToString ();
		string[] szArrC = strCstring.Split ('|');
		for (int j = 0; j < szArrC.Length; j++) {
			if (szArrC [j] == null || szArrC [j].CompareTo (string.Empty) == 0) {
				continue ;
			}
			arrC.Add (GameData.ReadInt (szArrC [j]));
		}
		
		eNeiGongType = (NeiGongType)GameData.ReadInt (data [i++]);
		nIncHPRate = GameData.ReadInt (data [i++]);
		nDecMP = GameData.ReadInt (data [i++]);
		nIncMP = GameData.ReadInt (data [i++]);
		nDecSP = GameData.ReadInt (data [i++]);
		nIncSP = GameData.ReadInt (data [i++]);
		nIncOT = GameData.ReadInt (data [i++]);
		nAddBuffRate = GameData.ReadInt (data [i++]);
		
		// An empty cell adds no buff IDs; otherwise parsing stops at the first empty segment.
		string strAddBuffList = data[i++].ToString ();
		if (strAddBuffList != string.Empty) {
			string[] szAddBuffList = strAddBuffList.Split ('|');
			for (int j = 0; j < szAddBuffList.Length; j++) {
				if (szAddBuffList [j] == string.Empty)
					break;
				int _nAddBuff = GameData.ReadInt (szAddBuffList [j]);
				arrAddBuffList.Add (_nAddBuff);
			}
		}
		
		nRemoveBuffRate = GameData.ReadInt (data [i++]);
		eRemoveBuffType1 = (BuffType1)GameData.ReadInt (data [i++]);
		eRemoveBuffType2 = (BuffType2)GameData.ReadInt (data [i++]);
		nCallNpcID = GameData.ReadInt (data [i++]);
		nCallNpcNum = GameData.ReadInt (data [i++]);
		fHitMoveSpeed = GameData.ReadFloat (data [i++]);
		fHitMoveDistance = GameData.ReadFloat (data [i++]);
		fCPTime = GameData.ReadFloat( data[i++] );
		fCastTime = GameData.ReadFloat (data [i++]);
		fCBSTime = GameData.ReadFloat (data [i++]);
		szAction = data [i++].ToString ();
		bTrail = GameData.ReadInt (data [i++]) == 1 ? true : false;
		szCastParticle = data [i++].ToString ();
		bCastParticleFollow = GameData.ReadInt (data [i++]) == 1 ? true : false;
		string strSpecialCastParticleString = data [i++].ToString ();
		string[] szSpecialCastParticleArray = strSpecialCastParticleString.Split('|');
		for (int j = 0; j < szSpecialCastParticleArray.Length; j++) {
			if(szSpecialCastParticleArray[j] == string.Empty) 
				break;
			arrSpecialCastParticle.Add(szSpecialCastParticleArray[j]);
		}
		szParticle = data [i++].ToString ();
		szHitParticle = data [i++].ToString ();
		szIcon = data [i++].ToString ();
		nNeedLevel = GameData.ReadInt (data [i++]);
		nMaxSkillLevel = GameData.ReadInt (data [i++]);
		nNextSkillID = GameData.ReadInt (data [i++]);
		nShakeStrength = GameData.ReadInt (data [i++]);
		szCastSound = data[i++].ToString();
		szShotSound = data[i++].ToString();
		szHitSound = data[i++].ToString();
	}
	
	public bool ContainEffectType ( SkillEffectType i_effectType ) {
		foreach (SkillEffectInfo info in arrEffect) {
			if (info.effectType == i_effectType)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Self-targeted skills use distance 0. Fire and FireContinuously skills use range.fMaxDistance
	/// unless they carry a Move or MoveToTarget effect; in that case, as for every other cast type,
	/// fCastDistance is used.
	/// </summary>
	public float GetUseDistance() {
		if (eCastTargetType == TargetType.Self) 
			return 0f;
		
		if ( eCastType == CastType.Fire || eCastType == CastType.FireContinuously) {
			if ( ContainEffectType(SkillEffectType.Move) ||  ContainEffectType(SkillEffectType.MoveToTarget) ) {
				return fCastDistance;
			}
			
			return range.fMaxDistance;
		}
		return fCastDistance;
	}
	/// <summary>
	/// Levels are 1-based: level n reads arrCDTime[n-1] and level 0 is treated as level 1. Levels
	/// past the end reuse the last entry, and negative levels or an empty list give 0. Example with
	/// [5, 4, 3]: level 0 → 5, level 2 → 4, level 7 → 3, level -1 → 0.
	/// </summary>
	public float GetCDTime( int i_nLevel)
	{
		if( this.arrCDTime.Count == 0)
		{
			return 0;
		}
		if(i_nLevel > this.arrCDTime.Count)
		{
			return this.arrCDTime[ this.arrCDTime.Count - 1 ];
		}
		//处理0级的情况
		else if( 0 == i_nLevel )
		{
			return this.arrCDTime[ 0 ];
		}
		else if( 0 < i_nLevel )
		{
			return this.arrCDTime[ i_nLevel - 1 ];
		}
		
		return 0;
	}
	
	/// <summary>
	/// 获取释放技能等级下的技能参数A
	/// </summary>
	/// <returns>The a.</returns>
	/// <param name="i_nLevel">I_n level.</param>
	public int GetA( int i_nLevel ) {
		// Uses the same mapping as GetCDTime for levels from 0 up; GetB and GetC repeat it for
		// their own lists. Example with [10, 20]: level 1 → 10, level 5 → 20.
		if (this.arrA.Count == 0) {
			return 0;
		}
		
		if (i_nLevel > this.arrA.Count) {
			return arrA[this.arrA.Count - 1];
		}
		if (i_nLevel == 0) {
			return arrA[0];
		}
		return arrA[i_nLevel - 1];
	}
	
	/// <summary>
	/// 获取释放技能等级下的技能参数B
	/// </summary>
	/// <returns>The b.</returns>
	/// <param name="i_nLevel">I_n level.</param>
	public int GetB( int i_nLevel ) {
		if (this.arrB.Count == 0) {
			return 0;
		}
		if (i_nLevel > this.arrB.Count) {
			return arrB[this.arrB.Count - 1];
		}
		if (i_nLevel == 0) {
			return arrB[0];
		}
		return arrB[i_nLevel - 1];
	}
	
	/// <summary>
	/// 获取释放技能等级下的技能参数C
	/// </summary>
	/// <returns>The c.</returns>
	/// <param name="i_nLevel">I_n level.</param>
	public int GetC( int i_nLevel ) {
		if (this.arrC.Count == 0) {
			return 0;
		}
		
		if (i_nLevel > this.arrC.Count) {
			return arrC[this.arrC.Count - 1];
		}
		if (i_nLevel == 0) {
			return arrC[0];
		}
		return arrC[i_nLevel - 1];
	}
}

[System.Serializable]
public class SkillData:ScriptableObject {
	/// <summary>
	/// allSkills is the stored list; the private ID table next to it is filled only by Init.
	/// </summary>
	[SerializeField]
	public List<FightSkillInfo> allSkills = new List<FightSkillInfo> ();
	
	// 技能Hash
	private Hashtable htFightSkill = new Hashtable ();
	
	/// <summary>
	/// Appends to allSkills without clearing it and skips rows whose ID is 0. Duplicate IDs are not
	/// checked here.
	/// </summary>
	public void ReadData(DataTable i_dtData) {
		for (int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows [i];
			FightSkillInfo info = new FightSkillInfo ();
			info.getData (drRow.ItemArray);
			if ( info.nID == 0)
				continue;
			allSkills.Add (info);
		}
	}
	
	/// <summary>
	/// Hashtable.Add throws on a key that is already present. Two skills sharing an ID, or a second
	/// call on the same table, therefore raise an exception.
	/// </summary>
	public void Init() {
		foreach (FightSkillInfo info in allSkills) {
			if(info.nID != 0)
				htFightSkill.Add (info.nID, info);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown ID, and for every ID until Init has run. Otherwise it returns
	/// the stored FightSkillInfo instance itself.
	/// </summary>
	public FightSkillInfo GetFightSkill(int i_nID) {
		if (!htFightSkill.Contains (i_nID))
			return null;
		FightSkillInfo info = (FightSkillInfo)htFightSkill [i_nID];
		return info;
	}
}
