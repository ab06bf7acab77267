/*
 * Each Update puts the camera at the target's position raised by eyeHeight and copies the target's
 * rotation exactly, so the view turns with the target with no smoothing.
 */
using UnityEngine;

/// <summary>
/// 第一人称镜头: 放在目标眼睛高度, 朝向与目标相同
/// </summary>
public class FirstCamera
{
    public float eyeHeight = 1.6f;

    private Transform cam;
    private Transform target;

    public void Init(Transform i_cam, Transform i_target)
    {
        cam = i_cam;
        target = i_target;
    }

    public void Update()
    {
        // Until Init has supplied both transforms, Update leaves the camera untouched.
        if (cam == null || target == null)
            return;
        cam.position = target.position + Vector3.up * eyeHeight;
        cam.rotation = target.rotation;
    }
}
