/*
 * Each time a player-controlled actor enters the trigger, asks actorMgr to display team teamID.
 */
using UnityEngine;

public class HandleNpcInit : MonoBehaviour {
	public int teamID = 300;// 要显示的队伍ID

	// 碰撞
	void OnTriggerEnter(Collider obj)
	{
		if(obj.GetComponent<ActorComponent>() == null)
		{
			return;
		}
        
		if(obj.GetComponent<ActorComponent>().GetActor().IsBeControlled() == false)
		{
			return;
		}

		Main.actorMgr.DisplayTeam(teamID);
	}
}
