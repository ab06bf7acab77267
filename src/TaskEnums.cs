// 剧情任务相关枚举（任务数据中按序号保存）。

// 任务节点类型，TaskManager.htTask 的键
public enum TaskNodeType
{
	/// <summary>
	/// Only TalkMonolog has an explicit value, and each later member takes the next integer.
	/// Because the data stores these by number, new node types belong at the end, and reordering
	/// changes what saved data means.
	/// </summary>
	TalkMonolog = 0,
	Talk,
	TalkOptions,
	Cam,
	InitNpc,
	Move,
	HideNpc,
	screenOrtime,
	ShowNpc,
	switchGroup,
	friendjudge,
	OpenAi,
	Concurrent,
	JumpPart,
	goods,
	animation,
	weather,
	sceneJump,
	quit,
	shakeHead,
	music,
	npcCamera,
	sceneState,
	modelControl,
	fightBlock,
	CameraEffect,
	ShowHideItems,
	InitTeam,
	NpcFollow,
	Answer,
	Talk2,
	Save,
}

// 跳过剧情的状态（TaskManager.breakTaskCs）
public enum BreakTaskType
{
	none = 0,
	portionBreak,
	allBreak,
}

public enum tasktype
{
	mainTask = 0,
	branchTask,
	AdventureTask,
}

// 任务段之间的关系；none 为普通
public enum PartType
{
	none = 0,
	Mutex,
	Rely,
}

// 任务段的触发条件
public enum Endfight
{
	none = 0,
	blood,
	time,
	level,
}

public enum ConditionType
{
}

// 开关：open 为开，close 为关
public enum SwitchOC
{
	/// <summary>
	/// SceneOpenManager compares node text against SwitchOC.open.ToString(), so renaming open
	/// changes which text opens a scene.
	/// </summary>
	open = 0,
	close,
}

public enum AddFriendlyType
{
	options = 0,
	none,
}

public enum MusicContrType
{
	Play = 0,
	Stop,
}

public enum MusicPlayType
{
	Loop = 0,
}

// bottom 为底部对话框，否则为居中旁白
public enum TalkWordType
{
	bottom = 0,
	center,
}

public enum TalkWindowType
{
	/// <summary>
	/// TalkWindow sets option while its choice list is shown. It goes back to talk on Close or when
	/// a talk starts.
	/// </summary>
	talk = 0,
	option,
}

public enum SetGoodsType
{
	AddGoods = 0,
	DeductGoods,
	SetBlood,
	AddExp,
	UseGood,
}

// 剧情中的场景模型动作
public enum SceneModel
{
	wxc_Qiao = 0,
	lyz_Men,
	xiHuxd_Chuan,
	shaoLinSi_tiaoYa,
	TianRenJiaoHY_B001Fly,
	TianRenJiaoHY_B013Fly,
	TianRenJiaoZongTan_ZiBao,
	cuiyanmen_DouDong,
	RongJinZongBu_DouDong1,
	RongJinZongBu_DouDong2,
	NpcMove,
	TianRenJiaoZongTan_DaDou,
	CuiYanMen_MengJi,
	CuiYanMen_XuLi,
	CuiYanMen_XuZhong,
	RongJinZongBu_JiNeng3_JQ,
	RongJinZongBu_JiNeng4_JQ,
	WuLingZhen_XinHaoDan,
}

// 镜头特效节点
public enum CameraEffect
{
	DepthMask = 0,
	CameraMotionBlur,
	MotionBlur,
}

public enum CameraMode
{
	None = 0,
	Follow,
	Free,
	First,
}

// 关卡机关状态
public enum LevelState
{
	undone = 0,
	finish,
}

// 西湖游船过场的步骤类型
public enum DataType
{
	talk = 0,
	autoCam,
	playAni,
	inOutScreen,
	camAni,
	zhuanShen,
	jinShen,
}
