/*
 * Makes actors visible for a task node and then finishes it. A node that names a scene is passed
 * whole to the scene manager. Otherwise it shows a troop, then actors by '-'-separated ids, then
 * actors by '-'-separated names.
 */
using UnityEngine;
using System.Collections;
public class ShowNpcTask :Task
{
	public ShowNpcTask()
	{
		
	}
	
	public override void Exec(MainTaskNode taskNode)
	{		
        if (taskNode.scenename != SceneName.none)
        {
            Main.sceneMgr.ShowHideNpc(taskNode, true);
        }
        else
        {
            if (taskNode.troopid != string.Empty)
            {
                int teamids = GameData.ReadInt(taskNode.troopid);
                Main.actorMgr.DisplayTeam(teamids);
            }
		
            if (taskNode.npcids != string.Empty)
            {
                ArrayList actorids = new ArrayList();
                // Ids that read as 0 are skipped, so "12-0-15" displays actors 12 and 15.
                string[] strs = taskNode.npcids.Split(new char[] { '-' });
                foreach (string rid in strs)
                {
                    int id = GameData.ReadInt(rid);
                    if (id != 0)
                    {
                        actorids.Add(id);
                    }
                }
                Main.actorMgr.DisplayActorsByIDList(actorids);            
            }       
            //多个名称的人显示
            if (taskNode.allNodeStr != string.Empty)
            {
                ArrayList actorname = new ArrayList();
                string[] strs = taskNode.allNodeStr.Split(new char[] { '-' });
                foreach (string name in strs)
                {
					// Empty names from doubled or trailing dashes are dropped.
					if(!name.Equals(string.Empty))
						actorname.Add(name);
                }
                Main.actorMgr.DisplayActorsByNameList(actorname);                
            }
        }

		
		
		Finish(taskNode.id, string.Empty);		
	}
}
