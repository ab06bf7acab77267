/// <summary>
/// 并行节点: 自身结束后由TaskManager.GoNext同时开启bingndids中的节点
/// </summary>
public class ConCurrent : Task
{
    public ConCurrent()
    {
    }

    /// <summary>
    /// Does no work of its own. It finishes the node at once, passing its id, an empty string and
    /// false.
    /// </summary>
    public override void Exec(MainTaskNode taskNode)
    {
        Finish(taskNode.id, string.Empty, false);
    }
}
