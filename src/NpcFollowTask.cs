/*
 * Makes every actor matching npcid start or stop following the main character, as switchoc says,
 * and finishes the node. An id with no actors is logged, and the node still finishes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 跟随挂件
/// </summary>
public class NpcFollowTask : Task
{
    public NpcFollowTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        ArrayList npcList = Main.actorMgr.GetTaskActorsFromID(GameData.ReadInt(taskNode.npcid));
        if (npcList.Count > 0)
        {
            foreach (Actor actor in npcList)
            {
                // SwitchOC.open starts following and any other value cancels it.
                if (taskNode.switchoc == SwitchOC.open)
                {
                    actor.ai.FollowMajor();
                }
                else
                {
                    actor.ai.CancelFollowMajor();
                }
            }
        }
        else
        {
            Debug.LogError("Not Have NPC id:" + taskNode.npcid);
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
