/*
 * Each LateUpdate places this camera distance behind the float, along the horizontal line from the
 * major actor to the float, and height above it, then aims at the float. Init runs one update at
 * once so the view is placed immediately.
 */
using UnityEngine;

/// <summary>
/// 钓鱼镜头: 在浮漂上方height, 水平distance处看向浮漂
/// </summary>
public class CutCamare : MonoBehaviour
{
    private Transform fuPiao;
    private float height;
    private float distance;

    public void Init(Transform i_fuPiao, float i_height, float i_distance)
    {
        fuPiao = i_fuPiao;
        height = i_height;
        distance = i_distance;
        LateUpdate();
    }

    void LateUpdate()
    {
        if (fuPiao == null)
            return;
        Actor major = Main.actorMgr.GetMajor();
        // 从主角一侧看向浮漂
        Vector3 dir = major != null ? fuPiao.position - major.moveCtrl.GetPosition() : fuPiao.forward;
        dir.y = 0;
        // When the actor stands exactly above or at the float, the horizontal direction is zero
        // and has no usable normal, so forward is used instead.
        if (dir == Vector3.zero)
            dir = Vector3.forward;
        transform.position = fuPiao.position - dir.normalized * distance + Vector3.up * height;
        transform.LookAt(fuPiao.position);
    }
}
