/*
 * A trigger area that starts its taskid list of tasks. Only the major actor's own move transform
 * counts, and the list starts only while Main.taskMgr.taskStatus is false and CheckWhetherTask
 * accepts it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 场景中的任务触发区域 (10_DesignLevel/Story 下)
/// </summary>
public class TaskPosAreaData : MonoBehaviour
{
    public List<string> taskid = new List<string>();
    // 小地图任务指引的位置
    public Vector3 pos;

    void OnTriggerEnter(Collider other)
    {
        Actor major = Main.actorMgr.GetMajor();
        if (major == null || other.transform != major.moveCtrl.GetTransform())
            return;
        if (!Main.taskMgr.taskStatus && Main.taskMgr.CheckWhetherTask(taskid))
            Main.taskMgr.StartTask(taskid);
    }
}
