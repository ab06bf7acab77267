/*
 * Each Update moves the camera smoothly toward a point distance behind the target along its facing
 * and height above it, then aims the camera at the target.
 */
using UnityEngine;

/// <summary>
/// 跟随镜头: 保持在目标身后distance, 高height处, 平滑跟随并看向目标
/// </summary>
public class FollowCamera
{
    public float height = 5.0f;
    public float distance = 10.0f;
    public float damping = 5.0f;

    private Transform cam;
    private Transform target;

    public void Init(Transform i_cam, Transform i_target)
    {
        cam = i_cam;
        target = i_target;
    }

    public void Update()
    {
        if (cam == null || target == null)
            return;
        Vector3 wantPos = target.position - target.forward * distance + Vector3.up * height;
        // The blend factor is deltaTime × damping, capped at 1: at 60 fps with damping 5 the
        // camera closes about 8% of the remaining gap each frame, and at very low frame rates it
        // snaps to wantPos.
        cam.position = Vector3.Lerp(cam.position, wantPos, Mathf.Clamp01(Time.deltaTime * damping));
        // Aims one unit above the target's origin rather than at its feet.
        cam.LookAt(target.position + Vector3.up);
    }
}
