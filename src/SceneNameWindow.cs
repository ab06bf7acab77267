/*
 * Shows a scene-title banner: one second after PlayTween, if the font atlas holds a sprite named
 * after the scene, that sprite is shown with left and right ornaments placed by the length of the
 * localized name. All three fade in over tweenTime, stay for showTime, then fade out, and the
 * window deactivates. The font tween's finish callback drives this sequence, with tweenCount
 * telling the fade-in apart from the fade-out.
 */
using UnityEngine;

/// <summary>
/// 场景切换的名字
/// </summary>
public class SceneNameWindow : MonoBehaviour
{
    TweenAlpha leftTween, fontTween, rightTween;   //左标注 文件 右标注
    UISprite fontSp;
    float showTime = 5;  //显示时间
    float tweenTime = 1;  //动画时间
    /// <summary>
    /// 0 while fading in and 1 while fading out; TweenOver resets it after the fade-out.
    /// </summary>
    int tweenCount;  //动画次数
    string currSceneName;

    Transform leftTrans, rightTrans;

    /// <summary>
    /// Static, so it is shared by all instances: the SanYuanLou banner is shown once, and again
    /// only after some other scene has been announced.
    /// </summary>
    public static bool isShowSYLFont = true;
    public void InitAwake()
    {
        leftTween = transform.Find("ScreenAnchor/SceneTweenUI/LeftSprite").GetComponent<TweenAlpha>();
        fontSp = transform.Find("ScreenAnchor/SceneTweenUI/FontSprite").GetComponent<UISprite>();
        fontTween = fontSp.GetComponent<TweenAlpha>();
        rightTween = transform.Find("ScreenAnchor/SceneTweenUI/RightSprite").GetComponent<TweenAlpha>();

        leftTrans = leftTween.transform;
        rightTrans = rightTween.transform;

        // Only the font tween reports its finish here; the side tweens run for the same duration,
        // so one callback covers all three.
        fontTween.eventReceiver = gameObject;
        gameObject.SetActive(false);
    }

    public void PlayTween(string sceneName)
    {
        currSceneName = sceneName;

        if (currSceneName == "SanYuanLou")
        {
            if (!isShowSYLFont)
                return;
            isShowSYLFont = false;
        }
        else
        {
            isShowSYLFont = true;
        }        

        Invoke("DelayTimeShowSceneName", 1);        
    }

    private void DelayTimeShowSceneName()
    {
        CancelInvoke("DelayTimeShowSceneName");

        // If no sprite matches the scene name, nothing is shown and the window stays inactive.
        foreach (UIAtlas.Sprite item in fontSp.atlas.spriteList)
        {
            if (item.name == currSceneName)
            {
                fontSp.spriteName = currSceneName;
                fontSp.MakePixelPerfect();

                SetSceneNamePosition(currSceneName);

                gameObject.SetActive(true);
                Play(0, 1);
                fontTween.callWhenFinished = "TweenOver";
                break;
            }
        }
    }

    private void SetSceneNamePosition(string name)
    {
        string chinaName = MiniMapConfig.GetChinaSceneName(name);
        // Ornament offsets by name length are 5 to ±210, 4 to ±195, 3 to ±170 and 2 to ±153; any
        // other length keeps the previous positions.
        if (chinaName.Length == 5)
        {
            leftTrans.localPosition = new Vector3(-210, 0, 0);
            rightTrans.localPosition = new Vector3(210, 0, 0);
        }
        else if (chinaName.Length == 4)
        {
            leftTrans.localPosition = new Vector3(-195, 0, 0);
            rightTrans.localPosition = new Vector3(195, 0, 0);
        }
        else if (chinaName.Length == 3)
        {
            leftTrans.localPosition = new Vector3(-170, 0, 0);
            rightTrans.localPosition = new Vector3(170, 0, 0);
        }
        else if (chinaName.Length == 2)
        {
            leftTrans.localPosition = new Vector3(-153, 0, 0);
            rightTrans.localPosition = new Vector3(153, 0, 0);
        }

    }

    private void Play(float startIndex, float endIndex)
    {
        OnePlay(leftTween, startIndex, endIndex);
        OnePlay(fontTween, startIndex, endIndex);
        OnePlay(rightTween, startIndex, endIndex);
    }

    private void OnePlay(TweenAlpha alphaObj, float startIndex, float endIndex)
    {
        alphaObj.from = startIndex;
        alphaObj.to = endIndex;
        alphaObj.duration = tweenTime;
        alphaObj.Play(true);
        alphaObj.Reset();
    }

    private void TweenOver()
    {
        // The first finish is the fade-in, which schedules the fade-out; the second clears the
        // callback so later tweens do not reach here, and hides the window.
        if (tweenCount == 0)
            Invoke("ShowSceneNameTime", showTime);
        else
        {
            tweenCount = 0;
            gameObject.SetActive(false);
            fontTween.callWhenFinished = string.Empty;
            return;
        }
        tweenCount++;
    }

    private void ShowSceneNameTime()
    {
        CancelInvoke("ShowSceneNameTime");
        Play(1, 0);
    }
}
