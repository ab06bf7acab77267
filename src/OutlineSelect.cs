/*
 * Sets an outline width on all materials under this object. isSelected keeps repeated select or
 * deselect calls from walking the renderers again.
 */
using UnityEngine;

/// <summary>
/// 主角描边: 被透明物体挡住时画第二层描边(材质的 _Outline 宽度), 不挡时去掉.
/// </summary>
public class OutlineSelect : MonoBehaviour
{
    public float outlineWidth = 0.005f;
    private bool isSelected;

    public void doSelect()
    {
        if (!isSelected)
        {
            isSelected = true;
            SetOutline(outlineWidth);
        }
    }

    public void doDisselect()
    {
        if (isSelected)
        {
            isSelected = false;
            SetOutline(0f);
        }
    }

    private void SetOutline(float width)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            // Renderer.materials returns this renderer's own material instances, so only this
            // object's outline changes, not any shared material.
            foreach (Material mat in r.materials)
            {
                mat.SetFloat("_Outline", width);
            }
        }
    }
}
