/*
 * Decides which chat entries may open, opens their chat boxes, and tracks active, cooling-down and
 * finished entries. StarChat passes each nonzero id to SetChatBox. SetChatBox drops ids that fail
 * CheckPreCondition, prefers a ready award chat, and otherwise uses the first matching task range.
 * A range is registered in CurRangTaskLst only if its boxes were created. When a range's last box
 * closes, OneTaskRang.DelChatBox calls removeChatData through Main.chat, which applies the
 * cooldown, the once-only rule and the award progress held in curArchiveData. EnterScene or
 * SetChatSaveData must run before any award check so that curArchiveData is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chat
{
    /// <summary>
    /// Holds whatever range list the most recent CheckChatCondition call looked up.
    /// </summary>
    private List<OneTaskRang> ChatRangData;
    public Hashtable ziDongChatData;
    /// <summary>
    /// Maps a chat id to the OneTaskRang whose boxes are open. CheckPreCondition blocks ids already
    /// present, which keeps the Add in SetChatBox from hitting a duplicate key.
    /// </summary>
    Hashtable CurRangTaskLst = new Hashtable();
    /// <summary>
    /// Maps a chat id to the award decision made by CheckAwardCondition. removeChatData reads the
    /// entry and removes it.
    /// </summary>
    Hashtable CurAwarkChatHs = new Hashtable();
    /// <summary>
    /// Parallel to CDTimeList: index i in each list is the same chat, so entries must be added and
    /// removed in pairs.
    /// </summary>
    List<int> CDChatIdList = new List<int>();
    List<float> CDTimeList = new List<float>();

    /// <summary>
    /// Holds ids of once-only chats that have run. They stay blocked until Clear runs or
    /// SetFinishChatID replaces the list.
    /// </summary>
    List<int> finishChatIdLst = new List<int>();

    BigTaskData curstarTask;
    BigTaskData curendTask;

    public Chat()
    {
    }

    public void EnterScene()
    {
        // A loaded archive is kept, so this only fills the gap when nothing was loaded.
        if (curArchiveData == null)
        {
            curArchiveData = new ChatArchive();
        }
    }

    public void StarChat(List<int> chatidlst)
    {
        foreach (int chatid in chatidlst)
        {
            if (chatid == 0)
            {
                continue;
            }

            SetChatBox(chatid);
        }
    }

    /// <summary>
    /// Returns true at the first nonzero id that passes the preconditions and has either a ready
    /// award or a matching range. No box is created, but CheckAwardCondition still records save and
    /// award-state entries.
    /// </summary>
    public bool CheckChat(List<int> chatidlst)
    {
        Debug.Log("check chat");
        foreach (int chatid in chatidlst)
        {
            if (chatid == 0)
            {
                continue;
            }
            if (CheckPreCondition(chatid))
            {
                if (CheckAwardCondition(chatid) != null)
                {
                    return true;
                }
                if (CheckChatCondition(chatid) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool CheckPreCondition(int chatid)
    {
        if (CurRangTaskLst.ContainsKey(chatid))
        {
            return false;
        }

        if (CDChatIdList.Contains(chatid))
        {
            return false;
        }
        if (finishChatIdLst.Contains(chatid))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the award range when the saved count equals awardNum; otherwise it returns null and
    /// marks the state not over. With awardNum 3, completions at num 0, 1 and 2 each raise num by
    /// one through removeChatData. The check at num 3 then returns the award range, and its
    /// completion grants itemID. The Hashtable indexer yields null for a new id, so a save entry is
    /// created here.
    /// </summary>
    public OneTaskRang CheckAwardCondition(int chatid)
    {
        //检查奖励任务
        curChatData = ChatDataManager.GetChatData(chatid);
        OneTaskRang tmpRangData = null;
        if (curChatData != null && curChatData.awardNum > 0)
        {
            ChatSaveData savedata = (ChatSaveData)curArchiveData.ChatDataLst[chatid];
            if (savedata == null)
            {
                savedata = new ChatSaveData();
                curArchiveData.ChatDataLst.Add(chatid, savedata);
            }
            if (!savedata.isOver)
            {
                AwarkChatState awarkstate;
                if (CurAwarkChatHs.Contains(chatid))
                {
                    awarkstate = (AwarkChatState)CurAwarkChatHs[chatid];
                }
                else
                {
                    awarkstate = new AwarkChatState();
                    CurAwarkChatHs.Add(chatid, awarkstate);
                }
                if (savedata.num == curChatData.awardNum)
                {
                    tmpRangData = ChatDataManager.GetAwardRangData(curChatData);
                    awarkstate.isOver = true;
                    awarkstate.itemId = curChatData.itemID;
                }
                else
                {
                    awarkstate.isOver = false;
                }
            }
        }
        return tmpRangData;
    }

    /// <summary>
    /// Logs an error and returns null when the id has no range data; otherwise it returns the first
    /// range that CheckIdIn accepts.
    /// </summary>
    public OneTaskRang CheckChatCondition(int chatid)
    {
        ChatRangData = ChatDataManager.GetChatRant(chatid);
        if (ChatRangData == null)
        {
            Debug.LogError("not have this chat Data ID:" + chatid);
            return null;
        }
        bool tmpis = false;
        foreach (OneTaskRang tmp in ChatRangData)
        {
            string tamStr = tmp.starId;
            string tamEndStr = tmp.endId;
            tmpis = Main.checkTaskQJ.CheckIdIn(tamStr, tamEndStr);
            if (tmpis)
            {
                return tmp;
            }
        }
        return null;
    }


    void SetChatBox(int chatid)
    {
        //检查避免重复
        if (!CheckPreCondition(chatid))
        {
            return;
        }

        //检查奖励任务
        OneTaskRang tmpRangData = CheckAwardCondition(chatid);
        // A null result can still leave an award state recorded. Completing the ordinary range
        // chosen here therefore still advances num.
        if (tmpRangData == null)
        {
            tmpRangData = CheckChatCondition(chatid);
        }

        //设置并开启
        if (tmpRangData != null)
        {
            bool isCreat = tmpRangData.CreatChatBox();
            if (isCreat)
            {
                tmpRangData.ShowChatBox();
                // A failed creation is not registered, so the id can be tried again later.
                CurRangTaskLst.Add(tmpRangData.chatid, tmpRangData);
            }
            tmpRangData = null;
        }
    }

    /// <summary>
    /// Expects id to be an active entry in CurRangTaskLst.
    /// </summary>
    public void delChatBox(int id)
    {
        OneTaskRang task = (OneTaskRang)CurRangTaskLst[id];
        task.DelChatBox();
    }

    /// <summary>
    /// Closes every active range and clears all cooldowns. Pending award states stay in
    /// CurAwarkChatHs, so cleared chats record no award progress.
    /// </summary>
    public void ClearChatBox()
    {
        foreach (DictionaryEntry tmp in CurRangTaskLst)
        {
            OneTaskRang tmprang = (OneTaskRang)tmp.Value;
            tmprang.DelAllChatBox();

            if (tmprang.onceTrigger == "y")
            {
                finishChatIdLst.Add(tmprang.chatid);
            }
        }
        CurRangTaskLst.Clear();
        CDTimeList.Clear();
        CDChatIdList.Clear();
    }

    /// <summary>
    /// Called when a range's last box closes. It starts the cooldown if cdTime is above 0, records
    /// once-only chats, then either grants the award item once or raises the saved count.
    /// </summary>
    public void removeChatData(int chatid)
    {
        OneTaskRang task = (OneTaskRang)CurRangTaskLst[chatid];
        if (task.cdTime > 0)
        {
            CDChatIdList.Add(chatid);
            CDTimeList.Add(task.cdTime);
        }

        if (task.onceTrigger == "y")
        {
            finishChatIdLst.Add(task.chatid);
        }

        CurRangTaskLst.Remove(chatid);
        AwarkChatState awarkstate = (AwarkChatState)CurAwarkChatHs[chatid];
        if (awarkstate != null)
        {
            ChatSaveData savedata = (ChatSaveData)curArchiveData.ChatDataLst[chatid];
            if (awarkstate.isOver)
            {
                savedata.isOver = true;
                Main.itemMgr.ObtainItem(awarkstate.itemId, 1);
            }
            else
            {
                savedata.num++;
            }
            CurAwarkChatHs.Remove(chatid);
        }
    }

    /// <summary>
    /// The caller's list object is stored itself, so later finishes are added to that same list.
    /// </summary>
    public void SetFinishChatID(List<int> fnsChatIdLit)
    {
        finishChatIdLst = fnsChatIdLit;
    }

    public List<int> GetFinishChatID()
    {
        return finishChatIdLst;
    }

    /// <summary>
    /// Subtracts deltaTime from each cooldown. At most one expired entry is removed per frame, and
    /// the loop stops there. With [0, 2.0], index 0 is dropped and 2.0 is not reduced that frame.
    /// </summary>
    public void Update()
    {
        int num = CDTimeList.Count;

        for (int i = 0; i < num; i++)
        {
            if (CDTimeList[i] <= 0)
            {
                CDTimeList.RemoveAt(i);
                CDChatIdList.RemoveAt(i);
                break;
            }
            CDTimeList[i] = CDTimeList[i] - Time.deltaTime;
        }
    }

    ChatArchive curArchiveData;
    OneChatData curChatData;
    public ChatArchive GetChatSaveData()
    {
        return curArchiveData;
    }

    public void SetChatSaveData(ChatArchive savedata)
    {
        curArchiveData = savedata;
    }

    /// <summary>
    /// Leaves open boxes, cooldowns and the archive untouched.
    /// </summary>
    public void Clear()
    {
        finishChatIdLst.Clear();
        CurAwarkChatHs.Clear();
    }


}

/// <summary>
/// Holds the award decision for one chat between the check and the removal.
/// </summary>
public class AwarkChatState
{
    public bool isOver = false;
    public int itemId = 0;
}
