/*
 * Kills a player-controlled actor that touches the blade, through Actor.Dead, while canHurt is
 * set.
 */
using UnityEngine;

public class HandleAxeHurt : MonoBehaviour {
	
	/// <summary>
	/// HandleAxe clears this when a drop ends and sets it again after the blade rises.
	/// </summary>
	public bool canHurt = true;// 是否能对玩家产生伤害
	// 碰撞
	void OnTriggerEnter(Collider obj)
	{
		if(obj.GetComponent<ActorComponent>() == null)
		{
			return;
		}
		
		if(obj.GetComponent<ActorComponent>().GetActor() == null)
		{
			return;
		}
        
		if(obj.GetComponent<ActorComponent>().GetActor().IsBeControlled() == false)
		{
			return;
		}
        
        if(canHurt)
        {
			obj.GetComponent<ActorComponent>().GetActor().Dead();
        }

	}
}
