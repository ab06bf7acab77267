/*
 * On start, registers fade callbacks by method name and clears buffs. It sets the controlled actor
 * idle and disables the main camera's NearCamera, adding a ShipControlCamera with no target. It
 * then hides the main window, fades in, and sets fixed poses for the camera and this object.
 */
using UnityEngine;

public class ShopMoveTwo : MonoBehaviour 
{

	CameraFadeInOrOut cameraFadeInOutObj = null;
    ShipControlCamera systemCamera;
	NearCamera oldCamera;
    
	void Start()
	{
	
		// 开始之前的处理，加场景的黑色效果	
		cameraFadeInOutObj = FightUIInterface.AddCameraFadeInOrOut();
		cameraFadeInOutObj.eventObj = gameObject;
		cameraFadeInOutObj.cameraInFunName = "CameraInFunction";
		cameraFadeInOutObj.cameraOutFunName = "CameraOutFunction";

		Main.actorMgr.ClearNormalBuff();
		Actor major = Main.actorMgr.GetCurControlActor();
		major.aniCtrl.Play( "zhanli" );
		oldCamera = Main.cameraMgr.GetMainCamera().gameObject.GetComponent<NearCamera>();
 		// NearCamera is disabled, not removed, and stays referenced in oldCamera.
 		oldCamera.enabled = false;
		systemCamera = oldCamera.gameObject.AddComponent<ShipControlCamera>();
        systemCamera.target = null;	

		FightUIInterface.SetMainWindow(false);
      	
		cameraFadeInOutObj.FadeIn();
        
		systemCamera.transform.localEulerAngles = new Vector3(0,213.5f,0);
 		systemCamera.transform.localPosition = new Vector3(125.5f,80.2f,165.4f);
		
		transform.localEulerAngles = new Vector3(0, 219, 0);

	}
	
	
	void Update () {

	}
		

}
