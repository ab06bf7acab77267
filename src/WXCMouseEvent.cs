/*
 * Handles a left click on this object. If the controlled actor is within click distance, it turns
 * toward the object and WXC.DiaoXiangMove is called with the object's name. Otherwise the actor
 * walks closer and registers this object through SetLeftClickTargetAfterMoveTo, and the click does
 * nothing more for now.
 */
using UnityEngine;

public class WXCMouseEvent : MonoBehaviour {

	public void LeftClicked()
	{
		if(CheckDistance())
		{
			Actor actor = Main.actorMgr.GetCurControlActor();
			if(actor!=null && actor.moveCtrl.GetTransform() != null)
			{
				Vector3 look = transform.position - actor.moveCtrl.GetPosition();
				// Zeroing y keeps the turn level, whatever the height difference.
				look.y = 0;
				actor.moveCtrl.Look(look);
				
				Main.leveMgr.WXC.DiaoXiangMove(transform.name);
			}
		}
	}

    #region 手动去点击施法
	private bool CheckDistance()
	{
		Actor actor = Main.actorMgr.GetCurControlActor();
		if(actor != null && actor.moveCtrl.GetTransform() != null)
		{
			Vector3 heroPosition = actor.moveCtrl.GetPosition();
			Vector3 inputPosition = transform.position;		
			
			// Copying the hero's height onto the target makes the check a horizontal distance.
			inputPosition.y = heroPosition.y;
			
			float distance =  Vector3.Distance(inputPosition, heroPosition);
			if(distance > InputController.s_fClickDistance)
			{
				// 移动到最大点击距离范围内
				Vector3 dir = actor.ai.moveAI.GetMiddlePoint(inputPosition, heroPosition, InputController.s_fClickMoveToDistance);
                // A zero result from GetMiddlePoint falls back to walking to the target point
                // itself.
                if (dir == Vector3.zero)
                {
                    dir = inputPosition;
                }
				actor.moveCtrl.MoveTo(dir, ActorMoveType.None);
				actor.moveCtrl.SetLeftClickTargetAfterMoveTo(this);
				
				return false;
			}
			return true;
		}

		return false;
	}
    #endregion
	
}
