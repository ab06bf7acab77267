/*
 * Holds pitch limits and distance values for the free camera as serializable data; Init only
 * stores the camera and target transforms.
 */
using UnityEngine;

/// <summary>
/// 自由镜头的参数 (镜头本身由NearCamera控制): 俯仰角范围和距离
/// </summary>
[System.Serializable]
public class FreeCamera
{
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float maxdistance = 10f;
    /// <summary>
    /// Starts equal to maxdistance.
    /// </summary>
    public float curdistance = 10f;

    private Transform cam;
    private Transform target;

    public void Init(Transform i_cam, Transform i_target)
    {
        cam = i_cam;
        target = i_target;
    }
}
