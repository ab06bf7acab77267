/*
 * Plays a timed splash sequence. First a text label fades in over two seconds, holds four seconds
 * and fades out. Next the logo movie plays for six seconds if it loaded. Last, two logo sprites
 * fade in together, hold and fade out. Each fade is a CustomOneToZeroTween, which calls back into
 * this object by method name: one for the per-frame alpha, one at the end. Counters tell each end
 * callback whether it is finishing a fade-in or a fade-out. oneTween is reused for the label and
 * the final logos, so its callback names are rewritten before each use. When the sequence ends,
 * the window hides and FightUIInterface.PlayLogEndShowEnterGame is called.
 */
using UnityEngine;

public class GameLogWindow : MonoBehaviour
{
    private UISprite bgSp;
    private UILabel gameTalkLa;
    private UISprite peldaTiaLogSp;
    private UISprite fenveMexLogSp;
    private UISprite obdelorLogSp;
    private CustomOneToZeroTween oneTween;
    private CustomOneToZeroTween twoTween;
    /// <summary>
    /// Counts finished label fades: 0 after the fade-in, 1 after the fade-out.
    /// </summary>
    private int tweenCount = 0;
    private int obdelorTweenCount = 0;
    private int fenvemexTweenCount = 0;
    private UITexture myTexture;
    MovieTexture textMovie;
    private bool isPlays = false;
    private Vector2 screenWH = Vector2.zero;
    /// <summary>
    /// Hold time between a fade-in finishing and its fade-out starting.
    /// </summary>
    private float tweenTime = 4f;
    /// <summary>
    /// Length of every fade.
    /// </summary>
    private float inoutTime = 2f;
    public void InitAwake()
    {
        bgSp = base.transform.Find("TweenUI/BGSprite").GetComponent<UISprite>();
        gameTalkLa = base.transform.Find("TweenUI/Label").GetComponent<UILabel>();
        gameTalkLa.enabled = false;
        obdelorLogSp = base.transform.Find("TweenUI/ObdeLorLog").GetComponent<UISprite>();
        obdelorLogSp.enabled = false;
        fenveMexLogSp = base.transform.Find("TweenUI/FenveMexAndPeldaTiaLog/FenveMexTexture").GetComponent<UISprite>();
        fenveMexLogSp.enabled = false;
        peldaTiaLogSp = base.transform.Find("TweenUI/FenveMexAndPeldaTiaLog/PeldaTiaSprite").GetComponent<UISprite>();
        peldaTiaLogSp.enabled = false;

        twoTween = base.transform.Find("TweenUI/TweenAlphaCon1").GetComponent<CustomOneToZeroTween>();
        oneTween = base.transform.Find("TweenUI/TweenAlphaCon0").GetComponent<CustomOneToZeroTween>();
        // The tweens call methods on this object by name string, so renaming FontEnd,
        // LabelEnterTween or the other callbacks breaks the sequence silently.
        twoTween.eventReceiver = base.gameObject;
        oneTween.eventReceiver = base.gameObject;
        twoTween.enterFrameObj = base.gameObject;
        oneTween.enterFrameObj = base.gameObject;
        myTexture = base.transform.Find("TweenUI/ObdeLorTexture").GetComponent<UITexture>();
        textMovie = (MovieTexture)Resources.Load("UIResource/ObdeLorLog/logo", typeof(MovieTexture));
        if (textMovie != null)
        {
            textMovie.loop = false;//设置这个参数很重要
            myTexture.mainTexture = textMovie;
        }
        myTexture.gameObject.SetActive(false);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// screenWH starts at zero, so the first Update after activation always resizes. The background
    /// is scaled 200 past the screen, so 1920×1080 gives 2120×1280.
    /// </summary>
    void Update()
    {
        if (screenWH.x != Screen.width || screenWH.y != Screen.height)
        {
            bgSp.transform.localScale = new Vector3(Screen.width + 200, Screen.height + 200, 1);
            screenWH = new Vector2(Screen.width, Screen.height);
        }
    }
    public void StartPlay()
    {
        base.gameObject.SetActive(true);
        bgSp.transform.localScale = new Vector3(Screen.width + 200, Screen.height + 200, 1);
        // Only the first fade-in gets a delay; PlayOut calls Play with the default delay of 0.
        Play(0, 1, 1.0f);
    }
    private void Play(float startIndex, float endIndex,float delays=0)
    {
        oneTween.callWhenFinished = "FontEnd";
        oneTween.enterFrameFun = "LabelEnterTween";
        oneTween.duration =inoutTime;
        oneTween.delay = delays;
        oneTween.from = startIndex;
        oneTween.to = endIndex;
        gameTalkLa.enabled =true;
        oneTween.Play(true);
        oneTween.Reset();
    }
    private void LabelEnterTween()
    {
        gameTalkLa.alpha = oneTween.currTweenNum;
    }
    /// <summary>
    /// The first call (fade-in done) schedules the fade-out after tweenTime. The second call
    /// (fade-out done) clears oneTween's callback names and hides the label. It then plays the
    /// movie and moves on after six seconds, or moves on at once when no movie loaded.
    /// </summary>
    private void FontEnd()
    {
        if (tweenCount == 0)
        {
            Invoke("PlayOut", tweenTime);
        }
        else if (tweenCount == 1)
        {
            oneTween.callWhenFinished = string.Empty;
            oneTween.enterFrameFun = string.Empty;
            gameTalkLa.enabled=false;
            tweenCount = 0;
            if (textMovie != null)
            {
                myTexture.gameObject.SetActive(true);
                textMovie.Play();
                Invoke("TextureTweenOut",6f);
            }
            else
            {
                TextureTweenOut();
            }
            return;
        }
        tweenCount++;
    }
    private void PlayOut()
    {
        CancelInvoke("PlayOut");
        Play(1, 0);
    }

    /// <summary>
    /// The same two-step fade on twoTween, driving obdelorLogSp; ObdeLorTweenEnd moves on to
    /// TextureTweenOut after the hold.
    /// </summary>
    private void PlayObdeLorLog(float startIndex, float endIndex)
    {
        twoTween.callWhenFinished = "ObdeLorTweenEnd";
        twoTween.enterFrameFun = "ObdeLorAlphaChange";
        twoTween.duration = inoutTime;
        twoTween.from = startIndex;
        twoTween.to = endIndex;
        obdelorLogSp.enabled = true;
        twoTween.Play(true);
        twoTween.Reset();
    }
    private void ObdeLorAlphaChange()
    {
        obdelorLogSp.alpha = twoTween.currTweenNum;
    }
    private void ObdeLorTweenEnd()
    {
        if (obdelorTweenCount == 0)
        {
            Invoke("TextureTweenOut", tweenTime);
        }
        else if (obdelorTweenCount == 1)
        {
            obdelorLogSp.enabled = false;
            obdelorTweenCount = 0;
            return;
        }
        obdelorTweenCount++;
    }
    private void TextureTweenOut()
    {
        myTexture.gameObject.SetActive(false); 
        PlayFenveMexAndPeldaTiaTween(0f, 1f);
    }
    private void PlayFenveMexAndPeldaTiaTween(float startIndex, float endIndex)
    {
        oneTween.callWhenFinished = "FenveMexTweenEnd";
        oneTween.enterFrameFun = "FenveMexPeldaTiaTween";
        oneTween.duration = inoutTime;
        oneTween.from = startIndex;
        oneTween.to = endIndex;
        fenveMexLogSp.enabled = true;
        peldaTiaLogSp.enabled = true;
        oneTween.Play(true);
        oneTween.Reset();
    }
    /// <summary>
    /// After the logos fade in, the fade-out is scheduled. After they fade out, the window is
    /// hidden and the game is told the splash has ended. The object is destroyed only when a movie
    /// was loaded.
    /// </summary>
    private void FenveMexTweenEnd()
    {
        if (fenvemexTweenCount == 0)
        {
            Invoke("DelayPlayFenveMex", tweenTime);
        }
        else if (fenvemexTweenCount == 1)
        {
            obdelorTweenCount = 0;
            fenveMexLogSp.enabled = false;
            peldaTiaLogSp.enabled = false;
            base.gameObject.SetActive(false);
            oneTween.callWhenFinished = string.Empty;
            oneTween.enterFrameFun = string.Empty;
            FightUIInterface.PlayLogEndShowEnterGame();
            if (textMovie != null)
            {
                Destroy(this.gameObject);
                textMovie=null;
                myTexture=null;
            }
            return;
        }
        fenvemexTweenCount++;
    }
    private void DelayPlayFenveMex()
    {
        CancelInvoke("DelayPlayFenveMex");
        PlayFenveMexAndPeldaTiaTween(1.0f, 0);
    }
    private void FenveMexPeldaTiaTween()
    {
        fenveMexLogSp.alpha = oneTween.currTweenNum;
        peldaTiaLogSp.alpha = oneTween.currTweenNum;
    }
}
