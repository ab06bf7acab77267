/*
 * Moves actors into battle group zdgroup. It does this first for the boss and members of the team
 * named by troopid, then for every actor listed in the dash-separated npcids, and finishes the
 * node. An empty troopid or npcids skips that part.
 */
using System;
using System.Collections;

/// <summary>
/// 改变阵营
/// </summary>
public class ChangeTeamTask : Task
{
    public ChangeTeamTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        if (taskNode.troopid != string.Empty)
        {
            int teamid = GameData.ReadInt(taskNode.troopid);
            FightTeamInfo tif = Main.dataMgr.teamData.GetTeamInfo(teamid);
            // An unknown team id gives null and skips the team part; a boss id of 0 skips only the
            // boss.
            if (tif != null)
            {
                if (tif.nBossID != 0)
                {
                    ArrayList bossList = Main.actorMgr.GetTaskActorsFromID(tif.nBossID);
                    foreach (Actor actor in bossList)
                    {
                        actor.attrCtrl.SetTeam(taskNode.zdgroup);
                    }
                }

                foreach (TeamNPC tnpc in tif.allTeamNPCs)
                {
                    ArrayList actorList = Main.actorMgr.GetTaskActorsFromID(tnpc.nNPCID);

                    foreach (Actor actor in actorList)
                    {
                        actor.attrCtrl.SetTeam(taskNode.zdgroup);
                    }
                }
            }
        }

        if (taskNode.npcids != string.Empty)
        {
            // For example, "101-102" changes the actors for ids 101 and 102. A non-numeric piece
            // makes Convert.ToInt32 throw.
            string[] NpcArray = taskNode.npcids.Split('-');
            foreach (string npcid in NpcArray)
            {
                int nNpcId = Convert.ToInt32(npcid);

                ArrayList a1 = Main.actorMgr.GetTaskActorsFromID(nNpcId);
                foreach (Actor a2 in a1)
                {
                    a2.attrCtrl.SetTeam(taskNode.zdgroup);
                }
            }
        }

        Finish(taskNode.id, string.Empty, false);
    }
}
