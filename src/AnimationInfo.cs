/// <summary>
/// Clip names shared by the controller and callers. Each value must match a clip name in the
/// character's Animation component, since lookups go by exact string and a missing clip makes the
/// play calls return 0.
/// </summary>
public class AnimationInfo
{
    /// <summary>
    /// Playing this clip through Play or PlayAni sets the alert flag, so it doubles as the alert
    /// stance.
    /// </summary>
    public static string zhanli = "zhanli";		//占立
    public static string jixing = "jixing";		//急行
    public static string gongji = "gongji";		//攻击
    public static string gongji1 = "gongji_1";		//攻击_1
    public static string gongji2 = "gongji_2";		//攻击_2
    public static string gongji3 = "gongji_3";		//攻击_3
    public static string gongji4 = "gongji_4";		//攻击_4
    public static string gongji5 = "gongji_5";		//攻击_5
    public static string shouji = "shouji";		//受击
    public static string shunyi = "shunyi";		//瞬移
    public static string yunxuan = "yunxuan";	//眩晕
    public static string jifei = "jifei";		//击飞
    public static string qishen = "qishen";		//起身
    public static string zhongshang = "zhongshang";		//重伤
    public static string jineng1 = "jineng1";		//技能1
    public static string jineng2 = "jineng2";		//技能2
    public static string jineng3 = "jineng3";		//技能3
    public static string jineng4 = "jineng4";		//技能4
    public static string jineng5 = "jineng5";		//技能5
    public static string jineng6 = "jineng6";		//技能6
    public static string jineng7 = "jineng7";		//技能7
    public static string jineng8 = "jineng8";		//技能8
    public static string jineng9 = "jineng9";		//技能9
    public static string jingjie = "jingjie";		//惊诫
    public static string jiechu = "jiechu";		//解除警戒
    public static string daiji = "daiji";		//待机
    public static string wuliao = "wuliao";		//发呆
    public static string zhuanshen = "zhuanshen";		//转身
    public static string xingzou = "xingzou";		//行走
    public static string benpao = "benpao";		//奔跑
    public static string jiaotan = "jiaotan";		//交谈
    public static string tiaoqi = "tiaoqi";		//跳起
    public static string tiaozhong = "tiaozhong";		//跳中
    public static string tiaoluo = "tiaoluo";		//跳落
    public static string tiaoluo2 = "tiaoluo2";		//跳落2
    /// <summary>
    /// The jingjie-prefixed jump clips are alert-stance variants. PlayAni lists them beside the
    /// plain jump clips, so a new jump stage needs adding to both lists.
    /// </summary>
    public static string jingjietiaoqi = "jingjietiaoqi";		//跳起(警戒模式)
    public static string jingjietiaozhong = "jingjietiaozhong";		//跳中(警戒模式)
    public static string jingjietiaoluo = "jingjietiaoluo";		//跳落(警戒模式)
    public static string jingjietiaoluo2 = "jingjietiaoluo2";		//跳落2(警戒模式)
    public static string diaoyu = "diaoyu";		//钓鱼
    public static string huigan = "huigan";		//贿赂
    public static string zuochuan = "zuochuan";		//搭船
    public static string liaotian = "liaotian";		//聊天
    public static string liaotian2 = "liaotian2";	//聊天
    public static string liaotian3 = "liaotian3";	//聊天
}
