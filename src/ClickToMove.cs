/*
 * Extends AIPath to move an actor toward clicked points, using the child "ClickMoveTarget" of the
 * parent transform as the path target. StopPath and StartPath toggle the movement and search
 * flags, and ChangeTargetPosition retargets and starts. finalFlag is true only after Start, so
 * OnTargetReached stops the path only in that case; after a retarget, LateUpdate stops it once the
 * actor is within endReachedDistance of finalPoint.
 */
using UnityEngine;

public class ClickToMove : AIPath 
{
	protected Vector3 lastTarget;
	
	private ActorComponent ac;
	
	private int tmpExactStartPoint;
	
	private float tmpRunSpeed;
	
	private float tmpTurnSpeed;
	
	public void Start()
	{
		StopPath();
		
		target = GetTarget();
		target.position = tr.position;
		lastTarget = target.position;
		
		ac = tr.GetComponent< ActorComponent >();

		finalPoint = tr.position;
		finalFlag = true;
		
		calcPoint = tr.position;
		
		tmpExactStartPoint = seeker.GetExactEndPoint();
		// speed + 3 is used as the turning speed while in the Talking state, and the original
		// turning speed is restored otherwise.
		tmpRunSpeed = speed + 3.0f;
		tmpTurnSpeed = turningSpeed;
		
		base.Start();
		
		// Calls the base Update once at startup, after the target has been placed on the actor.
		base.Update();
	}
	
	public override void OnTargetReached()
	{
		if( finalFlag )
		{
			StopPath();
		}
	}
	
	public void LateUpdate()
	{
		//物理移动与AI路径远近判断
		if( Vector3.Distance( this.transform.position, finalPoint ) <= endReachedDistance )
		{
			StopPath();
		}
	}
	
	public void StopPath()
	{
		canMove = false;
		canSearch = false;
		
		isOnTarget = true;
		
		targetReached = true;
	}
	
	public void StartPath()
	{
		canMove = true;
		canSearch = true;
		
		isOnTarget = false;
	}
	
	//改变目标点
	public void ChangeTargetPosition( Vector3 point )
	{
		GameStateManager.GameState state = Main.stateMgr.getCurrState();
		
		changePath = true;
		target.position = point;
		lastTarget = point;
		finalPoint = point;
		finalFlag = false;
		
		if( state == GameStateManager.GameState.Talking )
		{
			// In the Talking state the seeker's end-point mode is set to 3; otherwise the mode
			// read at Start is restored.
			seeker.ChangeExactEndPoint( 3 );
			turningSpeed = tmpRunSpeed;
		}
		else
		{
			seeker.ChangeExactEndPoint( tmpExactStartPoint );
			turningSpeed = tmpTurnSpeed;
		}
		
		
		StartPath();
	}
	
	//相对不动
	public void ResetPosition()
	{
		// The target Transform is looked up again if it has been destroyed or was never found.
		if( ! (bool)target )
		{
			target = GetTarget();
		}
		
		lastTarget = target.position;
	}
	
	//找到目标对象
	private Transform GetTarget()
	{
		return gameObject.transform.parent.FindChild( "ClickMoveTarget" );
	}
}
