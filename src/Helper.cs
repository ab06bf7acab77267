/*
 * Camera helpers. ClampAngle brings an angle in degrees into (-360, 360) and then clamps it.
 * ClipPlaneAtNear returns the four near-plane corners of the main camera as if it stood at pos,
 * using the camera's current orientation.
 */
using UnityEngine;

/// <summary>
/// 镜头辅助计算
/// </summary>
public static class Helper
{
    public struct ClipPlanePoints
    {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
        public Vector3 LowerLeft;
        public Vector3 LowerRight;
    }

    // 角度限制在[min, max], 先归到(-360, 360)
    public static float ClampAngle(float angle, float min, float max)
    {
        // For example, 725 becomes 5 before clamping; values already inside the range are not
        // wrapped, so -350 with limits [-20, 80] clamps to -20.
        while (angle < -360f)
            angle += 360f;
        while (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    // 主镜头放在pos时近裁剪面的四个角
    public static ClipPlanePoints ClipPlaneAtNear(Vector3 pos)
    {
        ClipPlanePoints points = new ClipPlanePoints();
        Camera cam = Camera.main;
        // Without a main camera, all four corners are the zero vector.
        if (cam == null)
            return points;
        Transform tr = cam.transform;
        float distance = cam.nearClipPlane;
        // Height and width are half-extents: with a 0.3 near plane and a 60° field of view, height
        // = 0.3 × tan 30° ≈ 0.173.
        float height = distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float width = height * cam.aspect;
        // The camera's current forward, right and up axes are used, so only the position is
        // replaced by pos.
        Vector3 center = pos + tr.forward * distance;
        points.UpperLeft = center - tr.right * width + tr.up * height;
        points.UpperRight = center + tr.right * width + tr.up * height;
        points.LowerLeft = center - tr.right * width - tr.up * height;
        points.LowerRight = center + tr.right * width - tr.up * height;
        return points;
    }
}
