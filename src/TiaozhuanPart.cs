/*
 * Finishes its node straight away, jumping to the node's nextid without autosaving.
 */
using UnityEngine;
public class TiaozhuanPart : Task
{
	public TiaozhuanPart()
	{
		
	}
	
	public override void Exec(MainTaskNode taskNode)
	{
        Finish(taskNode.id, taskNode.nextid, false);
	}
}
