using UnityEngine;

/// <summary>
/// 镜头控制由当前围绕的物体的容器视觉立方体控制旋转　rotation.
/// </summary>
public class ShipControlCamera : MonoBehaviour
{
    public Transform target; // The target to follow/射中船体或对戒运动的目标点．
    public float distance = 13.5f; // The distance to keep from the target
    public float height = 3.0f; // The height above the target targets height

    public float rotationDamping;
    public float heightDamping = 2.0f;  // How fast we reach the target height/chu 2.0f

    public Vector3 rotationMove = Vector3.zero; // rotations degress/

    public bool isRotation;

    private float rotationY = 0;

    public float CameraPos = 0;//target cube rotation

    public bool isAutoArrLengthMove = false;

    public bool isMoveToCamera = false;

    public Transform lookTarget = null;

    Transform CurCube = null;

    /// <summary>
    /// Only the position follows every frame; rotation is copied once, in SetCamareNewPos.
    /// </summary>
    void Update()
    {

        if (CurCube == null)
        {
            return;
        }
        transform.position = CurCube.position;
    }

    /// <summary>
    /// 当前所要看的容器物件．
    /// </summary>
    /// <param name="camCube"></param>
    public void SetCamareNewPos(Transform camCube)
    {
        CurCube = camCube;
        if (CurCube != null)
        {
            // Matching the anchor's rotation once makes the view turn with that object at the
            // moment it is chosen.
            transform.eulerAngles = CurCube.eulerAngles;
        }
    }
}
