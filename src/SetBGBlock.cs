/*
 * Covers the screen with a faded sprite, plays a story node over it, then hands control back to
 * the task manager. SetStartTalkData must come before Play(false, t), because BianHei shows the
 * labels when the fade-in ends and StartTalk then reads curNode. Update then either steps through
 * the node's bottom-line talk list, timing each line by its voice clip, or holds the centre text
 * for the node's time. Both paths end in FinishTalk, which resets the state and calls
 * Main.taskMgr.GoNext with the saved node id. Play(true, t) fades out and then destroys the object
 * two levels up.
 */
using UnityEngine;

public class SetBGBlock : MonoBehaviour
{
    private TweenAlpha alphaTween;
    private UISprite sp;
    private UILabel centerLa;
    private UILabel bottomLa;

    private float durationTime;

    private OneDuihua curTalkData;
    private MainTaskNode curNode;

    /// <summary>
    /// Seconds left before the current line's voice starts, counted down in Update.
    /// </summary>
    private float curSoundDelyTime;
    /// <summary>
    /// Seconds left on the current line. A value of 0 means the line's voice has not started yet.
    /// </summary>
    private float talkTime;
    private bool isTalk;

    /// <summary>
    /// Index of the next line in curNode.talkList.
    /// </summary>
    private int curTalkNum;
    /// <summary>
    /// Guards the centre-text path so FinishTalk runs once per node.
    /// </summary>
    private bool talkOver;
    bool SoundPlaying;

    /// <summary>
    /// Kept apart from curNode because FinishTalk clears curNode before passing this id to GoNext.
    /// </summary>
    private string curNodeId = string.Empty;

    private bool isStart; //是否开始

    private bool isNotDel;//剧情执行完后，是否删除黑幕

    private bool preIsNotDel; //之前的isNotDel

    void Awake()
    {
        this.transform.localPosition = Vector3.zero;
        alphaTween = this.transform.Find("Sprite").GetComponent<TweenAlpha>();

        this.sp = alphaTween.GetComponent<UISprite>();
        // Sized to the screen plus 100 units in each direction so that no edge shows.
        this.sp.transform.localScale = new Vector3(Screen.width + 100, Screen.height + 100, this.sp.transform.localScale.z);

        // The tween calls the method named in callWhenFinished on this object, which reaches
        // TweenOver or BianHei.
        alphaTween.eventReceiver = this.gameObject;

        this.centerLa = this.transform.Find("CenterLabel").GetComponent<UILabel>();
        this.bottomLa = this.transform.Find("Anchor/BottomLabel").GetComponent<UILabel>();

        this.centerLa.text = string.Empty;
        this.bottomLa.text = string.Empty;
        this.centerLa.gameObject.SetActive(false);
        this.bottomLa.gameObject.SetActive(false);

      
    }

    void Update()
    {

        if (curNode != null  && isStart == true)
        {
            if (isTalk)
            {
                // While a voice is flagged as playing, the line timer is frozen.
                if (SoundPlaying == true)
                {
                    return;
                }
                // talkTime > 0 means the line's voice has started. When it runs out, the next line
                // is shown.
                if (talkTime > 0)
                {
                    talkTime -= Time.deltaTime;
                    if (talkTime <= 0)
                    {
                        nextTalk();
                    }
                }
                else
                {
                    // Once the delay has passed, the voice plays once (tracked by soundUse) and
                    // its returned length becomes the line time. A length of 0 or less falls back
                    // to 3 seconds. One sound id gets 3 extra seconds, so a length of 2.5 becomes
                    // 5.5.
                    if (curSoundDelyTime <= 0 && curTalkData.soundUse == false)
                    {
                        curTalkData.soundUse = true;
                        talkTime = Main.audioMgr.PlayTalk(curTalkData.soundId, true);
                        
                        if (talkTime <= 0) {
                        	talkTime = 3;
                        } else {
                        	Main.talkMgr.talkSoundFinish += OneTalkOver;
                        }
                        if(curTalkData.soundId=="32_226"){
                        	talkTime+=3;
                        }
                    }
                    else
                    {
						curSoundDelyTime-=Time.deltaTime;
                    }
                }
            }
            else
            {
                // Centre-text node: counts down from curNode.times and finishes once.
                durationTime -= Time.deltaTime;
                if (durationTime <= 0 && talkOver == false)
                {
                    talkOver = true;
                    FinishTalk();
                    return;
                }
            }
        }

    }

    public void Play(bool isOut,float time)
    {
        if (this.sp.spriteName == "bf_bg")
        {
            this.sp.transform.localScale = new Vector3(Screen.width + 100, Screen.height + 100, this.sp.transform.localScale.z);
        }

        // Fading out hides the labels and destroys the block at the end. Fading in ends in
        // BianHei.
        if (isOut == true)
        {
            alphaTween.from = 1f;
            alphaTween.to = 0.001f;
            this.centerLa.gameObject.SetActive(false);
            this.bottomLa.gameObject.SetActive(false);

            alphaTween.callWhenFinished = "TweenOver";
		}
        else
        {
            alphaTween.from = 0.001f;
            alphaTween.to = 1.0f;
            alphaTween.callWhenFinished = "BianHei";

        }
        alphaTween.duration = time;

        alphaTween.Play(true);
        alphaTween.Reset();
    }

    private void TweenOver()
    {
        GameObject.Destroy(this.transform.parent.parent.gameObject);
    }

    private void BianHei()
    {
        // Only a finished fade-in, with target alpha 1, starts the talk.
        if (alphaTween.to == 1)
        {
            this.centerLa.gameObject.SetActive(true);
            this.bottomLa.gameObject.SetActive(true);
            StartTalk();
        }
    }

    public void SetStartTalkData(MainTaskNode node,bool notdel = false)
    {
        this.preIsNotDel = isNotDel;
        this.isNotDel = notdel;
        this.curNode = node;
        this.curNodeId = this.curNode.id;
        if (node.allNodeStr3 != string.Empty)
        {
            this.SetBGSpriteName(node.allNodeStr3);
        }
        else
        {
            this.SetBGSpriteName("bf_bg");
        }

        // If the previous node was set not to remove the block, no fade-in is awaited and the talk
        // starts at once.
        if (this.preIsNotDel == true)
        {
            this.StartTalk();
        }

       
    }

    private void StartTalk()
    {
        isStart = true;
        this.centerLa.text = string.Empty;
        this.bottomLa.text = string.Empty;

        // A bottom node with an empty talk list leaves isTalk false, so Update's timed path ends
        // it.
        if (curNode.talkType == TalkWordType.bottom)
        {
            if (this.curNode.talkList.Count > 0)
            {
                this.isTalk = true;
                this.nextTalk();
            }
        }
        else
        {
            this.durationTime = this.curNode.times;
            this.SetCenterLabelText(Main.languageMgr.GetText(curNode.allNodeStr));
        }
    }

    private void nextTalk()
    {
        // Past the last line the node ends. Otherwise talkTime is zeroed so Update waits out the
        // line's sound delay before playing its voice.
        if (curTalkNum >= curNode.talkList.Count)
        {
            FinishTalk();
            return;
        }
        talkTime = 0;
		curTalkData = curNode.talkList[curTalkNum].DeepCopy();
        curSoundDelyTime = curTalkData.soundDely;
		SetBottomLabelText(Main.languageMgr.GetText(curTalkData.msgKey));
        curTalkNum++;
        
    }



    void OneTalkOver()
    {
        Main.talkMgr.talkSoundFinish -= OneTalkOver;
    }

    /// <summary>
    /// 剧情结束
    /// </summary>
    void FinishTalk()
    {
        if (SoundPlaying == true)
        {
            Main.talkMgr.talkSoundFinish -= OneTalkOver;
            Main.audioMgr.StopTalk();//关闭台词声音
        }

        // Clears any pending break type before moving on.
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none) 
        {
            Main.taskMgr.breakTaskCs.SetBreakType(BreakTaskType.none);
        }

        // The dark screen is kept when isNotDel is set, so the next node can reuse it.
        if (this.isNotDel == false)
        {
            FightUIInterface.ClearScreenBlack();
        }

        isStart = false;
        this.durationTime = 0;

        this.curTalkData = null;
        this.curNode = null;
        

        this.curSoundDelyTime = 0;
        this.talkTime = 0;
        this.isTalk = false;

        // Reset so that the next SetStartTalkData starts at the first line.
        this.curTalkNum = 0;
        SoundPlaying=false;
        this.talkOver = false;

        Main.taskMgr.GoNext(curNodeId,string.Empty,false);
    }

    public void SetCenterLabelText(string msg)
    {
        this.centerLa.text = msg;
    }

    public void SetBottomLabelText(string msg)
    {
        this.bottomLa.text = msg;       
    }

    public void SetBGSpriteName(string iconName = "bf_bg")
    {
        this.sp.spriteName = iconName;
        // MakePixelPerfect sizes the sprite to its own pixels, and the default background is then
        // stretched back over the whole screen.
        this.sp.MakePixelPerfect();

        if (iconName == "bf_bg")
        {
            this.sp.transform.localScale = new Vector3(Screen.width +  100,Screen.height + 100,this.sp.transform.localScale.z);
        }
    }
}
