/*
 * Draws a full-screen texture on every GUI pass with an alpha that moves toward 0 or 1. FadeIn and
 * FadeOut set the direction and arm a one-shot SendMessage to eventObj when the alpha reaches that
 * end.
 */
using UnityEngine;

public class CameraFadeInOrOut : MonoBehaviour
{
    public Texture2D fadeTexture;
    float fadeSpeed = 1;
    int drawDepth = -1000;
    float fadeDirection = -1;
    float currentAlpha = 0.0f;
    Color mycolor;
    public GameObject eventObj = null;
    public string cameraInFunName;
    public string cameraOutFunName;

    bool isFadeInStart = false;
    bool isFadeOutStart = false;

    void OnGUI()
    {
        // With fadeSpeed 1, a fade from 1 to 0 takes about one second of deltaTime.
        currentAlpha += fadeDirection * fadeSpeed * Time.deltaTime;
        // Clamp01 returns exactly 0 or 1 at the ends, which lets the equality checks below
        // succeed.
        currentAlpha = Mathf.Clamp01(currentAlpha);

        mycolor.a = currentAlpha;
        GUI.color = mycolor;
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
        if (isFadeInStart && currentAlpha == 0)
        {
            if (eventObj != null && !string.IsNullOrEmpty(cameraInFunName))
                eventObj.SendMessage(cameraInFunName, this, SendMessageOptions.DontRequireReceiver);
            // Clearing the flag makes the callback fire once per FadeIn call.
            isFadeInStart = false;
        }
        if (isFadeOutStart && currentAlpha == 1)
        {
            if (eventObj != null && !string.IsNullOrEmpty(cameraOutFunName))
                eventObj.SendMessage(cameraOutFunName, this, SendMessageOptions.DontRequireReceiver);
            isFadeOutStart = false;
        }
    }

    public void FadeIn()
    {
        fadeDirection = -1f;
        isFadeInStart = true;
    }

    public void FadeOut()
    {
        fadeDirection = 1;
        isFadeOutStart = true;
    }
}
