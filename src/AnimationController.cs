/*
 * Drives a Unity legacy Animation component for one Actor. The constructor caches bone transforms
 * found by name, an optional trail object, a foot-dust asset and walk/run sound names. Init must
 * run next: it sets layers and wrap modes, starts the strDaiJiAni or zhanli clip and sets bInited,
 * and until then most methods return early with 0, null or nothing. PlayAni is the single path
 * that starts clips and records strCurAni, which Stand, Update and the alert methods all read.
 * Update counts down a short slow-motion pause and, after a randomized delay, plays the
 * strWuLiaoAni clip.
 */
using UnityEngine;
using System.Collections;


public class AnimationController
{
    protected Actor actor;
    protected Animation animation;

    /// <summary>
    /// Set only at the very end of Init; every guarded method is a no-op before that, so a
    /// constructed but un-initialised controller plays nothing.
    /// </summary>
    protected bool bInited;

    protected string strDaiJiAni = string.Empty;    // 待机动作
    protected string strWuLiaoAni = string.Empty;    // 发呆动作
    protected string strWalkSound = string.Empty;    // 脚步声
    protected string strRunSound = string.Empty;    // 跑步声
    protected GameObject trailObj = null;
    /// <summary>
    /// Name of the last clip PlayAni accepted; empty until then, which makes animation[strCurAni]
    /// null and skips the blend-out step in PlayAni.
    /// </summary>
    string strCurAni = string.Empty;      //用来存储当前播放的动作
    /// <summary>
    /// The four bone transforms stay null on models without matching bones; Body, Head and Hands
    /// effects are then refused rather than attached elsewhere.
    /// </summary>
    protected Transform bipTF = null;
    protected Transform headTF = null;
    protected Transform leftHandTF = null;
    protected Transform rightHandTF = null;
    protected bool bHasFootParticle;
    /// <summary>
    /// Loaded only when the NPC data enables foot particles, so Event_Run checks both this and
    /// bHasFootParticle.
    /// </summary>
    protected Object footParticle;

    protected bool bHaveWalkAni = false;

    /// <summary>
    /// Changed by Alart and RelieveAlart, and also as a side effect whenever PlayAni crossfades
    /// zhanli (true) or AnimationInfo.daiji (false).
    /// </summary>
    protected bool bAlartStatus = false;
    /// <summary>
    /// Start time of the current clip, the base of the strWuLiaoAni countdown in PlayWuLiaoAni; it
    /// is reset only when the clip name changes or the countdown is restarted.
    /// </summary>
    protected float fCurAniTime;
    /// <summary>
    /// Time at which the last jingjie playback (forward or reversed) ends, read by
    /// HasEndJingJieAni.
    /// </summary>
    protected float fEndJingJieTime;
    /// <summary>
    /// Number of remaining Update calls before a PauseFrames slow-down is lifted; 0 means no
    /// countdown is running.
    /// </summary>
    protected int nPauseFrameNum = 0;

    // 发呆动作播放时间参数
    protected float fWuLiaoTime;
    protected static string s_strFootParticle = "yangchen_E";
    /// <summary>
    /// Base delay in seconds before the strWuLiaoAni clip plays; Init and PlayWuLiaoAni add a
    /// random offset to it.
    /// </summary>
    protected static float s_fWuLiaoTime = 60;

    public AnimationController(Actor i_actor)
    {
        actor = i_actor;
        animation = actor.GetObject().animation;

        // Both timers start at construction time, so HasEndJingJieAni already returns true once
        // time moves on, even if no jingjie clip has played.
        fCurAniTime = Time.time;
        fEndJingJieTime = Time.time;

        // Only the first NcTrailTexture found under the actor is used; its GameObject is switched
        // on or off by every successful PlayAni call.
        NcTrailTexture script = actor.GetObject().GetComponentInChildren<NcTrailTexture>();
        if (script!=null)
        {
            trailObj = script.gameObject;
        }

        // The list includes the root object itself; on duplicate bone names a later match
        // overwrites an earlier one unless all four bones were already found and the loop stopped.
        Transform[] tfArr = actor.GetObject().GetComponentsInChildren<Transform>();
        foreach (Transform tf in tfArr)
        {
            // Both the Bip01 and Bip001 skeleton naming schemes are accepted for each bone.
            if (tf.gameObject.name.CompareTo("Bip01") == 0 || tf.gameObject.name.CompareTo("Bip001") == 0) 
            {
                bipTF = tf;
            }
            else if (tf.gameObject.name.CompareTo("Bip01 Head") == 0 || tf.gameObject.name.CompareTo("Bip001 Head") == 0) 
            {
                headTF = tf;
            }
            else if (tf.gameObject.name.CompareTo("Bip01 L Hand") == 0 || tf.gameObject.name.CompareTo("Bip001 L Hand") == 0) 
            {
                leftHandTF = tf;
            }
            else if (tf.gameObject.name.CompareTo("Bip01 R Hand") == 0 || tf.gameObject.name.CompareTo("Bip001 R Hand") == 0) 
            {
                rightHandTF = tf;
            }

            // Stops scanning as soon as all four transforms are set, which saves walking the rest
            // of a deep hierarchy.
            if (bipTF != null && headTF != null && leftHandTF != null && rightHandTF != null) 
            {
                break;
            }
        }

        // Looked up by actor ID; with no entry, bHasFootParticle stays false and no dust is ever
        // spawned.
        NPCInfo info = Main.dataMgr.npcData.GetNPCInfo(actor.GetID());
        if (info != null)
        {
            bHasFootParticle = info.bFootParticle;

            if (bHasFootParticle)
            {
                footParticle = Main.assetMgr.queryConstAsset(s_strFootParticle, ABdataType.Effect);
            }
        }

        // Sounds are looked up by resource ID rather than actor ID; with no entry both sound names
        // stay empty.
        NPCSound npcsound = Main.dataMgr.npcSoundData.GetNPCSound(actor.attrCtrl.GetResourceID());
        if (npcsound != null)
        {
            strWalkSound = npcsound.strWalkSound;
            strRunSound = npcsound.strRunSound;
        }
    }

    /// <summary>
    /// Neither argument may be null, because CompareTo is called on it; an empty string falls back
    /// to AnimationInfo.daiji or AnimationInfo.wuliao.
    /// </summary>
    public void Init(string i_strDaiJiAni, string i_strWuLiaoAni)
    {
        strDaiJiAni = i_strDaiJiAni;
        strWuLiaoAni = i_strWuLiaoAni;
        if (strDaiJiAni.CompareTo(string.Empty)==0)
        {
            strDaiJiAni = AnimationInfo.daiji;
        }
        if (strWuLiaoAni.CompareTo(string.Empty) == 0)
        {
            strWuLiaoAni = AnimationInfo.wuliao;
        }

        // Keeps the actor animating while off screen, so animation events such as footsteps and
        // clip timing keep running.
        animation.cullingType = AnimationCullingType.AlwaysAnimate;

        if (animation[strDaiJiAni] != null)
        {
            // Layer -1 sits below the default layer 0, so these resting clips are overridden by
            // any layer 0 clip that has weight; PlayAni relies on this when it blends the current
            // clip out before returning to them.
            animation[strDaiJiAni].layer = -1;
            animation[strDaiJiAni].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.zhanli] != null)
        {
            animation[AnimationInfo.zhanli].layer = -1;
            animation[AnimationInfo.zhanli].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.yunxuan] != null)
        {
            animation[AnimationInfo.yunxuan].layer = -1;
            animation[AnimationInfo.yunxuan].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.xingzou] != null)
        {
            // Reported by HaveWalkAni; models without a xingzou clip cannot take part in random
            // walking.
            bHaveWalkAni = true;
            animation[AnimationInfo.xingzou].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.benpao] != null)
        {
            animation[AnimationInfo.benpao].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.jixing] != null)
        {
            animation[AnimationInfo.jixing].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.tiaozhong] != null)
        {
            animation[AnimationInfo.tiaozhong].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.jingjietiaozhong] != null)
        {
            animation[AnimationInfo.jingjietiaozhong].wrapMode = WrapMode.Loop;
        }

        if (animation[AnimationInfo.jifei] != null)
        {
            // ClampForever holds the last frame and keeps the state active after the clip ends, so
            // the pose persists until another clip replaces it.
            animation[AnimationInfo.jifei].wrapMode = WrapMode.ClampForever;
        }

        if (animation[AnimationInfo.zhongshang] != null)
        {
            animation[AnimationInfo.zhongshang].wrapMode = WrapMode.ClampForever;
        }

        // Keeps the layer -1 clips in step with each other, then Stop clears anything that
        // auto-played, so playback starts from a known state.
        animation.SyncLayer(-1);
        animation.Stop();

        // Random.Range with int arguments returns an int from -20 to 19, so the delay is 40 to 79
        // seconds; for example a draw of -5 gives 55.
        fWuLiaoTime = s_fWuLiaoTime + Random.Range(-20, 20);
        // Must be set before the PlayAni calls below, which would otherwise return at once.
        bInited = true;
        if (animation[strDaiJiAni] != null)
        {
            // Sets the component's default clip even when PlayAni refuses to play, for example
            // while the actor cannot be controlled.
            animation.clip = animation[strDaiJiAni].clip;
            PlayAni(strDaiJiAni);
        }
        else if (animation[AnimationInfo.zhanli] != null)
        {
            animation.clip = animation[AnimationInfo.zhanli].clip;
            PlayAni(AnimationInfo.zhanli);
        }
    }

    /// <summary>
    /// Each call advances the PauseFrames countdown by one, so the pause length is counted in
    /// Update calls rather than seconds.
    /// </summary>
    public void Update()
    {
        if (!bInited)
        {
            return;
        }

        if (nPauseFrameNum > 0)
        {
            nPauseFrameNum -= 1;
            // Example: PauseFrames(6) sets speed to 0.03, and on the sixth Update every state
            // returns to speed 1; this also overrides a Pause made during the countdown.
            if (nPauseFrameNum <= 0)
            {
                foreach (AnimationState state in animation)
                {
                    state.speed = 1.0f;
                }
            }
        }

        PlayWuLiaoAni();
	}

    /// <summary>
    /// 是否拥有行走动作，通常用于随机NPC行走功能。部分动物没有行走动作，随机NPC不能走。
    /// </summary>
    /// <returns></returns>
    public bool HaveWalkAni()
    {
        return bHaveWalkAni;
    }

    /// <summary>
    /// 暂停角色的动作
    /// </summary>
    public void Pause()
    {
        if (!bInited)
        {
            return;
        }

        // Freezes every state, including clips not currently playing, until Resume or the end of a
        // PauseFrames countdown sets speed back to 1.
        foreach (AnimationState state in animation)
        {
            state.speed = 0;
        }
    }

    /// <summary>
    /// 暂停角色的动作（用于特效遮挡导致的动作卡顿）
    /// </summary>
    public void PauseFrames(int i_nFramesNum = 6)
    {
        if (!bInited)
        {
            return;
        }

        // A new call replaces the remaining count instead of adding to it.
        nPauseFrameNum = i_nFramesNum;
        foreach (AnimationState state in animation)
        {
            // A small non-zero speed slows the pose almost to a stop without fully halting it.
            state.speed = 0.03f;
        }
    }

    /// <summary>
    /// 恢复角色的动作
    /// </summary>
    public void Resume()
    {
        if (!bInited)
        {
            return;
        }

        foreach(AnimationState state in animation)
        {
            state.speed = 1.0f;
        }
    }

    /// <summary>
    /// 进入警戒状态
    /// </summary>
	public float Alart()
	{
        // Returns the jingjie clip length when entering alert, or 0 if already alert, not
        // initialised or no jingjie clip exists.
        if (!bInited)
        {
            return 0.0f;
        }

        if (!bAlartStatus)
        {
            bAlartStatus = true;

            float fTimer = 0.0f;
            if (animation[AnimationInfo.jingjie] != null)
            {
                // Rewinds and sets forward speed so jingjie plays from the start, since
                // RelieveAlart leaves it at the end with speed -1.
                animation[AnimationInfo.jingjie].normalizedTime = 0;
                animation[AnimationInfo.jingjie].speed = 1;
                fTimer = PlayAni(AnimationInfo.jingjie);
                // If PlayAni refuses the clip, fTimer is 0 and the end time is now, so
                // HasEndJingJieAni turns true at once.
                fEndJingJieTime = Time.time + fTimer;
            }

            if (animation[AnimationInfo.zhanli] != null)
            {
                // zhanli is on layer -1, so its CrossFade fades only that layer and leaves jingjie
                // playing above it; strCurAni ends up as zhanli, which is why callers use
                // HasEndJingJieAni to know when jingjie finishes.
                PlayAni(AnimationInfo.zhanli);
            }

            return fTimer;
        }
        return 0.0f;
	}

    /// <summary>
    /// 脱离警戒状态
    /// </summary>
	public float RelieveAlart()
	{
        if (!bInited)
        {
            return 0.0f;
        }

	    if (bAlartStatus)
	    {
	        bAlartStatus = false;

	        float fTimer = 0.0f;
            if (animation[AnimationInfo.jingjie] != null)
            {
                // Starting at normalizedTime 1 with speed -1 plays jingjie backwards, so the same
                // clip serves as the exit from alert.
                animation[AnimationInfo.jingjie].normalizedTime = 1;
                animation[AnimationInfo.jingjie].speed = -1;
                fTimer = PlayAni(AnimationInfo.jingjie);
                fEndJingJieTime = Time.time + fTimer;
            }

	        if (animation[strDaiJiAni] != null)
	        {
	            // Queued under the reversed jingjie like zhanli in Alart, and it becomes strCurAni
	            // so the strWuLiaoAni countdown can start.
	            PlayAni(strDaiJiAni);
	        }
            return fTimer;
	    }

		return 0.0f;
	}

    public bool HasEndJingJieAni()
    {
        // True once the last forward or reversed jingjie has run its length; without a jingjie
        // clip the previous end time is kept.
        return Time.time > fEndJingJieTime;
    }

    public bool GetAlartStatus()
    {
        return bAlartStatus;
    }

    /// <summary>
    /// 角色站立
    /// </summary>
	public void Stand()
	{
        if (!bInited)
        {
            return;
        }

        // In alert, zhanli is chosen; otherwise strDaiJiAni when the model has it, else zhanli as
        // a fallback.
        string strAni = string.Empty;
        if (bAlartStatus)
        {
            strAni = AnimationInfo.zhanli;
        }
        else if (animation[strDaiJiAni] != null)
        {
            strAni = strDaiJiAni;
        }
        else
        {
            strAni = AnimationInfo.zhanli;
        }

        // Skipping the same clip avoids restarting the crossfade on every repeated Stand call.
        if (strAni != strCurAni)
        {
            PlayAni(strAni);
        }
	}

    /// <summary>
    /// 角色移动( 输入状态为非警戒状态时的对应行走状态)
    /// </summary>
    /// <param name="i_strMoveAni">状态</param>
	public void Move(string i_strMoveAni)
	{
        if (!bInited)
        {
            return;
        }

        // Fallback chain: a missing xingzou uses benpao if present, else jixing; a missing benpao
        // uses jixing. For example, a model with only benpao and jixing plays benpao for
        // Move(xingzou). If jixing is missing too, PlayAni silently returns 0.
        if (i_strMoveAni == AnimationInfo.xingzou || i_strMoveAni == AnimationInfo.benpao)
        {
            if (animation[i_strMoveAni] == null)
            {
                if (i_strMoveAni == AnimationInfo.xingzou && animation[AnimationInfo.benpao] != null)
                {
                    PlayAni(AnimationInfo.benpao);
                }
                else
                {
                    PlayAni(AnimationInfo.jixing);
                }
            }
            else
            {
                PlayAni(i_strMoveAni);
            }
        }
        else
        {
            PlayAni(i_strMoveAni);
        }
	}

    public float Play(string szAnimationName)
    {
        if (!bInited)
        {
            return 0.0f;
        }

        // strDaiJiAni is checked first, so if Init was given zhanli as strDaiJiAni, that name goes
        // to RelieveAlart; when the actor is already in the target state both branches return 0
        // and play nothing.
        if (szAnimationName.CompareTo(strDaiJiAni)==0)
        {
            return RelieveAlart();
        }
        else if (szAnimationName.CompareTo(AnimationInfo.zhanli)==0)
        {
            return Alart();
        }
        else
        {
            return PlayAni(szAnimationName);
        }
    }

    /// <summary>
    /// 角色播放动作
    /// </summary>
    /// <param name="szAnimationName">动作名称</param>
	public float PlayAni(string szAnimationName, bool i_bTrail = false)
	{
        if (!bInited)
        {
            return 0.0f;
        }

        // Returns 0, the same value used for every refusal, so callers cannot tell a missing clip
        // from a blocked one.
        if (szAnimationName == null || szAnimationName.CompareTo(string.Empty) == 0)
        {
            return 0.0f;
        }

        // While the actor cannot be controlled, only qishen in the JiFei state and the listed
        // jump-phase clips in the Jump state may play; any other request is refused.
        if (!actor.stateCtrl.CanControl())
        {
            bool bOnlyUseBase = false;
            if (actor.stateCtrl.GetState() == ActorState.JiFei && szAnimationName == AnimationInfo.qishen)
            {
                bOnlyUseBase = true;
            }

            if (!bOnlyUseBase && actor.stateCtrl.GetState() == ActorState.Jump)
            {
                if (szAnimationName == AnimationInfo.tiaozhong || szAnimationName == AnimationInfo.tiaoluo || szAnimationName == AnimationInfo.tiaoluo2 ||
                szAnimationName == AnimationInfo.jingjietiaozhong || szAnimationName == AnimationInfo.jingjietiaoluo || szAnimationName == AnimationInfo.jingjietiaoluo2)
                {
                    bOnlyUseBase = true;
                }
            }

            if (!bOnlyUseBase)
            {
                return 0.0f;
            }
        }

        // A missing clip is refused before any state changes, so the trail, strCurAni and
        // bAlartStatus keep their values.
        if (animation[szAnimationName] == null)
        {
            return 0.0f;
        }

        if (trailObj != null)
        {
            // Because i_bTrail defaults to false, every accepted call without it hides the trail.
            trailObj.SetActive(i_bTrail);
        }

        if (szAnimationName == AnimationInfo.zhanli || szAnimationName == strDaiJiAni || szAnimationName == AnimationInfo.yunxuan)
        {
            // The target clips sit on layer -1 and CrossFade fades only their own layer, so a
            // looping current clip, or a ClampForever one on a higher layer, is faded to weight 0
            // over 0.3 s here or it would keep overriding them.
            if (animation[strCurAni] != null)
            {
            if (animation[strCurAni].wrapMode == WrapMode.Loop || (animation[strCurAni].wrapMode == WrapMode.ClampForever && animation[strCurAni].layer > -1))
            {
                animation.Blend(strCurAni, 0.0f, 0.3f);
            }
            }

            animation.CrossFade(szAnimationName);

            if (szAnimationName.CompareTo(AnimationInfo.zhanli) == 0)
            {
                bAlartStatus = true;
            }
            else if (szAnimationName.CompareTo(AnimationInfo.daiji) == 0)
            {
                bAlartStatus = false;
            }
        }
        else
        {
            if (szAnimationName == AnimationInfo.shouji || szAnimationName == AnimationInfo.gongji1
                || szAnimationName == AnimationInfo.gongji2 || szAnimationName == AnimationInfo.gongji3
                || szAnimationName == AnimationInfo.gongji4 || szAnimationName == AnimationInfo.gongji5)
            {
                // Stopping first rewinds the clip, so a repeated hit or attack restarts from frame
                // 0 instead of continuing.
                animation.Stop(szAnimationName);
            }

            if (szAnimationName == AnimationInfo.tiaoqi || szAnimationName == AnimationInfo.tiaozhong || szAnimationName == AnimationInfo.tiaoluo ||
                szAnimationName == AnimationInfo.tiaoluo2 || szAnimationName == AnimationInfo.jingjietiaoqi || szAnimationName == AnimationInfo.jingjietiaozhong ||
                szAnimationName == AnimationInfo.jingjietiaoluo || szAnimationName == AnimationInfo.jingjietiaoluo2
                || szAnimationName == AnimationInfo.jingjie || szAnimationName == AnimationInfo.jiechu
                || szAnimationName == AnimationInfo.gongji || szAnimationName == AnimationInfo.gongji1
               || szAnimationName == AnimationInfo.gongji2 || szAnimationName == AnimationInfo.gongji3
               || szAnimationName == AnimationInfo.gongji4 || szAnimationName == AnimationInfo.gongji5
               || szAnimationName == AnimationInfo.jineng1 || szAnimationName == AnimationInfo.jineng2
               || szAnimationName == AnimationInfo.jineng3 || szAnimationName == AnimationInfo.jineng4
               || szAnimationName == AnimationInfo.jineng5 || szAnimationName == AnimationInfo.jineng6
               || szAnimationName == AnimationInfo.jineng7 || szAnimationName == AnimationInfo.jineng8
               || szAnimationName == AnimationInfo.jineng9
               || szAnimationName == AnimationInfo.shouji
               || szAnimationName == AnimationInfo.diaoyu || szAnimationName == AnimationInfo.huigan
               || szAnimationName == AnimationInfo.zuochuan || szAnimationName == AnimationInfo.liaotian || szAnimationName == AnimationInfo.liaotian2 || szAnimationName == AnimationInfo.liaotian3)
            {
                // These action clips switch instantly with Play and no blend; all other clips
                // crossfade in using CrossFade's default fade time.
                animation.Play(szAnimationName);
            }
            else
            {
                animation.CrossFade(szAnimationName);
            }
        }

        // Replaying the same clip keeps fCurAniTime, so the strWuLiaoAni countdown is not reset by
        // repeated calls.
        if (szAnimationName != strCurAni)
        {
            strCurAni = szAnimationName;
            fCurAniTime = Time.time;
        }

        // Clip length in seconds at normal speed; it ignores speed, so a reversed or slowed clip
        // can take longer in practice.
        return animation[szAnimationName].length;
	}

	public float GetAniTime(string szAnimationName)
	{
        if (!bInited)
        {
            return 0.0f;
        }

        if (szAnimationName == null || szAnimationName.CompareTo(string.Empty) == 0 || animation[szAnimationName] == null)
        {
            return 0.0f;
        }

		return animation[szAnimationName].length;
	}

    public float GetAniLeftTime(string szAnimationName)
    {
        if (!bInited)
        {
            return 0.0f;
        }

        if (szAnimationName == null || szAnimationName.CompareTo(string.Empty) == 0 || animation[szAnimationName] == null)
        {
            return 0.0f;
        }

        // Time left in the current pass; for example a 2 s clip at time 0.5 gives 1.5.
        return animation[szAnimationName].length - animation[szAnimationName].time;
    }

    public GameObject PlayEffect(string szEffectName, ParticleSite i_eSite)
    {
        if (!bInited)
        {
            return null;
        }

        Vector3 v3Pos = Vector3.zero;
        // Hands and None are not supported here and return null; only Foot, Body and Head give a
        // position.
        if (i_eSite == ParticleSite.Foot)
        {
            v3Pos = actor.moveCtrl.GetPosition();
        }
        else if (i_eSite == ParticleSite.Body)
        {
            if (bipTF == null)
            {
                return null;
            }
            v3Pos = bipTF.position;
        }
        else if (i_eSite == ParticleSite.Head)
        {
            if (headTF == null)
            {
                return null;
            }
            v3Pos = headTF.position;
        }
        else
        {
            return null;
        }

        // The effect takes the mover's rotation but is not parented, so it stays where it spawned
        // while the actor moves on.
        return PlayEffect(szEffectName, v3Pos, actor.moveCtrl.GetTransform().rotation);
    }

    public GameObject PlayEffect(string szEffectName, Vector3 i_v3Pos, Quaternion i_qnRotation)
    {
        if (!bInited)
        {
            return null;
        }

        if (szEffectName == null || szEffectName == string.Empty)
        {
            return null;
        }

        Object objRes = Main.assetMgr.queryConstAsset(szEffectName, ABdataType.Effect);
        if (objRes != null)
        {
            GameObject objEffect = Object.Instantiate(objRes) as GameObject;
            // Lifted 0.1 units above the site; the caller owns the returned instance and must
            // destroy it.
            objEffect.transform.position = i_v3Pos + new Vector3(0, 0.1f, 0);
            objEffect.transform.rotation = i_qnRotation;
            return objEffect;
        }

        return null;
    }

    /// <summary>
    /// Returns one or two instances parented to bones so they follow the actor; null on any refusal
    /// or when the asset is not found.
    /// </summary>
    public ArrayList AddEffect(string szEffectName, ParticleSite i_eSite)
    {
        if (!bInited)
        {
            return null;
        }

        ArrayList arrEffect = new ArrayList();
        
		if (szEffectName == null || szEffectName.CompareTo(string.Empty) == 0 ||
			i_eSite == ParticleSite.None)
		{
			return null;
		}

        // Prechecks the site before instantiating, so the null-bone branches below are reached
        // only if the bones change after this check.
        if (!CheckEffectParticleSite(i_eSite))
        {
            return null;
        }

		Object objRes = Main.assetMgr.queryConstAsset(szEffectName, ABdataType.Effect);
		if (objRes != null)
		{
            GameObject objEffect = Object.Instantiate(objRes) as GameObject;
			arrEffect.Add(objEffect);

			Vector3 v3Offset = Vector3.zero;
			if (i_eSite == ParticleSite.Foot)
			{
                objEffect.transform.parent = actor.moveCtrl.GetTransform();
                // The foot effect is parented to the mover and lifted 0.05 units; the other sites
                // keep a zero offset.
                v3Offset = new Vector3(0, 0.05f, 0);
			}
			else if (i_eSite == ParticleSite.Body)
			{
                if (bipTF == null)
				{
					return null;
				}
				objEffect.transform.parent = bipTF;
			}
            else if (i_eSite == ParticleSite.Head)
			{
                if (headTF == null)
                {
                    return null;
                }
                objEffect.transform.parent = headTF;
			}
            else if (i_eSite == ParticleSite.Hands)
            {
                if (rightHandTF == null && leftHandTF == null)
                {
                    return null;
                }
                
                // The right hand gets the first instance; if only the left hand exists, that
                // instance is removed and destroyed, and the left-hand twin becomes the only
                // entry.
                if (rightHandTF != null) 
                {
                    objEffect.transform.parent = rightHandTF;
                }
                else
                {
                    arrEffect.Remove(objEffect);
                    Object.Destroy(objEffect);
                }

                if (leftHandTF != null)
                {
                    GameObject objEffectTwin = Object.Instantiate(objRes) as GameObject;
                    objEffectTwin.transform.parent = leftHandTF;
                    objEffectTwin.transform.localPosition = v3Offset;
                    objEffectTwin.transform.localRotation = Quaternion.identity;
                    arrEffect.Add(objEffectTwin);
                }
            }

            // Set after parenting, so the effect sits at the parent's origin with the parent's
            // orientation.
            objEffect.transform.localPosition = v3Offset;
            objEffect.transform.localRotation = Quaternion.identity;

			return arrEffect;
		}

		return null;
	}

    public void Event_Walk()
    {
        if (!bInited)
        {
            return;
        }

        // The weight check keeps a faded-out or barely blended walk clip from playing step sounds.
        if (animation[AnimationInfo.xingzou] != null && animation[AnimationInfo.xingzou].weight > 0.1f)
        {
            actor.fighter.PlaySkillSound(strWalkSound);
        }
    }

    public void Event_Run()
    {
        if (!bInited)
        {
            return;
        }

        // Either benpao or jixing above 0.1 weight counts as running; each accepted call spawns
        // one dust instance and plays the run sound.
        if ((animation[AnimationInfo.benpao] != null && animation[AnimationInfo.benpao].weight > 0.1f) || 
            (animation[AnimationInfo.jixing] != null && animation[AnimationInfo.jixing].weight > 0.1f))
        {
            if (bHasFootParticle && footParticle != null)
            {
                // The dust is placed in world space and not parented, and nothing here destroys
                // it.
                GameObject objEffect = Object.Instantiate(footParticle) as GameObject;
                objEffect.transform.position = actor.moveCtrl.GetPosition();
                objEffect.transform.rotation = actor.moveCtrl.GetTransform().rotation;
            }

            actor.fighter.PlaySkillSound(strRunSound);
        }
    }

    /// <summary>
    /// 停止不循环和clamp播放的动作
    /// </summary>
    private void StopLoopClampAni()
    {
        // Each listed clip is faded to zero weight over 0.3 s instead of being stopped at once.
        if (animation[AnimationInfo.xingzou] != null)
        {
            animation.Blend(AnimationInfo.xingzou, 0, 0.3f);
        }

        if (animation[AnimationInfo.jixing] != null)
        {
            animation.Blend(AnimationInfo.jixing, 0, 0.3f);
        }

        if (animation[AnimationInfo.benpao] != null)
        {
            animation.Blend(AnimationInfo.benpao, 0, 0.3f);
        }

        if (animation[AnimationInfo.tiaozhong] != null)
        {
            animation.Blend(AnimationInfo.tiaozhong, 0, 0.3f);
        }
    }

    /// <summary>
    /// Only Foot, Body, Head and Hands are checked; any other value, including None, returns true,
    /// which is why AddEffect rejects None first.
    /// </summary>
    private bool CheckEffectParticleSite(ParticleSite i_eSite)
    {
        if (i_eSite == ParticleSite.Foot)
        {
            if (actor.moveCtrl.GetTransform() == null)
            {
                return false;
            }
        }
        else if (i_eSite == ParticleSite.Body)
        {
            if (bipTF == null)
            {
                return false;
            }
        }
        else if (i_eSite == ParticleSite.Head)
        {
            if (headTF == null)
            {
                return false;
            }
        }
        else if (i_eSite == ParticleSite.Hands)
        {
            if (rightHandTF == null && leftHandTF == null)
            {
                return false;
            }
        }

        return true;
    }

    protected void PlayWuLiaoAni()
    {
        // 对话、仓库等状态，不播放发呆动作。

        if (Main.stateMgr.getCurrState() != GameStateManager.GameState.Normal)
        {
            // Resetting the start time while in dialog or other non-Normal states restarts the
            // full countdown once play returns to Normal.
            fCurAniTime = Time.time;
            return;
        }

        // 发呆动作只适配了站立动作和发呆动作，否则会出问题。因为发呆结束后额外转为播放待机动作。
        if (strCurAni.CompareTo(strDaiJiAni) == 0 || strCurAni.CompareTo(strWuLiaoAni) == 0)
         {
             // 播发发呆动作
             if (Time.time > fCurAniTime + fWuLiaoTime)
             {
                 // Example: with fWuLiaoTime 55 and fCurAniTime 100, strWuLiaoAni plays once
                 // Time.time passes 155.
                 PlayAni(strWuLiaoAni);
                 // Needed because PlayAni keeps fCurAniTime when the clip name is unchanged, as
                 // when strWuLiaoAni replays itself; it also restarts the timer when the clip is
                 // missing.
                 fCurAniTime = Time.time;

                 // 随机下一次播放时间
                 fWuLiaoTime = s_fWuLiaoTime + Random.Range(-20, 20);
             }
         }
    }
}
