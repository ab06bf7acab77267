/*
 * Drives story nodes that move or turn NPCs. Exec queues one MoveActor entry per NpcMove in the
 * node and starts the walk or turn. Update then retires entries whose actors have arrived, and it
 * finishes a node once no entry for that node remains. curMoveList is shared across nodes, and
 * each entry carries its own node id. While a story break is active, actors are snapped straight
 * to their target position and angle instead. Vector3.zero means "not set" for both position and
 * angle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorMoveTask : Task
{
    private string id;
    /// <summary>
    /// Holds pending moves for every node started here. Entries are removed only in Update, at most
    /// one per call.
    /// </summary>
    private List<MoveActor> curMoveList = new List<MoveActor>();

    public ActorMoveTask()
    {
    }

    public override void Exec(MainTaskNode i_taskNode)
    {
        // Each Exec overwrites id, so Update goes by each entry's own nodeid and overlapping nodes
        // still finish separately.
        id = i_taskNode.id;
        foreach (NpcMove task in i_taskNode.NpcMoveList)
        {
            //npcId
            int actorId = Convert.ToInt32(task.Npcid);
            ArrayList actor = Main.actorMgr.GetTaskActorsFromID(actorId);
            // A missing actor finishes the node at once and stops handling the node's remaining
            // NpcMove entries.
            if (actor.Count == 0)
            {
                FinishMove(i_taskNode.id);
                Debug.LogError("Not Have Npc Id:" + actorId);
                break;
            }
            // Only the first actor found for the id is moved.
            Actor major = (Actor)actor[0];

            // In break mode nothing is queued: the actor is placed directly, and a zero position
            // or angle leaves that value unchanged.
            if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
            {
                if (task.Pos != Vector3.zero)
                {
                    major.moveCtrl.SetPosition(task.Pos);
                }
                if (task.Angle != Vector3.zero)
                {
                    major.moveCtrl.SetAngle(task.Angle);
                }
            }
            else
            {
                MoveActor moveActor = new MoveActor();
                moveActor.nodeid = id;
                moveActor.mudiPos = task.Pos;
                moveActor.mudiAngle = task.Angle;
                moveActor.actor = major;
                // Every NPC in a node shares the node's moveAni.
                moveActor.moveani = i_taskNode.moveAni;

                // A zero position means rotate-only. For example, Pos (0,0,0) with Angle (0,90,0)
                // gives OnlyAngle and Rotate to (0,90,0), so a destination exactly at the origin
                // is also treated as rotate-only.
                if (task.Pos != Vector3.zero)
                {
                    moveActor.mvtype = MoveType.Walk; 
                }
                else
                {
                    //角色直接转到该角度
                    moveActor.mvtype = MoveType.OnlyAngle; 
                }
                curMoveList.Add(moveActor);
                if (moveActor.mvtype == MoveType.OnlyAngle)
                {
                    major.moveCtrl.Rotate(moveActor.mudiAngle);
                }
                else
                {
                    major.moveCtrl.MoveTo(moveActor.mudiPos, moveActor.moveani);
                }
            }
        }
        // In break mode no entries were added, so the node finishes here rather than in Update.
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
        {
            FinishMove(id);
        }
    }

    /// <summary>
    /// Checks entries in order and resolves at most one per call. Every Remove is followed by
    /// break, because changing a List during foreach makes the enumerator throw on its next step.
    /// Entries still walking or rotating are passed over.
    /// </summary>
    public override void Update()
    {
        string nodeid = string.Empty;
        foreach (MoveActor task in curMoveList)
        {
            Actor actor = task.actor;
            if (actor == null)
            {
                // A null actor ends this pass without looking at later entries.
                return;
            }

            // A break that arrives mid-move snaps this entry to its target and drops it.
            if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
            {
                if (task.mudiPos != Vector3.zero)
                {
                    actor.moveCtrl.SetPosition(task.mudiPos);
                }
                if (task.mudiAngle != Vector3.zero)
                {
                    actor.moveCtrl.SetAngle(task.mudiAngle);
                }

                curMoveList.Remove(task);

                // CheckHaveMove is true once no entry with this node id remains, so a node with
                // several NPCs finishes only after its last one.
                if (CheckHaveMove(task.nodeid))
                {
                    nodeid = task.nodeid;
                    FinishMove(nodeid);
                }
                break;
            }

            if (task.mvtype == MoveType.OnlyAngle)
            {
                if (actor.moveCtrl.IsRotating() == false)
                {
                    curMoveList.Remove(task);
                    if (CheckHaveMove(task.nodeid))
                    {
                        nodeid = task.nodeid;
                        FinishMove(nodeid);
                    }
                    break;
                }
            }
            else
            {
                // An actor still moving and not on target has not arrived; anything else counts as
                // arrived.
                if (actor.moveCtrl.IsAIMoving() && actor.moveCtrl.IsOnTarget() == false)
                {
                    continue;
                }

                //走到终点了 是否要转向某一角度
                if (task.mudiAngle == Vector3.zero)
                {
                    curMoveList.Remove(task);
                    if (CheckHaveMove(task.nodeid))
                    {
                        nodeid = task.nodeid;
                        FinishMove(nodeid);
                    }
                }
                else
                {
                    //强行将移动方式调整为直接将角色转过该角度
                    task.mvtype = MoveType.OnlyAngle;
                    // The entry stays in the list as OnlyAngle and is retired by the rotation
                    // branch on a later call.
                    task.actor.moveCtrl.Rotate(task.mudiAngle);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 检测是否本th还有npc要移动
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool CheckHaveMove(string id)
    {
        foreach (MoveActor task in curMoveList)
        {
            if (task.nodeid == id)
            {
                return false;
            }
        }
        // Returns true only when no entry for id is left, and an empty list also gives true.
        return true;
    }

    private void FinishMove(string id)
    {
        // Once the list is empty, the Move task type is removed from the manager's task list.
        // Either way the node itself is finished.
        if (curMoveList.Count <= 0)
        {
            Main.taskMgr.DelTaskList(TaskNodeType.Move);
        }
        Finish(id, string.Empty, false);
    }
}

/// <summary>
/// One pending move: its target, its mode and the node that owns it. Update can change mvtype from
/// Walk to OnlyAngle.
/// </summary>
public class MoveActor
{
    public string nodeid;
    public Actor actor;
    public MoveType mvtype;
    public Vector3 mudiPos;//当mvtype 为OnlyAngle 是为空
    public Vector3 mudiAngle;
    public ActorMoveType moveani;

}
