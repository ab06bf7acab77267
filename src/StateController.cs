/*
 * Keeps an actor's current and previous ActorState and decides which state changes and actions are
 * allowed. SetState refuses changes out of Jump, JiFei, BingFeng, Death and any state not listed,
 * allows only narrow exits from YunXuan and FengXue, and allows any change from the other listed
 * states. Dead, Relive and the various Over methods bypass those rules through _SetState, which
 * also stops movement, pauses animation or notifies AI. The Can methods let movement, input, AI,
 * skill and item code gate actions on the current state. Update must run each frame to end the
 * timed ShouJi state.
 */
using UnityEngine;

public class StateController
{
    Actor actor;
	
	ActorState curState; 	//当前状态
	ActorState preState;	//前一个状态
	
	/// <summary>
	/// Time at which ShouJi ends; ShouJi sets it and Update reads it.
	/// </summary>
	float  fEndTime;
	
	/// <summary>
	/// Percent chance of playing the hit sound when ShouJi starts; it stays 0 when no NPCSound
	/// exists, which turns the sound off.
	/// </summary>
	int nBeAttackedSoundRate;
    string strBeAttackedSound = string.Empty;

	public StateController(Actor i_actor)
    {
		actor = i_actor;
		
		// Needs actor.attrCtrl to exist before this controller is built.
		NPCSound npcSound = Main.dataMgr.npcSoundData.GetNPCSound(actor.attrCtrl.GetResourceID());
        if (npcSound != null)
		{
			nBeAttackedSoundRate = npcSound.nBeAttackedRate;
    		strBeAttackedSound = npcSound.strBeAttackedSound;
		}
    }

	/// <summary>
	/// 状态控制
	/// </summary>
	public void Update()
	{
		// Only ShouJi ends on a timer; other states end through explicit calls such as JiFeiOver
		// or JumpOver.
		switch(curState)
		{
		//收集状态
		case ActorState.ShouJi:
		{
			//收集动画完毕
			if( Time.time > fEndTime )
				ShouJiOver();
			break;
		}
		
		default:
			break;
		}
	}
	
    /// <summary>
    /// 设置状态
    /// </summary>
    public bool SetState(ActorState i_eActorState)
	{
		// The switch is on the current state, not the requested one.
		switch(curState)
		{
		//站立状态
		case ActorState.Stand:
		//走动状态
		case ActorState.Walk:
		//奔跑状态
		case ActorState.Run:
		//警戒状态
		case ActorState.AlartStand:
		//追踪敌人
		case ActorState.Trace:
		//使用技能
		case ActorState.UseSkill:
		//收集状态
		case ActorState.ShouJi:
			break;
		
		//允许转换成击飞、冰封、凝血状态
		case ActorState.YunXuan:
			// From YunXuan, only BingFeng and FengXue are accepted.
			if(i_eActorState != ActorState.BingFeng && i_eActorState!=ActorState.FengXue )
				return false;
			break;
		
		case ActorState.FengXue:
			if(i_eActorState != ActorState.BingFeng)
				return false;
			break;
		
		//击飞、死亡等状态
		case ActorState.Jump:
		case ActorState.JiFei:
		case ActorState.BingFeng:
		case ActorState.Death:
			return false;
		
		default:
			return false;
		}
		
		// Applied through _SetState, which records the old state as preState.
		_SetState(i_eActorState);
		return true;
	}
	
	/// <summary>
	/// 获取状态
	/// </summary>
	public ActorState GetState()
	{
		return curState;
	}
	
	/// <summary>
	/// 是否处于战斗状态
	/// </summary>
	public bool IsInFight()
	{
		return _IsInFight(curState);
	}
	
	/// <summary>
	/// 是否死亡
	/// </summary>
	public bool IsDead()
	{
		return curState == ActorState.Death;
	}
	
	/// <summary>
	/// 是否被击飞
	/// </summary>
	public bool IsJumping()
	{
		return curState == ActorState.Jump;
	}

	/// <summary>
	/// 能否被击飞
	/// </summary>
	public bool CanJump()
	{
		if(curState == ActorState.Death ||
           curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
           curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
		   curState == ActorState.JiFei ||
           curState == ActorState.UseSkill)
            return false;
		
		return true;
	}
	
	/// <summary>
	/// 能否接受输入
	/// </summary>
	public bool CanInput()
	{
		if(curState == ActorState.Death ||
           curState == ActorState.Jump ||
           curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
           curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
		   curState == ActorState.JiFei)
            return false;
		
		
		// While a skill is in use, input is allowed only during the fighter's major normal attack.
		if(curState == ActorState.UseSkill)
		{
			return actor.fighter.IsMajorNormalAttacking();
		}

        return true;
	}

	/// <summary>
	/// 能否切换第一角色
	/// </summary>
	public bool CanSwitchSelectedActor()
	{
		if(curState == ActorState.Death || curState == ActorState.Jump || curState == ActorState.JiFei)
            return false;
		
        return true;
	}
	
	public bool CanInputMove()
	{
		// Unlike CanInput, Jump does not block this.
		if(curState == ActorState.Death ||
           curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
           curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
		   curState == ActorState.JiFei)
            return false;
		
		if(curState == ActorState.UseSkill)
		{
			return actor.fighter.IsMajorNormalAttacking();
		}

        return true;
	}
	
	public bool CanAIMove()
	{
		// Same states as CanInputMove, but a UseSkill state never blocks AI movement.
		if(curState == ActorState.Death ||
           curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
           curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
		   curState == ActorState.JiFei)
			return false;
		
        return true;
	}
	
	public bool CanRotate()
	{
		// ShouJi, YunXuan and Jump still allow turning.
		if(curState == ActorState.Death ||
		   curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
		   curState == ActorState.JiFei)
            return false;
		
		return true;
	}
	
	/// <summary>
	/// 能否被控制
	/// </summary>
	public bool CanControl()
	{
		if(curState==ActorState.Death ||
		   curState == ActorState.JiFei ||
		   curState == ActorState.BingFeng ||
		   curState == ActorState.FengXue ||
		   curState == ActorState.Jump)
			return false;
		
		return true;
	}

	/// <summary>
	/// 是否允许执行头顶Task(非对话Task)
	/// </summary>
	public bool CanExecAI()
	{
		// Death is not in this list, so a dead actor still passes.
		if(curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
           curState == ActorState.BingFeng ||
           curState == ActorState.FengXue ||
           curState == ActorState.JiFei ||
           curState == ActorState.UseSkill)
            return false;

        return true;
	}
	
	/// <summary>
    /// 是否允许执行头顶对话Task
    /// </summary>
    public bool CanExecTalkAI()
    {
        return true;
    }
		
	/// <summary>
	/// 能否使用技能
	/// </summary>
	public bool CanUseSkill()
	{
		// UseSkill and Death are not in this list, so neither blocks this check.
		if(curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
		   curState == ActorState.FengXue ||
           curState == ActorState.BingFeng ||
           curState == ActorState.JiFei ||
           curState == ActorState.Jump)
            return false;

        return true;
	}
	
	/// <summary>
	/// 能否被第一角色使用技能
	/// </summary>
	public bool CanBeUsedSkill()
	{
		if(curState == ActorState.Death)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 能否使用道具
	/// </summary>
	public bool CanUseItem()
	{
		// JiFei and Death are not in this list, so neither blocks items.
		if(curState == ActorState.ShouJi ||
           curState == ActorState.YunXuan ||
		   curState == ActorState.FengXue ||
           curState == ActorState.BingFeng ||
           curState == ActorState.Jump)
            return false;

        return true;
    }
	
	/// <summary>
	/// 角色是否能进行动作播放
	/// </summary>
	public bool CanPlayAnimation()
	{
		if(curState == ActorState.FengXue ||
           curState == ActorState.BingFeng)
            return false;

        return true;
	}
	
	/// <summary>
	/// 开启收集
	/// </summary>
	public void StartTask()
	{
		switch(curState)
		{
		// Ends ShouJi at once instead of waiting for fEndTime.
		case ActorState.ShouJi:
			ShouJiOver();
			break;
		}
	}
	
	//————————————状态转换接口————————————
	/// <summary>
	/// 收集
	/// </summary>
	public bool ShouJi(Actor i_srcActor)
	{
		// The state is set after PlayAni, and the animation length gives the end time. Example:
		// Time.time 5 with a length of 1.2 ends ShouJi once Update sees a time past 6.2.
		if(!CanControl())
			return false;

		//停止移动
		actor.moveCtrl.StopMoving();
		//播放动画
		float fLength =actor.aniCtrl.PlayAni(AnimationInfo.shouji, false);
		//转换状态
		SetState(ActorState.ShouJi);
		//得到结束回调时间
		fEndTime = Time.time + fLength;

        //被收集的目标进行方向调整
        if (i_srcActor != null && i_srcActor.GetObject() != null && actor.attrCtrl.IsEnemy(i_srcActor))
        {
            Vector3 vecDir = i_srcActor.moveCtrl.GetPosition() - actor.moveCtrl.GetPosition();
            // The height difference is dropped so the actor turns only around the vertical axis.
            vecDir.y = 0;
            actor.moveCtrl.LookRotate(vecDir);
        }
		
		if(nBeAttackedSoundRate > 0)
		{
			// Random.Range with ints returns 0 to 99, so a rate of 30 plays the sound on 30 of the
			// 100 values.
			int nRate = Random.Range(0,100);
			if(nRate < nBeAttackedSoundRate)
			{
				actor.fighter.PlaySkillSound(strBeAttackedSound);
			}
		}

		return true;
    }
	
	/// <summary>
    /// 死亡
    /// </summary>
    public void Dead()
    {
        //转换状态
        _SetState(ActorState.Death);
    }
	
	/// <summary>
    /// 复活
    /// </summary>
    public bool Relive()
    {
        //转换状态
        _SetState(ActorState.Stand);
        // Reviving always succeeds, even when the actor is not dead.
        return true;
    }

	/// <summary>
    /// 击飞结束
    /// </summary>
    public bool JiFeiOver()
    {
        //已死亡
        if (IsDead())
        {
            return false;
        }

        //击飞后站起来以后，如果还有昏迷BUFF，切换到昏迷状态
        if (actor.buffCtrl.HaveBuff2(BuffType2.YunXuan))
        {
            // A stun buff still present after the knock-up sends the actor into YunXuan instead of
            // AlartStand.
            _SetState(ActorState.YunXuan);
        }
        else
        {
			_SetState(ActorState.AlartStand);
        }
        return true;
    }
	
	public bool BingFengOver()
	{
		//已死亡
        if (IsDead())
        {
            return false;
        }

        _SetState(ActorState.AlartStand);
        return true;
	}

    public bool FengXueOver()
    {
        //已死亡
        if (IsDead())
        {
            return false;
        }

        _SetState(ActorState.AlartStand);
        return true;
    }
	
	public bool YunXuanOver()
	{
		//已死亡
        if (IsDead())
        {
            return false;
        }
		
		_SetState(ActorState.AlartStand);
        return true;
	}
	
	public bool SanGongOver()
	{
		//已死亡
        if(IsDead())
        {
            return false;
        }
		
		_SetState(ActorState.AlartStand);
        return true;
	}

    /// <summary>
    /// 跳起结束
    /// </summary>
    public bool JumpOver()
    {
        //已死亡
        if (IsDead())
        {
            return false;
        }

        //跳起后如果被冰封，状态切换为冰封状态
        if (actor.buffCtrl.HaveBuff2(BuffType2.BingFeng))
        {
            _SetState(ActorState.BingFeng);
        }
        else if (actor.buffCtrl.HaveBuff2(BuffType2.FengXue))
        {
            _SetState(ActorState.FengXue);
        }
        else
        {
            //如果是战斗状态，切换到警戒状态
            if (_IsInFight(preState))
            {
                _SetState(ActorState.AlartStand);
            }
            else
            {
                _SetState(ActorState.Stand);
            }
        }
        return true;
    }
	
	/// <summary>
    /// 收集结束
    /// </summary>
    private bool ShouJiOver()
    {
        //已死亡
        if(IsDead())
        {
            return false;
        }
		
		// Called by Update when the time is up and by StartTask; a pending stun buff sends the
		// actor into YunXuan.
		if (actor.buffCtrl.HaveBuff2(BuffType2.YunXuan))
		{
			_SetState(ActorState.YunXuan);
		}
		else
		{
			_SetState(ActorState.AlartStand);
		}
        return true;
    }
	
	bool _IsInFight(ActorState i_eActorState)
	{
		// Death and the control states count as fighting, while Stand, Walk, Run and Jump do not.
		return i_eActorState == ActorState.AlartStand	//警戒状态
		    || i_eActorState == ActorState.Trace		//追踪状态
		    || i_eActorState == ActorState.UseSkill	//释放技能状态
		    || i_eActorState == ActorState.ShouJi		//收集状态
		    || i_eActorState == ActorState.BingFeng	//冰封状态
		    || i_eActorState == ActorState.Death   	//死亡状态
			|| i_eActorState == ActorState.FengXue	//凝血状态
			|| i_eActorState == ActorState.JiFei		//击飞状态
			|| i_eActorState == ActorState.YunXuan;	//晕眩状态
	}
	
	void _SetState(ActorState i_eActorState)
	{
		switch(i_eActorState)
		{
		case ActorState.BingFeng:
		case ActorState.FengXue:
		case ActorState.YunXuan:
		{
			actor.moveCtrl.StopMoving();
			// All three states stop movement, but only BingFeng and FengXue freeze the animation.
			if(i_eActorState == ActorState.BingFeng || i_eActorState == ActorState.FengXue)
				actor.aniCtrl.Pause();
			break;
		}
		
		case ActorState.AlartStand:
			actor.ai.ToAlartStandState();
			break;
		}
		
		// Updated even when the same state is set again, which makes preState equal to curState.
		preState = curState;
		curState = i_eActorState;
	}
}
