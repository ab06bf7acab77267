/*
 * Drives a scripted jump of the major actor. StarJump caches the transform and start position on
 * its first call; on later calls it restores that position and resets vertical speed and gravity
 * from the Y-prefixed fields. A coroutine then moves the transform every frame, forward at a
 * constant speedZ and vertically under gravity. It stops once vertical speed drops below -30.
 */
using UnityEngine;
using System.Collections;

public class ShaoLinSiTiaoYa : MonoBehaviour
{
    private Actor playActor;
    private Transform trans;

    private bool move = false;
    private bool haveDown = false;

    public float speedZ = 5f;

    public float speedY = 5.5f;

    private float gravity = 9.8f;

    // 起跳前位置
    private Vector3 Ypos = Vector3.zero;

    public float YspeedY = 5.5f;

    public float Ygravity = 9.8f;

    public void StarJump(string taskid)
    {
        playActor = Main.actorMgr.GetMajor();
        if (trans == null)
        {
            trans = playActor.moveCtrl.GetTransform();
            Ypos = trans.position;
        }
        else
        {
            trans.position = Ypos;
            speedY = YspeedY;
            gravity = Ygravity;
            haveDown = false;
        }
        move = true;
        playActor.aniCtrl.Play(AnimationInfo.tiaoqi);
        StartCoroutine(UpdateMove());
    }

    IEnumerator UpdateMove()
    {
        while (move)
        {
            speedY -= Time.deltaTime * gravity;
            // With the defaults of 5.5 and 9.8, speedY reaches 2.5 after about 0.31 s, which
            // switches the animation once. It passes -30 after about 3.6 s, which ends the loop.
            if (speedY <= 2.5f && !haveDown)
            {
                haveDown = true;
                playActor.aniCtrl.Play(AnimationInfo.tiaozhong);
            }
            trans.Translate(0, speedY * Time.deltaTime, speedZ * Time.deltaTime, Space.Self);
            if (speedY < -30)
            {
                move = false;
            }
            yield return 0;
        }
    }
}
