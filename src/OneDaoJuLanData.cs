/*
 * Drives one slot of an item or skill bar. It runs a cooldown mask tween that moves toward 0,
 * updates a countdown number on each tween frame, and toggles several overlays. InitAwake must run
 * before any other method, because it finds the child objects, adds the tween and registers
 * TweenOver and EnterFrameTween by name. PlayTween starts the mask, PausePlay and ContinuePlay
 * hold and resume it using the time since the last start, and MoveToZero and OnClickItem start it
 * from an absolute ready time. Hovering and dragging open or close the skill or bag tooltip for
 * currDragObj.
 */
using UnityEngine;


public class OneDaoJuLanData : MonoBehaviour
{
    /// <summary>
    /// 当前拖拽载体.
    /// </summary>
    [HideInInspector]
    public OneItemDragEvent currDragObj;

    /// <summary>
    /// 变黑Tween
    /// </summary>
    private CustomOneToZeroTween tweenObj;

    /// <summary>
    /// 变黑Tween的Mask物体
    /// </summary>
    private GameObject tweenBG;

    /// <summary>
    /// 该栏里面是否有技能或道具
    /// </summary>
    private bool isHaveItems = false;

    /// <summary>
    /// 获取当前栏里面是否有技能或道具
    /// </summary>
    public bool isHaveItem
    {
        get { return isHaveItems; }
        set { isHaveItems = value; }
    }

    /// <summary>
    /// 特效物体
    /// </summary>
    private GameObject effectObj;

    /// <summary>
    /// 获取特效物体是否显示
    /// </summary>
    public bool GetEffectObjActive
    {
        // Reports the ActiveEffect object that SetActionPlay toggles, not the instantiated effect
        // that SetEffectActive toggles.
        get {return actionObj.activeSelf ;}
    }

    /// <summary>
    /// Tween时间暂停用的剩余时间变量
    /// </summary>
    private float pauseShengYuTime = 0;

    /// <summary>
    /// Tween时间暂停用的开始时间记录变量
    /// </summary>
    private float startTime = 0;

    /// <summary>
    /// 当前变黑Tween的时间
    /// </summary>
    private float tweenTimes = 1.0f;
    
    /// <summary>
    /// Tween的时间是否处于Tween中
    /// </summary>
    [HideInInspector]
    public bool isPlaying = false;

    /// <summary>
    /// 技能判断锁时的启动锁箭头
    /// </summary>
    [HideInInspector]
    public UISprite arrowSp;

    /// <summary>
    /// 当前所属栏位
    /// </summary>
    [HideInInspector]
    public int currPos = 0;

    private GameObject actionObj;                 // 触发技能的时候 技能栏标记图标

    private GameObject maskBeiDongSkillObj;             // 被动技能不可用 遮挡物

    private UISprite waiguangSp; 

    private ImageNumberSet daojishiObj;      // 道具倒计时的漏出时间物体

    /// <summary>
    /// 魂技变白过程的时间
    /// </summary>
    public float currTimeCount = 0;

    private GameObject lanseBGObj;           // 道具内力不足时显示的背景

    public bool isSkill = false;    // 如果是技能的话 变白结束时刷新角色内力

    #region 自定义方法
    // 初始化Awake方法
    public void InitAwake()
    {
        // 初始化 Tween设置
        arrowSp = transform.Find("ArrowSprite").GetComponent<UISprite>();
        arrowSp.gameObject.SetActive(false);
        // The tween is added at run time, so calling InitAwake again adds a second component. The
        // callback names are strings and must match TweenOver and EnterFrameTween.
        tweenObj = transform.Find("TweenMaskObj").gameObject.AddComponent<CustomOneToZeroTween>();
        tweenBG = transform.Find("NotActiveSprite").gameObject;
        tweenObj.uiSpObj = (tweenBG.GetComponent<UISprite>());
        tweenObj.eventReceiver = this.gameObject;       // 设置Tween回调对象
        tweenObj.callWhenFinished = "TweenOver";        // 设置Tween回调方法
        tweenObj.enterFrameObj = this.gameObject;        // 设置Tween过程每帧调用对象
        tweenObj.enterFrameFun = "EnterFrameTween";        // 设置Tween过程每帧方法
        

        waiguangSp = transform.Find("WaikuangSprite").GetComponent<UISprite>();

        // NotActiveSprite serves as both the tween mask and the passive-skill mask.
        // MaskBeiDongNotUse and the tween's show and hide therefore act on the same object.
        maskBeiDongSkillObj = transform.Find("NotActiveSprite").gameObject;               // 被动技能不可用 遮挡物
        actionObj = transform.Find("ActiveEffect").gameObject;    // 触发技能的时候 技能栏标记图标
        daojishiObj = transform.Find("DaoJiShiUI").GetComponent<ImageNumberSet>();
        daojishiObj.InitAwake(false);
       

        lanseBGObj = transform.Find("LanSeBGSprite").gameObject;

        // 初始化变更设置
        MakeEffect();
        SetEffectActive(false);
        // Passing true hides the LanSe background, since SetNeiLiBuZuShowBG shows it only for
        // false.
        SetNeiLiBuZuShowBG(true);

        MaskBeiDongNotUse(false);
        SetActionPlay(false);

        tweenBG.SetActive(false);
    }

    public float tweenTime
    {
        set
        {
            tweenTimes = value;
        }
        get
        {
            return tweenTimes;
        }
    }

    /// <summary>
    /// Tween当前数值
    /// </summary>
    /// <value>The current tween value.</value>
    public float currTweenValue
    {
        set
        {

            tweenObj.currTweenNum = value;
        }
        get
        {
            return tweenObj.currTweenNum;
        }
    }

    // 创建特效
    private void MakeEffect()
    {
        effectObj = (GameObject)Instantiate(Resources.Load("UIResource/Prefabs/Prefabss/UIxunhuanguang_E", typeof(GameObject)));
        effectObj.transform.parent = transform.Find("ItemSprite");

        // 设置层级
        effectObj.layer = gameObject.layer;
        // 设置缩放
        effectObj.transform.localScale = Vector3.one;
        // 设置旋转
        effectObj.transform.localEulerAngles = Vector3.zero;
        // 设置坐标
        effectObj.transform.localPosition = new Vector3(0, 0, -90);
    }

    // 设置外框不同模式
    public void SetWaiKuangState(int index = 0)
    {
        // 1为被动技能外框
        if (index == 2)
        {
            // Indices 0 and 2 use the zhudong frame and 1 uses beidong. Any other value leaves the
            // frame unchanged.
            waiguangSp.spriteName = "zhudong";
            waiguangSp.MakePixelPerfect();
        }else if (index == 0)
        {
            waiguangSp.spriteName = "zhudong";
            waiguangSp.MakePixelPerfect();
        }else if (index == 1)
        {
            waiguangSp.spriteName = "beidong";
            waiguangSp.MakePixelPerfect();
        }
    }


    // 被动技能背景雾
    public void MaskBeiDongNotUse( bool flg )
    {
        maskBeiDongSkillObj.SetActive(flg);
    }

    // 设置特效状态
    public void SetEffectActive(bool state)
    {
        effectObj.SetActive(state);
    }

    // 触发技能时候显示的特效
    public void SetActionPlay( bool flg )
    {
        actionObj.SetActive(flg);
    }

    // 设置内力不足情况下的
    public void SetNeiLiBuZuShowBG( bool flg )
    {
        lanseBGObj.SetActive( !flg );
    }

    /// <summary>
    /// 设置可变更皆可用Icon材质
    /// disable攻击技能时变灰用
    /// </summary>
    /// <param name="isGray">If set to <c>true</c> 变灰.</param>
    public void SetItemIconIntoGray(bool isGray)
    {
    }

    /// <summary>
    /// 设置道具栏锁状态.
    /// </summary>
    /// <param name="state">If set to <c>true</c> 状态.</param>
    public void SetSkillLockState(bool state)
    {
        if (arrowSp != null)
            arrowSp.gameObject.SetActive(state);
    }

    /// <summary>
    /// PlayTween方法
    /// </summary>
    /// <param name="startNum">Tween起始数值</param>
    /// <param name="endNum">Tween结束数值</param>
    /// <param name="time">Tween时间</param>
    public void PlayTween(float startNum, float endNum, float time = 0.2f)
    {
        // startTime is reset on every call, including the holds made by PausePlay and
        // InitItemData, and PausePlay measures elapsed time from it.
        startTime = Time.time;          // 记录开始时间
        tweenObj.from = startNum;
        tweenObj.to = endNum;
        // The default 0.2 selects the stored tweenTime, so a caller cannot ask for exactly 0.2
        // seconds. For example, PlayTween(1, 0) with tweenTime 5 runs for 5 seconds.
        tweenObj.duration = time == 0.2f ? tweenTime : time;
        tweenObj.Play(true);
        tweenObj.Reset();
        isPlaying = true;
        tweenBG.SetActive(true);    // 显示Mask物体
    }

    /// <summary>
    /// Tween时间暂停方法
    /// </summary>
    public void PausePlay()
    {
        if (!isPlaying) return;
       

        // The remaining time is tweenTime minus the time since the last start. For example,
        // tweenTime 5 paused 2 seconds in leaves 3. The 0.001-second tween from the current value
        // to itself then holds the mask where it is.
        pauseShengYuTime = tweenTime - (Time.time - startTime);
        PlayTween(tweenObj.currTweenNum, tweenObj.currTweenNum, 0.001f);
        isPlaying = false;
    }

    /// <summary>
    /// Tween继续方法
    /// </summary>
    public void ContinuePlay()
    {
        if (isPlaying) return;
        // tweenTime becomes the remainder, so a later pause is measured against the resumed run
        // rather than the original length.
        tweenTime = pauseShengYuTime;
        PlayTween(tweenObj.currTweenNum, 0f, pauseShengYuTime);
    }

    /// <summary>
    /// 点击
    /// </summary>
    public void OnClickItem(float useCanTime)
    {
        // 关闭Tip显示
        BagItemTipManage.OnHoverItem(false, null);

        // useCanTime is an absolute Time.time value. A ready time still ahead restarts the mask
        // from 1 for the time left; otherwise the mask is hidden.
        if (useCanTime - Time.time  >= 0)
        {
            tweenTime = Mathf.Abs(useCanTime - Time.time);
            PlayTween(1f, 0f, tweenTime); tweenBG.SetActive(true);
        }else
        {
            tweenBG.SetActive(false);
        }
    }

    // 每帧调用方法
    private void EnterFrameTween()
    {
        currTimeCount -= Time.deltaTime;
        // The countdown rounds up, so 2.3 seconds left shows 3.
        daojishiObj.SetDaoJiShi(Mathf.CeilToInt(currTimeCount));
    }

    // 变白当前栏位
    public void MoveToZero(float useCanTime)
    {
        // 非0秒情况下 变白
        if (useCanTime - Time.time >= 0)
        {
            tweenTime = Mathf.Abs(useCanTime - Time.time);
            PlayTween(tweenObj.currTweenNum, 0f, tweenTime);
            tweenBG.SetActive(true);
            // Exactly zero remaining still starts the tween but leaves the countdown untouched.
            // Only a positive remainder sets currTimeCount for EnterFrameTween.
            if (useCanTime - Time.time > 0)
            {                
                currTimeCount = tweenTime;
                daojishiObj.SetDaoJiShi(Mathf.CeilToInt(tweenTime));
            }
        }else
        {
            // A ready time already past resets the slot to an unmasked state.
            InitItemData();
            if (!isPlaying)
            {
                daojishiObj.InitDaoJiShiUI(0);
            }
        }

    }

    // 变白结束回调方法
    private void TweenOver()
    {
            // Runs as the tween's finish callback registered in InitAwake. For skills it then
            // calls FightUIInterface.OnChangeRoleNeiLi.
            tweenBG.SetActive(false);
            isPlaying = false;
            daojishiObj.InitDaoJiShiUI(0);
            if (isSkill)
            {
                FightUIInterface.OnChangeRoleNeiLi();
            }
    }

    /// <summary>
    /// 初始化栏数据
    /// </summary>
    public void InitItemData()
    {
        // A near-zero tween from 0 to 0 sets the mask value to 0.
        PlayTween(0.0f, 0.0f, 0.0001f);
        tweenBG.SetActive(false);
        SetActionPlay(false);
        MaskBeiDongNotUse(false);
    }
    #endregion
   

    // 点击提示数据
    void OnHover(bool state)
    {
        // NGUI sends OnHover to the slot's collider. Empty slots and slots with no drag object are
        // ignored.
        if (!isHaveItem || currDragObj == null) return;

        if (state)
            OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOver;
        else
            OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;

        // type 为skill的是技能 显示技能说明的Tip 否则显示道具Tip
        if (currDragObj.GetItemData().itemType == "skill")
        {
            WuGongTipManage.OnHoverShowTip(state, currDragObj.GetItemData());
        }else
        {
            BagItemTipManage.OnHoverItem(state, currDragObj);
        }

        if(state)
        {
            // The hover sound plays only on entering, and only when the asset lookup returns a
            // clip.
            AudioClip sound = (AudioClip)Main.assetMgr.queryConstAsset("shubiaoxiangying_S", ABdataType.Sound);
            if(sound != null){
                NGUITools.PlaySound(sound, Main.audioMgr.getEffectVolume());
            }
        }
    }

    /// <summary>
    /// A drag closes both tooltip kinds. BagItemTipManage.OnHoverItem reads no item when hiding, so
    /// null is accepted there.
    /// </summary>
    void OnDrag()
    {
        // 关闭Tip显示
        BagItemTipManage.OnHoverItem(false, null);
        WuGongTipManage.OnHoverShowTip(false, null);
    }
}
