/*
 * Caches focus objects by id. A lookup searches every child of 10_DesignLevel, inactive ones
 * included, and takes the first Transform whose name equals the id. Only hits are cached, so a
 * missing id is searched for again on each call.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 景深焦点物体: 在本场景 10_DesignLevel 下按 id 找到的物体, 换场景时清空.
/// </summary>
public class BlurManager
{
    private Hashtable htFocusObj = new Hashtable();

    public void ResetBlurObj()
    {
        htFocusObj.Clear();
    }

    public Transform GetFocusObj(int id)
    {
        if (htFocusObj.Contains(id))
        {
            return (Transform)htFocusObj[id];
        }
        Transform ret = null;
        GameObject level = GameObject.Find("10_DesignLevel");
        if (level != null)
        {
            foreach (Transform tf in level.GetComponentsInChildren<Transform>(true))
            {
                if (tf.name == id.ToString())
                {
                    ret = tf;
                    break;
                }
            }
        }
        if (ret != null)
        {
            htFocusObj[id] = ret;
        }
        return ret;
    }
}
