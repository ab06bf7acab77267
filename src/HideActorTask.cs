/*
 * Hides NPCs for a node. For the CurrentScene value, actors are hidden by id list, by team and by
 * name list; for any other scene value, the scene manager is told to hide the node's NPCs. The
 * node always finishes.
 */
using System;
using System.Collections;
public class HideActorTask : Task
{
    public HideActorTask()
    {
    }

    public override void Exec(MainTaskNode i_taskNode)
    {
        // Only the CurrentScene value reaches live actors, even when another value names the
        // loaded scene.
        if (i_taskNode.scenename != SceneName.CurrentScene)
        {
            //移除预加载
            Main.sceneMgr.ShowHideNpc(i_taskNode, false);

        }
        else
        {
            //npcid
            if (i_taskNode.npcids != string.Empty)
            {
                ArrayList list = new ArrayList();
                string[] strTaskIDArray = i_taskNode.npcids.Split('-');
                foreach (string id in strTaskIDArray)
                {
                    int nId = GameData.ReadInt(id);
                    // Ids that read as 0 are dropped, so "5-0-7" gives [5, 7].
                    if (nId != 0)
                        list.Add(nId);
                }
                Main.actorMgr.HideActorsByIDList(list);
            }

            //troopid
            if (i_taskNode.troopid != string.Empty)
            {
                int nteamNpcID = GameData.ReadInt(i_taskNode.troopid);
                Main.actorMgr.HideTeam(nteamNpcID);
            }

            //taskid
            if (i_taskNode.allNodeStr != string.Empty)
            {
                ArrayList list = new ArrayList();
                string[] strTaskIDArray = i_taskNode.allNodeStr.Split('-');
                foreach (string id in strTaskIDArray)
                {
                    // Empty pieces are dropped, so "a--b" yields two names.
                    if (id.CompareTo(string.Empty) != 0)
                        list.Add(id);
                }

                Main.actorMgr.HideActorsByNameList(list);
            }
        }

        Finish(i_taskNode.id, string.Empty, false);
    }
}
