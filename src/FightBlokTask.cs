/*
 * Turns the node's obstacle regions on or off and sets whether fighting is allowed, then finishes
 * the node.
 */
using UnityEngine;

public class FightBlokTask : Task
{
    public FightBlokTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        //从plot数据中不依托于具体标签读取阻挡区域数据.

        bool isObstacle = taskNode.switchoc.ToString() == "open" ? true : false;
        // isObstacle is true only when switchoc's name is "open". An empty allNodeStr leaves
        // obstacles unchanged.
        if (taskNode.allNodeStr != string.Empty)
        {
            FightAreaShield.GetInstance().SetObstacles(taskNode.allNodeStr, isObstacle);
        }

        //剧情是否允许战斗
        Main.archiveMgr.setAllowFlag(taskNode.allBool);

        Finish(taskNode.id, string.Empty, false);
    }
}
