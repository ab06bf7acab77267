/*
 * Checks saved fight conditions and restarts the saved task part when one is met. Update walks the
 * conditions in order. The first one satisfied sets the manager's current node id and calls
 * gotoTask, which starts the part with fight-condition checking turned off.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerGame
{
    string curtaskid;
    string curpartid;
    
    public TriggerGame()
    {

    }

    /// <summary>
    /// 将数据端过来的数据转换为本地格式
    /// </summary>
    /// <param name="savedata"></param>
    public void Update(TaskSaveData savedata)
    {
        curtaskid = savedata.taskid;
        curpartid = savedata.partid;
        foreach (FightCondition item in savedata.conditions)
        {
            // Conditions tied to a scene are skipped unless the saved scene matches the current
            // one.
            if (item.type == Endfight.none)
            {
                if (savedata.sceneName.ToString() != Main.sceneMgr.GetCurrSceneName())
                {
                    continue;
                }
                
                // An empty troop or npc field counts as met. Otherwise the troop must be dead and
                // every '-'-separated actor dead. For troopid "" and npcIds "3-4", the condition
                // fires only once actors 3 and 4 are both dead.
                bool troopRes = false;
                if (item.troopid != string.Empty)
                {
                    if (Main.actorMgr.IsTeamDead(GameData.ReadInt(item.troopid)))
                    {
                        troopRes = true;
                    }
                }
                else
                {
                    troopRes = true;
                }
			
                bool npcRes = true;
                if (item.npcIds != string.Empty)
                {
                    string[] strs = item.npcIds.Split(new char[] { '-' });
                    foreach (string actorid in strs)
                    {
                        if (!Main.actorMgr.IsActorDead(GameData.ReadInt(actorid)))
                        {
                            npcRes = false;
                            break;
                        }
                    }
                }
                else
                {
                    npcRes = true;
                }
			
                if (npcRes && troopRes == true)
                {
                    Main.taskMgr.curNodeId = item.ntid;
                    gotoTask();
                    break;
                }
            }
            else if (item.type ==Endfight.blood)
            {
                if (savedata.sceneName.ToString() != Main.sceneMgr.GetCurrSceneName())
                {
                    continue;
                }
                float hpRatio = Main.actorMgr.GetActorHPRatio(GameData.ReadInt(item.npcId));
                // blood is a percent: a value of 30 fires once the actor's HP ratio drops below
                // 0.3.
                if (hpRatio < item.blood / 100f)
                {
                    Main.taskMgr.curNodeId = item.ntid;
                    gotoTask();
                    break;
                }
            }
            else if(item.type == Endfight.time)
            {
                if (savedata.sceneName.ToString() != Main.sceneMgr.GetCurrSceneName())
                {
                    continue;
                }
                // The countdown is written back into the condition object, so it carries on across
                // calls until it goes below zero.
                item.times -= Time.deltaTime;
                if (item.times < 0)
                {
                    Main.taskMgr.curNodeId = item.ntid;
                    gotoTask();
                    break;
                }
            }
            else
            {
                // Any other type fires when succeedLevel is set, without changing curNodeId and
                // without a scene check.
                if (item.succeedLevel == true)
                {
                    gotoTask();
                    break;
                }
            }

        }
    }

    //开始执行任务了
    void gotoTask()
    {
        // Turns off fight-condition checking and sets ignoreFight before starting the saved part,
        // named as "taskid-partid", for example "12-3".
        Main.taskMgr.fightConditionCheck = false;
        List<string> allids = new List<string>();
        string id = curtaskid + "-" + curpartid;
        allids.Add(id);
        Main.taskMgr.ignoreFight = true;
        Main.taskMgr.StartTask(allids);
    }
}
