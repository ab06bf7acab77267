/// <summary>
/// 任务配置: 任务id区间(主线/支线/奇遇), 节点id区间, 主角id
/// </summary>
public static class TaskConfigure
{
    public static string playerId = "10100";

    /// <summary>
    /// The three task id ranges follow one another without overlap: main 100–299, side 300–500 and
    /// encounter 501–999. All are 3 digits long, matching tasklen.
    /// </summary>
    public static int zhuTaskIdMin = 100;
    public static int zhuTaskIdMax = 299;
    public static int zhiTaskIdMin = 300;
    public static int zhiTaskIdMax = 500;
    public static int qiTaskIdMin = 501;
    public static int qiTaskIdMax = 999;

    // 节点id(5位), part id为4位, 大任务id为3位
    public static int zhuNodeIdMin = 10000;
    public static int zhuNodeIdMax = 99999;
    public static int tasklen = 3;

    // 好感角色, zjid 为 FavorabilityType 中的位置
    public static string[] zjname = new string[] { "ZhaoHeXian", "YangBuFan", "YeLvQing", "WenSiJiu" };
    /// <summary>
    /// Each entry is that name's index in Enum.GetNames of FavorabilityType. A name missing from
    /// the enum gives -1.
    /// </summary>
    public static int[] zjid = System.Array.ConvertAll(zjname, n => System.Array.IndexOf(System.Enum.GetNames(typeof(FavorabilityType)), n));

    // 表中的好感类型为 FavorabilityType 的序号
    public static FavorabilityType GetFavorabilityType(string type)
    {
        // The table value is read as an int and cast straight to the enum, so a number with no
        // named member still casts.
        return (FavorabilityType)GameData.ReadInt(type);
    }
}
