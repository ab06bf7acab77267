/*
 * Points the NPC camera at the first actor matching npcid, using allNodeint. The node finishes
 * whether or not the actor exists.
 */
using System.Collections;
using UnityEngine;

public class NpcCameraTask : Task
{
    public NpcCameraTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        // int.Parse throws on a non-numeric npcid.
        ArrayList list = Main.actorMgr.GetTaskActorsFromID(int.Parse(taskNode.npcid));

        if (list.Count > 0)
        {
            Actor actor = (Actor)list[0];
            Transform tf = actor.moveCtrl.GetTransform();
            Main.cameraMgr.mainCameraCS.SetNpcCamera(tf, taskNode.allNodeint);
        }
        else
        {
            Debug.LogError(Main.languageMgr.GetText("noNpc") + taskNode.npcid);
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
