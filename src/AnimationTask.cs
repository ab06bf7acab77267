/*
 * Plays the node's animation on every actor that matches the node's NPC id, then finishes the
 * node. During a story break the node finishes without playing.
 */
using System.Collections;
using UnityEngine;

//动作指令
public class AnimationTask : Task
{

    public AnimationTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        //1当关闭剧情 直接完成节点
        //2开始剧情 和剧情回退 播放直接
        //4播放动作
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
        {
            Finish(taskNode.id, string.Empty, false);
            return;
        }

        int iNpcID = GameData.ReadInt(taskNode.npcid);
        // An id that reads as 0 is logged and skipped, but the node still finishes.
        if (iNpcID == 0)
        {
            Debug.LogError("not have this npc ID: " + taskNode.npcid);
        }
        else
        {
            ArrayList a1 = Main.actorMgr.GetTaskActorsFromID(iNpcID);

            foreach (Actor a2 in a1)
            {
                a2.aniCtrl.Play(taskNode.ani);
            }
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
