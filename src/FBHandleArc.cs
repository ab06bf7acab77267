/*
 * Sends the controlled actor with ID 10100 back to the FBBirth spot when it enters this trigger.
 * The move path pauses, head messages show, and after five seconds the actor is moved back, the
 * game state returns to Normal and the path restarts.
 */
using UnityEngine;
using System.Collections;

public class FBHandleArc : MonoBehaviour {
	
	public Transform FBBirth;
	private Vector3 pos;
	
	private ActorComponent triggerEnterAC;
	
	private ClickToMove path;

	private Color cl = Color.red;
	
	// Use this for initialization
	void Start () {
		cl.a = 0.5f;
		transform.renderer.material.color = cl;
		
		// The position is captured once here, and the ClickToMove is read from the parent, so both
		// must exist before any trigger fires.
		pos = FBBirth.position;
		path = transform.parent.transform.GetComponent<ClickToMove>();
	}
	
	void OnTriggerEnter(Collider obj) {
		ActorComponent acObj = obj.GetComponent<ActorComponent>();
		if (acObj == null) return;
		if (acObj.GetActor() == null) return;
		if (!acObj.GetActor().IsBeControlled()) return;
		if(acObj.GetActor().GetID() == 10100) {
			// An entry during a scene change is ignored, so the Talking state and the coroutine
			// never start then.
			if (Main.stateMgr.getCurrState() == GameStateManager.GameState.ChangeScene) return;
			
			Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);
			triggerEnterAC = acObj;
			path.StopPath();
			FightUIInterface.ShowNpcHeadWindow(gameObject, Localization.Localize("SceneFB-Tip1"), 3f);
			FightUIInterface.ShowNpcHeadWindow(obj.gameObject, Localization.Localize("SceneFB-Tip2"), 3f);
			Main.sceneMgr.SetInOutPara(1, true, 0.3f, 0.001f, -0.0005f, 0.001f, false);
			StartCoroutine(ReturnBirthPos());
		}
	}
	
	IEnumerator ReturnBirthPos() {
		yield return new WaitForSeconds(5f);
		// The actor stored on entry is used, so a second entry within the five seconds replaces it
		// and starts another return.
		Actor minor = triggerEnterAC.GetActor();
		minor.moveCtrl.SetPosition(pos);
		Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
		path.StartPath();
	}
}
