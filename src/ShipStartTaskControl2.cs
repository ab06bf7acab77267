/*
 * FadeOutFunction plays the ship move video and destroys this object.
 */
using UnityEngine;

public class ShipStartTaskControl2 : MonoBehaviour {
	void OnTriggerEnter(Collider col)
	{
	}
	void FadeOutFunction()
	{
		FightUIInterface.ShipMoveVideo();
		Destroy(gameObject);
	}
				
}
