using UnityEngine;

/// <summary>
///保存地图上的人物位置 灯火的位置 保存主角位置 动作和坐标 
/// </summary>
public class SaveTask : Task
{
    public SaveTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        // Passing true as the last argument to Finish is what marks this node for saving.
        Finish(taskNode.id, string.Empty, true);
    }
}
