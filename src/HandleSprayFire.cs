/*
 * Runs a trap that starts when a controlled actor enters its trigger: an optional sound plays, two
 * doors swing open, and a pipe rises until its local y reaches 0. The trap then switches on a
 * child effect and keeps spinning the pipe every frame. Update steps through this with flags.
 * openFire runs OpenDoor until doorOpenComplete, then OpenBinglt, which clears openFire and sets
 * bingltOpenComplete so RoundBinglt spins the pipe. CloseDoor and CloseBinglt step the doors and
 * pipe back to their starting values and clear the same flags.
 */
using UnityEngine;

public class HandleSprayFire : MonoBehaviour
{
    private Transform tr;
    public float OpenDoorSpeed = 150f;
    public float OpenBingltSpeed = 20f;
    public float bingltAroundSpeed = 100f;       
    /// <summary>
    /// Swing limit in degrees, compared with how far each door's local x angle has moved from its
    /// value saved in Start.
    /// </summary>
    private float OpenRotate=90f; //旋转角度

    public bool AroundDirection;//旋转方向    
    public AudioClip UpModelSound; // 声音

    Transform binglt; //冰管
    Transform doorL; //门
    Transform doorR;
    Vector3 doorRotateL; //门旋转角度
    Vector3 doorRotateR;
    bool doorOpenComplete;//门是否打开完全
    bool bingltOpenComplete; //冰冻是否打开完全
    bool openFire; //开始打开重置
    bool closeFire; //打开结束重置

    float bingltPosY; //冰管初始高度

    Transform effect; //特效

    void Start()
    {
        tr = this.transform;
        binglt = tr.FindChild("dg_binglt");
        doorL = tr.FindChild("dg_kaibingdb_01");
        doorR = tr.FindChild("dg_kaibingdb_02");
        doorRotateL=doorL.localEulerAngles;
        doorRotateR = doorR.localEulerAngles;
        bingltPosY = binglt.localPosition.y;
        // The effect is found under either of two child names, tried in order; if neither exists,
        // effect stays null and nothing is hidden here.
        effect = tr.FindChild("dg_binglt/E_DiGongpenbing");

        if (effect == null)
            effect = tr.FindChild("dg_binglt/DiGongpenhuo");


        if (effect != null)
            effect.gameObject.SetActive(false);
    }
    void Update()
    {
        if (openFire && !doorOpenComplete) {
            OpenDoor();
        }
        if (openFire && doorOpenComplete) {
            OpenBinglt();
        }
        RoundBinglt();
    }
    //打开门
    void OpenDoor() {
        // Each door keeps turning while its local x angle is between 0 and 90 degrees past its
        // start. As soon as either door leaves that range, doorOpenComplete is set. Update then
        // stops calling OpenDoor, so the first door to finish ends the opening for both.
        if ((doorL.localEulerAngles.x - doorRotateL.x ) < OpenRotate&&(doorL.localEulerAngles.x-doorRotateL.x)>=0)
        {
               doorL.Rotate(Vector3.up * Time.deltaTime * OpenDoorSpeed);
        }
        else{
            doorOpenComplete=true;
        }
        if ((doorR.localEulerAngles.x - doorRotateR.x) < OpenRotate &&(doorR.localEulerAngles.x - doorRotateR.x) >= 0)
        {
               doorR.Rotate(Vector3.down * Time.deltaTime * OpenDoorSpeed);
        }
        else{
            doorOpenComplete=true;
        }
    }
    //关闭门
    void CloseDoor()
    {        
        // Each door turns back until its local x angle equals the saved value, then snaps to the
        // full saved angles and clears doorOpenComplete.
        if (doorL.localEulerAngles.x != doorRotateL.x )
        {
             doorL.Rotate(Vector3.down * Time.deltaTime * OpenDoorSpeed);         
        }
        else
        {
            doorL.localEulerAngles =doorRotateL;
            doorOpenComplete = false;
        }
        if ( doorR.localEulerAngles.x != doorRotateR.x)
        {             
             doorR.Rotate(Vector3.up * Time.deltaTime * OpenDoorSpeed);            
        }
        else
        {
            doorR.localEulerAngles = doorRotateR;
            doorOpenComplete = false;
        }
    }
    //上升冰管
    void OpenBinglt() {
        // The pipe rises OpenBingltSpeed units per second until its local y is 0 or more, so it
        // can pass 0 by up to one frame's step. Clearing openFire then stops Update from calling
        // OpenBinglt again.
        if (binglt.localPosition.y<0) {
            binglt.localPosition = new Vector3(binglt.localPosition.x, binglt.localPosition.y + Time.deltaTime * OpenBingltSpeed, binglt.localPosition.z);           
        }
        else
        {
            bingltOpenComplete=true;
            openFire=false;
            effect.gameObject.SetActive(true);
        }
    }
    //关闭冰管
    void CloseBinglt() {
        // Lowers the pipe to the height saved in Start and snaps exactly onto it; clearing
        // bingltOpenComplete stops RoundBinglt.
        if (binglt.localPosition.y > bingltPosY)
        {
            binglt.localPosition = new Vector3(binglt.localPosition.x, binglt.localPosition.y - Time.deltaTime * OpenBingltSpeed, binglt.localPosition.z);
        }
        else {
            binglt.localPosition = new Vector3(binglt.localPosition.x, bingltPosY, binglt.localPosition.z);
            bingltOpenComplete = false;
        }
    }

    void RoundBinglt() {
        if (bingltOpenComplete) {
            // AroundDirection picks which way the pipe spins about its local z axis.
            if (AroundDirection)
            {
                binglt.Rotate(Vector3.forward * Time.deltaTime * bingltAroundSpeed);
            }
            else
            {
                binglt.Rotate(Vector3.back * Time.deltaTime * bingltAroundSpeed);
            }
        } 
    }
    // ontrigger 触发 开闭门 
    void OnTriggerEnter (Collider obj){
        ActorComponent actor = obj.GetComponent<ActorComponent>();
        if (actor == null)
            return;

        if (actor.GetActor() == null)
            return;

        // Only a controlled actor starts the trap. Entering again after the pipe is up only runs
        // OpenBinglt's final branch for one frame, because y is already 0 or more.
        if (!actor.GetActor().IsBeControlled()) return;
        if (UpModelSound != null)
            this.audio.PlayOneShot(UpModelSound);
        openFire = true;
    }

    void OnTriggerExit(Collider obj)
    {
        ActorComponent actor = obj.GetComponent<ActorComponent>();
        if (actor == null)
            return;

        if (actor.GetActor() == null)
            return;

        if (!actor.GetActor().IsBeControlled()) return;
    }

}
