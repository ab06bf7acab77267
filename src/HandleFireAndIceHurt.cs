/*
 * Each particle collision with a player-controlled actor adds buff BuffID to that actor, passing
 * the actor as its own source, along with 100 and true.
 */
using UnityEngine;

public class HandleFireAndIceHurt : MonoBehaviour {
	
	public type HurtType = type.Ice;
	public int BuffID;// BuffID
	ActorComponent ac;
	
	public enum type
	{
		Fire,
		
		Ice,
		
		Gas
	}

	void OnParticleCollision(GameObject obj)
	{
		ac = obj.GetComponent<ActorComponent>();
		
		if(ac == null)
		{
			return;
		}
		
		if(ac.GetActor() == null)
		{
			return;
		}
        
		if(ac.GetActor().IsBeControlled() == false)
		{
			return;
		}
		
		ac.GetActor().buffCtrl.AddBuff(BuffID, ac.GetActor(), 100, true);
	}

}
