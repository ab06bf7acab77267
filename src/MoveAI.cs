/*
 * Decides where one actor moves: idle patrol around its spawn point or along waypoints, keeping a
 * slot near a followed actor, backing away from an actor, and choosing a spot from which to attack
 * a target. Every candidate spot goes through the same chain. GetSectorPoint or GetPointAround
 * proposes points, GetGroundPoint drops them onto terrain that has room for the actor's capsule,
 * and IsBlockedOff rejects points with no clear line from the search origin. Vector3.zero is the
 * "nothing found" result throughout, and in targetPos it means "no current destination", which
 * TraceActor and AwayFromActor check before issuing a new MoveTo. Patrol timing compares Time.time
 * with fNextPatrolTime, which Stand, SetPatrolFlag and RelieveAlart push forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveAI
{
	private Actor actor = null;
	private bool bPatrol = false;
	/// <summary>
	/// Time.time after which a patrolling actor may start its next patrol move; NeedWalk compares
	/// against it.
	/// </summary>
	private float fNextPatrolTime = 0.0f;
	private PatrolType ePatrolType = PatrolType.NPCType;

	/// <summary>
	/// Waypoints for patrol types other than NPCType, visited in a loop through nCurPatrolPosIndex
	/// by GetPatrolDestPoint.
	/// </summary>
	private List< Vector3 > arrPosList = null;
	/// <summary>
	/// Centre for NPC patrol picks and for the 10 m fight and 20 m return leash checks; Init may
	/// move it onto the ground.
	/// </summary>
	private Vector3 originPos = Vector3.zero;

	private Actor followActor = null;
	private int nCurPatrolPosIndex = 0;
	
	//攻击 追击
	private ArrayList arrPointList = new ArrayList();
	/// <summary>
	/// Vector3.zero here means no current destination.
	/// </summary>
	public Vector3 targetPos = Vector3.zero;//绝对目标位置
	/// <summary>
	/// Offset from the target to the attack spot, recorded by GetAttackPoint before the ground
	/// search adjusts it.
	/// </summary>
	public Vector3 v3AttackDir = Vector3.zero;
	/// <summary>
	/// Last attack point that TraceActor issued; if a new point lands within 0.25 m of it, the
	/// actor is treated as stuck.
	/// </summary>
	private Vector3 v3PreTracePos = Vector3.zero;

	private float fBaseAttackOffset = 0.0f;//一开始攻击位置的偏移
	/// <summary>
	/// Subtracted from the attack range in GetAttackPoint; each stuck retry adds 0.2, so the actor
	/// aims closer to the target.
	/// </summary>
	private float fAttackOffset = 0.0f;//因为发现卡则增加的政0睿

	/// <summary>
	/// Target of the previous TraceActor call; when it changes, the stuck offset is reset.
	/// </summary>
	private Actor preTraceActor = null;
	public Actor theTargetActor = null;
	/// <summary>
	/// Refilled by each GetAttackPoint call with the nearby settled actors that shaped the approach
	/// direction.
	/// </summary>
	public ArrayList arrRoundAttackActorList = new ArrayList ();

	//随机站位位置高射线长庌1睿
	static float s_fHighHalfRayLength = 3f;
	//随机站位位置低射线长庌1睿
	static float s_fLowHalfRayLength = 1f;//高度超过1米为台阛1睿其他都是下坡帮1睿--如果射线射到台阶高度或路面下坡高度 是不可到达区斿0睿
	//NPC停顿时间
	static float s_fStandTime = 3f;
	//NPC巡逻半徿
	static float s_fNPCPatrolRadius = 10f;
	//跑步移动距离
	static float s_fMaxPointPatrolDistance = 20.0f;
	//主从怿
	static float s_fMajorMinorDistance = 2.0f;
	//主从怿
	static float s_fMinorWalkDistance = 3.0f;
	//跑动
	static float s_fMinorRunDistance = 4.0f;
	//主从跟踪交换
	static float s_fChangeFollowAIDistance = 3.0f;

	//远不要离队伍太远距睿0睿
	static float s_fAwayFarDistance = 15.0f;
	//离开角色距睿
	static float s_fFarAwayFromDistance = 5.0f;
	//离开角色距睿
	static float s_fNearAwayFromDistance = 3.0f;
	//攻击范围
	static float s_fRoundAttackDistance = 5f;

	//跟随离开太远传送距离
	static float s_fMinorGoBehindDistance = 20f;

	//重新buzhu
	static float s_fReTraceActorDistance = 0.25f;

	public MoveAI( Actor i_actor )
	{
		actor = i_actor;
		fNextPatrolTime = Time.time;
		// The attack stand-off used in GetAttackPoint is the maximum range minus at least this
		// value, which is the move controller's end-reached distance plus 0.3.
		fBaseAttackOffset = actor.moveCtrl.GetEndReachedDistance () + 0.3f;
		fAttackOffset = fBaseAttackOffset;
		originPos = actor.moveCtrl.GetPosition();//记录出生点
		targetPos = originPos;
		v3PreTracePos = Vector3.zero;
	}
	
	/// <summary>
	/// Rotates only in the XZ plane by i_fAngle radians and keeps y; e.g. (1,0,0) rotated by PI/2
	/// gives (0,0,1).
	/// </summary>
	public static Vector3 VectorRotate( Vector3 i_v3Src, float i_fAngle)
	{
		float x = i_v3Src.x;
		float z = i_v3Src.z;
		float x_new = x*Mathf.Cos(i_fAngle) - z*Mathf.Sin(i_fAngle);
		float z_new = x*Mathf.Sin(i_fAngle) + z*Mathf.Cos(i_fAngle);
		return new Vector3(x_new, i_v3Src.y, z_new);
	}

	/// <summary>
	/// Only acts for a patrolling NPCType actor, so SetPatrolFlag and SetPatrolInfo must run first.
	/// It re-grounds the spawn point with a 10 m half ray and keeps the old origin if no ground is
	/// found.
	/// </summary>
	public bool Init()
	{
		//角色位置微调
		if( bPatrol && ePatrolType == PatrolType.NPCType )
		{
			Vector3 v3NewPos = Vector3.zero;
			v3NewPos = GetGroundPoint( actor.moveCtrl.GetPosition(), true, 10 );
			if( v3NewPos != Vector3.zero )
			{
				originPos = v3NewPos;
			}
		}
		return true;
	}

	//寻找最近位置 如果玩家正在移动中，寻找玩家移动方向位置 如果玩家静止，寻找玩家附近位置
	public Vector3 RandomMajorNearPos()
	{
		Actor major = Main.actorMgr.GetCurControlActor( );
		// Samples within 2 m of the controlled actor and falls back to that actor's exact
		// position.
		Vector3 v3TargetPos = GetPointAround( major.moveCtrl.GetPosition(), s_fMajorMinorDistance );
		if( v3TargetPos == Vector3.zero ) v3TargetPos = major.moveCtrl.GetPosition();
		return v3TargetPos;
	}

	/// <summary>
	/// Aims i_fDistance along the line toward the destination using only exact ground samples, so
	/// it can return Vector3.zero.
	/// </summary>
	public Vector3 GetMiddlePoint( Vector3 i_v3SrcPoint, Vector3 i_v3DestPoint, float i_fDistance )
	{
		Vector3 v3PointToEvil = ( i_v3DestPoint - i_v3SrcPoint ).normalized;
		v3PointToEvil *= i_fDistance;
		return GetSectorPoint( i_v3SrcPoint, v3PointToEvil, true, false );
	}

	/// <summary>
	/// Fans out from i_v3Dir in 10-degree steps on alternating sides: i=0 gives 0, then -10, 10,
	/// -20, 20, ending at -180 (directly behind). The first direction that yields an unblocked
	/// point wins. Exact mode grounds the rotated tip itself; random mode samples a 1 m disc around
	/// it. Returns Vector3.zero after all 36 directions fail.
	/// </summary>
	public Vector3 GetSectorPoint( Vector3 i_v3SrcPoint, Vector3 i_v3Dir, bool i_bExact = true, bool i_bRandom = true )
	{
		if( actor.ai.bDebugDrawGizmos )
		{
			actor.ai.arrInvalidRayPointList.Clear();
			actor.ai.arrValidRayPointList.Clear();
		}

		for(int i = 0; i < 36; ++i )  //360/10 = 36
		{
			int nAngle = 0;
			if( i%2 == 0 )
			{
				nAngle = 10*i/2;
			}
			else
			{
				nAngle = -10*(i+1)/2;
			}			

			
			Vector3 v3Rotate = VectorRotate( i_v3Dir, nAngle*Mathf.Deg2Rad );
			Vector3 v3Point = i_v3SrcPoint + v3Rotate;
			if( i_bExact )
			{
				Vector3 v3GroundPoint = GetGroundPoint( v3Point );
				if( v3GroundPoint != Vector3.zero )
				{
					if( !IsBlockedOff(i_v3SrcPoint, v3GroundPoint )) //check if on the path
					{
						return v3GroundPoint;
					}
				}

			}

			if( i_bRandom )
			{
				// The disc is centred on the ungrounded rotated tip, not on any ground point found
				// in exact mode.
				v3Point = GetPointAround( v3Point, 1f );
				if( v3Point != Vector3.zero )
				{
					if( !IsBlockedOff(i_v3SrcPoint, v3Point )) //check if on the path
					{
						return v3Point;
					}
				}
			}
		}
		
		return Vector3.zero;
		
	}

	//利用战斗怿随机挡墿
	public Vector3 GetPointAround( Vector3 i_v3CenterPoint, float i_fRadius, bool i_bHighRay = true )
	{
		for( int i = 0; i < 10; ++i ) 
		{
			Vector2 v2Around = UnityEngine.Random.insideUnitCircle * i_fRadius;
			Vector3 v3Rotate = new Vector3( v2Around.x, 0, v2Around.y );
			Vector3 v3RayPoint = i_v3CenterPoint + v3Rotate;
			v3RayPoint = GetGroundPoint( v3RayPoint, i_bHighRay );
			if( v3RayPoint == Vector3.zero ) continue;
			if( IsBlockedOff( i_v3CenterPoint, v3RayPoint ) ) continue;
			return v3RayPoint;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Casts three parallel rays, at 0, 1 and 2 m above both ends. Any non-trigger block-layer
	/// collider on any ray counts as blocked, so a low wall and an overhang both stop the path.
	/// </summary>
	public bool IsBlockedOff( Vector3 i_v3Src, Vector3 i_v3Dest )
	{
		Vector3 v3OffsetDir = new Vector3( 0, 1.0f, 0 );
		for( int i = 0; i < 3; ++i )
		{
			Vector3 v3SrcPoint = i_v3Src + i*v3OffsetDir;
			Vector3 v3DestPoint = i_v3Dest + i*v3OffsetDir;
			Ray ray = new Ray( v3SrcPoint, v3DestPoint - v3SrcPoint );
			float fDist = Vector3.Distance( v3SrcPoint, v3DestPoint );
			//射线上发生碰撞的墿 导航排除
			RaycastHit[] arrHit = Physics.RaycastAll(ray, fDist, ActorManager.s_BlockLayerMask.value);
			foreach( RaycastHit eachHit in arrHit )
			{
				if( !eachHit.collider.isTrigger )
					return true;
			}
		}
		return false;
	}
	
	//位置对不对 射线返回 true 导航负责返回
	public Vector3 GetGroundPoint( Vector3 i_v3Point, bool i_bHighRay = true, int i_nRayHeight = 0 )
	{
		//角色矩形横截场，半一样，要进行一次测庌1睿
		float fScanHeight = actor.moveCtrl.GetHeight() - 2*actor.moveCtrl.GetRadius() + 0.01f;
		float fScanRadius = actor.moveCtrl.GetRadius() + 0.01f;
		float fScanOffsetHeight = fScanRadius + fScanHeight;
		
		float fHalfRayLength = 0.0f;
		// A non-positive i_nRayHeight falls back to 3 m, and the low ray ignores i_nRayHeight and
		// uses 1 m.
		if( i_bHighRay )
		{
			if( i_nRayHeight > 0 )
				fHalfRayLength = (float)i_nRayHeight;
			else
				fHalfRayLength = s_fHighHalfRayLength;

		}
		else
		{
			fHalfRayLength = s_fLowHalfRayLength;
		}
		
		Vector3 v3RayPoint = i_v3Point;
		v3RayPoint.y += fHalfRayLength;

		AI.DebugRay eachDrawRay = new AI.DebugRay();
		eachDrawRay.v3SrcPoint = v3RayPoint;
		eachDrawRay.v3DestPoint = v3RayPoint - new Vector3(0, 2.0f * fHalfRayLength, 0);
		
		arrPointList.Clear();
		
		// The ray spans from half length above to half length below the point. With the 3 m
		// default and y=0, it covers y=+3 to y=-3.
		RaycastHit[] arrHit = Physics.RaycastAll(v3RayPoint, Vector3.down, 2.0f * fHalfRayLength, ActorManager.s_TerrainLayerMask.value);
		
		foreach( RaycastHit eachHit in arrHit )
		{
			//检验横截场是否合怿
			bool bValidHit = false;
			Vector3 v3HitPoint = eachHit.point + new Vector3( 0, fScanOffsetHeight, 0);
			RaycastHit[] arrHitByBlock = Physics.SphereCastAll( v3HitPoint,fScanRadius, Vector3.down,fScanHeight, ActorManager.s_BlockLayerMask.value );
			foreach( RaycastHit eachHitByBlock in arrHitByBlock )
			{
				if( !eachHitByBlock.collider.isTrigger )
				{
					bValidHit = true;
					break;
				}
			}
			// The flag is set when a solid blocker overlaps the capsule; only hits where it stayed
			// false are kept.
			if( !bValidHit )
			{
				arrPointList.Add( eachHit.point );
			}
		}
		
		if( arrPointList.Count > 0 )
		{
			// Example: with kept hits at y=2.5 and y=-0.2 and an input at y=0, the -0.2 floor is
			// chosen over the upper ledge.
			float fMinDis = -1;
            Vector3 v3TmpPoint = Vector3.zero;
			//取离自己身体最接近的那个墿
			foreach( Vector3 each in arrPointList )
			{
				if(fMinDis < 0)
				{
					fMinDis = Mathf.Abs( each.y - i_v3Point.y );
					v3TmpPoint = each;
				}
				else if( Mathf.Abs( each.y - i_v3Point.y ) < fMinDis )
				{
					fMinDis = Mathf.Abs( each.y - i_v3Point.y );
					v3TmpPoint = each;
				}
			}

			if( actor.ai.bDebugDrawGizmos )
			{
				actor.ai.arrValidRayPointList.Add( eachDrawRay );
				eachDrawRay.v3ValidHitPoint = v3TmpPoint;
				// Debug only: raw hits that come before the chosen point in array order are stored
				// as checked, and later ones as not checked.
				bool bFind = false;
				foreach( RaycastHit eachHit in arrHit )
				{
					if( eachHit.point != v3TmpPoint )
					{
						if( bFind )
						{
							eachDrawRay.arrNoCheckPoint.Add(eachHit.point);
						}
						else
						{
							eachDrawRay.arrCheckedPoint.Add(eachHit.point);
						}
					}
					else
					{
						bFind = true;
					}
				}
			}
			return v3TmpPoint;
		}
		else
		{
			if( actor.ai.bDebugDrawGizmos )
			{
				actor.ai.arrInvalidRayPointList.Add( eachDrawRay );
				foreach( RaycastHit eachHit in arrHit )
				{
					eachDrawRay.arrCheckedPoint.Add(eachHit.point);
				}
			}
		}
		return Vector3.zero;
	}

	//设置站位标志
	public void SetPatrolFlag( bool i_bPatrol )
	{
		bPatrol = i_bPatrol;
		if( i_bPatrol )
		{
			// Enabling patrol waits the 3 s stand time before the first move; disabling leaves the
			// timer as it is.
			fNextPatrolTime = Time.time + s_fStandTime;
		}
	}

	public bool GetPatrolFlag()
	{
		return bPatrol;
	}

	//设置巡逻信忿1睿
	public void SetPatrolInfo( PatrolType i_ePatrolType, List< Vector3 > i_posList )
	{
		ePatrolType = i_ePatrolType;
		arrPosList = i_posList;
	}

	public void SetFollowActor( Actor i_followActor )
	{
		followActor = i_followActor;
	}

	/// <summary>
	/// Clears the destination and lets patrol resume at once or after the 3 s stand time.
	/// </summary>
	public void RelieveAlart( bool i_bPatrolRightNow = false )
	{
		targetPos = Vector3.zero;
		if( i_bPatrolRightNow )
		{
			fNextPatrolTime = Time.time;
		}
		else
		{
			fNextPatrolTime = Time.time + s_fStandTime;
		}
	}

	//如果该走则1心出移动目栿1睿
	public bool Walk()
	{
		if( !NeedWalk() ) return false;

		// Walk and Run pick the destination the same way and differ only in the move type passed
		// to MoveTo.
		targetPos = GetPatrolDestPoint();
		actor.moveCtrl.MoveTo( targetPos, ActorMoveType.XingZou );
		return true;
	}

	public bool Run()
	{
		if( !NeedRun() ) return false;

		targetPos = GetPatrolDestPoint();
		actor.moveCtrl.MoveTo( targetPos, ActorMoveType.BenPao );
		return true;
	}

	/// <summary>
	/// Re-picks and runs to a new follow spot once the current destination is more than 3 m from
	/// the followed actor's position.
	/// </summary>
	public bool ChangeTargetPos()
	{
		if( followActor == null )
			return false;
		// A Minor following an actor of another team is excluded here and in GoBehindFollowActor.
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor && actor.attrCtrl.GetTeam() != followActor.attrCtrl.GetTeam()) 
			return false;

		float fDistance = Vector3.Distance( targetPos, followActor.moveCtrl.GetPosition() );
		if( fDistance > s_fChangeFollowAIDistance )
		{
			targetPos = GetPatrolDestPoint();
			actor.moveCtrl.MoveTo( targetPos, ActorMoveType.BenPao );
			return true;
		}
		return false;
	}

	public bool GoBehindFollowActor()
	{
		if( followActor == null )
			return false;
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor && actor.attrCtrl.GetTeam() != followActor.attrCtrl.GetTeam()) 
			return false;
		
		float fDis = followActor.moveCtrl.GetDistance(actor);
		// Beyond 20 m the actor is placed instantly at the followed actor's own GetMoveRoundPoint,
		// which sits 8 m toward the camera from it, and a distance talk line is triggered.
		if( fDis > s_fMinorGoBehindDistance )
		{
			Vector3 v3TargetPos = followActor.ai.GetMoveRoundPoint();
			actor.moveCtrl.SetPosition( v3TargetPos );
			Main.actorMgr.Talk( actor, TalkAIType.DistanceMoreThan, 0, 0 );
			return true;
		}
		return false;
				
	}

	//回出生点掿

	public bool NeedReturnOriginPoint()
	{
		//如果被控制住了 则不接受这类控刿
		if( actor.IsBeControlled() ) return false;
		//如果是玩家可以走绿剿1睿
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor && actor.attrCtrl.GetTeam() == TeamFlag.Player  )
		{
			if( followActor == null ) return false;
			float dis = actor.moveCtrl.GetDistance( followActor );
			return dis > s_fMaxPointPatrolDistance;
		}

		if( !bPatrol ) return false;
		if( followActor != null  )
		{
			return false;
		}

		if( ePatrolType == PatrolType.NPCType )
		{
			float fDistance = Vector3.Distance( actor.moveCtrl.GetPosition(), originPos );
			return fDistance > s_fMaxPointPatrolDistance;
		}
		return false;
	}

	//开始挿

	public bool CanFight()
	{
		// Mirrors NeedReturnOriginPoint with a 10 m radius; between 10 and 20 m the actor neither
		// fights nor returns.
		if( actor.IsBeControlled() ) return true;
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor && actor.attrCtrl.GetTeam() == TeamFlag.Player  )
		{
			if( followActor == null ) return true;
			float dis = actor.moveCtrl.GetDistance( followActor );
			return dis < s_fNPCPatrolRadius;
		}
		
		if( !bPatrol ) return true;
		if( followActor != null  )
		{
			return true;
		}
		
		if( ePatrolType == PatrolType.NPCType )
		{
			float fDistance = Vector3.Distance( actor.moveCtrl.GetPosition(), originPos );
			return fDistance < s_fNPCPatrolRadius;
		}
		return true;
	}

	public void Stand()
	{
		actor.moveCtrl.StopMoving();
		targetPos = Vector3.zero;
		// Standing also restarts the 3 s patrol wait.
		fNextPatrolTime = Time.time + s_fStandTime;
	}

	public void ToAlartStandState()
	{
		targetPos = Vector3.zero;
	}

	public Vector3 GetMoveRoundPoint()
	{
		Camera cameraMain = Main.cameraMgr.GetMainCamera();
		if( cameraMain == null ) return Vector3.zero;
		
		//获取摄像机的朝向
		Vector3 v3Dir = cameraMain.transform.position - actor.moveCtrl.GetPosition();
		v3Dir.y = 0;
		v3Dir = v3Dir.normalized*8;
		
		//得到玩家身后的可达点
		Vector3 v3BackPos = GetSectorPoint( actor.moveCtrl.GetPosition(),  v3Dir, false );
		
		if( v3BackPos == Vector3.zero )
		{
			v3BackPos = actor.moveCtrl.GetPosition();
		}
		return v3BackPos;
	}

	public void TurnToActor( Actor i_actor )
	{
		if( i_actor == null ) return;
		
		Vector3 v3Dir = i_actor.moveCtrl.GetPosition() - actor.moveCtrl.GetPosition();
		v3Dir.y = 0;
		// Skips turning when both actors share an XZ position, because the direction would be
		// zero.
		if( v3Dir != Vector3.zero )
			actor.moveCtrl.Look( v3Dir );
	}

	/// <summary>
	/// If the followed actor is over 15 m away, it regroups within 2 m of it. Otherwise, when
	/// i_actor is within 5 m (far) or 3 m (near), it moves that distance directly away within a
	/// random spread. Returns true only when a new MoveTo is issued.
	/// </summary>
	public bool AwayFromActor( Actor i_actor, bool i_bFar = true )
	{
		if( i_actor == null ) return false;
		
		bool bNeedGoFollowPlayer = false;

		if( followActor != null)
		{
			float fDistance = Vector3.Distance( actor.moveCtrl.GetPosition(), followActor.moveCtrl.GetPosition() );
			if( fDistance > s_fAwayFarDistance )
			{
				bNeedGoFollowPlayer = true;
			}
		}
		
		if( bNeedGoFollowPlayer )
		{
			Vector3 v3TargetPos = GetPointAround( followActor.moveCtrl.GetPosition(), s_fMajorMinorDistance);
			if( v3TargetPos == Vector3.zero ) v3TargetPos = followActor.moveCtrl.GetPosition();
			
			if( targetPos == Vector3.zero || Vector3.Distance( targetPos, v3TargetPos ) > 0.5 )
			{
				targetPos = v3TargetPos;
				actor.moveCtrl.MoveTo( targetPos, ActorMoveType.None );
				return true;
			}
		}
		else
		{
			float fDis = i_bFar ? s_fFarAwayFromDistance : s_fNearAwayFromDistance;
			
			float fPreDis = actor.moveCtrl.GetDistance(i_actor);
			
			if( fPreDis > fDis ) return false;
			
			
			//得到玩家位置与玩家之间路更1睿
			Vector3 v3Dir = actor.moveCtrl.GetPosition() - i_actor.moveCtrl.GetPosition();
			v3Dir.y = 0;
			v3Dir = v3Dir.normalized*fDis;
			
			//施一个随机的偏叿1睿
			int nOffset = UnityEngine.Random.Range( -90, 90 );
			v3Dir = VectorRotate( v3Dir, nOffset*Mathf.Deg2Rad );
			
			//得到玩家身后的可达点
			Vector3 v3BackPos = GetSectorPoint( actor.moveCtrl.GetPosition(),  v3Dir, true, false );
			
			if( v3BackPos == Vector3.zero ) return false;
			
			// The move is reissued only when there is no destination or the new spot is more than
			// 0.5 m from the current one, which avoids re-pathing every frame.
			if( targetPos == Vector3.zero || Vector3.Distance( targetPos, v3BackPos ) > 0.5 )
			{
				targetPos = v3BackPos;
				actor.moveCtrl.MoveTo( targetPos, ActorMoveType.None );
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sums unit vectors toward the target from this actor and from every settled other actor
	/// within range+1 of the target. It allows attacking while the sum stays short: this actor
	/// alone gives length 1 and passes, while two on the same side give length 2 and fail.
	/// </summary>
	public bool CanAttack( Actor i_actor, float i_fRange )
	{
		//计算方向
		Vector3 v3Offset = Vector3.zero;

		Vector3 v3Pos = i_actor.moveCtrl.GetPosition ();
		foreach (Actor a in Main.actorMgr.arrFightActor)
		{
			if( a == i_actor ) continue;
			if( a != actor && !a.moveCtrl.IsOnTarget() ) continue;

			Vector3 v3Temp = v3Pos - a.moveCtrl.GetPosition();
			//要求攻击范围加1米距离内可以攻询1睿
			if( v3Temp.sqrMagnitude > (i_fRange + 1.0f)*(i_fRange + 1.0f) ) continue;
			
			v3Offset += v3Temp.normalized;
		}

		bool bResult = v3Offset.sqrMagnitude < 1.1;
		return bResult;
        }
        
        //复位追击距离条件
        public void ResetAttackOffset()
        {
                preTraceActor = null;
                v3PreTracePos = Vector3.zero;
                fAttackOffset = fBaseAttackOffset;
        }
	
	//就追击，方法 角色矩形场 墿能正常运势
	public bool TraceActor( Actor i_actor, float i_fMaxRange, float i_fMinRange )
	{
		// GetAttackPoint runs before ResetAttackOffset, so on a target change the first point
		// still uses the previous offset.
		bool bRetarget = true;
		float fDistance = 0.0f;
		Vector3 v3Point = GetAttackPoint( i_actor, i_fMaxRange, i_fMinRange );
		if( i_actor != preTraceActor )//改变目标
		{
			ResetAttackOffset();
		}
		else if( targetPos == Vector3.zero ) //已达及目的地
		{
			fDistance = Vector3.Distance( v3Point, v3PreTracePos );
			// Stuck case: the destination was cleared, yet the fresh point is within 0.25 m of the
			// last one. The stand-off shrinks by 0.2 per retry until the offset reaches about base
			// + 1.8.
			if( fDistance < s_fReTraceActorDistance && fAttackOffset < fBaseAttackOffset + 1.8f )//表示卡墿 继续追击 偏移不允许过怿
			{
				fAttackOffset += 0.2f;
				v3Point = GetAttackPoint( i_actor, i_fMaxRange, i_fMinRange );
			}
		}
		else
		{
			fDistance = Vector3.Distance( targetPos, v3Point );
			// While still moving, a point within 0.25 m of the current destination is not
			// reissued.
			if( fDistance < s_fReTraceActorDistance )//离该跑的地方很进 不出返回
			{
				bRetarget = false;
			}
		}
		
		//不需要重新设置目标点
		if( !bRetarget ) return false;
		
		targetPos = v3Point;
        v3PreTracePos = v3Point;
		preTraceActor = i_actor;
		actor.moveCtrl.MoveTo( targetPos, ActorMoveType.None );
		return true;
	}

	private bool NeedWalk()
	{
		// FightCharacterType.None never walks. A player-team Minor walks after its followed actor.
		// Other Minors skip the follow check and fall through to the patrol timer.
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.None ) return false;

		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor )
		{
			if( actor.attrCtrl.GetTeam() == TeamFlag.Player  )
			{
				return NeedWalkFollowActor();
			}
		}
		else if( followActor != null )
		{
			return NeedWalkFollowActor();
		}
		if( bPatrol )
		{
			return Time.time > fNextPatrolTime;
		}
		return false;
	}
	
	/// <summary>
	/// Follow running starts at 4 m versus 3 m for walking. Minors of other teams never run, and
	/// non-Minors run only with a follow target.
	/// </summary>
	private bool NeedRun()
	{
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.None ) return false;
		if( actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor )
		{
			if( actor.attrCtrl.GetTeam() == TeamFlag.Player  )
			{
				return NeedRunFollowActor();
			}
			return false;
		}
		return NeedRunFollowActor();
	}
	
	private bool NeedWalkFollowActor()
	{
		if( followActor == null ) return false;

		float fDistance = Vector3.Distance( actor.moveCtrl.GetPosition(), followActor.moveCtrl.GetPosition() );
		return fDistance > s_fMinorWalkDistance;
	}
	
	private bool NeedRunFollowActor()
	{
		if( followActor == null ) return false;
		
		float fDistance = Vector3.Distance( actor.moveCtrl.GetPosition(), followActor.moveCtrl.GetPosition() );
		return fDistance > s_fMinorRunDistance;
	}

	/// <summary>
	/// Collects settled actors within 5 m of the target and within its range+1, then chooses a
	/// direction for the approach. That direction is scaled to the clamped distance and grounded
	/// around the target, falling back to the target's position.
	/// </summary>
	private Vector3 GetAttackPoint( Actor i_actor, float i_fMaxRange, float i_fMinRange )
	{

		arrRoundAttackActorList.Clear ();
		theTargetActor = i_actor;
		int nTempAroundCount = 0;
		Actor tempAroundActor = null;
		Vector3 v3Offset = Vector3.zero;
		
		Vector3 v3Pos = i_actor.moveCtrl.GetPosition ();
		foreach (Actor a in Main.actorMgr.arrFightActor)
		{
			if( a == actor || a == i_actor ) continue;
			if( !a.moveCtrl.IsOnTarget() ) continue;
			
			Vector3 v3Temp = v3Pos - a.moveCtrl.GetPosition();
			//靠的比较进 可以影响方刿
			float fDis = v3Temp.sqrMagnitude;
			if( fDis > s_fRoundAttackDistance*s_fRoundAttackDistance ) continue;
			if( fDis > (i_fMaxRange+1)*(i_fMaxRange+1))continue;


			//有影响的人 1副 记录 算 再找 第一位 换 算术角度
			arrRoundAttackActorList.Add( a );
			if( nTempAroundCount == 0 ) tempAroundActor = a;
			
			nTempAroundCount ++;
			v3Offset += v3Temp.normalized;
		}
		
		float fMaxRange = Vector3.Distance( v3Pos, actor.moveCtrl.GetPosition() );
		// Distance = min(max range - offset, max(current distance, min range)). Example: max 3,
		// offset 0.8, min 1 gives 2.2 from 6 m away and 1 from 0.5 m away.
		fMaxRange = Mathf.Min(i_fMaxRange - fAttackOffset, Mathf.Max(fMaxRange, i_fMinRange));

		// Each summed vector points from a neighbour toward the target, so the normalised sum puts
		// this actor on the far side from the crowd.
		if( v3Offset != Vector3.zero )
		{
			v3Offset.Normalize();
		}
		else if( nTempAroundCount == 0 )
		{
			// With no neighbours, the actor keeps approaching from its current side.
			v3Offset = (actor.moveCtrl.GetPosition() - v3Pos).normalized;
		}
		else
		{
			v3Offset = (tempAroundActor.moveCtrl.GetPosition() - v3Pos).normalized;
			// Neighbours that cancel out are handled by rotating away from the first one by
			// PI/count. With two on opposite sides, that gives 90 degrees, which is perpendicular
			// to them.
			v3Offset = VectorRotate( v3Offset, Mathf.PI/nTempAroundCount );
		}
		v3Offset *= fMaxRange;
		v3AttackDir = v3Offset;//方向记录
		v3Offset = GetSectorPoint( v3Pos, v3Offset, true, false );
		if( v3Offset == Vector3.zero )
		{
			return v3Pos;
		}
		return v3Offset;
	}
	
	private Vector3 GetPatrolDestPoint()
	{
		//是否该更新目标
		Vector3 v3TargetPos = Vector3.zero;
		if( ePatrolType == PatrolType.NPCType )
		{
			if( followActor != null )
			{
				v3TargetPos = GetFollowPos();
			}
			else 
			{
				// A random point within 10 m of origin, or origin itself if sampling fails.
				v3TargetPos = GetPointAround( originPos, s_fNPCPatrolRadius  );
				if( v3TargetPos == Vector3.zero ) v3TargetPos = originPos;
			}
		}
		else
		{
			if( nCurPatrolPosIndex < arrPosList.Count )
			{
				v3TargetPos = arrPosList[ nCurPatrolPosIndex ];
				// The waypoint index wraps around: with three waypoints the visits go 0, 1, 2, 0.
				// An index at or past the list count keeps the actor where it is.
				nCurPatrolPosIndex = (nCurPatrolPosIndex+1)%arrPosList.Count;
			}
			else 
			{
				v3TargetPos = actor.moveCtrl.GetPosition();
			}
		}
		return v3TargetPos;
	}
	
	private Vector3 GetFollowPos()
	{
		Transform trans = followActor.moveCtrl.GetTransform();
		//获得位置
		Vector3 v3Offset = VectorRotate( trans.forward, GetFollowAngle() );
		v3Offset = s_fMajorMinorDistance*v3Offset.normalized;
		Vector3 v3FollowPos = GetSectorPoint( trans.position, v3Offset, true, false );
		if( v3FollowPos == Vector3.zero ) v3FollowPos = trans.position;
		return v3FollowPos;
	}
	
	private float GetFollowAngle()
	{
		//非队伍范县1睿
		if( actor.attrCtrl.GetTeam() != followActor.attrCtrl.GetTeam() ) return Mathf.PI * 160 / 180;
		
		int nIndex = Main.actorMgr.GetMinorIndex( actor );
		switch( nIndex )
		{
		case 0: return Mathf.PI * 100/180;
		case 1: return Mathf.PI * 260/180;
		case 2: return Mathf.PI * 180/180;
		case 3: return Mathf.PI * 160/180;
		case 4: return Mathf.PI * 200/180;
		default: return Mathf.PI * 180/180;
		}

	}
}
