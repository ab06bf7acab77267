// 道具、界面、输入、资源与场景相关枚举。

// 道具表 eType 列。背包与商店的分页用“类型值减一”的代码筛选（第 0 页代码 0，装备页 1、2，
// 任务页 3，其它页 4，末页 5..10）；IT_* 为商店分页使用的同样代码
public enum ItemType
{
	/// <summary>
	/// Values 1 to 9 are table types; a filter code is this value minus one, so Medicine (1) maps
	/// to code 0.
	/// </summary>
	Medicine = 1,
	Equip = 2,
	Clothing = 3,
	SpecialItem = 4,
	RealItem = 5,
	Attribute = 6,
	AttackItem = 7,
	SkillBook = 8,
	RealizeSkill = 9,

	/// <summary>
	/// The IT_* members reuse 0 to 7, so IT_TASK and Medicine both equal 1; a cast from int cannot
	/// tell them apart, and ToString on a shared value may return either name.
	/// </summary>
	IT_USE = 0,
	IT_TASK = 1,
	IT_MATERIAL = 2,
	IT_RECIPE = 3,
	IT_ROLE = 4,
	IT_EQUIP = 5,
	IT_EQUIP_INSET = 6,
	IT_EQUIP_EX = 7,
}

// 新手提示的道具种类
public enum XinShouItemType
{
	None = 0,
	Equip,
	LingWuItem,
	WGSkillBook,
	NGSkillBook,
}

public enum ShortcutType
{
	Item = 0,
	Skill,
}

// ShowPromptText 的颜色值
public enum PopupType
{
	/// <summary>
	/// Values 1 and 2 match the literal colour arguments 1 and 2 that NetManager passes to
	/// ShowPromptText.
	/// </summary>
	POPUP_NORMAL = 1,
	POPUP_WRONG = 2,
}

// ShowPromptText 的颜色值
public enum PromptTextType
{
	/// <summary>
	/// Normal has the same value 2 as PopupType.POPUP_WRONG.
	/// </summary>
	Normal = 2,
	ImportantInfo = 4,
}

public enum UIUpdateDataType
{
	All = 0,
	SkillCDTime,
	TeamFlag,
}

// 顺序固定：GameControlSetWindow 跳过第 0、7、11..15 项，其余 25 项依次成行；设置文件按数值保存
public enum InputFunction
{
	None = 0,
	/// <summary>
	/// Values run 0 to 31; skipping 0, 7 (SelectNPC) and 11 to 15 (the four rotations and
	/// CameraDefault) leaves 25 rows.
	/// </summary>
	Up,
	Down,
	Left,
	Right,
	NormalAttack,
	Jump,
	SelectNPC,
	Pick,
	WalkOrRun,
	SwitchEnemy,
	RightRotate,
	LeftRotate,
	UpRotate,
	DownRotate,
	CameraDefault,
	Shortcut1,
	Shortcut2,
	Shortcut3,
	Shortcut4,
	Shortcut5,
	Shortcut6,
	Shortcut7,
	Shortcut8,
	Shortcut9,
	Shortcut0,
	AttrUI,
	ItemUI,
	WuGongUI,
	MapUI,
	TaskUI,
	SystemUI,
}

public enum KeyClass
{
	Main = 0,
	Assist,
	Mouse,
	Joystick,
}

// 资源包种类
public enum ABdataType
{
	Talk = 0,
	Anim,
	Effect,
	Sound,
	Weapon,
	RoleTexture,
	Character,
	SceneModel,
	SceneCamera,
	SceneLevel,
	MiniMap,
}

// 音源种类（AudioSourceConfig），与 UnityEngine.AudioType 无关
public enum AudioType
{
	/// <summary>
	/// Because this enum is declared in the global namespace, an unqualified AudioType in a file
	/// without a namespace declaration resolves to it even when UnityEngine is imported.
	/// </summary>
	Ambience = 0,
	Effect,
}

public enum DebugEnv
{
	Normal = 0,
}

public enum SceneInitState
{
	LoadingConfig = 0,
	LoadingModel,
	Finish,
}

// 名字即场景名。顺序与 MiniMapConfig 各表的下标一一对应（按 Enum.GetNames 的位置读取），0 为空
public enum SceneName
{
	/// <summary>
	/// Every member after none is implicit, so position equals value (none 0 to CurrentScene 45);
	/// inserting a name shifts every later index into the MiniMapConfig tables.
	/// </summary>
	none = 0,
	TianRenJiaoZongTan,
	TianRenJiaoHouYuan,
	HuaBeiGuanDao,
	GuanYinTangCun,
	CuiYanMen,
	HangZhouFenDuo,
	LinAnJiaoWai,
	ShaoLinSi,
	SongShanShanDao,
	WuLingShan,
	XiHuXiaoDao,
	NanJiang01,
	NanJiang02,
	WuLingZhen,
	XiNanGuanDao,
	HanTan,
	LuoYingZhen,
	WuDuJiao,
	WuXianChi,
	langXieshan,
	YueXiangLou,
	BaiYaoMen,
	SanYuanLou,
	TianRenJiaoDiGong,
	TianRenJiaoShiNei,
	XiJianZhuangLaoFang,
	XiJianZhuang,
	KuJing,
	XiChunLou,
	LinAn,
	TianRenJiaoHouYuan_FB,
	TianRenJiaoZongTan_FB,
	RongJinZongBu,
	BaiYaoMenKeFang,
	YW_TianRenJiaoZongTan,
	YW_TianRenJiaoHouYuan,
	TianRenJiaoLaoFang,
	YeWai001,
	YeWai002,
	YeWai003,
	YeWai004,
	YeWai005,
	TestScene,
	GameStart,
	CurrentScene,
}
