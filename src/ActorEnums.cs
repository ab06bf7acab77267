// 角色相关枚举。数值写明的由数据表、存档或代码中的整数决定。

// Stand 必须为 0：StateController.SetState 拒绝从未列出的状态切换
public enum ActorState
{
	Stand = 0,
	/// <summary>
	/// Members without a value count up from the one before, so AlartStand is 1 and Death is 12.
	/// Inserting a member renumbers every member after it.
	/// </summary>
	AlartStand,
	Walk,
	Run,
	Trace,
	UseSkill,
	ShouJi,
	YunXuan,
	FengXue,
	BingFeng,
	Jump,
	JiFei,
	Death,
}

public enum ActorMoveType
{
	None = 0,
	XingZou,
	BenPao,
}

public enum MoveStatus
{
	Stand = 0,
	/// <summary>
	/// The same implicit numbering applies here: Move is 1, up to Jump at 9.
	/// </summary>
	Move,
	AIMove,
	MoveInSkill,
	MoveToInSkill,
	JiTui,
	JiFei,
	FallAfterJiFei,
	JumpAfterFall,
	Jump,
}

public enum RotateStatus
{
	Stand = 0,
	Rotate,
}

// 剧情移动类型
public enum MoveType
{
	Player_Normal = 0,
	Walk,
	OnlyAngle,
}

// NPCType 以外的值按路点巡逻
public enum PatrolType
{
	NPCType = 0,
	Path,
}

public enum LoadMode
{
	SwitchScene = 0,
	LoadSaveData,
}

// NPC 表 eType 列
public enum NPCType
{
	Normal = 0,
	Fight = 1,
	Shop = 2,
	TieJiang = 3,
	CaiFeng = 4,
	ShouShi = 5,
	YaoDian = 6,
	ZaHuo = 7,
}

// 战斗 NPC 表的阵营列；0 为无阵营（Actor.MouseEnter 与 0 比较）
public enum TeamFlag
{
	None = 0,
	Player = 1,
	Friend = 2,
	Enemy1 = 3,
	Enemy2 = 4,
	Enemy3 = 5,
	Enemy4 = 6,
	PassiveFight = 7,
	ZhengDa = 8,
}

// 战斗 NPC 表 eType 列，AI 条件 NPCGrade 的参数
public enum FightCharacterType
{
	None = 0,
	MajorPlayer = 1,
	Minor = 2,
	NPC = 3,
	BOSS = 4,
}

// 好感度对象（按伙伴 ID 10200..10500 的顺序）；GameCheatWindow 按位置取值
public enum FavorabilityType
{
	ZhaoHeXian = 0,
	YangBuFan = 1,
	YeLvQing = 2,
	WenSiJiu = 3,
}

// 0 为男女通用
public enum SexType
{
	/// <summary>
	/// No member has the value 0. The unisex 0 matches neither Male nor Female and has no name.
	/// </summary>
	Male = 1,
	Female = 2,
}

public enum MouseType
{
	Default = 0,
	GongJi,
	JiaoHu,
	TuoDong,
	TuoDongZhong,
	XuanZhuan,
	XuanZhuanZhong,
}

// Buff 表 eParticleSite 列
public enum ParticleSite
{
	None = 0,
	Foot = 1,
	Body = 2,
	Head = 3,
	Hands = 4,
}

// 1..45 为战斗 NPC 表的属性列（key = 列号 + 1），顺序同 AttributeController.GetAttributeName；
// 其余属性不在 1..45 之内
public enum AttributeType
{
	AT_NULL = 0,
	/// <summary>
	/// None and Invalid are aliases of AT_NULL, so all three are the value 0. Converting 0 to text
	/// may give any of the three names.
	/// </summary>
	None = AT_NULL,
	Invalid = AT_NULL,
	Level = 1,
	TiZhi = 2,
	TiZhiChengZhang = 3,
	GenGu = 4,
	GenGuChengZhang = 5,
	LiDao = 6,
	LiDaoChengZhang = 7,
	ShenFa = 8,
	ShenFaChengZhang = 9,
	YuanQi = 10,
	YuanQiChengZhang = 11,
	/// <summary>
	/// This shows key = column + 1: MaxHP, key 12, is read from column 11 of the fight NPC table.
	/// </summary>
	MaxHP = 12,
	HPRecovery = 13,
	MaxMP = 14,
	MPRecovery = 15,
	WuLiGongJi = 16,
	WuLiFangYu = 17,
	YinXingNeiGongShangHai = 18,
	YangXingNeiGongShangHai = 19,
	DuXingNeiGongShangHai = 20,
	HunYuanNeiGongShangHai = 21,
	ZhaoShiMingZhong = 22,
	YinXingNeiGongFangYu = 23,
	YangXingNeiGongFangYu = 24,
	DuXingNeiGongFangYu = 25,
	HunYuanNeiGongFangYu = 26,
	ShanBi = 27,
	WuLiMingZhong = 28,
	ZuiDaYiDongSuDu = 29,
	JiTui = 30,
	YunGongSuDuJiaCheng = 31,
	HuiXin = 32,
	BiSha = 33,
	WuLiPoFang = 34,
	NeiGongPoFang = 35,
	ZhiLiaoXiaoGuo = 36,
	JiangZhi = 37,
	BaTi = 38,
	JianShang = 39,
	QiangGong = 40,
	JiFei = 41,
	YinXingKangXing = 42,
	YangXingKangXing = 43,
	DuXingKangXing = 44,
	HunYuanKangXing = 45,
	HP = 46,
	MP = 47,
	MaxSP = 48,
	SP = 49,
	ChouHen = 50,
	SkillPoint = 51,
	Exp = 52,
	HPDec = 53,
	MPDec = 54,
}

// 装备部位：背包装备栏 i 对应 (BodyPart)(i + 1)，0 号栏为武器
public enum BodyPart
{
	None = 0,
	/// <summary>
	/// Example of the slot mapping: equipment slot 0 maps to WuQi (1) and slot 6 to ShiZhuang (7).
	/// </summary>
	WuQi = 1,
	GuaZhui = 2,
	HuJia = 3,
	XieZi = 4,
	YaoDai = 5,
	ZhiHuan = 6,
	ShiZhuang = 7,
	DoubleHandWuQi = 8,
}
