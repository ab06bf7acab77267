/*
 * Shows the scene name on the minimap and stretches its background to fit. ShowText does nothing
 * until Awake has stored the instance.
 */
using UnityEngine;

/// <summary>
/// 小地图上的场景名: 背景图按文字宽度伸缩.
/// </summary>
public class AutoScaleBG : MonoBehaviour
{
    private static AutoScaleBG thisObj;
    private UILabel nameLa;
    private UISprite bgSp;
    private float spaceWidth = 20f;     //文字两边留空

    private void Awake()
    {
        thisObj = this;
        nameLa = transform.Find("Label").GetComponent<UILabel>();
        bgSp = transform.Find("BGSprite").GetComponent<UISprite>();
    }

    public static void ShowText(string msg)
    {
        if (thisObj == null)
        {
            return;
        }
        thisObj.nameLa.text = msg;
        Vector3 scale = thisObj.bgSp.transform.localScale;
        // The label's relativeSize times its x scale gives the text width, plus 20 for padding.
        // Example: a relative width of 5 at scale 16 gives 80 + 20 = 100.
        scale.x = thisObj.nameLa.relativeSize.x * thisObj.nameLa.transform.localScale.x + thisObj.spaceWidth;
        thisObj.bgSp.transform.localScale = scale;
    }
}
