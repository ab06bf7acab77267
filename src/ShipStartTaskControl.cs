/*
 * When any collider enters, this trigger fades the camera out, stops the major actor, clears the
 * selection and enters Talking state. The fade then calls FadeOutFunction by name, which opens the
 * ship task and destroys this trigger.
 */
using UnityEngine;

public class ShipStartTaskControl : MonoBehaviour {
	void OnTriggerEnter(Collider col)
	{
 		CameraFadeInOrOut cameraFadeInOutObj = FightUIInterface.AddCameraFadeInOrOut();
		cameraFadeInOutObj.eventObj = gameObject;
		cameraFadeInOutObj.cameraOutFunName = "FadeOutFunction";	
		cameraFadeInOutObj.FadeOut();
		
		Actor actor = Main.actorMgr.GetMajor();
		actor.moveCtrl.StopMoving();
		Main.actorMgr.SetSelectedActor(null);
		
		Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);

	}
	void FadeOutFunction()
	{
		FightUIInterface.OpenShipTask();
		Destroy(gameObject);
	}
				
}
