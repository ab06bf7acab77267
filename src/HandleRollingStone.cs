/*
 * Rolls the stone child along its local left axis toward the endPos marker while spinning its body
 * around the rollingPos pivot, and kills any controlled actor that enters the trigger. On arrival
 * it stops, plays the "Take 001" clip once as a break animation, and after WaitTime seconds puts
 * the stone back at the start to roll again. isRolling and isBone drive the cycle: roll, then stop
 * and break once, then reset.
 */
using UnityEngine;
using System.Collections;

public class HandleRollingStone : MonoBehaviour
{
    private Transform tr;
    private Vector3 startPos; //开始位置
    private Vector3 endPos;//结束位置
    private Transform rollingPos; //中心点
    private Transform stone; //石头
    private Transform stoneC; //石头体
    private bool isRolling = true; //是否开始滚动
    private bool isBone;        //是否碎了
    public float RollingSpeed = 30.0f; // 石头转动速度
    public float MoveSpeed = 1.0f; //移动速度
    private float WaitTime = 1.0f; //几秒后重置

    private Quaternion ro;
    private AudioSource trAudio;
    private Animation animations;

    void Start()
    {
        tr = this.transform;
        startPos = tr.position;
        stone = tr.FindChild("stone");
        stoneC=stone.FindChild("dg_gunshi");
        rollingPos = stone.FindChild("rollingPos");
        endPos = tr.FindChild("endPos").position;
        startPos = tr.position;
        animations = stoneC.animation;
        ro = stone.rotation;
    }

    void Update() {
        RotateStone();
        MoveStone();
    }
    //旋转
    void RotateStone()
    {
        if (isRolling)
        {
            // Speed 0 holds the break clip still while the body spins; the stop branch sets it
            // back to 1 so the clip plays.
            animations["Take 001"].speed = 0;
            Vector3 center = rollingPos.position;
            stoneC.RotateAround(center, Vector3.forward, Time.deltaTime * RollingSpeed);           
        }
    }
    //移动
    void MoveStone() {

        // The stone moves only while it is more than 2 units from endPos, the same threshold the
        // stop test below uses, so it halts as soon as it enters that band.
        if (Vector3.Distance(stone.position, endPos) > 2.0f && isRolling)
        {
            stone.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
        }
        // The stone also stops when it is more than 100 units from endPos; with isRolling false,
        // neither rotation nor translation runs until Reset sets it true again.
        if (Vector3.Distance(stone.position, endPos) <= 2.0f || Vector3.Distance(stone.position, endPos) > 100) {//超过多少时停止
            isRolling = false;
            if (!isBone)
            {
                // Restoring the rotation saved in Start undoes the spin so the break animation
                // starts from the rest pose.
                stoneC.rotation = ro;
                animations["Take 001"].wrapMode = WrapMode.Once;
                animations["Take 001"].speed = 1;
                animations.Play("Take 001");
                isBone = true;
                // Queued once per stop, so no later Reset lands during the next roll.
                StartCoroutine( Reset());
            }
        }
    }
    //碰撞
    void OnTriggerEnter(Collider obj) {
        ActorComponent actor = obj.GetComponent<ActorComponent>();
        if (actor == null)
            return;

        if (actor.GetActor() == null)
            return;

        if (!actor.GetActor().IsBeControlled()) return;
        actor.GetActor().Dead();
    }
   
    IEnumerator Reset()
    {
        // Rewinds the clip to its first frame and moves the stone home, then clears isBone so the
        // next stop can break again; RotateStone freezes the clip again on the next frame.
        yield return new WaitForSeconds(WaitTime);
        animations["Take 001"].wrapMode = WrapMode.Once;
        animations["Take 001"].normalizedTime = 0;
        animations.Play("Take 001");        
        stone.position = startPos;
        stoneC.rotation = ro;
        isRolling = true;
        isBone = false;
    }
}
