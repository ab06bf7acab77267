/*
 * Runs a task node's NPC move list. StartMove sends the first actor of each listed id toward its
 * target, and Update waits for each actor to arrive, turns it and drops it. When none remain, End
 * passes the node id to taskMgr.GoNext. moveActors and moveInfos are parallel lists, kept in step
 * by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 剧情: 场景中特殊的NPC移动 (MoveTask 物体上), 节点中的NPC都走到位并转向后结束该节点
/// </summary>
public class NpcMoveSpTask : MonoBehaviour
{
    private MainTaskNode curNode;
    private List<Actor> moveActors = new List<Actor>();
    private List<NpcMove> moveInfos = new List<NpcMove>();

    public void StartMove(MainTaskNode node)
    {
        curNode = node;
        moveActors.Clear();
        moveInfos.Clear();
        foreach (NpcMove move in node.NpcMoveList)
        {
            List<Actor> actors = new List<Actor>();
            foreach (Actor a in Main.actorMgr.GetTaskActorsFromID(Convert.ToInt32(move.Npcid)))
                actors.Add(a);
            // Ids with no actor are logged and skipped. If no actor is found at all, the node ends
            // at once below.
            if (actors.Count == 0)
            {
                Debug.LogError("Not Have Npc Id:" + move.Npcid);
                continue;
            }
            actors[0].moveCtrl.MoveTo(move.Pos, node.moveAni);
            moveActors.Add(actors[0]);
            moveInfos.Add(move);
        }
        if (moveActors.Count == 0)
            End();
    }

    void Update()
    {
        if (curNode == null)
            return;
        // Walking the list backwards keeps RemoveAt from shifting entries that have not been
        // checked yet. An actor counts as done once it is no longer AI-moving or is on target.
        for (int i = moveActors.Count - 1; i >= 0; i--)
        {
            Actor actor = moveActors[i];
            if (actor.moveCtrl.IsAIMoving() && !actor.moveCtrl.IsOnTarget())
                continue;
            // A zero Angle means the actor keeps the facing the move left it with.
            if (moveInfos[i].Angle != Vector3.zero)
                actor.moveCtrl.SetAngle(moveInfos[i].Angle);
            moveActors.RemoveAt(i);
            moveInfos.RemoveAt(i);
        }
        if (moveActors.Count == 0)
            End();
    }

    private void End()
    {
        string id = curNode.id;
        // curNode is cleared before GoNext so later Updates no longer treat this node as running
        // and cannot end it a second time.
        curNode = null;
        Main.taskMgr.GoNext(id, string.Empty, false);
    }
}
