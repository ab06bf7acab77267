/*
 * Decides whether a story condition row, found by a linear scan of taskConditionData, is met.
 * CheckCd tests each non-empty field in turn and returns false at the first one that fails,
 * otherwise true. Task ranges go through CheckTaskQujianId. Probability rolls are cached per
 * condition id until CheckSceneCondition clears them, so repeated checks within one scene agree.
 * CheckPastTask reuses the range test to mark accepted tasks as past due.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 剧情开启条件检查 (TaskConditionData 表: 任务区间, 好感, 武功, 物品, 完成的支线, NPC, 场景, 概率)
/// </summary>
public class ChecktaskCondition
{
    // 概率条件每次进场景掷一次
    private Hashtable htGaiLv = new Hashtable();

    public ChecktaskCondition()
    {
    }

    // 进入场景: 概率条件重新判定
    public void CheckSceneCondition()
    {
        htGaiLv.Clear();
    }

    private OneTaskConditionData GetCondition(string id)
    {
        if (Main.dataMgr == null || Main.dataMgr.taskConditionData == null)
            return null;
        foreach (OneTaskConditionData data in Main.dataMgr.taskConditionData.AllTaskConditionDt)
        {
            if (data.id == id)
                return data;
        }
        return null;
    }

    // 任务区间 "101-1010|105-1050", 只有起点则不设上限
    private bool InTaskRang(string rang)
    {
        string[] strs = rang.Split('|');
        return CheckTaskQujianId.GetInstance().CheckIdIn(strs[0], strs.Length > 1 ? strs[1] : string.Empty);
    }

    public bool CheckCd(string conditionId)
    {
        // An empty id counts as met. An id missing from the table also counts as met after the
        // error is logged.
        if (conditionId == string.Empty)
            return true;
        OneTaskConditionData cd = GetCondition(conditionId);
        if (cd == null)
        {
            Debug.LogError("not have condition Id:" + conditionId);
            return true;
        }

        if (cd.taskRang != string.Empty && !InTaskRang(cd.taskRang))
            return false;

        // 好感 "类型|数值"
        if (cd.haoGandu != string.Empty)
        {
            string[] strs = cd.haoGandu.Split('|');
            // Only a favor below the value fails, so an equal favor passes. A field without a '|'
            // is ignored.
            if (strs.Length > 1 && Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(strs[0])) < GameData.ReadInt(strs[1]))
                return false;
        }

        if (cd.wuGongId != string.Empty)
        {
            bool have = false;
            // Only the martial arts of the actor with id TaskConfigure.playerId are checked. A
            // null list fails the condition.
            ArrayList wugong = Main.actorMgr.GetWuGong(GameData.ReadInt(TaskConfigure.playerId));
            if (wugong != null)
            {
                foreach (WuGong wg in wugong)
                {
                    if (wg.wuGongInfo.nID == GameData.ReadInt(cd.wuGongId))
                        have = true;
                }
            }
            if (!have)
                return false;
        }

        if (cd.itemId != string.Empty && !Main.itemMgr.HaveItem(GameData.ReadInt(cd.itemId)))
            return false;

        if (cd.finishZhiTaskId != string.Empty)
        {
            string[] strs = cd.finishZhiTaskId.Split('-');
            // Expects taskid-partid. A value without '-' fails the condition.
            if (strs.Length < 2 || !Main.taskMgr.CheckFinishTask(strs[0], strs[1]))
                return false;
        }

        if (cd.npcId != string.Empty)
        {
            int npcid = GameData.ReadInt(cd.npcId);
            // The NPC must be among the current actors and must not be dead.
            if (Main.actorMgr.GetActorsFromID(npcid).Count == 0 || Main.actorMgr.IsActorDead(npcid))
                return false;
        }

        if (cd.sceneName != string.Empty && cd.sceneName != Application.loadedLevelName)
            return false;

        // 概率(百分比), 0为不限
        if (cd.gaiLv > 0)
        {
            if (!htGaiLv.Contains(conditionId))
                htGaiLv[conditionId] = Random.Range(0, 100) < cd.gaiLv;
            if (!(bool)htGaiLv[conditionId])
                return false;
        }

        return true;
    }

    // 已接的任务超出任务区间即为过期
    public void CheckPastTask(List<TaskSaveData> taskLst)
    {
        foreach (TaskSaveData data in taskLst)
        {
            if (data.conditionId == string.Empty)
                continue;
            OneTaskConditionData cd = GetCondition(data.conditionId);
            // Recomputed on every call, so a task whose range matches again stops being past due.
            // A row whose condition is missing or has no range is set to not past due; rows with
            // no condition id are left unchanged.
            data.isPastDue = cd != null && cd.taskRang != string.Empty && !InTaskRang(cd.taskRang);
        }
    }
}
