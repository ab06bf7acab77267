/*
 * Turns per-object inspector settings into an Actor. Init looks up NPC info by ID, builds the
 * Actor, and passes patrol points and idle animation names to its controllers. Unity's per-frame
 * Update then forwards to Actor.Update, and animation event methods forward to the animation
 * controller or fighter. Those forwards run only while the actor is inited and alive. When the ID
 * is unknown, Init returns false and no Actor is created.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorComponent : MonoBehaviour
{
    public int ID;
    public string actorName;
    private NPCType eType;
    private Actor actor;
    public bool fight = true;
    public bool task = true;
    public bool patrol;
    public PatrolType patrolType;
    /// <summary>
    /// 计算出来的用于动态加入的巡逻点
    /// </summary>
    private List<Vector3> paths;
    public List<Transform> patrolPosList = new List<Transform>();
    public string daiJiAnimation = string.Empty;
    public string wuLiaoAnimation = string.Empty;

    public bool Init()
    {
        // An unknown ID logs a warning and returns false before an Actor is created, so on a first
        // call GetActor stays null and every forward below does nothing.
        NPCInfo npcInfo = Main.dataMgr.npcData.GetNPCInfo(ID);
        if (npcInfo == null)
        {
            Debug.LogWarning("npc " + gameObject.name + " id " + ID + " not exist.");
            return false;
        }
        eType = npcInfo.eType;
        actor = new Actor(gameObject, ID, actorName, fight, task, eType);
        actor.ai.SetPatrolFlag(patrol);
        List<Vector3> posList = new List<Vector3>();

        // Unassigned patrol transforms are skipped; their world positions are copied once at Init
        // time.
        foreach (Transform pos in patrolPosList)
        {
            if (pos != null)
            {
                posList.Add(pos.position);
            }
        }
        actor.ai.SetPatrolInfo(patrolType, posList);

        //用于动态加入的巡逻点
        if (paths != null)
        {
            // Points stored through SetPatrolInfo are passed in a second call after the
            // scene-placed list.
            actor.ai.SetPatrolInfo(patrolType, paths);
        }

        actor.aniCtrl.Init(daiJiAnimation, wuLiaoAnimation);
        return true;
    }

    public Actor GetActor()
    {
        return actor;
    }

    /// <summary>
    /// Only stores the values; they reach the AI on the next Init, not an existing actor.
    /// </summary>
    public void SetPatrolInfo(PatrolType i_eType,List<Vector3> i_posList)
    {
        patrolType = i_eType;
        paths = i_posList;
    }

    void Update()
    {
        if (actor != null)
        {
            actor.Update();
        }
    }

    // 动画事件

    public void Event_Walk()
    {
        // Animation events are dropped while the actor is missing, not yet inited, or dead
        // according to IsValid.
        if (IsValid())
        {
            actor.aniCtrl.Event_Walk();
        }
    }

    public void Event_Run()
    {
        if (IsValid())
        {
            actor.aniCtrl.Event_Run();
        }
    }

    public void Event_StartMove()
    {
        if (IsValid())
        {
            actor.fighter.Event_StartMove();
        }
    }

    public void Event_StartHit(int i_nIndex)
    {
        if (IsValid())
        {
            actor.fighter.Event_StartHit(i_nIndex);
        }
    }

    public void Event_StopHit()
    {
        if (IsValid())
        {
            actor.fighter.Event_StopHit();
        }
    }

    public void Event_StartBatter()
    {
        if (IsValid())
        {
            actor.fighter.Event_StartBatter();
        }
    }

    public void Event_StopBatter()
    {
        if (IsValid())
        {
            actor.fighter.Event_StopBatter();
        }
    }

    public void Event_StartRotate()
    {
        if (IsValid())
        {
            actor.fighter.Event_StartRotate();
        }
    }

    public void Event_StopRotate()
    {
        if (IsValid())
        {
            actor.fighter.Event_StopRotate();
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (GetActor() != null)
        {
            GetActor().ai.DebugDrawGizmosSelected();
        }
    }

    private void OnDrawGizmos()
    {
        if (GetActor() != null)
        {
            GetActor().ai.DebugDrawGizmos();
        }
    }

    bool IsValid()
    {
        // Death here is read from attrCtrl, whereas Actor.Update reads stateCtrl.
        return actor != null && actor.IsInited() && !actor.attrCtrl.IsDead();
    }

    void FightShake()
    {
    }
}
