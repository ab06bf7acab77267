/// <summary>
/// 退出节点
/// </summary>
public class QuitTask : Task
{
    public QuitTask()
    {
    }

    /// <summary>
    /// Finishes at once, passing "-1" where other tasks pass an empty string.
    /// </summary>
    public override void Exec(MainTaskNode taskNode)
    {
        //调用外部剧情触发的退出代码
        Finish(taskNode.id, "-1", false);
    }
}
