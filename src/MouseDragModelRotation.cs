/*
 * On each NGUI drag, turns up to two transforms about their local Y axis by -delta.x × speed
 * degrees; a drag delta of 100 in x at speed 0.5 turns both by -50 degrees. A null target is
 * skipped.
 */
using UnityEngine;

/// <summary>
/// 界面3D模型: 鼠标拖动时左右转动 target(模型)和 target2(地板).
/// </summary>
public class MouseDragModelRotation : MonoBehaviour
{
    public Transform target;
    public Transform target2;
    public float speed = 0.5f;

    //NGUI 拖动消息
    private void OnDrag(Vector2 delta)
    {
        if (target != null)
        {
            target.Rotate(0f, -delta.x * speed, 0f, Space.Self);
        }
        if (target2 != null)
        {
            target2.Rotate(0f, -delta.x * speed, 0f, Space.Self);
        }
    }
}
