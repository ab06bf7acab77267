/*
 * Positions the camera for the controlled actor. Init takes that actor's transform as target and
 * hands the camera transform and target to the follow, free and first-person controllers. Once a
 * target exists, LateUpdate updates the controller for the current mode, and Free mode does
 * nothing here. SetCameraView switches the mode, setHouseHeightDistance retunes the free
 * controller, and SetNpcCamera places the camera to frame an NPC.
 */
using UnityEngine;

public class MainGameCamera : MonoBehaviour
{
    Transform target;
    Quaternion q;
    CameraMode mode = CameraMode.Free;

    FollowCamera followCtrl = new FollowCamera();
    public FreeCamera freeCtrl = new FreeCamera();
    FirstCamera firstCtrl = new FirstCamera();

    public float height = 5.0f;
    public float distance = 10.0f;

    /// <summary>
    /// The line-of-sight test hits only the roof, building, plant and terrain layers.
    /// </summary>
    LayerMask cameraLayer = 1 << ActorManager.s_nRoofLayer | 1 << ActorManager.s_nBuildingLayer | 1 << ActorManager.s_nPlantLayer | 1 << ActorManager.s_nTerrainLayer;

    /// <summary>
    /// Must run before LateUpdate does anything, because target stays null until SetMajor finds an
    /// actor.
    /// </summary>
    public void Init()
    {
        SetMajor();
        followCtrl.Init(this.gameObject.transform, target);
        freeCtrl.Init(this.gameObject.transform, target);
        firstCtrl.Init(this.gameObject.transform, target);

        NearCamera.UseExistingOrCrateNewMainCamera(target);
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        ChangeCamera();

        if (mode == CameraMode.Follow)
            followCtrl.Update();
        else if (mode == CameraMode.Free)
            return;
        else if (mode == CameraMode.First)
            firstCtrl.Update();

    }

    /// <summary>
    /// Enables the camera component on this object; StopCamera disables it, and both return 0.
    /// </summary>
    public int StartCamera()
    {
        camera.enabled = true;
        return 0;
    }

    public int StopCamera()
    {
        camera.enabled = false;
        return 0;
    }

    /// <summary>
    /// Leaves target unchanged when no actor is under control.
    /// </summary>
    int SetMajor()
    {
        Actor major = Main.actorMgr.GetCurControlActor();
        if (major != null)
            target = major.moveCtrl.GetTransform();
        return 0;
    }

    int ChangeCamera()
    {
        GameStateManager.GameState state = Main.stateMgr.getCurrState();
        if (state != GameStateManager.GameState.Normal && state != GameStateManager.GameState.Fighting && state != GameStateManager.GameState.PopUI)
            return 0;
        return 0;
    }

    /// <summary>
    /// pos picks a preset: distance in front of the NPC, camera height, and look-at height as a
    /// fraction of the controller height. Example: pos 0 with height 2 puts the camera 0.82 ahead
    /// and 1.46 up, aimed at 1.54; values outside 0..3 use 7 ahead and 3 up, aimed at 0.7 of the
    /// height.
    /// </summary>
    public void SetNpcCamera(Transform npcobj, int pos)
    {
        float videroffsetz = 2f;
        float videoffsetY = 3f;
        float inspectY = 1.5f;
        // The NPC's collider must be a CharacterController; otherwise cc is null and reading its
        // height throws.
        CharacterController cc = npcobj.collider as CharacterController;
        float npcheight = cc.height;

        inspectY = npcheight * 0.7f;

        bool isChange = false;
        if (pos == 0)
        {
            videroffsetz = 0.82f;
            videoffsetY = npcheight * 0.73f;
            inspectY = npcheight * 0.77f;
        }
        else if (pos == 1)
        {
            videroffsetz = 1.3f;
            videoffsetY = 1.3f;
            inspectY = npcheight * 0.62f;
        }
        else if (pos == 2)
        {
            videroffsetz = 2f;
            videoffsetY = 1.5f;
            inspectY = npcheight * 0.65f;
        }
        else if (pos == 3)
        {
            videroffsetz = 2.2f;
            videoffsetY = 2.5f;
            isChange = true;

			inspectY = npcheight * 0.7f;
            q = Quaternion.Euler(0 ,-20 ,0);
        }
        else
        {
            videroffsetz = 7f;
            videoffsetY = 3f;
        }

        Vector3 pos1;
        if (isChange)
        {
            // Only pos 3 turns the direction 20 degrees about the y axis and tests the line from
            // that point to 1 unit above target. If a roof, building, plant or terrain collider
            // other than target blocks it, the camera moves to the hit point, 0.25 back along
            // world -z.
            pos1 = npcobj.position + q * npcobj.forward * videroffsetz + new Vector3(0, videoffsetY, 0);
            // 从主角像NPC看之间有障碍物的处理
            RaycastHit hit;
            if (Physics.Linecast(pos1, target.position + new Vector3(0f, 1f, 0f), out hit, cameraLayer)
                && hit.transform != target)
            {
                pos1 = hit.point - new Vector3(0, 0, 0.25f);
            }
        }
        else
        {
            pos1 = npcobj.position + npcobj.forward * videroffsetz + new Vector3(0, videoffsetY, 0);
        }

        Main.cameraMgr.StopCameraAni();
        transform.position = pos1;
        transform.LookAt(npcobj.position + new Vector3(0, inspectY, 0));
    }

    /// <summary>
    /// Sets both maximum and current distance, so the free camera starts at that distance within
    /// the new y limits.
    /// </summary>
    public void setHouseHeightDistance(float minAng, float maxAng, float distance)
    {
        freeCtrl.yMinLimit = minAng;
        freeCtrl.yMaxLimit = maxAng;
        freeCtrl.maxdistance = distance;
        freeCtrl.curdistance = distance;
    }
    public void SetCameraView(CameraMode changeMode)
    {
        mode = changeMode;
    }
    public CameraMode GetCameraView()
    {
        return mode;
    }
}
