/*
 * A plain class, not a MonoBehaviour, so its Update and OnGUI act only when an owner calls them
 * each frame. SwitchScene starts a fade to black, and the load is requested once the screen is
 * fully black. The screen then stays black until EnterScene clears nextScene, holds black for 0.5
 * seconds and fades back in.
 */
using UnityEngine;

/// <summary>
/// 场景黑屏(白屏)过渡: outscren时按Inbackspeed(每帧加addbackspeed)变黑, 全黑停留backtime秒,
/// 再按OutBackspeed(每帧加subbackspeed)变亮. 切换场景时全黑后才加载, 进入新场景后变亮.
/// </summary>
public class SceneInOut
{
    public Texture2D black;
    public float backtime = 0;
    public float Inbackspeed = 0.3f;
    public float OutBackspeed = 0.001f;
    public float addbackspeed = -0.0005f;
    public float subbackspeed = 0.001f;
    public bool outscren = false;
    public bool isWhite = false;

    private float alpha = 0;
    private bool switching = false;
    private string nextScene = string.Empty;
    private string nextBirthPos = string.Empty;
    private bool showLoading = true;

    public void Update()
    {
        if (outscren)
        {
            // 变黑
            alpha += Inbackspeed;
            // The negative addbackspeed makes each step smaller. Alpha goes 0.3, 0.5995, 0.899,
            // then passes 1 on the fourth frame and is clamped.
            Inbackspeed += addbackspeed;
            if (alpha >= 1f)
            {
                alpha = 1f;
                outscren = false;
            }
        }
        else if (alpha >= 1f && backtime > 0)
        {
            // This holds full black. SwitchScene sets backtime to 0, so the load follows on the
            // frame after black is reached.
            backtime -= Time.deltaTime;
        }
        else if (switching)
        {
            // 全黑后加载, 等新场景EnterScene再变亮
            switching = false;
            Main.sceneMgr.LoadScene(nextScene, nextBirthPos, showLoading);
        }
        else if (alpha > 0 && nextScene == string.Empty)
        {
            // 变亮
            alpha -= OutBackspeed;
            // Each step grows by subbackspeed: 0.001, 0.002, 0.003 and so on. From 1, the screen
            // clears after about 45 frames, since 45·46/2·0.001 ≥ 1.
            OutBackspeed += subbackspeed;
            if (alpha <= 0)
                alpha = 0;
        }
    }

    public void OnGUI()
    {
        if (alpha <= 0)
            return;
        // A lower GUI.depth draws in front of other OnGUI code. The color is reset afterwards so
        // GUI drawn later is not tinted.
        GUI.depth = -100;
        GUI.color = new Color(1f, 1f, 1f, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), isWhite ? Texture2D.whiteTexture : black);
        GUI.color = Color.white;
    }

    // 进入场景: 从黑屏变亮
    public void EnterScene()
    {
        nextScene = string.Empty;
        switching = false;
        outscren = false;
        isWhite = false;
        alpha = 1f;
        backtime = 0.5f;
        OutBackspeed = 0.001f;
        subbackspeed = 0.001f;
    }

    // 先变黑再切换场景
    public void SwitchScene(string scenename, string strBirthPos, bool showloading)
    {
        // Only one switch runs at a time. A call made while a scene is pending is ignored until
        // EnterScene clears nextScene.
        if (nextScene != string.Empty)
            return;
        nextScene = scenename;
        nextBirthPos = strBirthPos;
        showLoading = showloading;
        switching = true;
        outscren = true;
        isWhite = false;
        backtime = 0;
        Inbackspeed = 0.3f;
        addbackspeed = -0.0005f;
    }
}
