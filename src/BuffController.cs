/*
 * Each actor owns one controller that keeps its active buffs in arrBuff. Update throttles the work
 * into a 0.3-second expiry and tick pass and a 1-second aura pass, and skips both in certain game
 * states. Adding a buff rolls against a resistance, computes the effect value and merges with any
 * entry of the same ID. Removing one destroys its particles, restores the actor's state and, for
 * auras, strips the granted buff from the actors it reached. RefreshAttribute then rebuilds extra
 * attributes, states, effects and animations from the whole list. arrTempBuffList is shared
 * scratch storage that collects Buffs, IDs or BuffInfos so that arrBuff is never changed while it
 * is being enumerated.
 */
using UnityEngine;
using System.Collections;

//BuffController
public class BuffController
{
	/// <summary>
	/// Owner whose attrCtrl, stateCtrl, aniCtrl and moveCtrl every pass reads or changes.
	/// </summary>
	private Actor actor = null;
	
	//----------------
	//变量
	//----------------
	private	ArrayList	arrBuff = new ArrayList();

	/// <summary>
	/// Time.time of the last expiry/tick pass and of the last aura pass; both start at 0, so each
	/// pass first runs once Time.time exceeds its interval.
	/// </summary>
	private float fLastBuffUpdateTime = 0;
	
	private float fLastRadianceIntervalTime = 0;
	
	//临时数组
	private ArrayList	arrTempBuffList = new ArrayList();
	
	//----------------
	//构造
	//----------------
	public BuffController( Actor i_actor )
	{
		actor = i_actor;
	}
	
	//----------------
	//静态
	//----------------
	private static float s_fBuffUpdateIntervalTime = 0.3f;
	private static float s_fRadianceIntervalTime = 1.0f;
	
	//----------------
	//接口
	//----------------
	public void Update()
	{
		GameStateManager.GameState state = Main.stateMgr.getCurrState();
		// Time.time keeps running in these states, so a buff whose time ran out during a pause
		// expires on the next pass, and a timer tick fires only once rather than catching up.
		if( state == GameStateManager.GameState.Init 
			|| state == GameStateManager.GameState.ChangeScene
			|| state == GameStateManager.GameState.CG
			|| state == GameStateManager.GameState.Talking
			|| state == GameStateManager.GameState.Saving
			)
		{
			return;
		}
		
		if( Time.time > fLastBuffUpdateTime + s_fBuffUpdateIntervalTime )
		{
			BuffUpdate();
			fLastBuffUpdateTime = Time.time;
		}
		
		if( Time.time > fLastRadianceIntervalTime + s_fRadianceIntervalTime )
		{
			RadianceUpdate();
			fLastRadianceIntervalTime = Time.time;
		}
	}
	
	public void CreateArchive( BuffArchive i_buffArchive )
	{
		// Cleared first so the archive holds only the current buffs; entries whose buffInfo is
		// null are skipped by Buff.CreateArchive.
		i_buffArchive.buffList.Clear();
		
		foreach( Buff buffData in arrBuff )
		{
			BuffStatus buffStatus = new BuffStatus();
			
			if( buffData.CreateArchive( buffStatus ) )
			{
				i_buffArchive.buffList.Add( buffStatus );
			}
		}
	}
	
	public void LoadArchive( BuffArchive i_buffArchive )
	{
		// Saved entries whose ID no longer resolves to a BuffInfo are dropped; particles are
		// created again because arrBuffObj is not part of BuffStatus, and attributes are not
		// refreshed here.
		arrBuff.Clear();
		
		foreach( BuffStatus buffStatus in i_buffArchive.buffList )
		{
			Buff newBuff = new Buff();
			
			if( newBuff.LoadArchive( buffStatus ) )
			{
				newBuff.arrBuffObj = actor.aniCtrl.AddEffect( newBuff.buffInfo.szParticle, newBuff.buffInfo.eParticleSite );
				arrBuff.Add( newBuff );
			}
		}
	}
	
	//增加BUFF
	public bool AddBuff( int i_nBuffID, Actor i_srcActor, int i_nRate = 100, bool i_bUpdateUI = true )
	{
		BuffInfo buffInfo = Main.dataMgr.buffData.GetBuffInfo( i_nBuffID );
		if( buffInfo == null ) return false;
		
		int nResValue = GetBuffResistance( buffInfo.eType2 );
		
		// Example: rate 100 and resistance 30 give 0.7, so a Random.value above 0.7 rejects the
		// buff. With rate 100 and no resistance the probability is 1.0 and the roll always passes;
		// if resistance reaches the rate, it passes only on a roll of exactly 0.
		float fProbability = ( i_nRate - nResValue ) / 100.0f;
		
		float fRandom = UnityEngine.Random.value;
		if( fRandom > fProbability )
		{
			return false;
		}
		
		Buff newBuff = new Buff();
		newBuff.buffInfo = buffInfo;
		
		//计算BUFF内容
		newBuff.nValue = CalcBuffEffectValue( newBuff.buffInfo, i_srcActor );
		
		newBuff.fCreateTime = Time.time;
		// A fExecTime of 0 makes the first tick due at the first pass after Time.time exceeds
		// nInterval, which in normal play is the next pass.
		newBuff.fExecTime = 0;
		newBuff.srcActor = i_srcActor;
		
		// If the ID is already present, the existing entry is updated and keeps its particle
		// objects; newBuff is then discarded.
		_AddBuff( newBuff );
		
		RefreshAttribute( i_bUpdateUI );
		
		return true;
	}
	
	//去掉BUFF
	public bool RemoveBuff( int i_nBuffID, bool i_bUpdateUI = true  )
	{
		bool bSuccess = false;
		
		// Only the first matching entry is removed; the break also ends the enumeration right
		// after arrBuff was changed inside it.
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.nID == i_nBuffID )
			{
				if( buff.buffInfo.eType2 == BuffType2.Radiance )
				{
					_RemoveRadianceBuff( buff );
				}
				
				_RemoveBuff( buff );
				bSuccess = true;
				break;
			}
		}
		
		if( bSuccess )
		{
			RefreshAttribute( i_bUpdateUI );
		}
		
		return bSuccess;
	}
	
	//去掉BUFF
	public void RemoveBuff( BuffType1 i_eType1, BuffType2 i_eType2, bool i_bUpdateUI = true  )
	{
		// Matches are gathered first because _RemoveBuff removes from arrBuff.
		arrTempBuffList.Clear();
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType1 == i_eType1 )
			{
				// An i_eType2 of 0 matches every eType2 within the given eType1.
				if( i_eType2 == 0 || buff.buffInfo.eType2 == i_eType2 )
				{
					arrTempBuffList.Add( buff );
				}
			}
		}
		
		if( arrTempBuffList.Count > 0 )
		{
			foreach( Buff buff in arrTempBuffList )
			{
				if( buff.buffInfo.eType2 == BuffType2.Radiance )
				{
					_RemoveRadianceBuff( buff );
				}
				
				_RemoveBuff( buff );
			}
			arrTempBuffList.Clear();
			RefreshAttribute( i_bUpdateUI );
		}
	}
	
	//获取所有BUFF
	public ArrayList GetBuffList()
	{
		// Returns the live list, not a copy, so a caller that changes it changes this controller's
		// buffs.
		return arrBuff;
	}
	/// <summary>
	/// Returns the Buff itself, not its BuffInfo: the first entry with that ID, or null.
	/// </summary>
	public Buff GetBuffInfo( int i_nBuffID )
	{
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.nID == i_nBuffID )
			{
				return buff;
			}
		}
		
		return null;
	}
	
	//清理BUFF
	public void ClearNormalBuff()
	{
		//清理光环
		arrTempBuffList.Clear();
		// First pass: for each aura this actor carries, the buff it grants is removed from the
		// other fighting actors on the targeted side. Grants on this actor itself are only
		// recorded by ID, because removing them now would change arrBuff mid-loop. Inside the
		// inner loop, the local actor hides the field, hence this.actor. The aura buffs themselves
		// are removed only if the second pass matches them.
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType2 != BuffType2.Radiance )
			{
				continue;
			}
			
			if( buff.buffInfo.eRadianceTarget == RadianceTargetType.None )
			{
				continue;
			}
			
			//寻找光环作用对象
			foreach( Actor actor in Main.actorMgr.arrFightActor )
			{
				//敌我判断
				if( buff.buffInfo.eRadianceTarget == RadianceTargetType.Enemy
					&& ! this.actor.attrCtrl.IsEnemy( actor ) )
				{
					continue;
				}
				if( buff.buffInfo.eRadianceTarget == RadianceTargetType.Friend
					&& ! this.actor.attrCtrl.IsFriend( actor ) )
				{
					continue;
				}
				
				if( actor.buffCtrl.HaveBuff( buff.buffInfo.nRadianceBuffID ) )
				{
					if( actor == this.actor )
					{
						arrTempBuffList.Add( buff.buffInfo.nRadianceBuffID );
					}
					else
					{
						actor.buffCtrl.RemoveBuff( buff.buffInfo.nRadianceBuffID, false );
					}
				}
			}
		}
		
		if( arrTempBuffList.Count > 0 )
		{
			foreach( int id in arrTempBuffList )
			{
				// Passing false skips the UI flag; each call still runs RefreshAttribute.
				RemoveBuff( id, false );
			}
		}
		
		//清理常规BUFF
		arrTempBuffList.Clear();
		// Second pass: only Normal and Dec buffs are cleared; all other eType1 kinds stay.
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType1 == BuffType1.Normal
				|| buff.buffInfo.eType1 == BuffType1.Dec
				)
			{
				arrTempBuffList.Add( buff );
			}
		}
		
		if( arrTempBuffList.Count > 0 )
		{
			foreach( Buff buff in arrTempBuffList )
			{
				_RemoveBuff( buff );
			}
			arrTempBuffList.Clear();
			RefreshAttribute();
		}
	}
	
	
	//判断是否拥有BUFF
	public bool HaveBuff( int i_nBuffID )
	{
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.nID == i_nBuffID )
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// HaveBuff1 and HaveBuff2 report whether any buff of the given primary or secondary category
	/// is active.
	/// </summary>
	public bool HaveBuff1( BuffType1 i_eType1 )
	{
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType1 == i_eType1 )
			{
				return true;
			}
		}
		
		return false;
	}
	public bool HaveBuff2( BuffType2 i_eType2 )
	{
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType2 == i_eType2 )
			{
				return true;
			}
		}
		
		return false;
	}
	
	//获取角色当前的BUFF状态
	public void GetRoleStatus( RoleStatus i_roleStatus )
	{
		i_roleStatus.arrBuff.Clear();
		
		foreach( Buff buff in arrBuff )
		{
			// Equip and NeiGong buffs are left out of the role status.
			if( buff.buffInfo.eType1 == BuffType1.Equip
				|| buff.buffInfo.eType1 == BuffType1.NeiGong
				)
			{
				continue;
			}
			
			BuffStatus buffStatus = new BuffStatus();
			if( buff.CreateArchive( buffStatus ) )
			{
				i_roleStatus.arrBuff.Add( buffStatus );
			}
		}
	}
	
	//重算BUFF的属性影响
	public void RefreshAttribute( bool i_bUpdateUI = true )
	{
		// Extra attributes are rebuilt from zero, so only the buffs still in the list contribute;
		// timer buffs change base attributes in BuffUpdate instead of here. Particles are created
		// only for entries that have none yet, but each buff's action is played again on every
		// refresh.
		actor.attrCtrl.ClearExtraAttribute();
		foreach( Buff buff in arrBuff )
		{
			//增加附加属性
			if( buff.buffInfo.eType3 == BuffType3.once
				&& buff.nValue != 0 
				)
			{
				actor.attrCtrl.ChangeExtraAttribute( buff.buffInfo.eAttributeType, buff.nValue, false, false );
			}
			
			//设置状态
			if( buff.buffInfo.eType2 == BuffType2.BingFeng )
			{
				actor.stateCtrl.SetState( ActorState.BingFeng );
			}
			else if( buff.buffInfo.eType2 == BuffType2.FengXue )
			{
				actor.stateCtrl.SetState( ActorState.FengXue );
			}
			else if( buff.buffInfo.eType2 == BuffType2.YunXuan )
			{
				actor.stateCtrl.SetState( ActorState.YunXuan );
			}
			
			//增加粒子
			if( buff.arrBuffObj == null )
			{
				buff.arrBuffObj = actor.aniCtrl.AddEffect( buff.buffInfo.szParticle, buff.buffInfo.eParticleSite );
			}
			
			//增加动作
			actor.aniCtrl.PlayAni( buff.buffInfo.szAction, false );
		}
		
		//更新角色属性
		actor.attrCtrl.ResetHPMP();
		// Runs after the loop so that the recomputed extra attributes are already applied.
		actor.moveCtrl.ResetMoveSpeed();
		
		if( i_bUpdateUI )
		{
			Main.bUpdateUI = true;
		}
	}
	
	//----------------
	//内部函数
	//----------------
	//状态刷新
	private void BuffUpdate()
	{
		arrTempBuffList.Clear();
		
		//检查时间
		foreach( Buff buff in arrBuff )
		{
			// An fTime of 0 or less makes the buff permanent. Example: fTime 5 created at 10
			// expires on the first pass after 15, up to 0.3 s late because of the throttle.
			if( buff.buffInfo.fTime > 0 )
			{
				if( Time.time > buff.fCreateTime + buff.buffInfo.fTime )
				{
					arrTempBuffList.Add( buff );
				}
			}
		}
		
		if( arrTempBuffList.Count > 0 )
		{
			foreach( Buff buff in arrTempBuffList )
			{
				if( buff.buffInfo.eType2 == BuffType2.Radiance )
				{
					_RemoveRadianceBuff( buff );
				}
				
				_RemoveBuff( buff );
			}
			arrTempBuffList.Clear();
			RefreshAttribute();
		}
		
		//是否执行
		foreach( Buff buff in arrBuff )
		{
			// Timer buffs fire once their interval has passed. Example for HP: a heal of 100 with
			// ZhiLiaoXiaoGuo 150 becomes (int)(100*150/100) = 150; damage (zero or negative) is
			// not scaled.
			if( buff.buffInfo.eType3 == BuffType3.Timer )
			{
				if( Time.time > buff.fExecTime + buff.buffInfo.nInterval )
				{
					int nValue = buff.nValue;
					if( buff.buffInfo.eAttributeType == AttributeType.HP )
					{
						//治疗
						if( buff.nValue > 0 )
						{
							float fZhiLiao = actor.attrCtrl.GetAttribute( AttributeType.ZhiLiaoXiaoGuo );
							nValue = (int)( nValue * fZhiLiao / 100 );
							
							FightUIInterface.StartNumberEffect( actor.GetObject(), nValue, SceneEffectType.AddNum, actor.attrCtrl.IsNPC() );
						}
						else
						{
							FightUIInterface.StartNumberEffect( actor.GetObject(), nValue, SceneEffectType.CutNum, actor.attrCtrl.IsNPC() );
						}
						
						
					}
					// For attributes other than HP the raw value is applied and no number pops up.
					actor.attrCtrl.ChangeAttribute( buff.buffInfo.eAttributeType, nValue, true );
					buff.fExecTime = Time.time;
					
					//角色死了
					if( actor.attrCtrl.IsDead() )
					{
						actor.deathCtrl.Dead( buff.srcActor, true );
						// After the death call, further ticks in this pass are skipped.
						break;
					}
				}
			}
		}
	}
	
	//光环刷新
	void RadianceUpdate()
	{
		// For each aura with a target side, every fighting actor on that side is checked against
		// the radius. One outside it loses the granted buff; one inside it that lacks it gets it
		// through AddBuff with nRadianceRate, so a failed resistance roll is retried on the next
		// pass. At exactly the radius, neither branch runs. Grants to this actor are held back
		// until after the loop because they would change arrBuff while it is being enumerated.
		bool bChange = false;
		
		arrTempBuffList.Clear();
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.eType2 != BuffType2.Radiance )
			{
				continue;
			}
			
			if( buff.buffInfo.eRadianceTarget == RadianceTargetType.None )
			{
				continue;
			}
			
			//寻找光环作用对象
			foreach( Actor i_actor in Main.actorMgr.arrFightActor )
			{
				//敌我判断
				if( buff.buffInfo.eRadianceTarget == RadianceTargetType.Enemy
					&& ! this.actor.attrCtrl.IsEnemy( i_actor ) )
				{
					continue;
				}
				if( buff.buffInfo.eRadianceTarget == RadianceTargetType.Friend
					&& ! this.actor.attrCtrl.IsFriend( i_actor ) )
				{
					continue;
				}
				
				float fDistance = this.actor.moveCtrl.GetDistance( i_actor );
				
				if( fDistance > buff.buffInfo.nRadianceRadius
					&& i_actor.buffCtrl.HaveBuff( buff.buffInfo.nRadianceBuffID )
					)
				{
					bChange = true;
					i_actor.buffCtrl.RemoveBuff( buff.buffInfo.nRadianceBuffID, false );
				}
				else if( fDistance < buff.buffInfo.nRadianceRadius
						&& ! i_actor.buffCtrl.HaveBuff( buff.buffInfo.nRadianceBuffID )
						)
				{
					bChange = true;
					
					//给自己增加光环BUFF，放到最后执行
					if( i_actor == actor )
					{
						arrTempBuffList.Add( buff.buffInfo );
					}
					else
					{
						i_actor.buffCtrl.AddBuff( buff.buffInfo.nRadianceBuffID, this.actor, buff.buffInfo.nRadianceRate, false );
					}
				}
			}
		}
		
		//增加光环BUFF
		foreach( BuffInfo buffInfo in arrTempBuffList )
		{
			// arrTempBuffList holds BuffInfo entries here, not Buff entries.
			actor.buffCtrl.AddBuff( buffInfo.nRadianceBuffID, this.actor, buffInfo.nRadianceRate, false );
		}
		
		arrTempBuffList.Clear();
		
		if( bChange )
		{
			Main.bUpdateUI = true;
		}
	}
	
	//去掉光环的BUFF
	void _RemoveRadianceBuff( Buff i_buff )
	{
		// An aura with no target type has granted nothing, so there is nothing to strip.
		if( i_buff.buffInfo.eRadianceTarget == RadianceTargetType.None )
		{
			return;
		}
		
		foreach( Actor i_actor in Main.actorMgr.arrFightActor )
		{
			//敌我判断
			if( i_buff.buffInfo.eRadianceTarget == RadianceTargetType.Enemy
				&& ! this.actor.attrCtrl.IsEnemy( i_actor ) )
			{
				continue;
			}
			if( i_buff.buffInfo.eRadianceTarget == RadianceTargetType.Friend
				&& ! this.actor.attrCtrl.IsFriend( i_actor ) )
			{
				continue;
			}
			
			if( i_actor.buffCtrl.HaveBuff( i_buff.buffInfo.nRadianceBuffID ) )
			{
				i_actor.buffCtrl.RemoveBuff( i_buff.buffInfo.nRadianceBuffID, false );
			}
		}
	}
	
	//抗性计算
	int GetBuffResistance( BuffType2 i_type2 )
	{
		// Each crowd-control or element type is resisted by its matching attribute; every other
		// type has zero resistance.
		switch( i_type2 )
		{
		case BuffType2.YunXuan:
			return actor.attrCtrl.GetAttribute( AttributeType.BaTi );
		case BuffType2.YinXing:
			return actor.attrCtrl.GetAttribute( AttributeType.YinXingKangXing );
		case BuffType2.YangXing:
			return actor.attrCtrl.GetAttribute( AttributeType.YangXingKangXing );
		case BuffType2.DuXing:
			return actor.attrCtrl.GetAttribute( AttributeType.DuXingKangXing );
		case BuffType2.HunYuan:
			return actor.attrCtrl.GetAttribute( AttributeType.HunYuanKangXing );
		}
		
		return 0;
	}
	
	/// <summary>
	/// Only one entry per buff ID is kept: a repeat refreshes the value, timers and source of the
	/// existing entry.
	/// </summary>
	void _AddBuff( Buff i_buff )
	{
		bool bHaveBuff = false;
		foreach( Buff buff in arrBuff )
		{
			if( buff.buffInfo.nID == i_buff.buffInfo.nID )
			{
				buff.nValue = i_buff.nValue;
				buff.fCreateTime = i_buff.fCreateTime;
				buff.fExecTime = i_buff.fExecTime;
				buff.srcActor = i_buff.srcActor;
				bHaveBuff = true;
				break;
			}
		}
		
		if( ! bHaveBuff )
		{
			arrBuff.Add( i_buff );
		}
	}
	
	/// <summary>
	/// Destroys the buff's particle objects, stops movement when the buff had an action, removes
	/// the entry and ends the matching actor state only if that state is the current one. Animation
	/// resumes only when BingFengOver or FengXueOver returns true.
	/// </summary>
	void _RemoveBuff( Buff i_buff )
	{
		//是否要删除粒子
		if( i_buff.arrBuffObj != null )
		{
			foreach( GameObject obj in i_buff.arrBuffObj )
			{
				GameObject.Destroy( obj );
			}
			i_buff.arrBuffObj = null;
		}
		
		if( i_buff.buffInfo.szAction != null
			&& i_buff.buffInfo.szAction != string.Empty )
		{
			actor.moveCtrl.StopMoving();
		}

		//从数组移除
		arrBuff.Remove( i_buff );
		
		//玩家已经没有绑缚的, 就设置为NORMAL状态
		if( i_buff.buffInfo.eType2 == BuffType2.BingFeng && actor.stateCtrl.GetState() == ActorState.BingFeng )
		{
			if( actor.stateCtrl.BingFengOver() )
			{
				actor.aniCtrl.Resume();
			}
		}
		else if( i_buff.buffInfo.eType2 == BuffType2.FengXue && actor.stateCtrl.GetState() == ActorState.FengXue )
		{
			if( actor.stateCtrl.FengXueOver() )
			{
				actor.aniCtrl.Resume();
			}
		}
		else if( i_buff.buffInfo.eType2 == BuffType2.YunXuan && actor.stateCtrl.GetState() == ActorState.YunXuan )
		{
			actor.stateCtrl.YunXuanOver();
		}		
	}
	
	//计算BUFF效果
	int CalcBuffEffectValue( BuffInfo i_BuffInfo, Actor i_srcActor )
	{
		//常量类型
		if( i_BuffInfo.eActionType == BuffActionType.Constant )
		{
			// Constant buffs use the fixed value and ignore the source actor.
			return i_BuffInfo.nConstantValue;
		}
		
		//百分比类型
		if( i_srcActor == null ) return 0;
		
		//对施加者
		if( i_BuffInfo.eSrcObjectType == BuffEffectSrcObjectType.Source )
		{
			// Example: a source attribute of 200 at 15 percent gives (int)(200*15/100) = 30,
			// truncated toward zero.
			int nValue = i_srcActor.attrCtrl.GetAttribute( i_BuffInfo.eSrcAttributeType );
			nValue = (int)( nValue * i_BuffInfo.nSrcAttributePercent / 100.0f );
			
			return nValue;
		}
		//对自己
		else if( i_BuffInfo.eSrcObjectType == BuffEffectSrcObjectType.Self
			&& i_BuffInfo.eType3 == BuffType3.Timer )
		{
			// Self-based values are computed only for Timer buffs; a Self buff of another eType3
			// falls through to 0.
			int nValue = actor.attrCtrl.GetAttribute( i_BuffInfo.eSrcAttributeType );
			nValue = (int)( nValue * i_BuffInfo.nSrcAttributePercent / 100.0f );
			
			return nValue;
		}
		
		return 0;
	}
}
