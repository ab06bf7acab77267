/*
 * Maps a CustomScrollBar's 0 to 1 value onto whole steps. Each time the step changes, it notifies
 * eventReceiver through SendMessage with no argument.
 */
using UnityEngine;

/// <summary>
/// 分格的滚动条(与 CustomScrollBar 在同一物体): 0 到 totalStepPoint 格; 拖到新的一格时向 eventReceiver 发 functionName.
/// </summary>
public class ScrollBarReceiveEvent : MonoBehaviour
{
    [HideInInspector]
    public int totalStepPoint;
    public GameObject eventReceiver;
    public string functionName = "SetCurrentPage";
    private CustomScrollBar scrollBar;
    private int savePosition;

    private CustomScrollBar GetBar()
    {
        if (scrollBar == null)
        {
            scrollBar = GetComponent<CustomScrollBar>();
        }
        return scrollBar;
    }

    public int currPosition
    {
        // The value is multiplied by the step count and rounded. With 4 steps, 0.6 gives 2.4, read
        // as step 2. With no steps the result stays 0.
        get { return totalStepPoint > 0 ? Mathf.RoundToInt(GetBar().scrollValue * totalStepPoint) : 0; }
    }

    public void SetScrollValuePoint(int point)
    {
        // Storing the point first keeps Update from sending an event for a change made from code.
        savePosition = point;
        GetBar().scrollValue = totalStepPoint > 0 ? (float)point / totalStepPoint : 0f;
    }

    private void Update()
    {
        if (eventReceiver != null && currPosition != savePosition)
        {
            savePosition = currPosition;
            // With DontRequireReceiver, a receiver that lacks the method causes no error.
            eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
