/*
 * Connects dialogue data to the fight UI and the task manager, reporting progress against the task
 * id that StarTalk stores. SetOptions filters choices by favorability requirements and fills three
 * parallel lists, indexed by the order in which options are shown. SetOptionFriendly reads those
 * lists by that index to apply favorability and advance the task to the chosen next id. EndTalk
 * and StarOptionsTalk move the current id on without a chosen next id.
 */
using UnityEngine;
using System.Collections.Generic;
using KGFMobile;

public class TalkManager
{
    public string curID;

    /// <summary>
    /// These three lists stay aligned: position i in each one belongs to the i-th option that was
    /// shown.
    /// </summary>
    private List<int> haogan = new List<int>();
    private List<string> xuanxid = new List<string>();
    private List<int> haoGanNum = new List<int>();

    private string endMsg = string.Empty;

    public delegate void TalkSoundFinishEvent();
    public TalkSoundFinishEvent talkSoundFinish;

    private TalkOptionTask optionsTask = new TalkOptionTask();
    
    public void StarTalk(string id, string nextid, string npcid, List<OneDuihua> talklist, string npcname)
    {
        curID = id;        
        bool isHide = Main.taskMgr.IsShowTalkUI(id, nextid);
        FightUIInterface.UpdateTalkMsg(npcid, talklist, isHide, npcname); 
    }

    public string GetEndTalkMsg()
    {
        return endMsg;
    }

    public void SetEndTalkMsg(List<OneDuihua> talklist)
    {
        // Uses the last line of the list; an empty list has no last entry, so the index is out of
        // range.
        endMsg = Main.languageMgr.GetText(talklist[talklist.Count - 1].msgKey);
    }

    public void StarOptionsTalk(List<string> npchaogan)
    {
        foreach (string st in npchaogan)
        {
            // Each entry must hold a favorability key and an integer amount separated by '|'.
            // int.Parse throws if the second part is missing or not an integer.
            string[] strarr = st.Split('|');
            Main.actorMgr.ChangeFavorability(TaskConfigure.GetFavorabilityType(strarr[0]), int.Parse(strarr[1]));
        }        
        optionsTask.Finish(curID, string.Empty, false);
    }

    public void SetOptions(List<TalkOpention> options, string nextid)
    {
        xuanxid.Clear();
        haogan.Clear();
        haoGanNum.Clear();

        foreach (TalkOpention op in options)
        {
            // An option with no requirements is always shown; otherwise every requirement must
            // hold, and the first failing one hides the option.
            if (op.requirement.Count > 0)
            {
                bool canSelect = true;
                foreach (Requirement r in op.requirement)
                {
                    // Type "0" compares one favorability to a fixed threshold, so a value of 30
                    // against a threshold of 50 hides the option. Any other type requires the
                    // first id's favorability to be at least the second's.
                    if (r.type == "0")
                    {
                        // 好感度判断
                        if (Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(r.firistid)) < int.Parse(r.haogan))
                        {
                            canSelect = false;
                            break;
                        }
                    }
                    else
                    {                        
                        if (Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(r.firistid)) <
                            Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(r.secondid)))
                        {                            
                            canSelect = false;
                            break;
                        }
                    }
                }

                if (!canSelect)
                {
                    continue;
                }
            }
            
            haogan.Add(op.haogan);
            xuanxid.Add(op.ntid);
            haoGanNum.Add(op.hgid);

            int cMajorID = GameData.ReadInt(TaskConfigure.playerId);
            NPCInfo current = Main.dataMgr.npcData.GetNPCInfo(cMajorID);

            FightUIInterface.CreateLabelObject(Main.languageMgr.GetText(op.TalkKey), TaskConfigure.playerId, current.szName);
        }
    }

    public void SetOptionFriendly(int num)
    {
        // num is a position among the shown options. A positive amount is applied and then the
        // task advances; a zero or negative amount is skipped.
        if (haogan[num] > 0)
        {
            Main.actorMgr.ChangeFavorability(TaskConfigure.GetFavorabilityType(haoGanNum[num].ToString()), haogan[num]);
        }
        Main.taskMgr.GoNext(curID, xuanxid[num], false);
    }

    public void EndTalk()
    {
        Main.taskMgr.GoNext(curID, string.Empty, false);
    }
}
