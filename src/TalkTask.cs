/*
 * Starts a dialog for a task node, first turning the listed NPCs to face a speaker when the node
 * names any. Exec computes each NPC's target facing and starts the rotation. Update waits until
 * every NPC has stopped rotating, then starts the talk and removes this task type. A story break
 * at any stage calls JumpJuQing, which snaps all NPCs to their targets and finishes the node
 * without the talk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TalkTask :Task
{	
	MainTaskNode curTaskNode;
	public TalkTask()
	{
		
	}	
	float angleCha = 0f;
	List<MoveActor> moveList = new List<MoveActor>();
	public override void Exec(MainTaskNode taskNode)
	{
		curTaskNode = taskNode;
		Main.talkMgr.curID = taskNode.id;
        // The end-of-talk messages are set before either path is taken.
        Main.talkMgr.SetEndTalkMsg(curTaskNode.talkList);
		//如果没有NPCID,直接开始
		if (taskNode.npcids == string.Empty)
		{
		    // With a break active, the talk is skipped and the node finishes with no explicit next
		    // id.
		    if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
		    {
		        Finish(taskNode.id, string.Empty);
		        return;
		    }
		    
		    Main.talkMgr.StarTalk(taskNode.id, taskNode.nextid, taskNode.npcid, taskNode.talkList, taskNode.allNodeStr2);

		}
		else
		{
		    //否则先让NPC互相把头转向对方.....
			moveList.Clear();
            Actor npcid1 = null;
            ArrayList npc1List = Main.actorMgr.GetTaskActorsFromID(int.Parse(taskNode.npcid1));
            if (npc1List.Count > 0)
            {
                npcid1 = (Actor)npc1List[0];
            }
            else
            {
                Debug.LogError("not have NPC ID:"+ taskNode.npcid1);
            }

			// Each id in npcids is turned toward npcid1. The y component is zeroed so only the
			// horizontal heading changes, and the target Euler angles are kept for the snap when
			// rotation ends.
			string[] strs = taskNode.npcids.Split(new char[]{'-'});			
			foreach (string nowID in strs)
			{
				Actor npcid = null;
                ArrayList npcList = Main.actorMgr.GetTaskActorsFromID(int.Parse(nowID));
                if (npcList.Count > 0)
                {
                    npcid = (Actor)npcList[0];
                }
                else
                {
                    Debug.LogError("not have NPC ID:" + nowID);
                }
				
				Vector3 lookdir = npcid1.moveCtrl.GetTransform().position - npcid.moveCtrl.GetTransform().position;

				lookdir.y = 0f;
				Quaternion rot;
				rot = new Quaternion();
				rot.SetLookRotation(lookdir);
				MoveActor tmp = new MoveActor();
				tmp.mudiAngle = rot.eulerAngles;
				tmp.actor = npcid;
				moveList.Add(tmp);
				
				npcid.moveCtrl.Rotate(tmp.mudiAngle);
			}
			
			
			// npcids2 forms a second group that turns toward npcid2 in the same way.
			if (taskNode.npcids2 != string.Empty)
			{
                Actor npcid2 = (Actor)Main.actorMgr.GetActorsFromID(int.Parse(taskNode.npcid2))[0];
                string[] strs2 = taskNode.npcids2.Split(new char[] { '-' });
                foreach (string nowID2 in strs2)
				{
                    Actor npcid = (Actor)Main.actorMgr.GetTaskActorsFromID(int.Parse(nowID2))[0];
					Vector3 lookdir = npcid2.moveCtrl.GetTransform().position - npcid.moveCtrl.GetTransform().position;

					lookdir.y = 0f;
					Quaternion rot;
					rot = new Quaternion();
					rot.SetLookRotation(lookdir);
					MoveActor tmp = new MoveActor();
					tmp.mudiAngle = rot.eulerAngles;
					tmp.actor = npcid;
					moveList.Add(tmp);
					
					npcid.moveCtrl.Rotate(tmp.mudiAngle);
				}
			}
            if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
            {
                JumpJuQing();
            }
		}  
	}
	public override void Update()
	{
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
        {
            JumpJuQing();
            return;
        }
		
		// Only the first NPC found no longer rotating is handled per frame, and break is needed
		// because the list was just modified. The talk starts when the last NPC is removed.
		foreach (MoveActor item in moveList)
		{
			Actor npca = item.actor;
			
			//如果判断已经完成,立即开始对话
			if (!npca.moveCtrl.IsRotating())
			{
				npca.moveCtrl.SetAngle(item.mudiAngle);
				moveList.Remove(item);
				if (moveList.Count == 0)
				{
					Main.talkMgr.StarTalk(curTaskNode.id, curTaskNode.nextid, curTaskNode.npcid, curTaskNode.talkList,curTaskNode.allNodeStr2);	
					Main.taskMgr.DelTaskList(TaskNodeType.Talk);
				}
				break;
			}
		}
	}
    /// <summary>
    /// Snaps every pending NPC to its target angle, clears the list, removes this task type and
    /// finishes the node.
    /// </summary>
    private void JumpJuQing()
    {
        foreach (MoveActor item in moveList)
        {
            Actor npca = item.actor;
            npca.moveCtrl.SetAngle(item.mudiAngle);
        }
        moveList.Clear();
        Main.taskMgr.DelTaskList(TaskNodeType.Talk);
        Finish(curTaskNode.id, string.Empty);
    }
}
