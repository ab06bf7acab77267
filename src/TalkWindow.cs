/*
 * Drives dialogue lines for the talk manager. InitData runs once before use: it caches the
 * widgets, links DynamicCreateLabel back to this window and subscribes OneTalkOver to
 * talkSoundFinish, which OnDestroy undoes. GetShowTlakMSG loads a list and NextTalk shows each
 * line. Update waits out the line's sound delay, plays its voice once and moves on when the voice
 * length (or 3 seconds) runs out; OneTalkOver cuts that wait short when the voice ends. After the
 * last line, FinishTalk closes the window unless showUI asked to keep it, then calls
 * Main.talkMgr.EndTalk.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 剧情对话窗口: 逐句显示对话节点的台词(配音放完或时间到后下一句), 全部说完后交回 Main.talkMgr.EndTalk;
/// 选项交给 DynamicCreateLabel, 玩家选择后由它调用 Main.talkMgr.SetOptionFriendly.
/// </summary>
public class TalkWindow : MonoBehaviour
{
    private GameObject talkUIObj;       //台词界面
    private UISprite npcHeadSp;         //NPC头像
    private UILabel npcNameLa;          //NPC名字
    private UILabel talkMsgLa;          //台词
    private DynamicCreateLabel chooseObj;   //对话选项

    private TalkWindowType talkType = TalkWindowType.talk;
    private List<OneDuihua> talkList;
    private OneDuihua curTalkData;
    private int curTalkNum;
    private bool isTalking;
    private bool isShowUI;      //说完后是否保留窗口(下一节点还是对话)
    private float talkTime;
    private float curSoundDelyTime;
    private float closeTime;    //西湖字幕显示时间
    private bool isInit;

    private void InitData()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        transform.localPosition = Vector3.zero;
        talkUIObj = transform.Find("TalkUI").gameObject;
        npcHeadSp = transform.Find("TalkUI/NPCHead").GetComponent<UISprite>();
        npcNameLa = transform.Find("TalkUI/NameLabel").GetComponent<UILabel>();
        talkMsgLa = transform.Find("TalkUI/TalkLabel").GetComponent<UILabel>();
        chooseObj = transform.Find("ChooseUI/ChooseGrid").GetComponent<DynamicCreateLabel>();
        // This back link lets the option list reach this window.
        chooseObj.talkWindow = this;
        if (chooseObj.NPCHead == null)
        {
            chooseObj.NPCHead = transform.Find("ChooseUI/NPCHead").GetComponent<UISprite>();
            chooseObj.npcname = transform.Find("ChooseUI/NameLabel").GetComponent<UILabel>();
        }
        chooseObj.InitAwake();
        chooseObj.gameObject.SetActive(false);
        // 配音自然结束时由 GameAudioManager 通知
        Main.talkMgr.talkSoundFinish += OneTalkOver;
    }

    private void OnDestroy()
    {
        if (isInit && Main.talkMgr != null)
        {
            Main.talkMgr.talkSoundFinish -= OneTalkOver;
        }
    }

    public void Open()
    {
        InitData();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // Resetting closeTime and the type here leaves the window in plain talk mode for the next
        // open.
        isTalking = false;
        closeTime = 0;
        talkType = TalkWindowType.talk;
        gameObject.SetActive(false);
    }

    public TalkWindowType GetTalkType()
    {
        return talkType;
    }

    /// <summary>
    /// 显示对话选项
    /// </summary>
    public void CreateLabelObject(string ShowMsg, string npcid, string name)
    {
        InitData();
        // Setting isTalking to false stops Update's line timers while the options are shown.
        isTalking = false;
        talkType = TalkWindowType.option;
        talkUIObj.SetActive(false);
        chooseObj.gameObject.SetActive(true);
        chooseObj.CreateLabelObject(ShowMsg, npcid, name);
    }

    /// <summary>
    /// 开始一段对话
    /// </summary>
    public void GetShowTlakMSG(bool showUI, List<OneDuihua> talklist, string npcId, string npcName)
    {
        InitData();
        talkType = TalkWindowType.talk;
        isShowUI = showUI;
        talkList = talklist;
        curTalkNum = 0;
        closeTime = 0;
        chooseObj.gameObject.SetActive(false);
        talkUIObj.SetActive(true);
        // The head sprite is named after the NPC id.
        npcHeadSp.spriteName = npcId;
        npcHeadSp.MakePixelPerfect();
        npcNameLa.text = npcName;
        isTalking = true;
        NextTalk();
    }

    /// <summary>
    /// 西湖剧情字幕, time 秒后关闭
    /// </summary>
    public void OpenSetTalkMessage(string name, string msg, float time)
    {
        Open();
        isTalking = false;
        talkType = TalkWindowType.talk;
        chooseObj.gameObject.SetActive(false);
        talkUIObj.SetActive(true);
        npcNameLa.text = name;
        talkMsgLa.text = msg;
        closeTime = time;
    }

    private void NextTalk()
    {
        if (talkList == null || curTalkNum >= talkList.Count)
        {
            FinishTalk();
            return;
        }
        talkTime = 0;
        // Working on a copy lets soundUse be set without marking the stored entry, so the same
        // list can be played again with its voices.
        curTalkData = talkList[curTalkNum].DeepCopy();
        curSoundDelyTime = curTalkData.soundDely;
        talkMsgLa.text = Main.languageMgr.GetText(curTalkData.msgKey);
        curTalkNum++;
    }

    private void Update()
    {
        // A running caption timer returns early, so the dialogue timers pause until the caption
        // closes.
        if (closeTime > 0)
        {
            closeTime -= Time.deltaTime;
            if (closeTime <= 0)
            {
                Close();
            }
            return;
        }
        if (!isTalking)
        {
            return;
        }
        // A positive talkTime means the voice has started, and counting it down to zero moves to
        // the next line.
        if (talkTime > 0)
        {
            talkTime -= Time.deltaTime;
            if (talkTime <= 0)
            {
                NextTalk();
            }
        }
        else if (curSoundDelyTime <= 0 && !curTalkData.soundUse)
        {
            // 配音只播一次; 没有配音时每句显示3秒
            curTalkData.soundUse = true;
            talkTime = Main.audioMgr.PlayTalk(curTalkData.soundId, true);
            if (talkTime <= 0)
            {
                talkTime = 3;
            }
        }
        else
        {
            // A line with a positive soundDely counts it down here before its voice starts.
            // NextTalk leaves talkTime at 0, so the play branch above runs once the delay is used
            // up.
            curSoundDelyTime -= Time.deltaTime;
        }
    }

    private void OneTalkOver()
    {
        // When the voice finishes, any remaining wait over 0.5 seconds is cut to 0.5, so the next
        // line follows half a second later.
        if (isTalking && talkTime > 0.5f)
        {
            talkTime = 0.5f;
        }
    }

    /// <summary>
    /// 跳过当前这句
    /// </summary>
    public void BreakOneTalk()
    {
        if (!isTalking)
        {
            return;
        }
        Main.audioMgr.StopTalk();
        // On the last line, NextTalk finds no more lines and finishes the talk.
        NextTalk();
    }

    /// <summary>
    /// 跳过整段对话
    /// </summary>
    public void BreakTalk()
    {
        if (!isTalking)
        {
            return;
        }
        Main.audioMgr.StopTalk();
        FinishTalk();
    }

    private void FinishTalk()
    {
        // curTalkData is set to null only after isTalking is cleared, and Update checks isTalking
        // before it reads curTalkData.
        isTalking = false;
        curTalkData = null;
        // The window stays open when the next node is also dialogue. EndTalk is called either way.
        if (!isShowUI)
        {
            Close();
        }
        Main.talkMgr.EndTalk();
    }
}
