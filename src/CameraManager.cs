/*
 * Holds the components on the active main camera, plus effect flags that other code reads.
 * SetCamera binds to a camera object and adds MainGameCamera, TaskCameraControl and
 * HandleShakeCamera when they are missing; NearCamera is only looked up and may be null. Most
 * public methods forward straight to those components. getCameraData captures the camera position,
 * rotation and view mode, and after setCameraData they are applied on the next EnterScene. Turning
 * camera effects off forces both motion-blur flags off.
 */
using UnityEngine;

/// <summary>
/// 摄像机管理: 主摄像机上的 MainGameCamera(视角模式), TaskCameraControl(剧情镜头动画), NearCamera(第三人称),
/// HandleShakeCamera(震屏); 景深, 运动模糊等画面效果的开关状态; 存档时的镜头位置.
/// </summary>
public class CameraManager
{
    public GameObject nearCamera;
    public MainGameCamera mainCameraCS;
    public NearCamera nearCameraCS;
    public TaskCameraControl taskCameraCS;
    public HandleShakeCamera shakeCS;
    // 镜头已摆到主角身后 (进场景后), 自动存档区域等它
    public bool isset = false;

    // 画面效果(运动模糊,血屏)与精神分裂景深的设置开关
    public bool cameraEffect = true;
    public bool dofcEffect = true;
    // 剧情中关闭景深
    public bool dofcOpen = true;
    // 剧情景深
    public bool depthView = false;
    public Transform focusObj;
    public float focalSize;
    public float aperture;
    public float maxBlurDis;
    public float depthDistance;
    // 剧情运动模糊
    public bool camMotionBlur = false;
    public float camBlurDegree;
    public float camMinBlur;
    public float camMaxBlur;
    public bool motionBlur = false;
    public float blurDegree;

    private CameraArchive loadArchive;

    public void Init()
    {
        SetCamera(Main.GameMainCamera);
    }

    void SetCamera(GameObject go)
    {
        nearCamera = go;
        mainCameraCS = GetOrAdd<MainGameCamera>(go);
        taskCameraCS = GetOrAdd<TaskCameraControl>(go);
        shakeCS = GetOrAdd<HandleShakeCamera>(go);
        nearCameraCS = go.GetComponent<NearCamera>();
    }

    /// <summary>
    /// Used for every driven component except NearCamera, so those three always exist after
    /// SetCamera.
    /// </summary>
    static T GetOrAdd<T>(GameObject go) where T : Component
    {
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponent<T>();
        }
        return t;
    }

    // 进场景: 取本场景的主摄像机, 对准当前控制的角色, 恢复读档的镜头
    public void EnterScene()
    {
        Camera cam = GetMainCamera();
        // Camera.main is the enabled camera tagged MainCamera in the loaded scene. If there is
        // none, the fields are bound to Main.GameMainCamera again.
        SetCamera(cam != null ? cam.gameObject : Main.GameMainCamera);
        // Cleared on every scene entry. Nothing in this class sets it back to true.
        isset = false;
        taskCameraCS.EnterScene();
        ResetTarget();
        // The archive is applied after ResetTarget, so a loaded save's position and rotation
        // override the placement behind the actor.
        if (loadArchive != null)
        {
            nearCamera.transform.position = new Vector3(loadArchive.posX, loadArchive.posY, loadArchive.posZ);
            // The rotation is rebuilt from its four stored components exactly as they were saved.
            nearCamera.transform.rotation = new Quaternion(loadArchive.rotX, loadArchive.rotY, loadArchive.rotZ, loadArchive.rotW);
            SetCameraV(loadArchive.mode);
            // Cleared after use, so only the first scene entry after a load restores the saved
            // view.
            loadArchive = null;
        }
        // Reapplies the settings flags. With flagCameraEffect off, this also clears both
        // motion-blur flags.
        UpdateSSandCE();
    }

    public Camera GetMainCamera()
    {
        return Camera.main;
    }

    // 换控制角色或读档后重新对准
    public void ResetTarget()
    {
        // With no controlled actor, nothing is re-aimed, including MainGameCamera.Init.
        if (Main.actorMgr.GetCurControlActor() == null)
        {
            return;
        }
        mainCameraCS.Init();
        // NearCamera is fetched again here instead of using the cached field. The behind-the-actor
        // placement is skipped when the camera has none.
        nearCameraCS = nearCamera.GetComponent<NearCamera>();
        if (nearCameraCS != null)
        {
            nearCameraCS.SetCameraBehide();
        }
    }

    public CameraMode GetCameraV()
    {
        return mainCameraCS.GetCameraView();
    }

    public void SetCameraV(CameraMode mode)
    {
        mainCameraCS.SetCameraView(mode);
    }

    public void PlayCameraAni(string ani, string id)
    {
        taskCameraCS.PlayCameraAni(ani, id);
    }

    public bool StopCameraAni()
    {
        return taskCameraCS.StopCameraAni();
    }

    // 跳过剧情: 镜头动画不会播完, 直接走下一节点
    public void BreakCameraAni()
    {
        taskCameraCS.backCamera();
    }

    public void CYMShakeCamera()
    {
        shakeCS.CymStartShake();
    }

    public void RJZBShakeCamera1()
    {
        shakeCS.StartCommonShake1();
    }

    public void RJZBShakeCamera2()
    {
        shakeCS.StartCommonShake2();
    }

    public void startDepthView(bool open)
    {
        depthView = open;
    }

    public void setFocusObj(Transform tf, float i_focalSize, float i_aperture, float i_maxBlurDis)
    {
        focusObj = tf;
        focalSize = i_focalSize;
        aperture = i_aperture;
        maxBlurDis = i_maxBlurDis;
    }

    public void setDepthDistance(float dist, float i_focalSize, float i_aperture, float i_maxBlurDis)
    {
        depthDistance = dist;
        focalSize = i_focalSize;
        aperture = i_aperture;
        maxBlurDis = i_maxBlurDis;
    }

    public void OpenCamMotionBlur(float degree, float min, float max)
    {
        // This follows cameraEffect. While effects are off, the parameters are stored but the flag
        // stays false.
        camMotionBlur = cameraEffect;
        camBlurDegree = degree;
        camMinBlur = min;
        camMaxBlur = max;
    }

    public void CloseCamMotionBlur()
    {
        camMotionBlur = false;
    }

    public void OpenMotionBlur(float degree)
    {
        // Same rule as OpenCamMotionBlur: the flag can only become true while cameraEffect is on.
        motionBlur = cameraEffect;
        blurDegree = degree;
    }

    public void CloseMotionBlur()
    {
        motionBlur = false;
    }

    public void OpenOrCloseDOFC(bool open)
    {
        dofcOpen = open;
    }

    public void changeCameraEffect(GameObject cam, bool state)
    {
        cameraEffect = state;
        // Turning effects off also ends any running motion blur. Turning them on leaves both flags
        // off until the next Open call.
        if (!state)
        {
            camMotionBlur = false;
            motionBlur = false;
        }
    }

    public void changeCameraDOFC(GameObject cam, bool state)
    {
        dofcEffect = state;
    }

    // 画质改变后按设置重新开关画面效果
    public void UpdateSSandCE()
    {
        changeCameraEffect(nearCamera, Main.settingMgr.flagCameraEffect);
        changeCameraDOFC(nearCamera, Main.settingMgr.jingShenEffect);
    }

    public CameraArchive getCameraData()
    {
        CameraArchive data = new CameraArchive();
        data.mode = GetCameraV();
        // The mode is always read. Position and rotation are left unset when there is no camera
        // object.
        if (nearCamera != null)
        {
            Vector3 pos = nearCamera.transform.position;
            Quaternion rot = nearCamera.transform.rotation;
            data.posX = pos.x;
            data.posY = pos.y;
            data.posZ = pos.z;
            data.rotX = rot.x;
            data.rotY = rot.y;
            data.rotZ = rot.z;
            data.rotW = rot.w;
        }
        return data;
    }

    // 读档时场景还没载入, 进场景时再用
    public void setCameraData(CameraArchive data)
    {
        loadArchive = data;
    }
}
