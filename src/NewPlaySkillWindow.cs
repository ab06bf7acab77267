/*
 * Shows a move's tip text and loops its preview movie on a UITexture. InitAwake must run first to
 * cache the texture and label and to hide the texture. Each Display stops the previous movie
 * before loading the next one, and StopAndHideMovie stops and clears it.
 */
using UnityEngine;

/// <summary>
/// 招式预览: 播放招式的演示影片(UIResource/SkillMovie/播放ID), 并显示招式说明.
/// </summary>
public class NewPlaySkillWindow : MonoBehaviour
{
    private UITexture movieTex;     //影片
    private UILabel skillTipLa;     //招式说明
    private MovieTexture curMovie;

    public void InitAwake()
    {
        movieTex = transform.Find("MovieTexture").GetComponent<UITexture>();
        skillTipLa = transform.Find("SkillTipLabel").GetComponent<UILabel>();
        skillTipLa.text = string.Empty;
        movieTex.enabled = false;
    }

    public void Display(SkillUIData zsData, int playID)
    {
        skillTipLa.text = zsData.zsTip;
        // -1 表示此招式没有影片
        if (playID == -1)
        {
            return;
        }
        StopAndHideMovie();
        // For playID 12 this loads "UIResource/SkillMovie/12". If nothing loads, the texture stays
        // hidden from the stop above.
        curMovie = (MovieTexture)Resources.Load("UIResource/SkillMovie/" + playID, typeof(MovieTexture));
        if (curMovie == null)
        {
            return;
        }
        movieTex.mainTexture = curMovie;
        movieTex.enabled = true;
        curMovie.loop = true;
        curMovie.Play();
    }

    public void StopAndHideMovie()
    {
        if (curMovie != null)
        {
            curMovie.Stop();
            curMovie = null;
        }
        movieTex.mainTexture = null;
        movieTex.enabled = false;
    }
}
