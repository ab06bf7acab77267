/*
 * Starts a choice dialog for the node. With no friendliness type it uses the node's friendliness
 * values; otherwise it uses the option list and next id.
 */
using UnityEngine;
public class TalkOptionTask :Task
{
	public TalkOptionTask()
	{
		
	}
	
	public override void Exec(MainTaskNode taskNode)
	{
		Main.talkMgr.curID = taskNode.id;
        if (taskNode.addFdtype == AddFriendlyType.none)
        {
            Main.talkMgr.StarOptionsTalk(taskNode.npcFdValues);
        }
        else
        {
            Main.talkMgr.SetOptions(taskNode.optionsList, taskNode.nextid);
        }
	}
	
}
