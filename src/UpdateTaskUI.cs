/*
 * Keeps the list of task markers shown on the minimap for the current scene. TaskPrompt rebuilds
 * the list, addPromptTask and removePromptTask edit it, FindPromptTask tests membership, and
 * UpdateTaskPromt passes it to the fight UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateTaskUI
{
    string curSceneName; // 记录所在的场景
    
    //需要在map上显示的NPC列表
    List<MiniMapTaskPos> curShowNpcData = new List<MiniMapTaskPos>();

    public UpdateTaskUI()
    {
        
    }
    /// <summary>
    /// 需要加入到列表里的红点数据
    /// </summary>
    /// <param name="datalist"></param>
    public void TaskPrompt(List<MiniMapTaskPos> datalist)
    { 
        curShowNpcData.Clear();
        curSceneName = Application.loadedLevelName;

        // Only markers for this scene with a task id below 800 are kept, so a marker with TaskId
        // 800 or more is never shown.
        foreach (MiniMapTaskPos item in datalist)
        {
            //只加入本场景的红点数据
            if (item.sceneName == curSceneName && item.TaskId < 800)
            {
                curShowNpcData.Add(item);
            }
        }
    }
    /// <summary>
    /// 从列表中删除某个红点
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="partId"></param>
    public void removePromptTask(string taskId, string partId)
    {
        // Ids arrive as strings and are read as integers. Only the first matching marker is
        // removed, and break ends the loop because the list was just changed.
        int tId = GameData.ReadInt(taskId);
        int pId = GameData.ReadInt(partId);
        foreach (MiniMapTaskPos item in curShowNpcData)
        {
            if (tId == item.TaskId && pId == item.PartId)
            {
                curShowNpcData.Remove(item);
                break;
            }
        }
    }
    /// <summary>
    /// 更新任务红点
    /// </summary>
    public void UpdateTaskPromt()
    {
        FightUIInterface.ShowTaskPrompt(curShowNpcData);
    }
    /// <summary>
    /// 可以用来添加新的红点数据
    /// </summary>
    /// <param name="data"></param>
    public void addPromptTask(MiniMapTaskPos data)
    {
        // Uses the scene name recorded by the last TaskPrompt call, with the same below-800 rule.
        if (data.sceneName == curSceneName && data.TaskId < 800)
        {
            curShowNpcData.Add(data);
        }
    }
    public bool FindPromptTask(int taskId, int partId)
    {
        foreach (MiniMapTaskPos item in curShowNpcData)
        {
            if (item.TaskId == taskId && item.PartId == partId)
            {
                return true;
            }
        }
        return false;
    }
}
