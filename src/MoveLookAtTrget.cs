/*
 * Each frame, unless the game is in the UI state, eases this object toward a point 2 units above
 * the major actor and sets Main.cameraMgr.isset once within 0.3 units; init must run first, since
 * nothing moves while actorOBJ is unset.
 */
using UnityEngine;

public class MoveLookAtTrget : MonoBehaviour {

	// Use this for initialization
    Transform tr;
    Transform actorOBJ;
    float smothTime = 0.08f;

	public void init()
    {
        tr = this.transform;
        actorOBJ = Main.actorMgr.GetMajor().moveCtrl.GetTransform();
	}
	
	// Update is called once per frame
	void Update () {
		UpdatePosition();
	}
    
    void UpdatePosition()
    {
        if (actorOBJ && Main.stateMgr.getCurrState() != GameStateManager.GameState.UI)
        {
            Vector3 speed = Vector3.zero;
            Vector3 endpos = new Vector3(actorOBJ.position.x, actorOBJ.position.y + 2f, actorOBJ.position.z);
            this.transform.position = Vector3.SmoothDamp(tr.position, endpos, ref speed, smothTime);

            if (Vector3.Distance(this.transform.position, endpos) < 0.3f)
            {
                Main.cameraMgr.isset = true;
            }
        }
    }
}
