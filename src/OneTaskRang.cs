/*
 * Represents one playable run of a chat: its NPCs, dialogue ids and animations. CreatChatBox makes
 * one hidden box per NPC in npclst order. ShowChatBox reveals the front box and starts the talk
 * for position num. DelChatBox destroys the front box and advances num, then shows the next box
 * or, after the last NPC, reports completion through Main.chat.removeChatData. The front of
 * ChatBoxLst always belongs to npclst[num].
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OneTaskRang
{
    public int chatid;
    public string starId;
    public string endId;
    public string sceneName;
    public string changeDir;
    public float cdTime;
    public string onceTrigger;
    /// <summary>
    /// Index of the NPC currently talking, counted from 0.
    /// </summary>
    int num = 0;
    public List<int> npclst = new List<int>();
    public List<int> chatidlst = new List<int>();
    public List<string> anilst = new List<string>();
    ArrayList ChatBoxLst = new ArrayList();

    public OneTaskRang()
    {

    }

    public void initdata(OneChatData data)
    {
    }

    public bool CreatChatBox()
    {
        foreach (int npcid in npclst)
        {
            ArrayList actorlst = Main.actorMgr.GetActorsFromID(npcid);
            // Each NPC id must match exactly one actor. Zero or several matches abort creation and
            // destroy the boxes made so far.
            if (actorlst.Count == 0)
            {
                Debug.LogError("this chat Can not found the ID npc:" + npcid.ToString());
                DelAllChatBox();
                return false;
            }
            if (actorlst.Count > 1)
            {
                Debug.LogError("There are greater than NPC for NpcId:" + npcid.ToString());
                DelAllChatBox();
                return false;
            }

            GameObject chatbox = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UIResource/Prefabs/FightUIPrefab/AutoWndObj"));
            chatbox.transform.parent = Main.uiMgr.windowpanel.transform;
            chatbox.transform.localScale = Vector3.one;
            chatbox.transform.position = Vector3.zero;
            chatbox.transform.eulerAngles = Vector3.zero;
            chatbox.GetComponent<NpcTalkAutoWindowTest>().Create3DWindow((Actor)actorlst[0]);
            // Kept hidden until ShowChatBox runs.
            chatbox.SetActive(false);
            ChatBoxLst.Add(chatbox);
        }
        return true;
    }

    public void DelChatBox()
    {
        // Requires at least one box in ChatBoxLst.
        UnityEngine.Object.Destroy((GameObject)ChatBoxLst[0]);
        ChatBoxLst.RemoveAt(0);
        num++;
        if (num >= npclst.Count)
        {
            Main.chat.removeChatData(chatid);
            num = 0;
            ChatBoxLst.Clear();
        }
        else
        {
            ShowChatBox();
        }
    }

    /// <summary>
    /// Calls SetDir on each box before destroying it, then resets num so the range can run again.
    /// </summary>
    public void DelAllChatBox()
    {
        foreach (GameObject chatbox in ChatBoxLst)
        {
            chatbox.GetComponent<NpcTalkAutoWindowTest>().SetDir();
            UnityEngine.Object.Destroy(chatbox);
        }
        ChatBoxLst.Clear();
        num = 0;
    }

    public void ShowChatBox()
    {
        GameObject chatbox = ChatBoxLst[0] as GameObject;
        chatbox.SetActive(true);
        // "no" is passed when no animations are listed; otherwise anilst needs an entry for every
        // NPC position.
        string aniName = "no";
        if (anilst.Count != 0)
        {
            aniName = anilst[num];
        }

        NpcTalkAutoWindowTest talkWnd = chatbox.GetComponent<NpcTalkAutoWindowTest>();
        // With several NPCs the dialogue id follows position num; with one NPC it is picked at
        // random from chatidlst.
        if (npclst.Count > 1)
        {
            talkWnd.StartChat(chatid, npclst[num], chatidlst[num], aniName, changeDir);
        }
        else
        {
            int count = chatidlst.Count;
            // Random.value can return 1.0, giving index == count, so the index is lowered by one.
            // With count 3, a value of 0.5 gives 1 and a value of 1.0 gives 3, then 2.
            int index = (int)(UnityEngine.Random.value * count);
            if (count == index && count > 0)
            {
                index--;
            }
            talkWnd.StartChat(chatid, npclst[num], chatidlst[index], aniName, changeDir);
        }
    }
}
