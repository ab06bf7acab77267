/*
 * A UITweener that interpolates a float from `from` to `to` and writes it to an optional sprite's
 * fillAmount on each update.
 */
using UnityEngine;

public class CustomOneToZeroTween : UITweener
{
    public GameObject enterFrameObj;
    public string enterFrameFun;

    UISprite uiSpObjs;
    float currTweenNumer;
    public SkillUIData itemData;

    public UISprite uiSpObj
    {
        set
        {
            uiSpObjs = value;
        }
        get
        {
            return uiSpObjs;
        }
    }
    public float from = 1;
    public float to = 1;
    public float currTweenNum
    {
        set
        {
            currTweenNumer = value;
        }
        get
        {
            return currTweenNumer;
        }
    }

    /// <summary>
    /// Each update stores the value in currTweenNum and sends enterFrameFun to enterFrameObj with
    /// this tween as the argument; a missing receiver is not an error. It then sets
    /// uiSpObj.fillAmount. From 1 to 0.4 at factor 0.5 gives 0.7.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        currTweenNum = (float)Mathf.Lerp(from, to, factor);

        if (enterFrameObj != null && !string.IsNullOrEmpty(enterFrameFun))
        {
            enterFrameObj.SendMessage(enterFrameFun, this, SendMessageOptions.DontRequireReceiver);
        }

        if (uiSpObj != null)
        {
            uiSpObj.fillAmount = currTweenNum;
        }
    }
}
