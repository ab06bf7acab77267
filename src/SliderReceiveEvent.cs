/*
 * Reads and sets a UISlider as whole steps from 0 to totalStepPoint.
 */
using UnityEngine;

/// <summary>
/// 分格的滑动条(与 UISlider 在同一物体, 如画质): 0 到 totalStepPoint 格; UISlider 设了 numberOfSteps 时以它为准.
/// </summary>
public class SliderReceiveEvent : MonoBehaviour
{
    public int totalStepPoint = 5;
    private UISlider slider;

    private UISlider GetSlider()
    {
        if (slider == null)
        {
            slider = GetComponent<UISlider>();
            // This is read once, on first use. numberOfSteps counts positions, so 5 steps give 4
            // intervals and totalStepPoint becomes 4, overriding the inspector value.
            if (slider.numberOfSteps > 1)
            {
                totalStepPoint = slider.numberOfSteps - 1;
            }
        }
        return slider;
    }

    public int currPosition
    {
        // With 4 intervals, a value of 0.75 reads as step 3, and setting point 2 writes 0.5.
        get { return Mathf.RoundToInt(GetSlider().sliderValue * totalStepPoint); }
    }

    public void SetScrollValuePoint(int point)
    {
        GetSlider().sliderValue = (float)point / totalStepPoint;
    }
}
