/// <summary>
/// 任务编辑器辅助: 生成节点文本的语言key
/// </summary>
public static class TaskEdtManager
{
    public static string curNodeId = string.Empty;

    // key = 节点id_类型_序号, 例如 "10001_3_0"
    public static string GetKey(int kind, int index)
    {
        return curNodeId + "_" + kind + "_" + index;
    }
}
