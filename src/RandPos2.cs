/*
 * Bobs a fishing float with the NGUI position and rotation tweens on the same object. StartFish
 * enters fishing for 5-10 s, and Update then switches to haveFish for 15-35 s. Once the float is
 * back near rest height, Update returns to fishing for 5-13 s. Each phase change starts a new
 * position tween through FinishEnd, using ranges from reSet and a target from GetRandPos.
 * GetResult succeeds only in haveFish with the float outside a height band.
 */
using UnityEngine;

public class RandPos2 : MonoBehaviour
{
    TweenPosition tweenPos;
    TweenRotation tweenRot;
    Vector3 yuanPos;
    Vector3 yuanRot;
    Vector3 yuanRotFrom;
    Vector3 yuanRotTo;
    float curPosY;
    float prePosY;
    float curPosX;
    float curPosZ;
    float maxPosX = 0.2f;
    float minPosX = -0.2f;
    float maxPosY = 0.3f;
    float minPosY = -0.6f;
    float maxPosZ = 0.2f;
    float minPosZ = -0.2f;
    float maxRotX = 10f;
    float maxRotZ = 10f;
    /// <summary>
    /// Height limits for GetResult, stored as offsets from rest until Start turns them into
    /// absolute local heights.
    /// </summary>
    float maxLingjie = 0.13f;
    float minLingjie = -0.23f;
    Vector3 curToRot;
    float fishingTime;
    enum FishState
    {
        stop,
        fishing,
        haveFish
    }
    FishState curState = FishState.stop;
    FishState preState = FishState.stop;
    enum PosState
    {
        low,
        middile,
        high
    }
    PosState CurPosState = PosState.middile;
    float havefishTime = 10;

    float randvalue;
    void Start()
    {
        // Both tweens must be present. The rest pose and rotation end angles recorded here are
        // what StartFish, FinishRot, GetResult and FinishFish restore.
        tweenPos = GetComponent<TweenPosition>();
        tweenRot = GetComponent<TweenRotation>();
        yuanPos = transform.localPosition;
        yuanRot = transform.localEulerAngles;
        yuanRotFrom = tweenRot.from;
        yuanRotTo = tweenRot.to;
        curState = FishState.stop;
        // For example, with rest y 0.1 the limits become 0.23 and -0.13.
        maxLingjie = yuanPos.y + maxLingjie;
        minLingjie = yuanPos.y + minLingjie;
    }

    void Update()
    {
        if (curState == FishState.stop)
        {
            tweenPos.Play(false);
            tweenRot.Play(false);
            return;
        }
        if (curState == FishState.fishing)
        {
            fishingTime -= Time.deltaTime;
            if (fishingTime <= 0)
            {
                // curState changes before FinishEnd because reSet and GetRandPos pick their ranges
                // from it.
                preState = curState;
                havefishTime = Random.Range(15f, 35f);
                curState = FishState.haveFish;
                FinishEnd();
            }
        }
        else if (curState == FishState.haveFish)
        {
            havefishTime -= Time.deltaTime;
            if (havefishTime <= 0)
            {
                // The return to fishing waits until local y is between 0.05 below and 0.01 above
                // rest. For example, rest 0 and y 0.02 keeps waiting, while the timer stays at or
                // below zero.
                if (transform.localPosition.y - yuanPos.y < 0.01f)
                {
                    if (transform.localPosition.y - yuanPos.y > -0.05f)
                    {
                        curState = FishState.fishing;
                        fishingTime = Random.Range(5f, 13f);
                    }
                }

            }
        }
    }
    /// <summary>
    /// Starts one new position tween from wherever the float is. A one-shot rotation left by
    /// ChangeAngle is first turned over 2 s toward the stored end angle. reSet must run before
    /// GetRandPos so the offset uses the current state's ranges.
    /// </summary>
    public void FinishEnd()
    {
        if (tweenRot == null)
        {
            return;
        }
        if (curState == FishState.stop)
        {
            tweenPos.Play(false);
            tweenRot.Play(false);
            return;
        }
        if (UITweener.Style.Once==tweenRot.style)
        {
            tweenRot.method = UITweener.Method.Linear;
            tweenRot.duration = 2;
            tweenRot.from = transform.localEulerAngles;
            tweenRot.to = yuanRotTo;
            
            tweenRot.Play(true);
            tweenRot.Reset();
        }
        tweenPos.from = transform.localPosition;
        reSet();
        tweenPos.to = yuanPos + GetRandPos();
        tweenPos.Play(true);
        tweenPos.Reset();
        
    }
    /// <summary>
    /// Fishing uses ±0.07 sideways and ±0.15 vertically. haveFish uses ±0.1 in x, ±0.2 in z and
    /// -0.6 to 0.3 in y. In stop the last ranges are kept.
    /// </summary>
    public void reSet()
    {
        if (curState == FishState.fishing)
        {
            maxPosX = 0.07f;
            minPosX = -0.07f;
            maxPosY = 0.15f;
            minPosY = -0.15f;
            maxPosZ = 0.07f;
            minPosZ = -0.07f;
        }
        else if (curState == FishState.haveFish)
        {
            maxPosX = 0.1f;
            minPosX = -0.1f;
            maxPosY = 0.3f;
            minPosY = -0.6f;
            maxPosZ = 0.2f;
            minPosZ = -0.2f;
        }
        
    }
    /// <summary>
    /// Restores the rotation tween to a 2-second ping-pong between the angles from Start, replacing
    /// a one-shot set by ChangeAngle, then restarts it.
    /// </summary>
    public void FinishRot()
    {
        if (tweenRot==null)
        {
            return;
        }
        if (UITweener.Style.Once==tweenRot.style)
        {
            tweenRot.from = yuanRotFrom;
            tweenRot.to = yuanRotTo;
            tweenRot.style = UITweener.Style.PingPong;
            tweenRot.duration = 2;
        }
        tweenRot.Play(true);
        tweenRot.Reset();
    }
    /// <summary>
    /// Levels the float to zero rotation in one linear pass, timed like the position tween.
    /// FinishEnd and FinishRot recognise this case by the Once style.
    /// </summary>
    public void ChangeAngle()
    {
        tweenRot.from = base.transform.localEulerAngles;
        tweenRot.to = Vector3.zero;
        tweenRot.duration = tweenPos.duration;
        tweenRot.style = UITweener.Style.Once;
        tweenRot.method = UITweener.Method.Linear;
        tweenRot.Play(true);
        tweenRot.Reset();
    }
    public void StartMoveFrame()
    {
    }
    
    Vector3 GetRandPos()
    {
         
            #region 新概率
            // In fishing the ranges are always reSet's. A previous target above 0.1 gives a new
            // one between 0 and 0.05, and any other gives one between 0 and 0.15, each as one
            // ease-out tween of 0.55-1.5 s.
            if (curState == FishState.fishing)
            {
                prePosY = curPosY;
                tweenPos.style = UITweener.Style.Once;
                tweenPos.method = UITweener.Method.EaseOut;
                tweenPos.duration = Random.Range(0.55f, 1.5f);
                if (prePosY > 0.1)
                {
                    curPosY = Random.Range(minPosY + 0.2f, 0);
                    CurPosState = PosState.high;
                }
                else if (prePosY <= (minPosY + 0.25f))
                {
                    float ranpo = Random.value;
                    if (ranpo < 4f / 10)
                    {
                        curPosY = Random.Range(0, maxPosY);
                    }
                    else
                    {
                        curPosY = Random.Range(0, maxPosY);
                    }
                    CurPosState = PosState.low;
                }
                else
                {
                    CurPosState = PosState.middile;
                    float randpo = Random.value;
                    if (randpo < 0.5f)
                    {
                        curPosY = Random.Range(minPosY, 0);
                    }
                    else
                    {
                        curPosY = Random.Range(minPosY + 0.35f, 0);
                    }
                    if ((curPosY) < (minPosY + 0.2f))
                    {
                        if (randpo < 0.5f)
                        {
                            tweenPos.method = UITweener.Method.BounceOut;
                            ChangeAngle();
                        }
                        else
                        {
                            tweenPos.method = UITweener.Method.EaseOut;
                        }
                    }
                }
            }
            else
            {
                // Outside fishing the target can be anywhere in the vertical range, ping-ponging
                // over 2.5 s.
                tweenPos.method = UITweener.Method.EaseOut;
                tweenPos.style = UITweener.Style.PingPong;
                tweenPos.duration = 2.5f;
                curPosY = Random.Range(minPosY, maxPosY);
            }
            #endregion
        

        SetCurPosXZ();
        return new Vector3(curPosX, curPosY, curPosZ);
    }
    /// <summary>
    /// The x tilt sets the sign of the x offset and the z tilt the sign of the z offset. A tilt
    /// below 10° gives a positive offset and one above gives a negative offset. Since angles run
    /// 0-360, a tilt of 355 counts as above, and at exactly 10 the old offsets are kept.
    /// </summary>
    void SetCurPosXZ()
    {
        if ((transform.localEulerAngles.x - maxRotX) < 0)
        {
            if ((transform.localEulerAngles.z - maxRotZ) < 0)
            {
                curPosX = Random.Range(0, maxPosX);
                curPosZ = Random.Range(0, maxPosZ);
            }
            else if ((transform.localEulerAngles.z - maxRotZ) > 0)
            {
                curPosX = Random.Range(0, maxPosX);
                curPosZ = Random.Range(minPosZ, 0);
            }
        }
        else if ((transform.localEulerAngles.x - maxRotX) > 0)
        {
            if ((transform.localEulerAngles.z - maxRotZ) < 0)
            {
                curPosX = Random.Range(minPosX, 0);
                curPosZ = Random.Range(0, maxPosZ);
            }
            else if ((transform.localEulerAngles.z - maxRotZ) > 0)
            {
                curPosX = Random.Range(minPosX, 0);
                curPosZ = Random.Range(minPosZ, 0);
            }
        }
    }
    /// <summary>
    /// Success requires haveFish and local y past a limit set in Start, for example y 0.2 or -0.3
    /// at rest 0, and it leaves the float moving. Failure stops the float and snaps it back to its
    /// rest pose.
    /// </summary>
    public bool GetResult()
    {
        if (curState==FishState.haveFish)
        {
            if (transform.localPosition.y > maxLingjie || transform.localPosition.y < minLingjie)
            {
                return true;
            }
        }
        curState = FishState.stop;
        transform.localPosition = yuanPos;
        transform.localEulerAngles = yuanRot;
        tweenPos.Play(false);
        tweenRot.Play(false);
        return false;
    }
    /// <summary>
    /// FinishRot runs first so the rotation is back to ping-pong and FinishEnd skips its one-shot
    /// turn.
    /// </summary>
    public void StartFish()
    {
        transform.localPosition = yuanPos;
        fishingTime = Random.Range(5f, 10f);
        curState = FishState.fishing;
        FinishRot();
        FinishEnd();
    }
    public void FinishFish()
    {
        curState = FishState.stop;
        tweenPos.Play(false);
        tweenRot.Play(false);
        transform.localPosition = yuanPos;
        transform.localEulerAngles = yuanRot;
    }
}
