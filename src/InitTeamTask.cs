/*
 * Passes allNodeint, npcendpos and radius with fixed arguments to EnemyTeamBorth.BorthTeam, then
 * finishes the node without waiting.
 */
using UnityEngine;

/// <summary>
/// 位置初始挂件
/// </summary>
public class InitTeamTask : Task
{
    public InitTeamTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        EnemyTeamBorth.GetInstance().BorthTeam(taskNode.allNodeint, taskNode.npcendpos, 0, taskNode.radius, 2, 1F);
        Finish(taskNode.id, string.Empty, false);
    }
}
