/*
 * Serializable record of an in-progress task part. It holds ids, the scene, a position, display
 * texts and the fight conditions that TriggerGame checks to decide when to resume the task.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特殊存储 
/// </summary>
[System.Serializable]
public class TaskSaveData
{
    public string taskid = string.Empty;
    public string partid = string.Empty;
    /// <summary>
    /// TriggerGame compares the string form of sceneName against the current scene name.
    /// </summary>
    public SceneName sceneName;
    public string sceneNameStr = string.Empty;
    
    public float posX;
    public float posY;
    public float posZ;
    public bool isPastDue;
    public string taskMsg = string.Empty;
    public string partMsg = string.Empty;
    public string taskTitle = string.Empty;
    public string partTitle = string.Empty;

    public string tishi = string.Empty;

    //战斗胜利的条件
    public List<FightCondition> conditions = new List<FightCondition>();
    public string conditionId = string.Empty;
}
