/*
 * Runs one actor's NPC behaviour as a state machine: Update performs a full tick at most every 0.2
 * seconds, where the actor's current ActorState picks a handler that changes state and issues
 * commands to MoveAI and the fighter. In the alert state, the AICondition list built in the
 * constructor is scanned in order, and the first reached condition decides whether to cast, chase
 * or retreat. TrackAI hands ready casts back to the alert state. Fields such as bRelievingAlart,
 * preSkillTarget and bAwayFromAI carry decisions between ticks. For the controlled actor, every
 * frame also maps its state onto the global game state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI {
    /// <summary>
    /// Pairs an actor that is tracing this one with the attack position it passed to TraceMe;
    /// instances are stored as values in htBeTracedActor.
    /// </summary>
    public class TraceInfo
    {
        public Actor actor;
        public Vector3 v3AttackPos;
        public TraceInfo()
        {
            actor = null;
            v3AttackPos = Vector3.zero;
        }
    }

    /// <summary>
    /// Gizmo data for one ray check: DebugDrawAIPos draws the line from source to destination, a
    /// sphere at the valid hit point, and spheres for the checked and unchecked points.
    /// </summary>
    public class DebugRay
    {
        public Vector3 v3SrcPoint;
        public Vector3 v3DestPoint;
        public Vector3 v3ValidHitPoint;
        public ArrayList arrCheckedPoint;
        public ArrayList arrNoCheckPoint;

        public DebugRay()
        {
            v3SrcPoint = Vector3.zero;
            v3DestPoint = Vector3.zero;
            v3ValidHitPoint = Vector3.zero;
            arrCheckedPoint = new ArrayList();
            arrNoCheckPoint = new ArrayList();
        }
    }

    /// <summary>
    /// Radius within which an enemy puts an idle actor on alert and blocks leaving combat; it is
    /// also drawn as the yellow gizmo sphere.
    /// </summary>
    public static float s_fSight = 15.0f;
    public static float s_fSightInFight = 50.0f;

    /// <summary>
    /// Minimum seconds between full AI ticks in Update.
    /// </summary>
    private static float s_fIntervalTime = 0.2f;
    private static float s_fRelievingAlartTime = 3.0f;      // 脱离战斗前等待
    private static float s_fAIEscapeTime = 2.0f;            // 释放技能之后，为了释放周期技能离开目标的时间

    public MoveAI moveAI;
    private Actor actor;
    private bool bInited = false;
    private float fLastUpdateTime = 0;
    private bool bRelievingAlart = false;       // 正在逐渐脱离战斗中
    /// <summary>
    /// Time.time at which the current relief countdown began; it only matters while bRelievingAlart
    /// is true.
    /// </summary>
    private float fStartRelieveAlartTime;

    private String strAlartStandVoice = string.Empty;
    /// <summary>
    /// Seconds between idle alert voice lines. It stays -1 unless the NPC sound data supplies a
    /// value, and AlartStandFreeTimeAI plays a line only when it is above zero.
    /// </summary>
    private float fAlartStandVoiceIntervalTime = -1;
    private float fLastAlartStandVoiceTime;
    /// <summary>
    /// AICondition objects in table order; AlartStandAI and TrackAI both act on the first one whose
    /// Reach returns true, so list order is priority.
    /// </summary>
    private ArrayList arrAICondition = new ArrayList();

    /// <summary>
    /// Result of the last reached condition, read by the alert and trace handlers.
    /// </summary>
    private AIResult aiResult;
    /// <summary>
    /// Target of the last successful cast, set by UseSkill; AlartStandFreeTimeAI consumes it once
    /// to decide whether to step away.
    /// </summary>
    private Actor preSkillTarget = null;
    /// <summary>
    /// Also set by UseSkill, but it is not cleared on the idle tick, so the idle actor keeps
    /// turning to face this target.
    /// </summary>
    private Actor preAwayFromTarget = null;

    /// <summary>
    /// Set when an AwayFromTarget result started a retreat; while it is true, TrackAI skips
    /// condition checks until its exit test fires.
    /// </summary>
    private bool bAwayFromAI = false;
    private Actor awayFromActor = null;

    /// <summary>
    /// Actors currently tracing this one, keyed by the tracing actor, so a repeated TraceMe
    /// replaces the earlier entry.
    /// </summary>
    private Hashtable htBeTracedActor = new Hashtable();
    private TraceInfo traceInfo = new TraceInfo();

    public bool bDebugDrawGizmos = false;
    /// <summary>
    /// Ray debug entries drawn by DebugDrawAIPos when bDebugDrawGizmos is set; the first entry of
    /// each list gets its own colour.
    /// </summary>
    public ArrayList arrInvalidRayPointList = new ArrayList();
    public ArrayList arrValidRayPointList = new ArrayList();

    public
    AI(Actor i_actor)
    {
        actor = i_actor;
        moveAI = new MoveAI(actor);
        // Starting the clock at construction means the first full AI tick waits one interval.
        fLastUpdateTime = Time.time;

        InitAICondition();

        // 喊话时间
        NPCSound obj = Main.dataMgr.npcSoundData.GetNPCSound(actor.attrCtrl.GetResourceID());
        if (obj != null)
        {
            fAlartStandVoiceIntervalTime = obj.fDaiJiSoundIntervalTime;
            strAlartStandVoice = obj.strDaiJiSound;
        }
        // Starting the voice clock now delays the first idle voice line by one full interval.
        fLastAlartStandVoiceTime = Time.time;

        // Until this flag is set, Update runs only its game-state step.
        bInited = true;
    }

    public void SetPatrolFlag(bool i_bPatrol)
    {
        moveAI.SetPatrolFlag(i_bPatrol);
    }

    public void SetPatrolInfo(PatrolType i_ePatrolType, List<Vector3> i_posList)
    {
        moveAI.SetPatrolInfo(i_ePatrolType, i_posList);
    }

    public void Init()
    {
        moveAI.Init();
        // Minor characters start out following the current controlled actor.
        if (actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor)
            FollowMajor();
    }

    // 跟随主角
    public void FollowMajor()
    {
        // The controlled main player never follows. Any other actor follows whichever actor is
        // controlled at the moment of the call.
        if (actor.attrCtrl.GetCharacterType() != FightCharacterType.MajorPlayer)
        {
            moveAI.SetFollowActor(Main.actorMgr.GetCurControlActor());
        }
    }

    // 取消跟随主角
    public void CancelFollowMajor()
    {
        if (actor.attrCtrl.GetCharacterType() != FightCharacterType.MajorPlayer)
        {
            moveAI.SetFollowActor(null);
        }
    }

    public void CreateArchive(RoleArchive i_roleArchive)
    {
        // Only the patrol flag is saved; LoadArchive restores it through SetPatrolFlag.
        i_roleArchive.bPatrol = moveAI.GetPatrolFlag();
    }

    public void LoadArchive(RoleArchive i_roleArchive)
    {
        SetPatrolFlag(i_roleArchive.bPatrol);
    }

    //0.2秒暂时调整频率
    public void Update()
    {
        Actor major = Main.actorMgr.GetCurControlActor();
        // With no controlled actor, or a dead one, the whole update is skipped, including the
        // game-state mapping.
        if (major == null)
            return;

        if (major.stateCtrl.IsDead())
            return;

        // Between 0.2-second ticks, and in game or actor states where AI may not run, only
        // UpdateGameState runs. fLastUpdateTime advances only on a real tick, so a blocked tick is
        // retried on the next frame rather than after another interval.
        if (bInited == false || Time.time < fLastUpdateTime + s_fIntervalTime)
        {
            UpdateGameState();
            return;
        }

        // The UI state is allowed here although UpdateGameState ignores it, so the AI keeps acting
        // while a UI is open without the game state being changed.
        GameStateManager.GameState gameState = Main.stateMgr.getCurrState();
        if (gameState != GameStateManager.GameState.Normal &&
            gameState != GameStateManager.GameState.Fighting &&
            gameState != GameStateManager.GameState.UI &&
            gameState != GameStateManager.GameState.PopUI)
        {
            UpdateGameState();
            return;
        }

        if (actor.stateCtrl.CanExecAI() == false)
        {
            UpdateGameState();
            return;
        }

        fLastUpdateTime = Time.time;

        // 保存UpdateGameState之前的是否战斗状态，然后下面比较，如果不一样刷新UI
        bool bPreInFight = actor.stateCtrl.IsInFight();

        // 执行当前状态处理逻辑
        ActorState state = actor.stateCtrl.GetState();
        switch (state)
        {
            case ActorState.Stand:
                StandAI();
                break;
            case ActorState.AlartStand:
                AlartStandAI();
                break;
            case ActorState.Walk:
                WalkAI();
                break;
            case ActorState.Run:
                RunAI();
                break;
            case ActorState.Trace:
                TrackAI();
                break;
            case ActorState.Death:
                DeathAI();
                break;
            default:
                break;
        }

        // 更新主界面模式状态
        UpdateGameState();

        // For the controlled actor, a selected target that is out of combat or patrolling is
        // deselected once it is farther than the name display distance. Fighting, non-patrolling
        // targets stay selected at any range.
        Actor target = Main.actorMgr.GetCurSelectedActor();
        if (actor.IsBeControlled() && target != null)
        {
            // 如果不在战斗状态或者是巡逻怪，超出距离取消选中目标
            if ((!target.stateCtrl.IsInFight()) || (target.ai.moveAI.GetPatrolFlag() == true))
            {
                float dis = actor.moveCtrl.GetDistance(target);
                if (dis > Actor.s_fDisplayNameDistance)
                {
                    Main.actorMgr.SetSelectedActor(null);
                }
            }
        }

        // Bosses request a UI refresh only when this tick changed their in-fight flag, compared
        // with the value saved before the handler ran.
        if(actor.attrCtrl.GetCharacterType() == FightCharacterType.BOSS)
        {
            if (bPreInFight != actor.stateCtrl.IsInFight())
            {
                Main.bUpdateUI = true;
            }
        }
    }

    public Vector3 GetMoveRoundPoint()
    {
        return moveAI.GetMoveRoundPoint();
    }

    private bool HasEnemyInSight()
    {
        // Neutral actors never see enemies. Otherwise the method returns true as soon as one
        // living, non-neutral actor of another team is closer than s_fSight.
        if (actor.attrCtrl.IsNeutral())
            return false;

        foreach (Actor target in Main.actorMgr.arrFightActor)
        {
            if (actor.attrCtrl.GetTeam() == target.attrCtrl.GetTeam())
                continue;
            if (target.attrCtrl.IsNeutral())
                continue;
            if (target.stateCtrl.IsDead())
                continue;

            // 有敌人在视界之内
            float dist = Vector3.Distance(actor.moveCtrl.GetPosition(), target.moveCtrl.GetPosition());
            if (dist < s_fSight)
            {
                return true;
            }   
        }

        return false;
    }

    // 是否可以出战斗，当视野里面没有敌人，或者视野里面的敌人都不是处于战斗状态的时候可以出
    private bool CanOutOfFight()
    {
        // Neutral actors can always leave. Otherwise any living, non-neutral enemy within sight
        // blocks leaving, and so does one at any range that is in fight and not patrolling;
        // patrolling enemies beyond sight are ignored.
        if (actor.attrCtrl.IsNeutral())
            return true;

        foreach (Actor target in Main.actorMgr.arrFightActor)
        {
            if (actor.attrCtrl.GetTeam() == target.attrCtrl.GetTeam())
                continue;
            if (target.attrCtrl.IsNeutral())
                continue;
            if (target.stateCtrl.IsDead())
                continue;

            float dist = actor.moveCtrl.GetDistance(target);
            if (dist < s_fSight)
            {
                // 视野里面有敌人，不能离开战斗
                return false;
            }
            else
            {
                if (target.stateCtrl.IsInFight() && (target.ai.moveAI.GetPatrolFlag() == false))
                {
                    // 视野里面敌方出于战斗状态并且敌方不处于巡逻状态
                    return false;
                }
            }
        }

        return true;
    }

    public void Alart()
    {
        // Restarting the voice clock here keeps an alert voice line from playing immediately on
        // entering the alert state.
        actor.stateCtrl.SetState(ActorState.AlartStand);
        actor.moveCtrl.Alart();
        fLastAlartStandVoiceTime = Time.time;
    }

    public void RelieveAlart(bool i_bPatrolRightNow = false)
    {
        // Returns to Stand and lets MoveAI resume, passing i_bPatrolRightNow on to it. Clearing
        // bRelievingAlart ends any pending relief countdown.
        actor.stateCtrl.SetState(ActorState.Stand);
        actor.moveCtrl.RelieveAlart();
        moveAI.RelieveAlart(i_bPatrolRightNow);

        bRelievingAlart = false;
    }

    public void ToAlartStandState()
    {
        bRelievingAlart = false;
        fLastAlartStandVoiceTime = Time.time;
        moveAI.ToAlartStandState();
    }

    public void TraceMe(Actor i_actor, Vector3 i_v3AttackPos)
    {
        TraceInfo ti = new TraceInfo();
        ti.actor = i_actor;
        ti.v3AttackPos = i_v3AttackPos;

        // Indexer assignment adds or replaces, so each tracing actor has at most one entry.
        htBeTracedActor[ti.actor] = ti;
    }

    public bool StopTracingMe(Actor i_actor, Vector3 i_v3AttackPos)
    {
        // Returns true only if i_actor had an entry, which is then removed.
        if (htBeTracedActor.Contains(i_actor))
        {
            htBeTracedActor.Remove(i_actor);
            return true;
        }
        return false;
    }

    public void CheckBeTracedInfo()
    {
        // Stale tracers are collected first and removed after the loop, because a Hashtable cannot
        // be changed while it is being enumerated.
        ArrayList removedInfoList = new ArrayList();
        foreach (DictionaryEntry obj in htBeTracedActor)
        {
            TraceInfo ti = (TraceInfo)obj.Value;
            Actor targetActor = ti.actor;

            // Each tracer is asked, through its own AI, whether it is still in Trace against this
            // actor.
            if (targetActor.ai.CheckTracingInfo(actor) == false)
            {
                removedInfoList.Add(targetActor);
            }
        }

        foreach (Actor key in removedInfoList)
            htBeTracedActor.Remove(key);
    }

    public bool CheckTracingInfo(Actor i_actor)
    {
        // Outside Trace the remembered trace actor is cleared and the answer is false. In Trace
        // the answer is true only when traceInfo.actor is the asking actor.
        if (actor.stateCtrl.GetState() != ActorState.Trace)
        {
            traceInfo.actor = null;
            return false;
        }
        return (traceInfo.actor == i_actor);
    }

    ////////////////////////////////////////// 初始化AI条件 //////////////////////////////////////////
    private void InitAICondition()
    {
        FightCharacter obj = Main.dataMgr.fightNpcData.GetFightCharacter(actor.GetID());
        if (obj != null)
        {
            // An AI id of 0 means no conditions, so the list stays empty and AlartStandAI falls
            // straight through to the idle step.
            if (obj.nAI == 0)
                return;

            ArrayList arrAIInfo = Main.dataMgr.aiData.GetAIList(obj.nAI);
            if (arrAIInfo == null)
            {
                Main.Log(actor.attrCtrl.GetName() + " has not ai " + obj.nAI);
                return;
            }

            foreach (AIInfo ai in arrAIInfo)
            {
                // Unknown condition types yield null and are skipped.
                AICondition condition = AICondition.CreateInstance(ai.eConditionType);
                if (condition == null)
                    continue;

                condition.actor = actor;
                condition.nHPLessThan = ai.nHPLessThan;
                condition.eTargetType = ai.eTargetType;
                condition.nConditionNo = ai.nConditionNo;
                condition.result.eType = ai.eResultType;

                FightSkillInfo fsi = Main.dataMgr.skillData.GetFightSkill(ai.nSkillID);
                // A UseSkill entry whose skill id is not found is dropped, because Reach reads
                // result.skill for skill results. Other result types are kept without a skill.
                if (fsi == null)
                {
                    if (condition.result.eType == AIResultType.UseSkill)
                        continue;
                }
                else
                    condition.result.skill = fsi;

                // Conditions are appended in table order, which becomes their priority.
                arrAICondition.Add(condition);
            }
        }
    }

    private void StandAI()
    {
        // 主要是区分巡逻怪和坐标怪。巡逻怪有视野，坐标怪都走到坐标点之后就站立不动了
        if (HasEnemyInSight() && moveAI.CanFight())
        {
            Alart();

            Main.actorMgr.Talk(actor, TalkAIType.IntoFight, 0, 0);
        }
        else
        {
            // Following the controlled actor takes precedence. Otherwise Run is tried before Walk,
            // and the state changes only when MoveAI reports that movement started.
            if (moveAI.GoBehindFollowActor())
                return;

            if (moveAI.Run())
            {
                actor.stateCtrl.SetState(ActorState.Run);
            }
            else if (moveAI.Walk())
            {
                actor.stateCtrl.SetState(ActorState.Walk);
            }
        }
    }

    private void AlartStandAI()
    {
        // These are cleared on every alert tick, so a retreat flag survives only while the actor
        // stays in Trace.
        bAwayFromAI = false;
        awayFromActor = null;

        bool bNeedReturnOriginPoint = moveAI.NeedReturnOriginPoint();
        if (CanOutOfFight() || bNeedReturnOriginPoint)
        {
            // 脱战
            bool bReliveRightNow = bNeedReturnOriginPoint;
            // Relief is delayed. The first tick that can leave starts the timer, and a later tick
            // relieves once more than s_fRelievingAlartTime has passed and the actor is not
            // moving. Needing to return to the origin relieves at once. Example: the timer starts
            // at 10.0, a tick at 12.8 waits, and the first stationary tick after 13.0 relieves.
            if (bRelievingAlart == false)
            {
                bRelievingAlart = true;
                fStartRelieveAlartTime = Time.time;
            }
            else
            {
                if (Time.time > fStartRelieveAlartTime + s_fRelievingAlartTime)
                {
                    if (actor.moveCtrl.IsMoving() == false)
                        bReliveRightNow = true;
                }
            }

            if (bReliveRightNow)
            {
                // The origin-return flag doubles as the patrol-right-now argument.
                RelieveAlart(bNeedReturnOriginPoint);
                moveAI.ResetAttackOffset();

                // A passive actor that turned hostile in combat gets its original PassiveFight
                // team back.
                if (actor.attrCtrl.GetOriginTeam() == TeamFlag.PassiveFight)
                    actor.attrCtrl.SetTeam(TeamFlag.PassiveFight);

                Main.actorMgr.Talk(actor, TalkAIType.OutOfFight, 0, 0);
            }
            // Returns even while the delay is still running, so no skill is chosen during the
            // relief window.
            return;
        }

        // Any tick that cannot leave fight cancels the countdown, so the delay restarts from zero
        // next time.
        bRelievingAlart = false;

        // The controlled actor is not driven by conditions.
        if (actor.IsBeControlled())
            return;

        // Tracks the soonest cooldown end among conditions blocked only by cooldown; fPreCDTime
        // stays 0 when there are none. Example: ends of 12.0 and 9.5 give 9.5.
        bool bPreCDState = false;
        float fPreCDTime = 0.0f;
        foreach (AICondition condition in arrAICondition)
        {
            if (condition.Reach() == false)
            {
                // reason is CDTime only when CanUseSkill failed on cooldown; a failed HP gate
                // leaves it at the reset value Others.
                if (condition.result.reason == CantUseSkillReason.CDTime)
                {
                    if ((bPreCDState == false) || (condition.result.fCDTime < fPreCDTime))
                    {
                        fPreCDTime = condition.result.fCDTime;
                        bPreCDState = true;
                    }
                }

                PMDebug.Log("alart stand ai: condition not reach");
                continue;
            }

            string info = "alart stand ai: " + condition.result.eType.ToString();
            if(condition.result.skill != null)
            {
                info += ", skill id: " + condition.result.skill.nID + ", skill name: " + condition.result.skill.szName;
            }
            if(condition.result.aiTarget != null)
            {
                info += ", target: " + condition.result.aiTarget.attrCtrl.GetName();
            }
            PMDebug.Log(info);

            // A fresh decision forgets the previous cast target; UseSkill sets both fields again
            // if this cast succeeds.
            preSkillTarget = null;
            preAwayFromTarget = null;

            aiResult = condition.result;

            if (aiResult.eType == AIResultType.UseSkill)
            {
                // Self-cast skills fire at once, with no range check.
                if (aiResult.skill.eCastTargetType == TargetType.Self)
                {
                    moveAI.ResetAttackOffset();
                    UseSkill(aiResult.skill, actor);
                }
                else
                {
                    CantUseSkillReason reason = actor.fighter.TargetInRange(aiResult.skill, aiResult.aiTarget);
                    // Others means this target cannot be used at all, so the next condition is
                    // tried. Every other branch ends the scan at the return below.
                    if (reason == CantUseSkillReason.Others)
                    {
                        continue;
                    }
                    else if ((reason == CantUseSkillReason.BlockOff) ||
                        (reason == CantUseSkillReason.DistanceTooFar))
                    {
                        // Too far or blocked: the actor chases to the skill's use distance. State
                        // and NPC layer change only if MoveAI accepted the trace.
                        if (moveAI.TraceActor(aiResult.aiTarget, aiResult.skill.GetUseDistance(), 1.5f))
                        {
                            actor.stateCtrl.SetState(ActorState.Trace);
                            actor.SetLayer(ActorManager.s_nNPCLayer);
                        }
                    }
                    else if ((reason == CantUseSkillReason.DistanceTooNear) || ((actor.attrCtrl.GetCharacterType() != FightCharacterType.BOSS) &&
                        (aiResult.skill.eCastTargetType == TargetType.Enemy) && (aiResult.fDistance < 1.0f)))
                    {
                        // Reached when the target is too near, or when a non-boss actor is under
                        // 1.0 from an enemy target. The attack offset is reset and the actor
                        // re-traces with 2.0 as the last argument instead of 1.5.
                        moveAI.ResetAttackOffset();

                        if (moveAI.TraceActor(aiResult.aiTarget, aiResult.skill.GetUseDistance(), 2.0f))
                        {
                            actor.stateCtrl.SetState(ActorState.Trace);
                            actor.SetLayer(ActorManager.s_nNPCLayer);
                        }
                    }
                    else
                    {
                        // In range: the actor faces the target and casts.
                        moveAI.ResetAttackOffset();
                        moveAI.TurnToActor(aiResult.aiTarget);
                        UseSkill(aiResult.skill, aiResult.aiTarget);
                    }
                }
            }
            else if (aiResult.eType == AIResultType.AwayFromTarget)
            {
                // Retreats from the target. awayFromActor is remembered so TrackAI can clear the
                // attack flags when the retreat ends.
                moveAI.ResetAttackOffset();
                if (moveAI.AwayFromActor(aiResult.aiTarget, true))
                {
                    actor.stateCtrl.SetState(ActorState.Trace);
                    actor.SetLayer(ActorManager.s_nNPCLayer);

                    awayFromActor = aiResult.aiTarget;
                    bAwayFromAI = true;
                }
            }

            return;
        }
        // Reached only when no condition acted this tick.
        moveAI.ResetAttackOffset();
        AlartStandFreeTimeAI(bPreCDState, fPreCDTime);
    }

    private void AlartStandFreeTimeAI(bool i_bCDReason, float i_fCDTime)
    {
        // 已经没有释放技能的条件了
        if ((preSkillTarget != null) && (preSkillTarget.stateCtrl.IsDead() == false))
        {
            // Steps away from the last cast target at most once per cast: only when not casting,
            // within 5 units, and when the soonest cooldown ends more than s_fAIEscapeTime from
            // now. Example: at 7.0 a cooldown end of 9.5 exceeds 9.0, so it retreats. With no
            // cooldown-blocked condition, i_fCDTime is 0 and it never retreats.
            if ((actor.stateCtrl.GetState() != ActorState.UseSkill) && // 没有处于用技能 
                (actor.moveCtrl.GetDistance(preSkillTarget) < 5.0f) && // 与使用技能的目标距离小于5米
                (i_fCDTime > Time.time + s_fAIEscapeTime) && // 剩余CD时间大于离开目标的时间
                (moveAI.AwayFromActor(preSkillTarget, false)))
            {
                actor.stateCtrl.SetState(ActorState.Trace);   
                actor.SetLayer(ActorManager.s_nNPCLayer);
            }
            // Cleared whether or not the retreat started, so this check runs only once.
            preSkillTarget = null;
        }
        else if ((preAwayFromTarget != null) && (preAwayFromTarget.stateCtrl.IsDead() == false))
        {   
            // Uses a horizontal direction only, so turning toward the target does not tilt the
            // model.
            Vector3 dir = preAwayFromTarget.moveCtrl.GetPosition() - actor.moveCtrl.GetPosition();
            dir.y = 0;
            actor.moveCtrl.LookRotate(dir);
        }

        // 喊话
        if (fAlartStandVoiceIntervalTime > 0.0f)
        {
            // Voice lines repeat every interval while the actor idles on alert.
            if (Time.time > fLastAlartStandVoiceTime + fAlartStandVoiceIntervalTime)
            {
                actor.fighter.PlaySkillSound(strAlartStandVoice);
                fLastAlartStandVoiceTime = Time.time;
            }
        }
    }

    private void WalkAI()
    {
        // 主要是区分巡逻怪和坐标怪。巡逻怪有视野，坐标怪都走到坐标点之后就站立不动了
        if (HasEnemyInSight() && moveAI.CanFight() || actor.moveCtrl.IsOnTarget())
        {
            // && binds tighter than ||, so the actor stops when an enemy is in sight and it can
            // fight, or when it has reached its target. The next tick's StandAI then decides
            // whether to go on alert.
            moveAI.Stand();
            actor.stateCtrl.SetState(ActorState.Stand);
        }
        else
        {
            if (moveAI.GoBehindFollowActor())
                return;

            if (moveAI.Run())
            {
                actor.stateCtrl.SetState(ActorState.Run);
            }
            else if (moveAI.ChangeTargetPos())
            {
                // A new target position also switches the actor to Run.
                actor.stateCtrl.SetState(ActorState.Run);
            }
        }
    }

    private void RunAI()
    {
        if (HasEnemyInSight() && moveAI.CanFight() || actor.moveCtrl.IsOnTarget())
        {
            moveAI.Stand();
            actor.stateCtrl.SetState(ActorState.Stand);
        }
        else
        {
            if (moveAI.GoBehindFollowActor())
                return;

            // While running, only the target position is refreshed and the state stays Run.
            moveAI.ChangeTargetPos();
        }
    }

    private void TrackAI()
    {
        // Tracing ends when the actor may leave combat, has reached its target, or must return to
        // its origin. It then goes back to AlartStand on the collider-free layer.
        if (CanOutOfFight() || actor.moveCtrl.IsOnTarget() || moveAI.NeedReturnOriginPoint())
        {
            moveAI.Stand();
            actor.stateCtrl.SetState(ActorState.AlartStand);
            actor.SetLayer(ActorManager.s_nNoColliderLayer);

            // 如果AI离目标比较近的话，有可能会因为距离小于远离距离而立即脱离Target
            if ((awayFromActor != null) && (awayFromActor.GetObject() != null))
            {
                // Clears the attack marks between this actor and the one it retreated from,
                // provided that actor still has an object.
                awayFromActor.fighter.RemoveAttackFlag(actor);
                actor.fighter.RemoveBeAttackFlag(awayFromActor);
            }
            awayFromActor = null;
            bAwayFromAI = false;
            return;
        }
        else if (bAwayFromAI)
            return;

        // Reached only when not retreating. As in AlartStandAI, the first reached condition
        // decides, but here a ready cast only stops the actor and returns it to AlartStand, so the
        // next alert tick performs the cast.
        foreach (AICondition condition in arrAICondition)
        {
            if (condition.Reach() == false)
            {
                PMDebug.Log("trace ai: condition not reach");
                continue;
            }

            string info = "trace ai: " + condition.result.eType.ToString();
            if (condition.result.skill != null)
            {
                info += ", skill id: " + condition.result.skill.nID + ", skill name: " + condition.result.skill.szName;
            }
            if (condition.result.aiTarget != null)
            {
                info += ", target: " + condition.result.aiTarget.attrCtrl.GetName();
            }
            PMDebug.Log(info);

            aiResult = condition.result;
            if (aiResult.eType == AIResultType.UseSkill)
            {
                if (aiResult.skill.eCastTargetType == TargetType.Self)
                {
                    // 马上使用技能
                    moveAI.Stand();                                         // Step 1
                    actor.stateCtrl.SetState(ActorState.AlartStand);
                    actor.SetLayer(ActorManager.s_nNoColliderLayer);
                }
                else
                {
                    CantUseSkillReason reason = actor.fighter.TargetInRange(aiResult.skill, aiResult.aiTarget);
                    if (reason == CantUseSkillReason.Others)
                    {
                        continue;
                    }
                    else if ((reason == CantUseSkillReason.DistanceTooFar) ||
                        (reason == CantUseSkillReason.BlockOff))
                    {
                        // Too far or blocked: the actor keeps chasing.
                        if (moveAI.TraceActor(aiResult.aiTarget, aiResult.skill.GetUseDistance(), 1.5f))
                        {
                            actor.stateCtrl.SetState(ActorState.Trace);
                        }
                    }
                    else if ((reason == CantUseSkillReason.DistanceTooNear) || ((actor.attrCtrl.GetCharacterType() != FightCharacterType.BOSS) && (aiResult.skill.eCastTargetType == TargetType.Enemy) && (aiResult.fDistance < 1.6f)))
                    {
                        // Too near, or a non-boss closer than 1.6 to an enemy target (wider than
                        // the 1.0 used in AlartStandAI): the offset is reset and the actor
                        // re-traces.
                        moveAI.ResetAttackOffset();
                        if (moveAI.TraceActor(aiResult.aiTarget, aiResult.skill.GetUseDistance(), 2.0f))
                        {
                            actor.stateCtrl.SetState(ActorState.Trace);
                            actor.SetLayer(ActorManager.s_nNPCLayer);
                        }
                    }
                    else if (aiResult.skill.eCastTargetType != TargetType.Enemy)
                    {
                        // 马上使用技能
                        moveAI.Stand();                                         // Step 1
                        actor.stateCtrl.SetState(ActorState.AlartStand);
                        actor.SetLayer(ActorManager.s_nNoColliderLayer);
                    }
                    else if (moveAI.CanAttack(aiResult.aiTarget, aiResult.skill.GetUseDistance()))
                    {
                        // If CanAttack holds from the current position, the actor stops so the
                        // alert tick can cast.
                        moveAI.Stand();                                         // Step 2
                        actor.stateCtrl.SetState(ActorState.AlartStand);
                        actor.SetLayer(ActorManager.s_nNoColliderLayer);
                    }
                    else
                    {
                        // Otherwise the actor keeps tracing; the state is set even if TraceActor
                        // declines.
                        moveAI.TraceActor(aiResult.aiTarget, aiResult.skill.GetUseDistance(), 1.0f);
                        actor.stateCtrl.SetState(ActorState.Trace);
                    }
                }
            }

            // Any reached condition ends the scan, including non-skill results, which take no
            // action here.
            return;
        }
    }

    private void DeathAI()
    {
        // 我方随从死亡之后，如果主角可以离开战斗状态，则复活
        if (actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor && 
            actor.attrCtrl.GetTeam() == TeamFlag.Player)
        {
            // A dead player-team minor is revived once the main character could leave combat. It
            // is then reset to Stand and moved behind its follow target.
            Actor major = Main.actorMgr.GetMajor();
            if (major != null && major.ai.CanOutOfFight())
            {
                actor.deathCtrl.Relive();

                RelieveAlart();

                moveAI.GoBehindFollowActor();
            }
        }
    }

    private void UseSkill(FightSkillInfo i_skillInfo, Actor target)
    {
        // Both remembered targets are set only when the fighter accepts the cast. A refused cast
        // leaves them null, since AlartStandAI cleared them just before.
        if (actor.fighter.UseSkill(i_skillInfo.nID, target, false))
        {
            preSkillTarget = target;
            preAwayFromTarget = target;
            return;
        }

        return;
    }

    // 根据被控制角色的状态更新游戏状态
    private void UpdateGameState()
    {
        GameStateManager.GameState gameState = Main.stateMgr.getCurrState();
        // Only Normal, Fighting and PopUI are overwritten, and only for the controlled actor.
        if (gameState != GameStateManager.GameState.Normal &&
            gameState != GameStateManager.GameState.Fighting &&
            gameState != GameStateManager.GameState.PopUI)
        {
            return;
        }

        if (actor.IsBeControlled() == true)
        {
            ActorState state = actor.stateCtrl.GetState();
            switch (state)
            {
                case ActorState.Stand:
                case ActorState.Walk:
                case ActorState.Run:
                    Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
                    break;
                case ActorState.UseSkill:
                case ActorState.ShouJi:
                case ActorState.YunXuan:
                case ActorState.FengXue:
                case ActorState.BingFeng:
                case ActorState.Death:
                    Main.stateMgr.setCurrState(GameStateManager.GameState.Fighting);
                    break;
                case ActorState.Jump:
                case ActorState.AlartStand:
                case ActorState.Trace:
                    // Jump, AlartStand and Trace depend on CanOutOfFight, so the game state leaves
                    // Fighting as soon as no enemy holds the actor in combat, even before the
                    // alert is relieved.
                    if (CanOutOfFight())
                        Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
                    else
                        Main.stateMgr.setCurrState(GameStateManager.GameState.Fighting);

                    break;
                default:
                    break;
            }
        }
    }

    public void DebugDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Yellow shows the sight radius and red a fixed 4-unit sphere.
        Gizmos.DrawWireSphere(actor.moveCtrl.GetPosition(), s_fSight);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(actor.moveCtrl.GetPosition(), 4.0f);
    }

    public void DebugDrawGizmos()
    {
        // Draws only when bDebugDrawGizmos is set.
        if (bDebugDrawGizmos == false)
            return;

        Gizmos.color = Color.blue;

        DebugDrawAIPos();
    }

    private void DebugDrawAIPos()
    {
        Color color = Color.white;
        for (int i = 0; i < arrInvalidRayPointList.Count; ++i)
        {
            // The first invalid ray is drawn red and later ones cyan, each with its checked
            // points.
            if (i == 0)
                Gizmos.color = Color.red;
            else
                Gizmos.color = Color.cyan;

            DebugRay rayPoint = (DebugRay)arrInvalidRayPointList[i];
            Gizmos.DrawLine(rayPoint.v3SrcPoint, rayPoint.v3DestPoint);
            foreach (Vector3 v3 in rayPoint.arrCheckedPoint)
            {
                Gizmos.DrawSphere(v3, 0.1f);
            }
            color = color - new Color(0.025f, 0.025f, 0.025f);
        }

        for (int i = 0; i < arrValidRayPointList.Count; ++i)
        {
            if (i == 0)
                Gizmos.color = Color.blue;
            else
                Gizmos.color = Color.green;

            DebugRay rayPoint = (DebugRay)arrValidRayPointList[i];
            Gizmos.DrawLine(rayPoint.v3SrcPoint, rayPoint.v3DestPoint);

            // Valid rays are drawn blue for the first and green after that, with a white hit
            // point, red checked points and yellow unchecked points.
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(rayPoint.v3ValidHitPoint, 0.1f);

            Gizmos.color = Color.red;
            foreach (Vector3 v3 in rayPoint.arrCheckedPoint)
            {
                Gizmos.DrawSphere(v3, 0.1f);
            }

            Gizmos.color = Color.yellow;
            foreach (Vector3 v3 in rayPoint.arrNoCheckPoint)
            {
                Gizmos.DrawSphere(v3, 0.1f);
            }
        }
    }

    private void DebugDrawTraceActorInfo()
    {
        foreach (Actor trace in moveAI.arrRoundAttackActorList)
        {
            Gizmos.DrawLine(trace.moveCtrl.GetPosition() + new Vector3(0, 0.2f, 0),
                moveAI.theTargetActor.moveCtrl.GetPosition() + new Vector3(0, 0.2f, 0));
        }

        if ((moveAI.theTargetActor != null) && (moveAI.v3AttackDir != Vector3.zero))
        {
            Gizmos.DrawLine(moveAI.theTargetActor.moveCtrl.GetPosition() + new Vector3(0, 0.2f, 0),
                moveAI.theTargetActor.moveCtrl.GetPosition() + moveAI.v3AttackDir + new Vector3(0, 0.2f, 0));
        }
    }
}
