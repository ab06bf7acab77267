/// <summary>
/// 剧情跳过状态
/// </summary>
public class BreakTaskState
{
    /// <summary>
    /// Starts as none. SetBreakType overwrites it and getBreakType returns it unchanged.
    /// </summary>
    public BreakTaskType curBreakType = BreakTaskType.none;

    public BreakTaskType getBreakType()
    {
        return curBreakType;
    }

    public void SetBreakType(BreakTaskType type)
    {
        curBreakType = type;
    }
}
