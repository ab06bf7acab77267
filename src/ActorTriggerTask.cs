/*
 * A component on an NPC that, when triggered, starts its story tasks if the main character is
 * within radius and may also open its chats. IsCanJiaoHu reports whether interaction is possible,
 * and it caches its task and chat check for five seconds through the TimeDelay coroutine. Both
 * paths first need CheckPreCondition: no task running and, if a team is set, that team dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// npc触发剧情挂件
/// </summary>
[Serializable]
public class ActorTriggerTask : MonoBehaviour
{
    /// <summary>
    /// 0 means no team requirement. Any other value must name a team that is dead.
    /// </summary>
    public int teamID;
    public float radius = 3;
    public List<string> taskid = new List<string>();
    public List<int> ChatIdLst = new List<int>();
    private bool preResult;
    private float delaytime;

    public void TriggerTask()
    {
        if (!CheckPreCondition())
        {
            return;
        }

        float dis = Vector3.Distance(this.transform.position, Main.actorMgr.GetMajor().moveCtrl.GetTransform().position);
        if (dis <= radius)
        {
            ActorComponent ac = this.transform.GetComponent<ActorComponent>();
            // Requires an ActorComponent on the same GameObject.
            Main.taskMgr.SetQiYuClikNpc(ac.ID.ToString());
            Main.taskMgr.StartTask(taskid);
        }
        //聊天
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Fighting)
        {
            return;
        }
        // taskStatus is read again after StartTask, so chats start only if no task is active at
        // this point.
        if (ChatIdLst.Count > 0)
        {
            if (Main.taskMgr.taskStatus)
            {
                return;
            }
            Main.chat.StarChat(ChatIdLst);
        }
    }

    public bool IsCanJiaoHu()
    {
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Fighting)
        {
            return false;
        }
        if (!CheckPreCondition())
        {
            return false;
        }

        //5秒更新状态
        if (delaytime > 0)
        {
            // Within the countdown the last result is returned, though the fighting and
            // precondition checks above still run on every call.
            return preResult;
        }

        // Every fresh evaluation starts a new countdown, whatever its result. A countdown starts
        // only when delaytime is not positive, so only one runs at a time.
        if (Main.taskMgr.CheckWhetherTask(taskid))
        {
            preResult = true;
            StartCoroutine(TimeDelay());
            return true;
        }

        if (Main.chat.CheckChat(ChatIdLst))
        {
            preResult = true;
            StartCoroutine(TimeDelay());
            return true;
        }
        preResult = false;
        StartCoroutine(TimeDelay());
        return false;
    }

    private bool CheckPreCondition()
    {
        if (Main.taskMgr.taskStatus)
        {
            return false;
        }

        if (teamID != 0 && !Main.actorMgr.IsTeamDead(teamID))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 队列倒计时延迟
    /// </summary>
    private IEnumerator TimeDelay()
    {
        // Waits one frame per yield and subtracts Time.deltaTime until five seconds have passed.
        delaytime = 5;
        while (true)
        {
            delaytime = delaytime - Time.deltaTime;
            if (delaytime <= 0)
            {
                break;
            }
            yield return 0;
        }
    }
}
