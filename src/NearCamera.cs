/*
 * Drives an orbiting third-person camera around TargetLookAt. Right-mouse drag sets yaw and pitch,
 * the scroll wheel sets the zoom, and each frame the distance is pulled in when geometry blocks
 * the view, then eased back out once it clears. A separate scripted mode (isResActor or isfish)
 * glides the camera to a precomputed wantPos and then hands control back to the orbit with synced
 * angles and distances. The static entry points go through myCamera, so
 * UseExistingOrCrateNewMainCamera must run before ResetViewAngle or FinishViewReSet. Update also
 * runs a terrain shake and a time-freeze cut, and the camera fades or restores the main actor's
 * materials by distance.
 */
using UnityEngine;

public class NearCamera : MonoBehaviour {
    /// <summary>
    /// Orbit pivot and look target; LateUpdate does nothing camera-related while it is null.
    /// </summary>
    public Transform TargetLookAt;
    public float Distance = 3f;
    /// <summary>
    /// Lower zoom clamp; DistanceMax is the upper one and can be replaced at runtime by
    /// SetCameraCanShu.
    /// </summary>
    private float DistanceMin = 2f;
    private float DistanceMax = 15f;
    private float startDistance;
    /// <summary>
    /// Target that Distance is smoothed toward; occlusion lowers it, and ResetDesiredDistance
    /// raises it back to preOccludedDistance when the view is clear again.
    /// </summary>
    public float desiredDistance;
    private float velDistance = 0f;
    public float DistanceSmooth = 0.05f;
    public float DistanceResumeSmooth = 1f;
    public float X_mouseSensitivity = 5f;
    public float Y_mouseSensitivity = 5f;
    public float MouseWheelSensitivity = 7f;
    public float X_smooth = 0.02f;
    public float Y_smooth = 0.02f;
    public float Y_minLimit = -25f;
    public float Y_maxLimit = 50f;
    public float OcclusionDistanceStep = 0.5f;
    public int MaxOcclusionChecks = 10;
    public float smoothTime = 0.3f;
    private Vector3 position = Vector3.zero;
    private Vector3 desiredPosition = Vector3.zero;
    private float velX = 0f;
    private float velY = 0f;
    private float velZ = 0f;
    private float distanceSmooth = 0f;
    /// <summary>
    /// Distance the player chose before any occlusion pull-in; scroll input and Reset write it, and
    /// occlusion never lowers it.
    /// </summary>
    public float preOccludedDistance = 0f;
    public LayerMask cameraLayer = 0x78000000;
    public LayerMask tranPlayerLayer = 0x800000;
    /// <summary>
    /// Below this Distance the main actor and weapon are drawn at alpha 0.2.
    /// </summary>
    private float hiddenPersonDis = 0.5f;
    /// <summary>
    /// Orbit yaw (mouseX) and pitch (mouseY) in degrees, passed as Quaternion.Euler(mouseY, mouseX,
    /// 0).
    /// </summary>
    private float mouseX = 0f;
    private float mouseY = 0f;
    public bool isResActor = false;
    public float nowDistance = 0f;
    /// <summary>
    /// Offsets used only for direction 2: wantPos sideways and height offsets, and targetOffset
    /// shifts the look point right of the target.
    /// </summary>
    private float wantOffset = 1.89f;
    private float targetOffset = 1.04f;
    private float wantHeightOffset = 0.64f;
    private float wantDistanceOffset = -1.3f;


    private GameStateManager gameState;
    private FightUIInterface uiIntface;

    private bool displayModel = false;
    private GameObject lastHitObj;

    private Actor ZhuJiao;


    private Vector3 originPosition;
    public Quaternion originRotation;
    /// <summary>
    /// Amounts subtracted from shake_intensity and cut_intensity once per Update, so the 0.03 start
    /// values last about six and five frames.
    /// </summary>
    public float shake_decay = 0.005f;
    public float shake_intensity;
    public float cut_decay = 0.006f;
    public float cut_intensity;

    public Transform terrain;
    private bool cut_game;

    private Vector3 velocity=Vector3.zero;
    /// <summary>
    /// Multiplied by deltaTime to form the SmoothDamp time for the scripted move; at 60 fps that is
    /// about 0.17 s.
    /// </summary>
    private int smoothmove = 10;
	private Vector3 wantPos;

    /// <summary>
    /// Scripted view choice: -1 ends the reset at once, 2 is a side shot, 3 is behind the actor,
    /// and any other value is placed along forward times direction.
    /// </summary>
    public int direction= 1;
    
    /// <summary>
    /// Single instance used by the static methods; only UseExistingOrCrateNewMainCamera assigns it.
    /// </summary>
    private static NearCamera myCamera;

    /// <summary>
    /// When set, LateUpdate runs the scripted glide instead of the orbit even after isResActor is
    /// cleared.
    /// </summary>
    public static bool isfish = false;

    void Start ()
    {
        // Clamping only matters when no distance is saved, because Reset otherwise replaces
        // Distance with Main.CameraDistance; startDistance is captured after the clamp.
        if (Main.CameraDistance == 0)
        {
            Distance = Mathf.Clamp(Distance, DistanceMin, DistanceMax);
        }
        GameObject gameStateObj = GameObject.Find("MainObject");
        gameState = gameStateObj.GetComponent<GameStateManager>();
        startDistance = Distance;
        Reset();
    }
    void Update()
    {

        // While cut_intensity is positive the game is frozen; otherwise this branch forces
        // timeScale back to 1 and clears Main.cut_game every frame.
        if (cut_intensity > 0)
        {
            cut_intensity -= cut_decay;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            Main.cut_game = false;
        }

        if (shake_intensity > 0 && terrain!=null)
        {
            // Jitters the terrain around the pose saved by FightShakeCamera; the quaternion
            // components are offset directly by up to a tenth of the intensity.
            terrain.position = originPosition + Random.insideUnitSphere * shake_intensity;
            terrain.rotation = new Quaternion(originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .1f,
                                                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .1f,
                                                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .1f,
                                                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .1f);
            shake_intensity -= shake_decay;
        }
           
    }

    /// <summary>
    /// Runs after every Update so the camera reads the target's final position for the frame.
    /// </summary>
    void LateUpdate()
    {
        if (Main.cut_game)
            return;
        if (Main.actorMgr.IsMajorDead())
            return;
        GameStateManager.GameState gameSt = gameState.getCurrState();
        // In UI or Talking the actor and weapon are forced opaque and displayModel is set, which
        // stops HiddenPerson and HiddenWeapon from fading them.
        if (gameSt == GameStateManager.GameState.UI || gameSt == GameStateManager.GameState.Talking) // 如果是UI界面搭配 则显示人物和武器
        {
            DisplayPerson();
            DisplayWeapon();
        }
        else
        {
            displayModel = false;
        }

        if (TargetLookAt == null)
        {
            return;
        }
        
        // The scripted reset takes priority over every game state that would otherwise stop the
        // camera.
        if (isResActor)
        {
            LookAtTargetActor();
        }
        else
        {
            if (gameSt == GameStateManager.GameState.Talking ||
                gameSt == GameStateManager.GameState.CG ||
                gameSt == GameStateManager.GameState.UI ||
                gameSt == GameStateManager.GameState.Saving ||
                gameSt == GameStateManager.GameState.ModalUI)
            {
                return;
            }
            if (NearCamera.isfish)
            {
                LookAtTargetActor();
                return;
            }
            // Applies a DistanceMax lowered by SetCameraCanShu immediately rather than waiting for
            // smoothing.
            if (Distance > DistanceMax)
            {
                Distance = DistanceMax;
                preOccludedDistance = DistanceMax;
            }

            // Each pass recomputes the position and, if blocked, shortens Distance by
            // OcclusionDistanceStep; e.g. with MaxOcclusionChecks 10, passes 1 to 9 step in by 0.5
            // each and pass 10 snaps to the hit distance and stops.
            int count = 0;
            do
            {
                CalculateDesiredPosition();
                count++;
            } while (CheckIfOccluded(count));

            // Input is read after positioning, so a new angle or zoom takes effect from the next
            // frame's calculation.
            HandlePlayerInput();
            UpdatePosition();
            DisplayColorLine();
            HiddenPerson();
            HiddenWeapon();
        }
    }


    // 处理玩家输入 镜头变化
    private void HandlePlayerInput()
    {
        GameStateManager.GameState gameSt = gameState.getCurrState();
        // Rotation and zoom are ignored in Talking, CG and Saving states.
        if (gameSt != GameStateManager.GameState.Talking && gameSt != GameStateManager.GameState.CG && gameSt!=GameStateManager.GameState.Saving)
        {
            var deadZone = 0.01f;
            if (Input.GetMouseButton(1)) // 顺便此方式会导致2D UI鼠标模式下右侧菜单拖动失败 采用鼠标右键时移动
            {
                mouseX += Input.GetAxis("Mouse X") * X_mouseSensitivity;
                // Subtracting mouse Y means moving the mouse up lowers pitch and tilts the camera
                // upward.
                mouseY -= Input.GetAxis("Mouse Y") * Y_mouseSensitivity;
            }

            // 限制 Y 轴范围
            mouseY = Helper.ClampAngle(mouseY, Y_minLimit, Y_maxLimit);

            // 鼠标滚轮上下调整镜头距(角色)离
            if (Input.GetAxis("Mouse ScrollWheel") < -deadZone || Input.GetAxis("Mouse ScrollWheel") > deadZone)
            {
                // Example: Distance 3 and a wheel axis of 0.1 give 3 - 0.7 = 2.3, clamped to [2,
                // DistanceMax]. Writing preOccludedDistance and nowDistance too keeps the zoom
                // through occlusion and lets SetCameraInfo save it.
                desiredDistance = Mathf.Clamp(Distance - Input.GetAxis("Mouse ScrollWheel") * MouseWheelSensitivity, DistanceMin, DistanceMax);
                preOccludedDistance = desiredDistance;
                nowDistance = desiredDistance;
                distanceSmooth = DistanceSmooth;
            }
        }


    }

    /// <summary>
    /// Enters scripted mode: setPos places the camera and computes wantPos, then LateUpdate
    /// animates it through LookAtTargetActor.
    /// </summary>
    public static void ResetViewAngle(int direction)
    {
        myCamera.direction = direction;
        myCamera.isResActor = true;
        myCamera.setPos();
    }

    public static void FinishViewReSet()
    {
        if (myCamera.isResActor)
            myCamera.isResActor = false;
    }
    /// <summary>
    /// Direction -1 restores the Normal state and the main UI, snaps the camera behind the main
    /// actor and leaves scripted mode without moving.
    /// </summary>
    public void LookAtTargetActor()
    {
        if (direction == -1)
        {
            gameState.setCurrState(GameStateManager.GameState.Normal);
            FightUIInterface.uiInterface.ShowMiniMap();
            GameObject uiFlag = GameObject.Find("PlayerHead");
            uiIntface = uiFlag.GetComponent<FightUIInterface>();
            uiIntface.ShowMiniMap();
            FightUIInterface.SetMainWindow(true);
            FightUIInterface.UpdataPlayMsg(UIUpdateDataType.All, 0);
            FightUIInterface.CurrentTaskStates(false);
            SetCameraBehide();
            isResActor = false;
            return;
        }        

        // Eases toward wantPos; within 0.1 units the orbit state is synced from the current
        // transform so orbit control resumes without a jump.
        transform.position = Vector3.SmoothDamp(transform.position, wantPos, ref velocity, smoothmove * Time.deltaTime);
        if (Vector3.Distance(wantPos, transform.position) < 0.1f)
        {
            isResActor = false;
            mouseX = transform.eulerAngles.y;
            mouseY = transform.eulerAngles.x;
            position = transform.position;
            desiredPosition = transform.position;
            // All three distances are set to the real camera-to-target distance, so no smoothing
            // or pre-occlusion restore is pending on handover.
            desiredDistance = Distance = preOccludedDistance = Vector3.Distance(transform.position, TargetLookAt.position);

        }

        if(direction==2)
            transform.LookAt(TargetLookAt.position+TargetLookAt.right*targetOffset);
        else
            transform.LookAt(TargetLookAt);
    }

    /// <summary>
    /// Caches the main actor and aligns TargetLookAt's rotation with it so forward and right are
    /// actor-relative; the start distance is capped at 10.
    /// </summary>
    private void setPos()
    {        
        if (ZhuJiao == null)
        {
            ZhuJiao = Main.actorMgr.GetMajor();
            if (ZhuJiao == null)
                return;
        }

        float distance = Vector3.Distance(transform.position, TargetLookAt.position);
        TargetLookAt.localEulerAngles = ZhuJiao.moveCtrl.GetTransform().localEulerAngles;
        if (distance > 10)
        {
            distance = 10;
        }
        if (direction == 3)
        {
            // Direction 3: pivot 2 units above the actor, camera 4 units behind and 0.6 higher,
            // and the target point 0.5 above that, so the camera rises slightly.
            TargetLookAt.position = ZhuJiao.moveCtrl.GetTransform().position + new Vector3(0f, 2f, 0f);
            TargetLookAt.localEulerAngles = ZhuJiao.moveCtrl.GetTransform().localEulerAngles;
            transform.position = TargetLookAt.position + ZhuJiao.moveCtrl.GetTransform().forward * -4;
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);
            wantPos = transform.position + new Vector3(0f, 0.5f, 0f);
        }
        else if (direction == 2)
        {

            transform.position = TargetLookAt.position + TargetLookAt.forward * -1*distance;
            transform.position = new Vector3(transform.position.x, TargetLookAt.position.y + .6f, transform.position.z);


            Quaternion rot=Quaternion.Euler(0,20,0);
            // Direction 2: the forward axis is turned 20 degrees of yaw, scaled by -1.3 and
            // shifted 1.89 to the right, at 0.64 above the pivot.
            wantPos = TargetLookAt.position + rot * TargetLookAt.forward * wantDistanceOffset+TargetLookAt.right*wantOffset;
            wantPos.y = TargetLookAt.position.y + wantHeightOffset;
        }
        else
        {
            // Example for direction 1 and distance 5: start 5 units in front and 2 units up, then
            // glide to 4 units in front and 1.5 up.
            transform.position = TargetLookAt.position + TargetLookAt.forward * direction * distance;
            transform.position = new Vector3(transform.position.x, TargetLookAt.position.y + distance * 0.4f, transform.position.z);
            wantPos = TargetLookAt.position + TargetLookAt.forward * 4 * direction;
            wantPos.y = TargetLookAt.position.y + 1.5f;
        }
    }    


    // 定义镜头所在位置
    private void CalculateDesiredPosition()
    {
        // 判断此前是否被移除遮挡
        ResetDesiredDistance();

        // 根据 偏移的 Distance 重新定义镜头位置
        Distance = Mathf.SmoothDamp(Distance, desiredDistance, ref velDistance, DistanceSmooth);

        // Distance is eased toward desiredDistance with DistanceSmooth before the position is
        // built from pitch and yaw.
        desiredPosition = CalculatePosition(mouseY, mouseX, Distance);
    }

    /// <summary>
    /// 计算镜头偏移后的位置
    /// </summary>
    /// <returns>传入镜头偏移参数后的 新的镜头位置</returns>
    /// <param name="rotationX">Rotation X.</param>
    /// <param name="rotationY">Rotation Y.</param>
    /// <param name="distance">Distance.</param>
    private Vector3 CalculatePosition(float rotationX, float rotationY, float distance)
    {
        // Offset straight back along -Z, then rotated; at pitch 0, yaw 0 and distance 3 the camera
        // sits 3 units behind the target on world -Z.
        Vector3 direction = new Vector3(0, 0, -distance);

        Quaternion rotation = Quaternion.Euler(rotationX, rotationY, 0);
        return TargetLookAt.position + rotation * direction;
    }

    private bool CheckIfOccluded(int count)
    {
        bool isOccluded = false;

        // -1 means clear; any other value is the nearest blocking hit measured from the target.
        float nearestHitDistance = CheckCameraPoints(TargetLookAt.position, desiredPosition);

        // reset the Distance, and loop the checkPoints method 
        if (nearestHitDistance != -1)
        {
            // set max check  loop count
            if (count < MaxOcclusionChecks)
            {
                isOccluded = true;
                Distance -= OcclusionDistanceStep;

                if (Distance < 0.25f)
                {
                    Distance = 0.25f;
                }
            }
            else
            {
                // Past the check limit, jumps straight to just inside the nearest hit, minus the
                // main camera's near clip distance.
                Distance = nearestHitDistance - Camera.main.nearClipPlane;
            }
            // Remember  the DesiredDistance
            desiredDistance = Distance;

            distanceSmooth = DistanceResumeSmooth;
        }
        
        return isOccluded;
    }

    


    /// <summary>
    /// 射线检测 返回达到 TargetPoint 的最短距离
    /// </summary>
    /// <returns>The camera points.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    private float CheckCameraPoints(Vector3 from, Vector3 to)
    {
        float nearestDistance = -1;
        RaycastHit hitInfo;

        Helper.ClipPlanePoints clipPlane= Helper.ClipPlaneAtNear(to);
        // 对近裁剪面四个角作射线检测
        // 判断位置 处在hit到的物体附近 并且不是"Player" tag，则取距离最近的那个
        // Linecast 用来检测 from 和 around 中间是否有 camera clip 内的障碍物
        if (Physics.Linecast(from, clipPlane.UpperLeft, out hitInfo, cameraLayer.value)&& hitInfo.collider.tag!="Player")
        {
            nearestDistance = hitInfo.distance;
        }
        if (Physics.Linecast(from, clipPlane.LowerLeft, out hitInfo, cameraLayer.value) && hitInfo.collider.tag != "Player")
        {
            if (hitInfo.distance < nearestDistance || nearestDistance == -1)
            {
                nearestDistance = hitInfo.distance;
            }
        }
        if (Physics.Linecast(from, clipPlane.UpperRight, out hitInfo, cameraLayer.value) && hitInfo.collider.tag != "Player")
        {
            if (hitInfo.distance < nearestDistance || nearestDistance == -1)
            {
                nearestDistance = hitInfo.distance;
            }
        }
        if (Physics.Linecast(from, clipPlane.LowerRight, out hitInfo, cameraLayer.value) && hitInfo.collider.tag != "Player")
        {
            if (hitInfo.distance < nearestDistance || nearestDistance == -1)
            {
                nearestDistance = hitInfo.distance;
            }
        }

        // 从 from 点到 with nearCameraClip 指定 位置的线对象进行碰撞检测
        if (Physics.Linecast(from, to + transform.forward * -GetComponent<Camera>().nearClipPlane, out hitInfo, cameraLayer.value) && hitInfo.collider.tag != "Player")
        {
            if (hitInfo.distance < nearestDistance || nearestDistance == -1)
            {
                nearestDistance = hitInfo.distance;
            }
        }

        return nearestDistance;
    }

    /// <summary>
    /// Only when occlusion has pulled the camera in, it probes the player's preferred distance and
    /// restores it if that spot is clear or the hit lies beyond it.
    /// </summary>
    private void ResetDesiredDistance()
    {
        if (desiredDistance < preOccludedDistance)
        {
            Vector3 nowPosition = CalculatePosition(mouseY, mouseX, preOccludedDistance);

            float nowDistance = CheckCameraPoints(TargetLookAt.position, nowPosition);

            if (nowDistance == -1 || nowDistance > preOccludedDistance)
            {
                desiredDistance = preOccludedDistance;
            }
        }
    }

    /// <summary>
    /// Each axis is damped on its own; x and z share X_smooth, and y uses Y_smooth.
    /// </summary>
    private void UpdatePosition()
    {
        float x = Mathf.SmoothDamp(position.x, desiredPosition.x, ref velX, X_smooth);
        float y = Mathf.SmoothDamp(position.y, desiredPosition.y, ref velY, Y_smooth);
        float z = Mathf.SmoothDamp(position.z, desiredPosition.z, ref velZ, X_smooth);
        position = new Vector3(x, y, z);

        // then set the position and distance we received
        transform.position = position;
        transform.LookAt(TargetLookAt);
    }

    /// <summary>
    /// Seeds the orbit from the transform's angles, and takes the distance from Main.CameraDistance
    /// when nonzero, otherwise from startDistance. All three distance fields are set equal.
    /// </summary>
    private void Reset()
    {
        mouseX = transform.eulerAngles.y;
        mouseY = transform.eulerAngles.x + 30; // 调整初始状态为向上 起到以下而上的效果
        if (Main.CameraDistance == 0)
        {
            Distance = startDistance;
        }
        else
        {
            Distance = Main.CameraDistance;
        }
        desiredDistance = Distance;
        preOccludedDistance = Distance;
        nowDistance = Distance;
    }

    public void SetTargetLookAt(Transform target)
    {
        TargetLookAt = target;
    }

    /// <summary>
    /// Copies the actor's rotation first so Reset derives yaw and pitch from the actor's facing,
    /// placing the orbit behind it.
    /// </summary>
    public void SetCameraBehide()
    {
        Actor actor = Main.actorMgr.GetMajor();
        if (actor!=null)
        {
            transform.rotation = actor.moveCtrl.GetTransform().rotation;
            Main.cameraMgr.isset = true;
            Reset();
        }
    }
    /// <summary>
    /// Stores the current zoom for Start and Reset to reuse; raising the cached position makes the
    /// next UpdatePosition damp down from 3 units higher.
    /// </summary>
    public void SetCameraInfo()
    {
        Main.CameraDistance = nowDistance;
        //fix the camera position
        position.y = position.y + 3;
    }
    /// <summary>
    /// 保证场景内只有一个 Camara MainCamera
    /// </summary>
    /// <param name="Target"></param>
    public static void UseExistingOrCrateNewMainCamera(Transform Target)
    {
        // Uses the camera tagged MainCamera if present, or else builds one, then attaches
        // NearCamera if missing and records it in myCamera.
        GameObject MainCamera;
        if (Camera.main != null)//返回标记有MainCamera的摄像机
        {
            MainCamera = Camera.main.gameObject;//有则使用这个 MainCamera 来操作镜头
        }
        else
        {
            MainCamera = new GameObject("Main Camera");//无则增加一个，不建议！
            MainCamera.AddComponent("Camera");
            MainCamera.tag = "MainCamera";
        }

        myCamera = MainCamera.GetComponent<NearCamera>();
        if (myCamera == null)
        {
            MainCamera.AddComponent("NearCamera");
            myCamera = MainCamera.GetComponent<NearCamera>();
        }

        // Transform.Find searches the target's children by name; if nothing matches, TargetLookAt
        // becomes null and LateUpdate stops early.
        Transform target = Target.Find("targetLookAt"); // 此处可以设置镜头瞄准位置的偏移量 修改此 Y值即可
        myCamera.TargetLookAt = target;
    }

    // 用于设置摄像机移动范围
    public void SetCameraCanShu(float MinAngle, float MaxAngle, float distance)
    {
        DistanceMax = distance;

        if (Distance > DistanceMax)
        {
            desiredDistance = distance;
            preOccludedDistance = distance;
            distanceSmooth = DistanceSmooth;
        }

        Y_maxLimit = MaxAngle;
        Y_minLimit = MinAngle;


    }

    /// <summary>
    /// 红线手动高亮关键位置 在动图中使用
    /// </summary>
    public void DisplayColorLine()
    {
        // raycast for transparentObj Tag
        RaycastHit hitInfo;
        // A hit tagged transparentObj between camera and target outlines the main actor. Any other
        // hit, or no hit, removes the outline only once lastHitObj has been recorded.
        if (Physics.Linecast(transform.position, TargetLookAt.position, out hitInfo, tranPlayerLayer.value))
        {

            GameObject currentHitObj = hitInfo.collider.gameObject;
            string tag = currentHitObj.tag;
            switch (tag)
            {
                case "transparentObj":

                    // draw second outline level for player
                    Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject.GetComponent<OutlineSelect>().doSelect();
                    
                    // record the last hitted obj
                    lastHitObj = currentHitObj;
                    break;

                default:
                    // dispell second outline level for last hitted obj
                    if (lastHitObj != null)
                    {
                        Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject.GetComponent<OutlineSelect>().doDisselect();
                    }
                    break;
            }

        }
        else
        {
            // dispell second outline level for last hitted obj
            if (lastHitObj != null)
            {
                Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject.GetComponent<OutlineSelect>().doDisselect();
            }
        }

    }
    /// <summary>
    /// Removes the main actor's outline without checking lastHitObj.
    /// </summary>
    public void HidenColorLine()
    {
        Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject.GetComponent<OutlineSelect>().doDisselect();
    }
    public void HiddenPerson()
    {
        // sharedMaterial is edited, so the alpha change reaches every renderer using the same
        // material. Under the threshold with displayModel set, nothing changes.
        if (Distance < hiddenPersonDis && !displayModel)
        {
            GameObject actorController = Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject;
            SkinnedMeshRenderer[] skinnedMeshRenderers = actorController.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
            {
                Material mat = renderer.sharedMaterial;
                mat.SetFloat("_Alpha", 0.2f); ;
            }
        }
        if (Distance >= hiddenPersonDis)
        {
            GameObject actorController = Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject;
            SkinnedMeshRenderer[] skinnedMeshRenderers = actorController.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
            {
                Material mat = renderer.sharedMaterial;
                mat.SetFloat("_Alpha", 1f); ;
            }
        }
    }
    public void HiddenWeapon()
    {
        // Mirrors HiddenPerson for the weapon, reading the MeshRenderer on the weapon's root
        // object; a missing weapon is skipped.
        if (Distance < hiddenPersonDis && !displayModel)
        {
            GameObject _weapon = Main.actorMgr.GetMajor().equipCtrl.GetWeaponObj();
            if (_weapon != null)
            {
                MeshRenderer renderer = _weapon.GetComponent<MeshRenderer>();
                Material mat = renderer.sharedMaterial;
                mat.SetFloat("_Alpha", 0.2f); ;
            }

        }
        if (Distance >= hiddenPersonDis )
        {
            GameObject _weapon = Main.actorMgr.GetMajor().equipCtrl.GetWeaponObj();
            if (_weapon != null)
            {
                MeshRenderer renderer = _weapon.GetComponent<MeshRenderer>();
                Material mat = renderer.sharedMaterial;
                mat.SetFloat("_Alpha", 1f); ;
            }
        }
    }

    public void DisplayPerson()
    {
        GameObject actorController = Main.actorMgr.GetMajor().moveCtrl.GetTransform().gameObject;
        SkinnedMeshRenderer[] skinnedMeshRenderers = actorController.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
        {
            Material mat = renderer.sharedMaterial;
            mat.SetFloat("_Alpha", 1f); ;
        }
        // Remains true until LateUpdate sees a state other than UI or Talking.
        displayModel = true;
    }

    public void DisplayWeapon()
    {
        GameObject _weapon = Main.actorMgr.GetMajor().equipCtrl.GetWeaponObj();
        if (_weapon != null)
        {
            MeshRenderer renderer = _weapon.GetComponent<MeshRenderer>();
            Material mat = renderer.sharedMaterial;
            mat.SetFloat("_Alpha", 1f); ;
        }
        displayModel = true;
    }


    public void FightShakeCamera()
    {
        // Saves the terrain's current pose as the rest point for the jitter in Update; it returns
        // without effect when no SceneTerrain-tagged object exists.
        GameObject terrainObj = GameObject.FindWithTag("SceneTerrain");
        if (terrainObj == null)
            return;
        terrain = terrainObj.transform;
        originPosition = terrain.position;
        originRotation = terrain.rotation;
        shake_intensity = 0.03f;

    }


    public void FightCutCamera()
    {

        // Update freezes timeScale while this decays by 0.006 per frame, about five frames.
        cut_intensity = 0.03f;
    }
        
}
