/// <summary>
/// 任务区间检查: 当前进行中的主线 "大id-小id" 是否落在 [起, 止] 之内 (止为空则不设上限).
/// </summary>
public class CheckTaskQujianId
{
    private static CheckTaskQujianId instance;

    public static CheckTaskQujianId GetInstance()
    {
        if (instance == null)
        {
            instance = new CheckTaskQujianId();
        }
        return instance;
    }

    /// <summary>
    /// Returns true as soon as any main-task save entry falls in range, with both ends inclusive.
    /// Example: with start 101-1010 and an empty end, the end becomes 0, so entry 102-5 (10200005)
    /// passes.
    /// </summary>
    public bool CheckIdIn(string startId, string endId)
    {
        long start = ToNum(startId);
        long end = ToNum(endId);
        foreach (TaskSaveData data in Main.taskMgr.GetZhuTaskSave())
        {
            long cur = ToNum(data.taskid + "-" + data.partid);
            if (cur >= start && (end == 0 || cur <= end))
            {
                return true;
            }
        }
        return false;
    }

    // "101-1010" -> 101 * 100000 + 1010
    private static long ToNum(string id)
    {
        if (id == null)
        {
            return 0;
        }
        string[] s = id.Split('-');
        long big = 0;
        long small = 0;
        // TryParse leaves 0 on failure, so an empty or unparsable part counts as 0. An empty end
        // therefore means no upper bound. Order is only kept while the small part stays below
        // 100000.
        long.TryParse(s[0], out big);
        if (s.Length > 1)
        {
            long.TryParse(s[1], out small);
        }
        return big * 100000 + small;
    }
}
