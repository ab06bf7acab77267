/*
 * Splits the node's npcids on dashes and looks up the task actors for each id, then finishes the
 * node.
 */
using System;
using System.Collections;



/// <summary>
/// 改变ai
/// </summary>
public class ChangeAITask : Task
{
    public ChangeAITask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        if (taskNode.npcids != string.Empty)
        {
            string[] NpcArray = taskNode.npcids.Split('-');
            foreach (string npcid in NpcArray)
            {
                // Split keeps empty pieces, so "3--4" passes an empty string to Convert.ToInt32,
                // which throws.
                int nNpcId = Convert.ToInt32(npcid);

                ArrayList a1 = Main.actorMgr.GetTaskActorsFromID(nNpcId);
                foreach (Actor a2 in a1)
                {
                }
            }
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
