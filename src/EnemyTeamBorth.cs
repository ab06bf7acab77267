/*
 * Spawns a team from teamData around pos and returns every actor created. If nBossID is non-zero,
 * the boss goes at pos with no offset. Members are placed in list order around rings, each at an
 * angle measured from startAngle plus a random offset. Whenever the next step would pass a full
 * circle, the ring radius grows by spacing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 刷出一队敌人: 首领在中心, 队员从startAngle起沿半径radius的圆排开,
/// 相邻间距不小于spacing, 一圈排满后向外扩一圈, 每个位置随机偏移random米
/// </summary>
public class EnemyTeamBorth
{
    private static EnemyTeamBorth instance;

    public static EnemyTeamBorth GetInstance()
    {
        if (instance == null)
            instance = new EnemyTeamBorth();
        return instance;
    }

    public ArrayList BorthTeam(int teamId, Vector3 pos, float startAngle, float radius, float spacing, float random)
    {
        ArrayList actors = new ArrayList();
        FightTeamInfo info = Main.dataMgr.teamData.GetTeamInfo(teamId);
        if (info == null)
        {
            Debug.LogError("not have team Id:" + teamId);
            return actors;
        }

        if (info.nBossID != 0)
            AddActors(actors, Main.actorMgr.CreateActor(pos, info.nBossID, 1));

        int total = 0;
        foreach (TeamNPC npc in info.allTeamNPCs)
            total += npc.nCount;
        // A team with no members returns only the boss, if there is one.
        if (total == 0)
            return actors;

        // The radius is at least 1, so converting spacing to degrees never divides by zero.
        float r = Mathf.Max(radius, 1f);
        // The step is the larger of an even split of 360 degrees and the angle whose arc at radius
        // r equals spacing. Example: 10 members, radius 3, spacing 2 gives step = max(36, 38.2) =
        // 38.2.
        float step = Mathf.Max(360f / total, Mathf.Rad2Deg * spacing / r);
        float angle = 0;
        foreach (TeamNPC npc in info.allTeamNPCs)
        {
            for (int i = 0; i < npc.nCount; i++)
            {
                Vector3 p = pos + Quaternion.Euler(0, startAngle + angle, 0) * new Vector3(0, 0, r)
                    + new Vector3(Random.Range(-random, random), 0, Random.Range(-random, random));
                AddActors(actors, Main.actorMgr.CreateActor(p, npc.nNPCID, 1));
                angle += step;
                // Continuing that example: members 1 to 9 sit at 0 through 305.6 degrees. After
                // the ninth, 343.8 + 38.2 exceeds 360, so the tenth starts a ring of radius 5 with
                // a step of 22.9. The 0.01 tolerance lets an exact 360 still fit.
                if (angle + step > 360f + 0.01f)
                {
                    angle = 0;
                    r += spacing;
                    step = Mathf.Rad2Deg * spacing / r;
                }
            }
        }
        return actors;
    }

    private void AddActors(ArrayList actors, ArrayList created)
    {
        // CreateActor's result can be null, and only non-null lists are appended.
        if (created != null)
            actors.AddRange(created);
    }
}
