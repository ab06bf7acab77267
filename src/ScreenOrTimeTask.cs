/*
 * Runs timed wait nodes, optionally with a screen fade, and advances the task chain when each
 * timer runs out. Exec queues a copy of the node's id and time, and Update counts the queue down
 * each frame. When a story break is active, every queued node is advanced at once.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 黑屏或者时间
/// </summary>
public class ScreenOrTimeTask :Task  {
    List<MainTaskNode> nodelist = new List<MainTaskNode>();
	public ScreenOrTimeTask()
	{
		
	}
	public override void Exec(MainTaskNode taskNode)
	{
		// During a break the wait is skipped and the node advances immediately.
		if (Main.taskMgr.breakTaskCs.getBreakType() == BreakTaskType.none)
		{			
			MainTaskNode screenOrTime = new MainTaskNode();
			screenOrTime.id = taskNode.id;
			screenOrTime.times = taskNode.times;

			nodelist.Add(screenOrTime);		
		    if (taskNode.screenAph == true)
		    {
		        Main.sceneMgr.SetInOutPara(taskNode.darktimes,true,taskNode.Inbackspeed,taskNode.OutBackspeed,taskNode.addbackspeed,taskNode.subbackspeed,taskNode.allBool);
		    }

		}
		else
		{
			Main.taskMgr.GoNext(taskNode.id, string.Empty, false);
		}
	}
	public override void Update()
	{
		int count = nodelist.Count;			
		if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
		{
			// The queue is copied first because nodes are removed from nodelist while the loop
			// walks the copy.
			List<MainTaskNode> nodeListClone = new List<MainTaskNode>();
			nodelist.ForEach(i => { nodeListClone.Add(i); });
			Main.sceneMgr.ResetBackTime();
			Main.taskMgr.DelTaskList(TaskNodeType.screenOrtime);
			foreach (MainTaskNode item in nodeListClone)
			{
				Main.taskMgr.GoNext(item.id, string.Empty, false);
				nodelist.Remove(item);			
			}
		}
        else
		{
            for (int i = 0; i < count; i++)
            {
                // Times drop by Time.deltaTime each frame, so 1.5 lasts about 90 frames at 60 fps.
                // A node whose time is already negative is not counted down.
                if (nodelist[i].times >= 0)
                {
                    nodelist[i].times -= Time.deltaTime;
                    if (nodelist[i].times <= 0)
                    {
						string nodeid = nodelist[i].id;
						nodelist.RemoveAt(i);
						count--;
						// Once the last queued node expires, DelTaskList removes this task type
						// from the manager.
						if (count <= 0)
						{
							Main.taskMgr.DelTaskList(TaskNodeType.screenOrtime);
						}				
                        Main.taskMgr.GoNext(nodeid, string.Empty, false);
                    }
                }
            }
		}
	}
}
