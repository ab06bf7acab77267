/*
 * Turns an NPC's neck bone to a target pitch for a task node. Exec finds the actor's "Neck"
 * transform, queues it and calls Finish right away, so the chain moves on. Update keeps turning
 * queued necks each frame and removes each one once it reaches its angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShakeHeadTask :Task
{
    List<XuanZhuanNPC> npcList = new List<XuanZhuanNPC>();
	public ShakeHeadTask()
	{
		
	}	
	public override void Exec(MainTaskNode taskNode)
	{
	    ArrayList aList = Main.actorMgr.GetTaskActorsFromID(int.Parse(taskNode.npcid));
		Actor a = (aList != null && aList.Count > 0) ? (Actor)aList[0] : null;
		if (a != null)
		{
			Transform[] trans = a.moveCtrl.GetTransform().GetComponentsInChildren<Transform>();
			
			Transform npcNeck = null;		
			foreach (Transform tran in trans)
			{
				if (tran.name == "Neck")
				{
					npcNeck = tran;
					break;
				}
			}
			
			if (npcNeck == null)
			{
				Debug.LogWarning("Neck is Null...... ! !");
			}
			
		    XuanZhuanNPC newNpc = new XuanZhuanNPC();
		    newNpc.npcNeck = npcNeck;
		    newNpc.nodeid = taskNode.id;
		    newNpc.wantAngle = taskNode.shakeAngle;
		    // localEulerAngles.x reads back in the range 0 to 360, so the target is normalized for
		    // the arrival test: -30 becomes 330.
		    newNpc.localAngle = (taskNode.shakeAngle + 360)%360;

		    if (npcNeck != null)
		    {
		        npcList.Add(newNpc);
		    }
		}
	    Finish(taskNode.id, string.Empty);
	}
	float vel = 0f;
	float curAngle = 0f;
	public override void Update()
	{    
	    foreach (XuanZhuanNPC item in npcList)
		{
			// At most one finished neck is removed per frame, and break ends the loop because the
			// list was just changed. An empty list removes this task type from the manager.
			if (Mathf.Abs(Mathf.DeltaAngle(item.npcNeck.localEulerAngles.x, item.localAngle)) < 0.1f)
			{
				npcList.Remove(item);				
				if (npcList.Count == 0)
				{
					Main.taskMgr.DelTaskList(TaskNodeType.shakeHead);
				}				
				break;
			}
			
			
			// vel holds the velocity of SmoothDampAngle between calls, with a smooth time of 0.35
			// seconds.
			curAngle = Mathf.SmoothDampAngle(item.npcNeck.localEulerAngles.x, item.wantAngle, ref vel, 0.35f );
			item.npcNeck.localEulerAngles = new Vector3(curAngle ,  item.npcNeck.localEulerAngles.y, item.npcNeck.localEulerAngles.z );
		}        
	}
}
public class XuanZhuanNPC
{
    public string nodeid;
    public Transform npcNeck;
    public int wantAngle;
    public int localAngle;
}
