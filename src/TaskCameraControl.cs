/*
 * Plays named camera animations on this object's Animation component for a task step. While one is
 * in use, the camera manager is set to mode None, and stopping returns it to Free. A missing clip
 * makes PlayCameraAni hand control straight back through backCamera. backCamera advances the
 * stored task id once and then clears it, so repeated calls do nothing.
 */
using UnityEngine;

public class TaskCameraControl : MonoBehaviour
{
    private string AniCamName = string.Empty;
    private bool taskCameIsUse = false;
    private string curId = string.Empty;

    private Animation thisAnimation;
    // Use this for initialization
    void Start()
    {
        thisAnimation = transform.animation;
    }

    public void EnterScene()
    {
        thisAnimation = transform.animation;
    }

    public void PlayCameraAni(string ani, string curid)
    {
        curId = curid;  
        taskCameIsUse = true;
        AniCamName = ani;
        Main.cameraMgr.SetCameraV(CameraMode.None);        
        // Stopping first makes a clip that is already playing start over from its beginning.
        if (thisAnimation[AniCamName] != null)
        {            
            if (thisAnimation.IsPlaying(ani))
            {
                thisAnimation.Stop(ani);
            }
            thisAnimation.Play(AniCamName);
        }
        else
        {
            backCamera();
            Debug.LogError("not found this Animation Id:" + AniCamName);
        }

    }

    private bool AnimationExist(string name)
    {
        foreach (AnimationState state in thisAnimation)
        {
            if (state.name == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only if a task animation was in use, so a second call in a row returns false.
    /// </summary>
    public bool StopCameraAni()
    {
        if (taskCameIsUse)
        {
            thisAnimation.Stop(AniCamName);
            Main.cameraMgr.SetCameraV(CameraMode.Free);
            taskCameIsUse = false;
            return true;
        }
        return false;
    }

    public void EndCameraAni()
    { }

    public void backCamera()
    {
        if (curId != string.Empty)
        {
            string id = curId;
            curId = string.Empty;
            Main.taskMgr.GoNext(id, string.Empty, false);
        }
    }
}
