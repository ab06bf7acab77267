// 战斗、技能、Buff、AI 相关枚举。数值写明的由数据表（AIData、SkillData、BuffData、TalkAIData）的整数列决定。

// AI 表 eConditionType 列
public enum AIConditionType
{
	/// <summary>
	/// Values are explicit so each member stays tied to its integer in the table column even if
	/// members are reordered.
	/// </summary>
	HP = 0,
	HPRank = 1,
	Gather = 2,
	NearestActorKind = 3,
	AttackFriend = 4,
	HaveStatus = 5,
	MP = 6,
	NPCGrade = 7,
	Surrounded = 8,
	TeamHP = 9,
	AttackTarget = 10,
	BeAttackedByEnemy = 11,
	ChouHen = 12,
	SurroundMe = 13,
}

// AI 表 eResultType 列
public enum AIResultType
{
	/// <summary>
	/// Tables may only use 0 and 1 here; any other integer casts to an unnamed value.
	/// </summary>
	UseSkill = 0,
	AwayFromTarget = 1,
}

// AI 表与技能表的目标类型列
public enum TargetType
{
	Self = 0,
	OurTeam = 1,
	Enemy = 2,
}

// None 表示可以使用
public enum CantUseSkillReason
{
	None = 0,
	/// <summary>
	/// Members after None take consecutive values, so Others is 1 and Actived is 17; inserting a
	/// member shifts every later value.
	/// </summary>
	Others,
	State,
	SanGong,
	UsingSkill,
	TargetNull,
	TargetDead,
	TargetTeam,
	DistanceTooFar,
	DistanceTooNear,
	DirWrong,
	BlockOff,
	NotLearned,
	HPNotEnough,
	MPNotEnough,
	LeftMPNotEnough,
	CDTime,
	Actived,
}

// Buff 表 eType1 列；AI 条件 HaveStatus 的参数
public enum BuffType1
{
	Normal = 0,
	Inc = 1,
	Dec = 2,
	Equip = 3,
	NeiGong = 4,
}

// Buff 表 eType2 列；0 在 RemoveBuff 中表示任意类型2
public enum BuffType2
{
	None = 0,
	Radiance = 1,
	BingFeng = 2,
	FengXue = 3,
	YunXuan = 4,
	SanGong = 5,
	YinXing = 6,
	YangXing = 7,
	DuXing = 8,
	HunYuan = 9,
	ChangeAttr = 10,
}

// Buff 表 eType3 列
public enum BuffType3
{
	None = 0,
	/// <summary>
	/// Lower-case name kept as declared; code that parses table text by enum name must match this
	/// spelling.
	/// </summary>
	once = 1,
	Timer = 2,
}

public enum BuffActionType
{
	Constant = 0,
	AttributePercent = 1,
}

public enum BuffEffectSrcObjectType
{
	None = 0,
	Source = 1,
	Self = 2,
}

public enum RadianceTargetType
{
	None = 0,
	Enemy = 1,
	Friend = 2,
}

// 技能表 eCastType 列
public enum CastType
{
	Fire = 0,
	FireContinuously = 1,
	Cast = 2,
	CastContinuously = 3,
	Shot = 4,
	Call = 5,
}

// 技能表 eType 列
public enum SkillType
{
	Initiative = 0,
	Passive = 1,
	Item = 2,
}

// 技能表效果列
public enum SkillEffectType
{
	DecHP = 0,
	DecMP = 1,
	IncHP = 2,
	IncMP = 3,
	IncOT = 4,
	AddBuff = 5,
	DelBuff = 6,
	JiFei = 7,
	JiTui = 8,
	Move = 9,
	MoveToTarget = 10,
}

// 技能表效果目标列；其它值同时作用于自身和目标
public enum SkillEffectTargetType
{
	/// <summary>
	/// Only 0 and 1 are named, so a table value such as 2 casts to an unnamed member.
	/// </summary>
	Self = 0,
	Target = 1,
}

public enum SkillExecType
{
	/// <summary>
	/// Once and Timer share their values with BuffType3.once and BuffType3.Timer shifted by one;
	/// the two enums are separate types and need a cast between them.
	/// </summary>
	Once = 0,
	Timer = 1,
}

// 0 为无内功属性
public enum NeiGongType
{
	/// <summary>
	/// Numbering starts at 1, so default(NeiGongType) is 0 and equals no member.
	/// </summary>
	YinXing = 1,
	YangXing = 2,
	DuXing = 3,
	HunYuan = 4,
}

public enum SceneEffectType
{
	AddExp = 0,
	/// <summary>
	/// Implicit values run AddNum 1 through LevelUp 5.
	/// </summary>
	AddNum,
	CutNum,
	BaoJi,
	ShanBi,
	LevelUp,
}

// TalkAI 表 eTalkAIType 列
public enum TalkAIType
{
	/// <summary>
	/// Explicit values keep each member tied to the table's integer column.
	/// </summary>
	IntoFight = 0,
	OutOfFight = 1,
	StandMoreThan = 2,
	DistanceMoreThan = 3,
	AttackEnemy = 4,
	BeAttacked = 5,
	AttackEnemyToDeath = 6,
	Death = 7,
	Relive = 8,
	JiFeiEnemy = 9,
	BeJiFei = 10,
	DecMP = 11,
	AddIncBuff = 12,
	AddDecBuff = 13,
	BeAddIncBuff = 14,
	BeAddDecBuff = 15,
	BeAddedHP = 16,
	BeAddedMP = 17,
}

// TalkAI 表条件列
public enum TalkAICondition
{
	HPMoreThan = 0,
	HPLessThan = 1,
	MPMoreThan = 2,
	MPLessThan = 3,
	FavorabilityMoreThan = 4,
	FavorabilityMoreThanOther = 5,
	FavorabilityLessThan = 6,
	FavorabilityLessThanOther = 7,
}
