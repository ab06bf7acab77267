/*
 * Maps a value from 0 to 1 onto the Foreground thumb's local y, from 0 down to -barLength. Setting
 * scrollValue clamps it and moves the thumb. Dragging subtracts delta.y divided by barLength, so
 * dragging down raises the value.
 */
using UnityEngine;

/// <summary>
/// 自定义滚动条: scrollValue 0(顶)到1(底), 拖动 Foreground 改变它; 长度取 Background 的高.
/// </summary>
public class CustomScrollBar : MonoBehaviour
{
    private Transform thumb;
    private float barLength = 100f;
    private float mValue;

    public float scrollValue
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            if (thumb != null)
            {
                thumb.localPosition = new Vector3(thumb.localPosition.x, -mValue * barLength, thumb.localPosition.z);
            }
        }
    }

    private void Awake()
    {
        thumb = transform.Find("Foreground");
        // The minimum of 1 prevents division by zero in OnDragThumb. Example: with barLength 200,
        // a drag of -50 adds 0.25.
        barLength = Mathf.Max(transform.Find("Background").localScale.y, 1f);
        UIEventListener.Get(thumb.gameObject).onDrag += OnDragThumb;
    }

    private void OnDragThumb(GameObject go, Vector2 delta)
    {
        scrollValue -= delta.y / barLength;
    }
}
