/*
 * Base class for task node handlers. Exec and Update do nothing by default, and Finish hands the
 * current and next id to GoNext on the task manager.
 */
using UnityEngine;
public class Task
{
    protected MainTaskNode taskNode;
	public Task()
	{		
	}
	public virtual void Exec(MainTaskNode taskNode)
	{
	}	
	public virtual void Update()
	{		
	}
	public virtual void Finish(string curid, string nextid, bool i_bAutoSave = false)
	{
		Main.taskMgr.GoNext(curid, nextid, i_bAutoSave);
	}	
}
