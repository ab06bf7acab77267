/*
 * Shows one button of a group as pressed. OnClickSelectedSystem presses the clicked button and
 * resets all the others, including inactive ones, and ClearData resets them all.
 */
using UnityEngine;

/// <summary>
/// 系统界面左边的按钮组(LeftButtonGrid): 选中的按钮显示按下状态.
/// </summary>
public class SystemButtonStateSet : MonoBehaviour
{
    public void OnClickSelectedSystem(GameObject go)
    {
        foreach (UIImageButton btn in GetComponentsInChildren<UIImageButton>(true))
        {
            // A button matches if it is the clicked object itself or a direct child of it.
            SetButtonState(btn, btn.transform == go.transform || btn.transform.parent == go.transform);
        }
    }

    public void ClearData()
    {
        foreach (UIImageButton btn in GetComponentsInChildren<UIImageButton>(true))
        {
            SetButtonState(btn, false);
        }
    }

    //按钮是否可以点击
    public void SetBoxEnabled(bool flg, GameObject go)
    {
        // go must have a BoxCollider. GetComponentInChildren also checks go itself.
        go.GetComponent<BoxCollider>().enabled = flg;
        UIImageButton btn = go.GetComponentInChildren<UIImageButton>();
        if (btn != null)
        {
            btn.enabled = flg;
        }
    }

    private void SetButtonState(UIImageButton btn, bool isSelected)
    {
        // The selected button's UIImageButton is turned off and its sprite is set to pressed.
        // MakePixelPerfect then resizes the sprite to its native size.
        btn.enabled = !isSelected;
        btn.target.spriteName = isSelected ? btn.pressedSprite : btn.normalSprite;
        btn.target.MakePixelPerfect();
    }
}
