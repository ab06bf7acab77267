/*
 * Places NPCs for a node. It may first rename one NPC, then give each listed NPC its position,
 * angle and the node's animation in the current scene. For another scene, it passes the position
 * and angle to the scene manager instead. The node finishes at once.
 */
using System;
using System.Collections;
public class InitActorTask : Task
{
    public InitActorTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        string curMapName = taskNode.scenename.ToString();

        if (taskNode.npcid != string.Empty)
        {
            int nNpcid = GameData.ReadInt(taskNode.npcid);
            if (nNpcid != 0)
            {
                Main.actorMgr.SetActorName(nNpcid, Main.languageMgr.GetText(taskNode.allNodeStr));
            }
        }
        foreach (NpcInit npc in taskNode.NpcInitList)
        {
            // Entries with an empty id are skipped.
            if (npc.id == string.Empty)
            {

            }
            else
            {
                int nNpcActorid = Convert.ToInt32(npc.id);
                ArrayList a1 = Main.actorMgr.GetTaskActorsFromID(nNpcActorid);
                // Compares names, so only the CurrentScene value acts on live actors.
                if (curMapName == SceneName.CurrentScene.ToString())
                {
                    foreach (Actor a2 in a1)
                    {
                        a2.moveCtrl.SetPosition(npc.Pos);
                        a2.moveCtrl.SetAngle(npc.Angle);
                        a2.aniCtrl.Play(taskNode.ani);
                    }
                }
                else
                {
                    Main.sceneMgr.ChangeSceneNpcPos(curMapName, nNpcActorid, npc.Pos, npc.Angle);
                }

            }
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
