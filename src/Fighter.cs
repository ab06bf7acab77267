/*
 * Runs one actor's combat: deciding whether a skill may start, starting it, resolving skills used
 * on this actor, and interrupting its own skill. UseSkill chains CanUseSkill, IsValidTarget,
 * TargetInRange and CheckAngle, then pays costs, plays animation, effects and sound, and stores
 * the running skill in the single fightSkill object that every other method reads. The Event_*
 * methods then move that skill through its movement, hit sections, combo window and rotation
 * window. Update ends it and may start a skill that was queued during the last 0.5 seconds. On the
 * target's side, BeUsedSkill resolves a hit through ExecSkillEffect, whose bBreakSkill, bHitFly
 * and bHitMove flags decide between knock-away, death and interruption, while paired attacking and
 * attacked lists stay mirrored between the two fighters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗者：战斗属性 和 收发技能
/// </summary>
public class Fighter
{	
	/// <summary>
	/// Forward speed and travel distance for each of the five normal attacks. Event_StartMove turns
	/// each pair into a move duration of distance divided by speed.
	/// </summary>
	public static float s_fAttack1Speed = 5.2f;
	public static float s_fAttack1Distance = 1.0f;
	public static float s_fAttack2Speed = 5.2f;
	public static float s_fAttack2Distance = 1.0f;
	public static float s_fAttack3Speed = 5.2f;
	public static float s_fAttack3Distance = 1.5f;
	public static float s_fAttack4Speed = 5.2f;
	public static float s_fAttack4Distance = 1.5f;
	public static float s_fAttack5Speed = 5.2f;
	public static float s_fAttack5Distance = 1.5f;
	/// <summary>
	/// Skill IDs of the five normal attacks. ID1 is the entry attack: CanUseSkill redirects it to
	/// the running skill's nNextSkillID while the combo window is open.
	/// </summary>
	public static int s_nNormalAttackID1 = 11;
	public static int s_nNormalAttackID2 = 12;
	public static int s_nNormalAttackID3 = 13;
	public static int s_nNormalAttackID4 = 14;
	public static int s_nNormalAttackID5 = 15;
	

	/// <summary>
	/// Owner of this fighter; every controller (move, state, attr, ani, buff, skill) is reached
	/// through it.
	/// </summary>
	Actor actor;
	
	public FightAttribute fightAttr = new FightAttribute(); // 战斗属性
	/// <summary>
	/// Filled once in the constructor and never changed afterwards; Shot skills spawn one
	/// projectile per entry, so this list can make zero, one or two projectiles.
	/// </summary>
	List<Transform> transmitTfList = new List<Transform>(); // 箭的 2 个位置
	FightSkill fightSkill = new FightSkill(); // 施放的技能
	/// <summary>
	/// Name of the clip last started on skillAS. StopSkillSound compares it with the cast sound so
	/// that it only stops the cast sound, not a shot sound that replaced it.
	/// </summary>
	string strCurSound = string.Empty;
	
	// 声音
	AudioSource skillAS;
	
	// 连续技能
	int nToUseSkillID;
	/// <summary>
	/// Together with nToUseSkillID and toUseSkillTarget, this holds one queued skill. It is
	/// recorded when a controlled actor's UseSkill fails and replayed by Update if the current
	/// skill ends within 0.5 s of this time. A nToUseSkillID of 0 means nothing is queued.
	/// </summary>
	float fToUseSkillIDTime;
	Actor toUseSkillTarget;
	
	bool bBreakSkill; // 当使用技能后，如果验证伤害时发现已经受招(击飞，击退，眩晕等)，则标记true。
	/// <summary>
	/// bHitFly and bHitMove are reset by BeUsedSkill before each incoming skill's effects run. They
	/// are set by the JiFei and JiTui effects and read once all effects are applied.
	/// </summary>
	bool bHitFly;
	bool bHitMove;
	
	// 战斗标记
	List<Actor> attackingList = new List<Actor>();
	/// <summary>
	/// Actors that have targeted this one; it mirrors their attackingList. Clear through
	/// ClearAttackFlag and ClearBeAttackFlag so that both sides stay consistent.
	/// </summary>
	List<Actor> beAttackedList = new List<Actor>();
	
	// 构造函数
	public Fighter(Actor i_actor)
	{
		// fightAttr is initialised before anything else so that it refers to this actor.
		actor = i_actor;
		
		fightAttr.Init(actor);
		
		skillAS = actor.GetObject().GetComponentInChildren<AudioSource>();
		
		transmitTfList.Clear();
		// GetComponentsInChildren includes the root and walks the hierarchy in order. The first
		// two transforms named "Transmit" or "Transmit_L" are kept, whatever their mix, and any
		// beyond the second are ignored.
		Transform[] temps = actor.GetObject().GetComponentsInChildren<Transform>();
		foreach( Transform temp in temps )
		{
			if( temp.gameObject.name == "Transmit" )
			{
				transmitTfList.Add(temp);
				if( transmitTfList.Count == 2 )
				{
					break;
				}
			}
			if( temp.gameObject.name == "Transmit_L" )
			{
				transmitTfList.Add(temp);
				if( transmitTfList.Count == 2 )
				{
					break;
				}
			}
		}
	}
	
	// 刷新
	public void Update()
	{
		// Nothing to do without a running skill. BreakSkill and the end of a skill both null
		// fightSkill.skill, so this also covers interrupted skills.
		if( fightSkill == null || fightSkill.skill == null )
		{
			return;
		}
		GameStateManager.GameState nCurState = Main.stateMgr.getCurrState();
		if( fightSkill.IsOver() ) // 技能施放完成
		{
			// Read before the skill is cleared, because the chain rule below depends on whether
			// the finished skill was normal attack 3.
			bool bLastNormalAttack = (fightSkill.skill.nID == s_nNormalAttackID3);
			
			fightSkill.skill = null;
			if( nCurState == GameStateManager.GameState.Talking )
			{
				actor.stateCtrl.SetState( ActorState.Stand );
			}
			else
			{
				actor.stateCtrl.SetState( ActorState.AlartStand );
			}
			
			// Outside Normal, Fighting and PopUI, the actor returns to standing, but a queued
			// skill is neither started nor cleared.
			if( nCurState != GameStateManager.GameState.Normal
				&& nCurState != GameStateManager.GameState.Fighting
				&& nCurState != GameStateManager.GameState.PopUI )
			{
				return;
			}
			
			// Example: a skill queued at Time.time 10.0 is replayed if the current skill ends
			// before 10.5, and dropped after that. The queue is cleared only when UseSkill
			// succeeds, so a stale entry simply stays until it is replaced.
			if( nToUseSkillID != 0 && Time.time < fToUseSkillIDTime + 0.5f )
			{
				// 如果技能能够在0.5秒内释放成功，则连续释放该技能
				if( bLastNormalAttack )
				{
					// After the third normal attack, a queued ID1 is not replayed, so the
					// normal-attack chain restarts only on fresh input. Any other queued ID still
					// fires.
					if( nToUseSkillID != Fighter.s_nNormalAttackID1 ) // 普通攻击之间连击机制只有我方角色主动攻击时生效
					{
						UseSkill( nToUseSkillID, toUseSkillTarget, true );
					}
				}
				else
				{
					UseSkill( nToUseSkillID, toUseSkillTarget, true );
				}
			}
			return;
		}
		
		// From here on, only FireContinuously skills between Event_StartHit and Event_StopHit
		// (bStartHit true) continue. Each call re-fires the hit from the actor's current position
		// and facing.
		if( fightSkill.skill.eCastType != CastType.FireContinuously )
		{
			return;
		}
		if( fightSkill.bStartHit == false )
		{
			return;
		}
		
		if( nCurState != GameStateManager.GameState.Normal
				&& nCurState != GameStateManager.GameState.Fighting
				&& nCurState != GameStateManager.GameState.PopUI )
		{
			return;
		}
		
		fightSkill.v3SkillHitPoint = actor.moveCtrl.GetPosition();
		fightSkill.v3Forward = actor.moveCtrl.GetTransform().forward;
		fightSkill.Exec(null);
	}
		
	// 检查是否能够使用技能
	public CantUseSkillReason CanUseSkill(ref int i_nSkillID, FightSkillInfo i_skillInfo = null)
	{
		// Checks run in a fixed order: state, then SanGong, then the combo redirect or busy check,
		// then the skill controller. The first failure decides the returned reason.
		if( actor.stateCtrl.CanUseSkill() == false )
		{
			return CantUseSkillReason.State;
		}
		// Under SanGong, only Item skills pass. With no skill info, the check fails regardless of
		// the ID.
		if( actor.buffCtrl.HaveBuff2(BuffType2.SanGong) )
		{
			if( i_skillInfo == null )
			{
				return CantUseSkillReason.SanGong;
			}
			if( i_skillInfo.eType != SkillType.Item )
			{
				return CantUseSkillReason.SanGong;
			}
		}
		
		// Combo redirect: while the running skill's batter window is open (Event_StartBatter to
		// Event_StopBatter), an ID1 request is rewritten through the ref parameter. Example:
		// running 11 with nNextSkillID 12 makes i_nSkillID 12, and in-skill movement stops. This
		// branch skips the busy check and the skill controller check.
		if( i_nSkillID == s_nNormalAttackID1
			&& fightSkill != null && fightSkill.skill != null && fightSkill.skill.nNextSkillID != 0
			&& fightSkill.bBatter == true ) // 处于下一侧的起始硬直状态可以去使用下一侧技能。
		{
			i_nSkillID = fightSkill.skill.nNextSkillID;
			actor.moveCtrl.StopMovingInSkill();
		}
		else
		{			
			if( fightSkill != null && fightSkill.IsOver() == false ) // 手动技能判断不能方向键或鼠标连点强行连击。NPC强制连击
			{
				return CantUseSkillReason.UsingSkill;
			}
			// ID1 outside the combo window skips skillCtrl.CanUseSkill and returns None once
			// nothing is running. Item skills skip it as well.
			if( i_nSkillID != s_nNormalAttackID1 )
			{
				if( i_skillInfo != null && i_skillInfo.eType == SkillType.Item )
				{
					return CantUseSkillReason.None;	
				}
				CantUseSkillReason eReason = actor.skillCtrl.CanUseSkill(i_nSkillID);
				return eReason;
			}
		}
		
		return CantUseSkillReason.None;
	}
	
	/// <summary>
	/// Checks whether the target is acceptable for the skill. An unknown skill ID returns Others.
	/// Skills that do not select a target, that target Self, or that are Passive accept any target,
	/// including null.
	/// </summary>
	public CantUseSkillReason IsValidTarget(int i_nSkillID, Actor i_target)
	{
		FightSkillInfo fightSkillInfo = Main.dataMgr.skillData.GetFightSkill(i_nSkillID);
		if( fightSkillInfo == null )
		{
			return CantUseSkillReason.Others;
		}
		
		// These skills need no target, so the null, death and team checks below are skipped for
		// them.
		if( fightSkillInfo.bSelectTarget == false || fightSkillInfo.eCastTargetType == TargetType.Self || fightSkillInfo.eType == SkillType.Passive )
		{
			return CantUseSkillReason.None;
		}
		
		if( i_target == null || i_target.GetObject() == null )
		{
			return CantUseSkillReason.TargetNull;
		}
		
		if( i_target.stateCtrl.IsDead() )
		{
			return CantUseSkillReason.TargetDead;
		}
		
		if( fightAttr.IsValidCastTarget(fightSkillInfo.eCastTargetType, i_target) == false )
		{
			return CantUseSkillReason.TargetTeam;
		}
		
		return CantUseSkillReason.None;
	}
	
	// 目标是否在攻击范围内
	public CantUseSkillReason TargetInRange(FightSkillInfo i_skill, Actor i_target)
	{
		// Checks distance first, then facing, then path blocking, and the first failure wins.
		// UseSkill calls it only for skills with bSelectTarget.
		if( i_skill == null )
		{
			return CantUseSkillReason.Others;
		}
		if( i_skill.eType == SkillType.Passive || i_skill.eCastTargetType == TargetType.Self )
		{
			return CantUseSkillReason.None;
		}
		if( i_target == null )
		{
			return CantUseSkillReason.Others;
		}
		float fUseSkillDistance = i_skill.GetUseDistance();
		float fDistance = actor.moveCtrl.GetDistance(i_target);
		if( fDistance > fUseSkillDistance )
		{
			return CantUseSkillReason.DistanceTooFar;
		}
		
		// Only actors that are not player-controlled are refused for facing. A controlled actor is
		// turned toward the target by CheckAngle instead. Example: with nWidth 60, an AI target
		// more than 30 degrees off is refused with DirWrong.
		if( actor.IsBeControlled() == false )
		{
			float angle = actor.moveCtrl.GetActorAngle(i_target, true);
			if( angle > i_skill.range.nWidth / 2 )
			{
				return CantUseSkillReason.DirWrong;
			}
		}
		
		// Asks the target's moveAI whether the straight path between the two positions is blocked.
		if( TargetIsBlockOff(i_target) )
		{
			return CantUseSkillReason.BlockOff;
		}
		return CantUseSkillReason.None;
	}
	
	// 使用技能
	public bool UseSkill(int i_nSkillID, Actor i_target, bool i_bReuse = false)
	{
		// Returns true when the skill started, and also when the actor only turned toward the
		// target. Returns false on any refusal.
		FightSkillInfo fightSkillInfo = Main.dataMgr.skillData.GetFightSkill(i_nSkillID);
		if (fightSkillInfo == null) {
			return false;
		}

		CantUseSkillReason eReason = CantUseSkillReason.None;
		// May rewrite i_nSkillID to the combo's next skill, so the ID used below can differ from
		// the one passed in.
		eReason = CanUseSkill(ref i_nSkillID, fightSkillInfo);
		// Refusal path: a controlled actor queues the request for Update to retry, unless it was
		// refused for NotLearned, HPNotEnough or LeftMPNotEnough. A queued entry is only
		// overwritten by a non-normal-attack ID, or when the queue is empty, so a queued special
		// skill is not replaced by a normal attack.
		if( eReason != CantUseSkillReason.None ) {
			// 不能使用技能
			if (actor.IsBeControlled() &&
			    eReason != CantUseSkillReason.NotLearned &&
			    eReason != CantUseSkillReason.HPNotEnough &&
			    eReason != CantUseSkillReason.LeftMPNotEnough) {
				// 除未学习、气血不足、剩余内力不足外，记录待连续施放的技能
				if (nToUseSkillID == 0 || !IsMajorNormalAttackID(i_nSkillID))
				{
					nToUseSkillID = i_nSkillID;
					fToUseSkillIDTime = Time.time;
					toUseSkillTarget = i_target;
				}
			}

			// Prompts are shown only for a controlled actor. ID1 refusals stay silent except for
			// SanGong. State and UsingSkill refusals stay silent while a normal attack is running.
			if (actor.IsBeControlled()) {
				if (fightSkillInfo.nID != s_nNormalAttackID1) {
					// 普通攻击不做提示
					if( IsMajorNormalAttacking() )
					{
						if( eReason == CantUseSkillReason.State || eReason == CantUseSkillReason.UsingSkill ) // 普通攻击时，其他技能不能使用不做提示
						{

						}
						else
						{
							ShowPrompt(eReason);
						}
					}
					else
					{
						ShowPrompt(eReason);
					}
				} else if (eReason == CantUseSkillReason.SanGong) {
					// 普通攻击时，碰到散功，则做提示
					ShowPrompt(eReason);
				}
			}

			return false;
		}

		// CanUseSkill方法可以改变技能ID值, 所以检查一下是否改变
		if (i_nSkillID != fightSkillInfo.nID ) {
			// The combo redirect changed the ID, so the data for the follow-up skill is reloaded
			// before the target and range checks.
			fightSkillInfo = Main.dataMgr.skillData.GetFightSkill(i_nSkillID);
			if( fightSkillInfo == null ) {
				return false;
			}
		}

		eReason = IsValidTarget(i_nSkillID, i_target);
		if( eReason != CantUseSkillReason.None )
		{
			if( fightSkillInfo.nID != s_nNormalAttackID1 && actor.IsBeControlled() ) // 普通攻击不做提示
			{
				ShowPrompt(eReason);
			}
			return false;
		}

		// Range and facing matter only for skills that select a target; the others go straight to
		// the angle check.
		if( fightSkillInfo.bSelectTarget )
		{
			eReason = TargetInRange(fightSkillInfo, i_target);
			if( eReason != CantUseSkillReason.None )
			{
				if( fightSkillInfo.nID != s_nNormalAttackID1 && actor.IsBeControlled() ) // 普通攻击不做提示
				{
					ShowPrompt(eReason);
				}
				return false;
			}
		}
		
		// 检查朝向
		if( CheckAngle(fightSkillInfo, i_target) == false )
		{
			// No cost is paid and no state changes yet: the skill ID and target are handed to
			// moveCtrl after the turn starts.
			return true; // 旋转朝向了目标
		}
			
		// 扣掉所需的生命值和内力值
		Cost(fightSkillInfo);
		
		if(IsUsingSkill() == false && i_bReuse == false) // 正在施放技能过程中连击技能的话，就不停止移动。
		{
			if( actor.moveCtrl.IsMoving() )
			{
				actor.moveCtrl.StopMoving();
			}
		}
		
		if( actor.stateCtrl.IsInFight() == false )
		{
			actor.ai.Alart(); // 避免非战斗状态使用技能造成技能2间隔太短问题。
		}
		actor.stateCtrl.SetState(ActorState.UseSkill);
		
		// fightSkill is one reused object. Init runs before the new skill is assigned, and the
		// skill field set here is what IsUsingSkill, Update and every Event_* method read.
		fightSkill.Init();
		fightSkill.skill = fightSkillInfo;
		fightSkill.srcActor = actor;
		
		if( fightSkill.skill.eCastTargetType == TargetType.Self )
		{
			fightSkill.targetActor = actor;
		}
		else
		{
			fightSkill.targetActor = i_target;
		}
		// Target positions are captured once at cast time. Cast skills later use targetBottomPos
		// and Shot skills use targetCenterPos, so they aim where the target stood when the skill
		// started.
		if( fightSkill.targetActor != null && fightSkill.targetActor.GetObject() != null )
		{
			fightSkill.targetBottomPos = fightSkill.targetActor.moveCtrl.GetPosition();
			
			CharacterController characterController = fightSkill.targetActor.GetObject().GetComponent<CharacterController>();
			if (characterController != null)
				fightSkill.targetCenterPos = characterController.bounds.center;
		}
		// A fighter keeps at most one attack mark at a time. Earlier marks are dropped here,
		// together with their mirror entries on the old targets, before an Enemy-targeted skill
		// marks its new target on both sides.
		ClearAttackFlag();
		if( (fightSkill.skill.eCastTargetType == TargetType.Enemy) && fightSkill.targetActor != null )
		{
			AddAttackingFlag(fightSkill.targetActor);
			fightSkill.targetActor.fighter.AddBeAttackedFlag(actor);
		}
		
		// The animation length returned by PlayAni becomes the skill duration, and the weapon
		// trail is shown for the same length.
		fightSkill.fSkillTimeLength = actor.aniCtrl.PlayAni(fightSkill.skill.szAction, fightSkill.skill.bTrail);
		
		actor.equipCtrl.DisplayTrail( fightSkill.skill.szAction, fightSkill.fSkillTimeLength );
		
		// Uses the possibly redirected ID, so the cooldown belongs to the combo skill that
		// actually started.
		actor.skillCtrl.SetSkillCanUseTime(i_nSkillID);
		
		// 特效
		PlayCastEffect(fightSkill);
		
		// 声音
		PlaySkillSound(fightSkill.skill.szCastSound);
		
		// 更新UI
		Main.bUpdateUI = true;
		
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.MajorPlayer )
		{
			// 更新主角的技能CD时间
			FightUIInterface.UpdataPlayMsg(UIUpdateDataType.SkillCDTime, i_nSkillID);
		}
		
		// 清除
		nToUseSkillID = 0; 
		// A successful start consumes any queued skill, including one that Update just replayed.
		fToUseSkillIDTime = 0f;
		toUseSkillTarget = null;
		
		return true;
	}
		
	// 正在使用技能
	public bool IsUsingSkill()
	{
		// A skill counts as running until Update sees it finish or BreakSkill interrupts it; both
		// set skill to null.
		return (fightSkill.skill != null);
	}
	
	// 是否正在施放普通攻击
	public bool IsMajorNormalAttacking()
	{
		// True only for a player-controlled actor that is running one of the five normal-attack
		// IDs; UseSkill uses it to silence some prompts.
		if( IsUsingSkill() == false )
		{
			return false;
		}
		if( actor.IsBeControlled() == false )
		{
			return false;
		}
		return IsMajorNormalAttackID(fightSkill.skill.nID);
	}
	
	// 是否为普通攻击技能ID
	public static bool IsMajorNormalAttackID(int i_nSkillID)
	{
		return i_nSkillID == s_nNormalAttackID1
			|| i_nSkillID == s_nNormalAttackID2
			|| i_nSkillID == s_nNormalAttackID3
			|| i_nSkillID == s_nNormalAttackID4
			|| i_nSkillID == s_nNormalAttackID5;
	}
	
	// 是否为普通攻击的最后一击
	public static bool isLastHit(int i_nSkillID)
	{
		// Only the third normal attack counts as the last hit; IDs 14 and 15 do not.
		if( i_nSkillID == s_nNormalAttackID3 )
		{
			return true;
		}
		return false;
	}
	
	// 检查是否可以进行旋转操作
	public bool IsStartRotate()
	{
		if( IsUsingSkill() == false )
		{
			return false;
		}
		if( actor.IsBeControlled() == false )
		{
			return false;
		}
		// bRatate is switched by Event_StartRotate and Event_StopRotate, and is reported only for
		// a controlled actor that is running a skill.
		return  fightSkill.bRatate;
	}
	
	#region 普通攻击判定动作动画
	
	// 开始移动事件
	public void Event_StartMove()
	{
		// Starts the forward movement of the running skill, unless it has already finished.
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}
		// Normal attacks move from the static table. Example: attack 3 moves at 5.2 for a distance
		// of 1.5, so the move lasts 1.5 / 5.2 ≈ 0.29 s.
		if( IsMajorNormalAttackID(fightSkill.skill.nID) ) // 普通攻击移动
		{
			float fSpeed = 0.0f;
			float fDis = 0.0f;
			if( fightSkill.skill.nID == s_nNormalAttackID1 )
			{
				fSpeed = s_fAttack1Speed;
				fDis = s_fAttack1Distance;
			}
			else if( fightSkill.skill.nID == s_nNormalAttackID2 )
			{
				fSpeed = s_fAttack2Speed;
				fDis = s_fAttack2Distance;
			}
			else if( fightSkill.skill.nID == s_nNormalAttackID3 )
			{
				fSpeed = s_fAttack3Speed;
				fDis = s_fAttack3Distance;
			}
			else if( fightSkill.skill.nID == s_nNormalAttackID4 )
			{
				fSpeed = s_fAttack4Speed;
				fDis = s_fAttack4Distance;
			}
			else if( fightSkill.skill.nID == s_nNormalAttackID5 )
			{
				fSpeed = s_fAttack5Speed;
				fDis = s_fAttack5Distance;
			}
			actor.moveCtrl.MoveInSkill(fSpeed, fDis / fSpeed);
		}
		else
		{
			if( fightSkill.skill.ContainEffectType(SkillEffectType.Move) ) // 技能移动
			{
				// The speed check keeps the distance/speed division from dividing by zero; a skill
				// with zero speed does not move.
				if( fightSkill.skill.fMoveSpeed > 0f )
					actor.moveCtrl.MoveInSkill(fightSkill.skill.fMoveSpeed, fightSkill.skill.fMoveDistance / fightSkill.skill.fMoveSpeed);
			}
			else if( fightSkill.skill.ContainEffectType(SkillEffectType.MoveToTarget) )
			{
				// MoveToTarget skills move toward the target recorded at cast time, over
				// fMoveToTime.
				actor.moveCtrl.MoveToInSkill(fightSkill.skill.fMoveToTime, fightSkill.targetActor);
			}
		}
	}

	// 开始判断伤害
	public void Event_StartHit(int i_nIndex)
	{
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}

		// A Passive skill is activated at its hit point and does no damage or effect spawning
		// here.
		if( fightSkill.skill.eType == SkillType.Passive )
		{
			actor.skillCtrl.ActivePassiveSkill(fightSkill.skill.nID);
			return;
		}
		
		// Only section indices 0 to nHurtSectionNum − 1 are valid. With 3 sections, index 3 and
		// above is ignored. The stored index later selects the section's damage rate and limits
		// JiFei to the last section.
		if( i_nIndex > fightSkill.skill.nHurtSectionNum - 1 )
		{
			return;
		}
		fightSkill.nCurHitIndex = i_nIndex;
		
		// Fire skills hit from the caster's own position and facing. FireContinuously also sets
		// bStartHit so that Update repeats the hit until Event_StopHit.
		if( fightSkill.skill.eCastType == CastType.Fire || fightSkill.skill.eCastType == CastType.FireContinuously )
		{
			actor.aniCtrl.PlayEffect(fightSkill.skill.szParticle, ParticleSite.Foot );
			
			fightSkill.v3SkillHitPoint = actor.moveCtrl.GetPosition();
			fightSkill.v3Forward = actor.moveCtrl.GetTransform().forward;
			
			fightSkill.Exec(null);
			fightSkill.bStartHit = true;
		}
		else if( fightSkill.skill.eCastType == CastType.Cast || fightSkill.skill.eCastType == CastType.CastContinuously )
		{
			// A zero targetBottomPos means no target position was captured at cast time, so no
			// cast effect is spawned. This is also true for a target that really stands at the
			// origin.
			if (fightSkill.targetBottomPos != Vector3.zero)
			{
				GameObject castObj = actor.aniCtrl.PlayEffect(fightSkill.skill.szParticle, fightSkill.targetBottomPos, Quaternion.identity );
				if( castObj == null )
				{
					return;
				}
				// Only the continuous variant keeps the effect object, so that Event_StopHit can
				// destroy it; a one-shot cast effect is left to itself.
				if( fightSkill.skill.eCastType == CastType.CastContinuously )
				{
					fightSkill.effectObj = castObj;
				}
				
				PlaySkillSound( fightSkill.skill.szShotSound );
				
				EffectSkill effect = castObj.GetComponent<EffectSkill>();
				if( effect != null )
				{
					effect.SetSkill( fightSkill );
					effect.SkillExec( fightSkill.targetActor );
				}
			}
		}
		else if( fightSkill.skill.eCastType == CastType.Shot )
		{
			// Same zero test as above, on the target's bounds center. Each projectile is aimed at
			// that point and carries the caster's character type and team.
			if (fightSkill.targetCenterPos != Vector3.zero)
			{
				foreach( Transform tf in transmitTfList )
				{
					GameObject shotObj = actor.aniCtrl.PlayEffect(fightSkill.skill.szParticle, tf.position, Quaternion.identity );
					if( shotObj != null )
					{
						EffectSkill effect = shotObj.GetComponent<EffectSkill>();
						if( effect != null )
						{
							effect.SetSkill( fightSkill );
						}
						HandleArrow arrowTool = shotObj.GetComponent<HandleArrow>();
						if (arrowTool != null) {
							arrowTool.ArrowFire(fightSkill.targetCenterPos,
							                    actor.attrCtrl.GetCharacterType(),
							                    actor.attrCtrl.GetTeam());
						}
					}
				}
				
				PlaySkillSound( fightSkill.skill.szShotSound );
			}
		}
		else if ( fightSkill.skill.eCastType == CastType.Call )
		{ // 召唤战士
			// Spawns nCallNpcNum actors of nCallNpcID at the caster's position, with the skill
			// particle; the 5 is passed as given.
			Main.actorMgr.CreateActor(
				actor.moveCtrl.GetPosition(),
				fightSkill.skill.nCallNpcID,
				fightSkill.skill.nCallNpcNum,
				5,
				fightSkill.skill.szParticle
				);
		}
	}
	
	// 停止判断伤害
	public void Event_StopHit()
	{
		// Unlike the other events, this runs even after the skill has finished, as long as skill
		// is still set, because BreakSkill calls it before clearing skill.
		if( fightSkill != null && fightSkill.skill != null )
		{
			// Destroys the effect kept by a CastContinuously hit; for FireContinuously, clearing
			// bStartHit stops the repeated hits in Update.
			if( fightSkill.skill.eCastType == CastType.CastContinuously && fightSkill.effectObj != null )
			{
				GameObject.Destroy(fightSkill.effectObj);
			}
			
			if( fightSkill.skill.eCastType == CastType.FireContinuously )
			{
				fightSkill.bStartHit = false;
			}
		}
	}
	
	/// <summary>
	/// Opens the combo window; while bBatter is true, CanUseSkill turns an ID1 request into the
	/// running skill's nNextSkillID.
	/// </summary>
	public void Event_StartBatter()
	{
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}
		fightSkill.bBatter = true;
	}
	
	public void Event_StopBatter()
	{
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}
		fightSkill.bBatter = false;
	}
	
	/// <summary>
	/// Opens the window in which IsStartRotate reports true for a controlled actor.
	/// </summary>
	public void Event_StartRotate()
	{
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}
		fightSkill.bRatate = true;
	}
	
	public void Event_StopRotate()
	{
		if( fightSkill == null || fightSkill.IsOver() )
		{
			return;
		}
		fightSkill.bRatate = false;
	}
	#endregion
	
	#region 被使用技能动作
	
	// 播放技能声音
	public void PlaySkillSound(string i_strSoundName)
	{
		// Plays only if the actor has an AudioSource, the name is not empty and the asset is
		// found; otherwise the current clip keeps playing.
		if( skillAS != null )
		{
			if( i_strSoundName != null && i_strSoundName.CompareTo(string.Empty) != 0 )
			{
				Object soundAsset = Main.assetMgr.queryConstAsset(i_strSoundName, ABdataType.Sound);
				if( soundAsset != null )
				{
					skillAS.clip = (AudioClip)soundAsset;
					skillAS.Play();
					
					// Recorded only after playback starts, so strCurSound always names a clip that
					// was actually played.
					strCurSound = i_strSoundName;
				}
			}
		}
	}
	
	// 被攻击
	/// <summary>
	/// Return to self's recover or reduce hp value.
	/// hp, mp, power reduce in send message instance.
	/// </summary>
	/// <returns>The used skill.</returns>
	/// <param name="i_fightSkill">The skill user who used.</param>
	/// <param name="i_arrHitMoveActorList">I arr hit move actor.</param>
	public int BeUsedSkill(FightSkill i_fightSkill, ArrayList i_arrHitMoveActorList)
	{
		// Called on the fighter that is hit, with the attacker's skill. It returns the physical
		// plus NeiGong attack total, not the HP that ExecSkillEffect removes; 0 means the hit was
		// dodged.
		if (i_fightSkill.skill.eCastTargetType == TargetType.Enemy) {
			if( i_fightSkill.srcActor != null
			   && i_fightSkill.srcActor.IsBeControlled()
			   && Main.actorMgr.GetCurSelectedActor() == null ) {
				Main.actorMgr.SetSelectedActor( actor ); // 我方选中第一个敌人
			}
			if( actor.attrCtrl.GetTeam() == TeamFlag.PassiveFight ) { // 被动战斗体转为主动战斗体
				actor.attrCtrl.SetTeam( actor.attrCtrl.GetFightTeam() );
			}
		}
		// A miss, whether from dodging or from this actor being in cast time, shows a dodge number
		// and skips every effect and reaction.
		if( BeUsedSkillSuccessfully(i_fightSkill) == false )
		{ // 闪避
			FightUIInterface.StartNumberEffect(actor.GetObject(), 0, SceneEffectType.ShanBi, actor.attrCtrl.IsNPC());
			return 0;
		}
		
		actor.aniCtrl.PlayEffect(i_fightSkill.skill.szHitParticle, ParticleSite.Body);
		
		// The returned total is computed before the effects run and without crit or final
		// reduction, so it can differ from the DecHP damage shown.
		int nHurtHP = (int)(fightAttr.CalcPhysicalAttack(i_fightSkill.srcActor, i_fightSkill.skill) // 计算总伤害值
		                    + fightAttr.CalcNeiGongAttack(i_fightSkill.srcActor, i_fightSkill.skill));
		
		// The three flags are reset before the effects run, so they only reflect this incoming
		// skill.
		bBreakSkill = false;
		bHitFly = false;
		bHitMove = false;
		
		// 处理技能效果
		foreach( SkillEffectInfo effect in i_fightSkill.skill.arrEffect )
		{ // 技能作用于目标的效果
			// Self-targeted effects belong to the attacker and are skipped here. Each remaining
			// effect gets nValue −1, which makes ExecSkillEffect compute its own amount.
			if( effect.eTargetType == SkillEffectTargetType.Self )
			{
				continue;
			}
			ExecSkillEffect(effect.effectType, i_fightSkill.srcActor, i_fightSkill.skill, -1, i_fightSkill.nCurHitIndex);
		}
		
		// A controlled actor with nothing selected auto-selects its first non-Player attacker.
		if( actor.IsBeControlled() && i_fightSkill.srcActor.attrCtrl.GetTeam() != TeamFlag.Player
		   && Main.actorMgr.GetCurSelectedActor() == null ) {
			Main.actorMgr.SetSelectedActor(i_fightSkill.srcActor); // 我方首先选中第一个攻击自己的敌人
		}
		
		// 检查被使用技能后的状态
		if( bHitFly )
		{ // 击飞
			// Reaction priority: knock-away first, then death, then interruption. Interruption
			// applies only if this actor's own skill is in CP time or already over; otherwise
			// bBreakSkill is cleared and the actor keeps casting.
			bBreakSkill = true;
			actor.moveCtrl.JiFei( i_fightSkill.srcActor );
			
			Main.actorMgr.Talk(i_fightSkill.srcActor, TalkAIType.JiFeiEnemy, actor.GetID());
			Main.actorMgr.Talk(actor, TalkAIType.BeJiFei, i_fightSkill.srcActor.GetID());
		}
		else if( actor.attrCtrl.IsDead() )
		{ // 死亡
			bBreakSkill = true;
			actor.deathCtrl.Dead( i_fightSkill.srcActor );
		}
		else if( fightSkill.IsInCPTime() || fightSkill.IsOver() ) // 技能还在CP时间或已经结束
		{
			if( bBreakSkill )
			{ // 收击
				// JiangZhi is read as a percentage chance to ignore the interruption. Example:
				// JiangZhi 30 gives rate 0.7, so a roll above 0.7 (about 30%) cancels it; 100 or
				// more always cancels it.
				float rate = (100 - actor.attrCtrl.GetAttribute(AttributeType.JiangZhi))/100f;
				float fRandom = Random.value;
				if( fRandom > rate )
				{ // 击打无效果
					bBreakSkill = false;
				}
				else
				{ // 被收击
					bool bSucShouJi = actor.stateCtrl.ShouJi( i_fightSkill.srcActor );
					if( bHitMove && bSucShouJi )
					{
						i_arrHitMoveActorList.Add(actor);
					}
				}
			}
			if( IsMajorNormalAttackID(i_fightSkill.skill.nID) )
			{ // 普通攻击，为增强打击感，暂时定使用技能方停顿一下
				actor.aniCtrl.PauseFrames(6);
			}
		}
		else
		{ // 允许连击
			bBreakSkill = false;
			if( IsMajorNormalAttackID(i_fightSkill.skill.nID) )
			{ // 普通攻击，为增强打击感，暂时定使用技能方停顿一下
				actor.aniCtrl.PauseFrames(6);
			}
		}
		
		// BreakSkill acts on this actor's own running skill, which a knock-away, death or
		// successful interruption cancels.
		if( bBreakSkill )
		{
			BreakSkill();
		}
		
		return nHurtHP;

	}
	
	/// <summary>
	/// Applies one effect to this actor. nValue −1 means the amount is derived from the skill. The
	/// result is false only for a JiFei that either comes before the last section or fails its
	/// roll.
	/// </summary>
	public bool ExecSkillEffect(SkillEffectType effectType, Actor srcActor, FightSkillInfo skillInfo, int nValue, int i_nAttackIndex = -1)
	{
		int hp = 0;
		int nHurt_hp = 0;
		bool i_bStrongAttack = false;
		switch (effectType)
		{
		case SkillEffectType.DecHP:
			// Damage path: crit-adjusted final damage, then the section rate for multi-section
			// skills, then a random increase of up to 10%. Example: 1000 with section rate 0.5
			// gives 500, then 500–550.
			if( nValue == -1 ) // 不指定值则使用技能自己的相关属性计算
			{
				nValue = CalcHurt(srcActor, skillInfo, ref i_bStrongAttack);
				
				if( i_nAttackIndex >= 0 && skillInfo.nHurtSectionNum > 1 && i_nAttackIndex < skillInfo.arrSectionHurtRate.Count ) // 攻击段系数
				{
					float fIndexRate = skillInfo.arrSectionHurtRate[i_nAttackIndex];
					nValue = (int)(nValue * fIndexRate);
				}
				
				// 伤害随机上浮 0~10%
				var randomSum = Random.Range(0f, 0.1f);
				nValue = (int)(nValue * (1 + randomSum));
			}
			
			// HP before and after the change are passed to the talk events for both sides, so they
			// see the actual change, which may differ from nValue.
			hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			// nValue改变_diff_血量。
			actor.attrCtrl.ChangeAttribute(AttributeType.HP, -nValue);
			if( i_bStrongAttack )
			{
				// 创建数字特效  距离远调对较大数字：暴击
				FightUIInterface.StartNumberEffect(
					actor.GetObject(), nValue, SceneEffectType.BaoJi, actor.attrCtrl.IsNPC());
			}
			else
			{
				FightUIInterface.StartNumberEffect(
					actor.GetObject(), nValue, SceneEffectType.CutNum, actor.attrCtrl.IsNPC());
			}
			nHurt_hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			Main.actorMgr.Talk(srcActor, TalkAIType.AttackEnemy, hp, nHurt_hp);
			Main.actorMgr.Talk(actor, TalkAIType.BeAttacked, hp, nHurt_hp);
			
			bBreakSkill = true; // 收到攻击可以置为可打断技能状态
			return true;
		case SkillEffectType.DecMP:
			// MP loss is capped at the current MP. Example: MP 30 and nDecMP 50 remove 30.
			int dec_mp = actor.attrCtrl.GetAttribute(AttributeType.MP);
			if ( skillInfo.nDecMP < dec_mp )
			{
				dec_mp = skillInfo.nDecMP;
			}
			actor.attrCtrl.ChangeAttribute(AttributeType.MP, -dec_mp);
			return true;
		case SkillEffectType.IncHP:
			if( nValue == -1 ) // 不指定值则使用技能自己的相关属性计算
			{
				// Healing scales the derived attack total by nIncHPRate and then by the
				// ZhiLiaoXiaoGuo percentage. Example: 200 at rate 50 gives 100, then 120 at
				// ZhiLiaoXiaoGuo 120.
				nValue = (int)(fightAttr.CalcPhysicalAttack(srcActor, skillInfo) 
				               + fightAttr.CalcNeiGongAttack(srcActor, skillInfo));
			}
			
			nValue = (int)(nValue * skillInfo.nIncHPRate / 100d);
			
			float fCoefficient = (float)actor.attrCtrl.GetAttribute(AttributeType.ZhiLiaoXiaoGuo);
			nValue = (int)(nValue * fCoefficient / 100f);
			
			hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			// nValue改变_diff_血量。
			actor.attrCtrl.ChangeAttribute(AttributeType.HP, nValue);
			nHurt_hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			FightUIInterface.StartNumberEffect(
				actor.GetObject(), nValue, SceneEffectType.AddNum, actor.attrCtrl.IsNPC());
			Main.actorMgr.Talk(actor, TalkAIType.BeAddedHP, hp, nHurt_hp);
			return true;
		case SkillEffectType.IncMP:
			// hp and nHurt_hp are reused here to hold MP before and after the change.
			hp = actor.attrCtrl.GetAttribute(AttributeType.MP);
			actor.attrCtrl.ChangeAttribute(AttributeType.MP, skillInfo.nIncMP);
			nHurt_hp = actor.attrCtrl.GetAttribute(AttributeType.MP);
			Main.actorMgr.Talk(actor, TalkAIType.BeAddedMP, hp, nHurt_hp);
			return true;
		case SkillEffectType.IncOT:
			actor.attrCtrl.ChangeAttribute(AttributeType.ChouHen, skillInfo.nIncOT);
			return true;
		case SkillEffectType.AddBuff:
			AddBuff(skillInfo.nAddBuffRate, skillInfo.arrAddBuffList, srcActor );
			return true; 
		case SkillEffectType.DelBuff:
			RemoveBuff(skillInfo.nRemoveBuffRate, skillInfo.eRemoveBuffType1, skillInfo.eRemoveBuffType2 );
			return true;
		case SkillEffectType.JiFei:
			// Only the last hit section can knock away. With 3 sections, only index 2 rolls;
			// BeUsedSkill passes the attacker's current hit index here.
			if( i_nAttackIndex != skillInfo.nHurtSectionNum - 1 ) // 只有最后一的攻击序列击飞成功，才可判定为击飞
			{
				return false;
			}
			// The JiFei attribute is a percentage of resistance. Example: 20 gives a 0.8 chance,
			// and 100 or more makes knock-away impossible.
			float fRate = (100 - actor.attrCtrl.GetAttribute(AttributeType.JiFei))/100f;
			float fRandom = Random.value;
			bHitFly = (fRandom < fRate);
			return bHitFly;
		case SkillEffectType.JiTui:
			// JiTui always marks interruption; bHitMove later adds the actor to the caller's list
			// only if ShouJi succeeds.
			bHitMove = true;
			bBreakSkill = true;
			return true;
		default:
			return true;
		}
	}

	#endregion

	// 打断技能释放
	public void BreakSkill()
	{
		// Ends this actor's running skill early; it does nothing if no skill is running.
		if( fightSkill.skill == null )
		{
			return;
		}
		
		// Runs while skill is still set: StopSkillSound and Event_StopHit check skill and would do
		// nothing after it is cleared.
		StopSkillSound();
		actor.moveCtrl.StopMovingInSkill();
		actor.equipCtrl.HideTrail();
		
		Event_StopHit();
		Event_StopBatter();
		Event_StopRotate();
		
		// Clearing skill is what makes IsUsingSkill false and stops Update from completing or
		// chaining this skill, so no queued skill fires from an interrupted one.
		fightSkill.skill = null;
		
		if( fightSkill.castEffectObj != null )
		{
			GameObject.Destroy(fightSkill.castEffectObj);
		}
		
		// Only the UseSkill state falls back to AlartStand, so states set elsewhere, such as by
		// ShouJi or death, stay as they are.
		if( actor.stateCtrl.GetState() == ActorState.UseSkill )
		{
			actor.stateCtrl.SetState( ActorState.AlartStand );
		}
	}
	
	// actor 攻击标记 - 添加
	public void AddAttackingFlag(Actor i_actor)
	{
		// Duplicates are ignored, so each actor appears at most once in the list.
		if( attackingList.Contains( i_actor ) == false )
		{
			attackingList.Add(i_actor);
		}
	}
	
	// actor 被攻击标记 - 添加
	public void AddBeAttackedFlag(Actor i_actor)
	{
		if( beAttackedList.Contains( i_actor ) == false )
		{
			beAttackedList.Add(i_actor);
		}
	}
	
	// 获取当前攻击标记者
	public List<Actor> GetAttackingActors()
	{
		return attackingList;
	}
	
	// 获取当前被攻击标记者
	public List<Actor> GetBeAttackedActors()
	{
		return beAttackedList;
	}
	
	// actor 攻击标记 - 移除
	public void RemoveAttackFlag(Actor i_actor)
	{
		if( attackingList.Contains(i_actor) == true )
		{
			attackingList.Remove(i_actor);
		}
	}
	
	// actor 被攻击标记 - 移除
	public void RemoveBeAttackFlag(Actor i_actor)
	{
		if( beAttackedList.Contains(i_actor) == true )
		{
			beAttackedList.Remove(i_actor);
		}
	}
	
	// 清除对其他人的攻击标记
	public void ClearAttackFlag() 
	{
		// Removes this actor from each target's attacked list before clearing its own, so neither
		// side keeps a one-sided mark.
		foreach( Actor i_actor in attackingList )
		{
			i_actor.fighter.RemoveBeAttackFlag(actor);
		}
		
		attackingList.Clear();
	}
	
	// 清除被其他人的被攻击标记
	public void ClearBeAttackFlag()
	{
		// Mirror of ClearAttackFlag, for the actors that marked this one.
		foreach( Actor i_actor in beAttackedList )
		{
			i_actor.fighter.RemoveAttackFlag( actor );
		}
		
		beAttackedList.Clear();
	}
	
	#region Private 
	
	/// <summary>
	/// Returns false when it started turning the actor, and UseSkill then reports success without
	/// casting. AI actors, missing targets and self-targets always pass.
	/// </summary>
	private bool CheckAngle(FightSkillInfo i_skill, Actor i_target)
	{
		if( actor.IsBeControlled() == false
		   || i_target == null || i_target.GetObject() == null || actor == i_target )
		{
			return true;
		}
		float angle = actor.moveCtrl.GetActorAngle(i_target, true);
		// Turns when the angle is over 15 degrees or outside half the skill width, whichever is
		// smaller. Example: with width 60, angle 20 turns (over 15), while angle 10 passes.
		if( angle > 15f || angle > i_skill.range.nWidth / 2 )
		{ // 超出一定角度则转身，防止微小角度不停调转与目标的角度
			Vector3 v3Dir = i_target.moveCtrl.GetPosition() - actor.moveCtrl.GetPosition();
			v3Dir.y = 0f;
			actor.moveCtrl.LookRotate(v3Dir, true);
			// The rotation is horizontal only, because y was cleared above. The skill ID and
			// target are stored on moveCtrl for after the turn.
			actor.moveCtrl.SetSkillTargetAfterRotate(i_skill.nID, i_target);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Maps each refusal reason to a localized prompt, shown with the same arguments for every
	/// reason.
	/// </summary>
	private void ShowPrompt(CantUseSkillReason i_reason)
	{
		switch(i_reason)
		{
		case CantUseSkillReason.State:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-zanshiNotUse"), 2, 3f );
			break;
		case CantUseSkillReason.SanGong:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-sangong"), 2, 3f );
			break;
		case CantUseSkillReason.HPNotEnough:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-qiliBuZu"), 2, 3f );
			break;
		case CantUseSkillReason.MPNotEnough:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-neiliBuZu"), 2, 3f );
			break;
		case CantUseSkillReason.LeftMPNotEnough:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-shengyuneiliBuZu"), 2, 3f );
			break;
		case CantUseSkillReason.TargetNull:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetNull"), 2, 3f );
			break;
		case CantUseSkillReason.TargetDead:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetDead"), 2, 3f );
			break;
		case CantUseSkillReason.TargetTeam:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetTeam"), 2, 3f );
			break;
		case CantUseSkillReason.DistanceTooFar:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetTooFar"), 2, 3f );
			break;
		case CantUseSkillReason.DirWrong:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetDirWrong"), 2, 3f );
			break;
		case CantUseSkillReason.BlockOff:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-TargetBlockOff"), 2, 3f );
			break;
		// Reasons without their own case, such as UsingSkill, NotLearned or Others, share the key
		// used for State.
		default:
			FightUIInterface.ShowPromptText( Localization.Localize("GameTip-zanshiNotUse"), 2, 3f );
			break;
		}
	}
	
	private void StopSkillSound()
	{
		if( fightSkill.skill == null )
		{
			return;
		}
		// Stops playback only if the last clip started was this skill's cast sound.
		if( strCurSound.CompareTo(fightSkill.skill.szCastSound) != 0 )
		{
			return;
		}
		
		if( skillAS != null && skillAS.isPlaying)
		{
			skillAS.Stop();
		}
	}
	
	// 检查actor是否被阻挡不能直接到达
	private bool TargetIsBlockOff(Actor i_actor)
	{
		// The target's moveAI answers, for the path from this actor's position to the target's.
		return i_actor.ai.moveAI.IsBlockedOff(actor.moveCtrl.GetPosition(), i_actor.moveCtrl.GetPosition());			
	}
	
	// 使用技能扣除气血和内力
	private void Cost(FightSkillInfo i_skill)
	{
		// Only Initiative skills cost anything; each cost is applied only when it is positive.
		if( i_skill.eType != SkillType.Initiative )
		{
			return;
		}
		if( i_skill.nCostHP > 0 )
		{
			actor.attrCtrl.ChangeAttribute(AttributeType.HP, -i_skill.nCostHP, true);
		}
		if( i_skill.nCostMP > 0 )
		{
			// MP before and after the cost is passed to the DecMP talk event.
			int nOldMP = actor.attrCtrl.GetAttribute(AttributeType.MP);
			actor.attrCtrl.ChangeAttribute(AttributeType.MP, -i_skill.nCostMP, true);
			
			int nNewMP = actor.attrCtrl.GetAttribute(AttributeType.MP);
			Main.actorMgr.Talk(actor, TalkAIType.DecMP, nOldMP, nNewMP);
		}
	}
	
	// 播放施放时特效
	private void PlayCastEffect(FightSkill i_skill)
	{
		// A following effect is attached to the actor and the first object is kept. Otherwise a
		// one-off effect is played at the foot. Either way, castEffectObj is what BreakSkill
		// destroys.
		if( i_skill.skill.bCastParticleFollow )
		{
			ArrayList objList = actor.aniCtrl.AddEffect(i_skill.skill.szCastParticle, ParticleSite.Foot);
			if( objList != null && objList.Count > 0 )
			{
				i_skill.castEffectObj = (GameObject)objList[0];
			}
			else
			{
				i_skill.castEffectObj = null;
			}
		}
		else
		{
			i_skill.castEffectObj = actor.aniCtrl.PlayEffect(i_skill.skill.szCastParticle, ParticleSite.Foot );
		}
		
		#region 播放特殊施法特效
		// Special cast particles are child objects already on the actor, matched by name. Each
		// match plays its ParticleSystem and restarts every NcCurveAnimation under it.
		if( i_skill.skill.arrSpecialCastParticle.Count > 0 )
		{
			Transform[] tfs = actor.GetObject().GetComponentsInChildren<Transform>();
			foreach (Transform tf in tfs)
			{
				string name = tf.gameObject.name;
				
				foreach (string strParticle in i_skill.skill.arrSpecialCastParticle)
				{
					if (strParticle.CompareTo(name) == 0)
					{
						ParticleSystem particleSystemEffect = tf.gameObject.GetComponent<ParticleSystem>();
						if (particleSystemEffect != null)
						{
							particleSystemEffect.Play();
						}
						
						NcCurveAnimation[] effect = tf.gameObject.GetComponentsInChildren<NcCurveAnimation>();
						if( effect != null )
						{
							for( int i = 0; i < effect.Length; i++ )
							{
								NcCurveAnimation curveAnimationEffect = effect[i];
								curveAnimationEffect.ResetAnimation();
							}
						}
						// One match per child transform is enough, so the inner loop stops at the
						// first name found.
						break;
					}
				}
			}
		}
		#endregion
	}
	
	// 该技能对该目标是否起作用
	private bool BeUsedSkillSuccessfully(FightSkill i_fightSkill)
	{
		// An Enemy-targeted skill always misses while this actor's own skill is in its cast time.
		if( i_fightSkill.skill.eCastTargetType == TargetType.Enemy && fightSkill.IsInCastTime() )
		{ // 聚气中无敌
			return false;
		}
		// 只有造成伤害技能判断闪避、击飞、控制等
		foreach( SkillEffectInfo effect in i_fightSkill.skill.arrEffect)
		{
			// The hit roll runs once for each non-self DecHP effect, and any failed roll makes the
			// whole skill miss; skills without such an effect always land.
			if (effect.eTargetType == SkillEffectTargetType.Self) {
				// 作用于自身的效果不判断闪避
			} else if( effect.effectType == SkillEffectType.DecHP && fightAttr.MingZhong(i_fightSkill.srcActor, i_fightSkill.skill) == false )
			{ // 闪避
				return false;
			}
		}
		return true;
	}
	
	// 计算伤害值
	private int CalcHurt(Actor i_srcActor, FightSkillInfo i_skillInfo, ref bool i_bStrongAttack)
	{
		// 总伤害值（包括：物理攻击和内功攻击）
		float fPhysicalValue = fightAttr.CalcPhysicalAttack(i_srcActor, i_skillInfo); // 物理攻击
		float fNeiGongValue = fightAttr.CalcNeiGongAttack(i_srcActor, i_skillInfo); // 内功攻击
		// 暴击
		float fRate = 1f;
		// On a crit, both the physical and the NeiGong parts are scaled by fRate before the final
		// reduction. CalcStrongAttack sets the flag that decides the crit number shown.
		i_bStrongAttack = fightAttr.CalcStrongAttack(i_srcActor, ref fRate);
		if( i_bStrongAttack )
		{
			fPhysicalValue *= fRate;
			fNeiGongValue *= fRate;
		}
		
		// The final reduction receives both parts and the skill's NeiGong type, and the result is
		// truncated to int.
		return (int)(fightAttr.CalcFinalHurt(i_srcActor, fPhysicalValue, fNeiGongValue, i_skillInfo.eNeiGongType));
	}
	
	/// <summary>
	/// Adds a buff to self.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance add buff the specified fighter; otherwise, <c>false</c>.
	/// </returns>
	/// <param name="nRate">N rate.</param>
	/// <param name="i_arrBuffList">I arr buff list.</param>
	/// <param name="i_fighter">The skill user who can get exp.</param>
	bool AddBuff(int nRate, List<int> i_arrBuffList, Actor i_fighter)
	{
		// Each buff ID is handled on its own: unknown IDs, immune states and rejected adds skip
		// only that buff.
		foreach( int buffID in i_arrBuffList )
		{
			BuffInfo buffInfo = Main.dataMgr.buffData.GetBuffInfo(buffID);
			if( buffInfo == null )
			{
				continue;
			}
			
			// While jumping, this actor ignores YunXuan, FengXue and BingFeng buffs.
			if( actor.stateCtrl.GetState() == ActorState.Jump &&
			    ( buffInfo.eType2 == BuffType2.YunXuan || buffInfo.eType2 == BuffType2.FengXue
			     || buffInfo.eType2 == BuffType2.BingFeng) )
			{ // 跳入状态免疫眩晕、封穴、冰封
				continue;
			}
			
			// buffCtrl.AddBuff gets the rate and the source actor, and a false result skips the
			// talk events and the interruption flag.
			if( actor.buffCtrl.AddBuff(buffID, i_fighter, nRate) == false )
			{
				continue;
			}
			
			// These buff types interrupt the current skill through bBreakSkill, which BeUsedSkill
			// acts on after all effects are applied.
			if( buffInfo.eType2 == BuffType2.YunXuan || buffInfo.eType2 == BuffType2.FengXue
			   || buffInfo.eType2 == BuffType2.BingFeng)
			{ // 晕眩，封穴，打断当前技能使用
				bBreakSkill = true;
			}
			if( buffInfo.eType1 == BuffType1.Inc )
			{
				Main.actorMgr.Talk(i_fighter, TalkAIType.AddIncBuff, actor.GetID(), buffID);
				Main.actorMgr.Talk(actor, TalkAIType.BeAddIncBuff, i_fighter.GetID(), buffID);
			}
			else if( buffInfo.eType1 == BuffType1.Dec )
			{
				Main.actorMgr.Talk(i_fighter, TalkAIType.AddDecBuff, actor.GetID(), buffID);
				Main.actorMgr.Talk(actor, TalkAIType.BeAddDecBuff, i_fighter.GetID(), buffID);
			}
		}
		
		return false;
	}
	
	float RemoveBuff(int nRate, BuffType1 i_eBuffType1, BuffType2 i_eBuffType2)
	{
		// nRate is a percentage. Example: nRate 40 removes the buffs only when the roll, scaled to
		// 0–100, is 40 or less, so about 40% of the time.
		float fRandom = Random.value * 100;
		if( fRandom > nRate )
		{
			return 0f;
		}
		
		actor.buffCtrl.RemoveBuff(i_eBuffType1, i_eBuffType2);
		return 0;
	}
	
	#endregion
}
