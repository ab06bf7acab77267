/*
 * Builds static lookup tables from parsed chat and dialogue rows and serves them by id.
 * InitChatData turns each OneChatData into a list of OneTaskRang, one per task-range entry.
 * Position i of taskIdRanglst is paired with dialogueIDlst[i] and anilst[i]. Ids of 10000 and
 * above are also filed in ziDongChatData. The getters return null for unknown ids because they use
 * the Hashtable indexer.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChatDataManager
{
    public static Hashtable allChatRangData = new Hashtable();
    public static Hashtable allChatData = new Hashtable();
    public static Hashtable ziDongChatData = new Hashtable();
    public static Hashtable allDialogueData = new Hashtable();
    public ChatDataManager()
    {

    }

    public static void InitChatData(List<OneChatData> chatdata)
    {
        foreach (OneChatData cdLst in chatdata)
        {
            // A row that throws, for example because a range lacks '|', the lists differ in
            // length, a piece is not an integer, or the id is a duplicate, is logged and none of
            // its data is stored.
            try{
            List<OneTaskRang> rangdata = new List<OneTaskRang>();
            int num = cdLst.taskIdRanglst.Count;
            for (int i = 0; i < num; i++)
            {
                OneTaskRang task = new OneTaskRang();
                task.chatid = cdLst.id;
                // "100|200" gives starId "100" and endId "200".
                string[] tmplist = cdLst.taskIdRanglst[i].Split('|');
                task.starId = tmplist[0];
                task.endId = tmplist[1];
                // "3-5-" gives 3 and 5, because empty pieces are skipped.
                string[] tmpDialoglist = cdLst.dialogueIDlst[i].Split('-');
                foreach (string tmp in tmpDialoglist)
                {
                    if (tmp == string.Empty)
                    {
                        continue;
                    }
                    task.chatidlst.Add(int.Parse(tmp));
                }
                string[] tmpAnilist = cdLst.anilst[i].Split('-');
                foreach (string  tmp in tmpAnilist)
                {
                    if (tmp == string.Empty)
                    {
                        continue;
                    }
                    task.anilst.Add(tmp);
                }

                // Every range of a row shares the row's npcidlst object, not a copy.
                task.npclst = cdLst.npcidlst;
                task.sceneName = cdLst.scenename;
                task.changeDir = cdLst.changeDir;
                task.cdTime = cdLst.CDTime;
                task.onceTrigger = cdLst.onceTrigger;
                rangdata.Add(task);
            }
            allChatRangData.Add(cdLst.id, rangdata);
            allChatData.Add(cdLst.id, cdLst);
            if (cdLst.id >= 10000)
            {
                ziDongChatData.Add(cdLst.id, rangdata);
            }
            }catch{
              Debug.LogError("Error Chat Id:"+cdLst.id);
            }
        }
    }

    /// <summary>
    /// Builds a fresh range from talkStr and aniStr on each call, with starId and endId left null.
    /// int.Parse throws on a non-numeric piece, and nothing here catches it.
    /// </summary>
    public static OneTaskRang GetAwardRangData(OneChatData chatdata)
    {
        OneTaskRang task = new OneTaskRang();
        task.chatid = chatdata.id;
        string[] tmpDialoglist = chatdata.talkStr.Split('-');
        foreach (string tmp in tmpDialoglist)
        {
            if (tmp == string.Empty)
            {
                continue;
            }
            task.chatidlst.Add(int.Parse(tmp));
        }
        string[] tmpAnilist = chatdata.aniStr.Split('-');
        foreach (string tmp in tmpAnilist)
        {
            if (tmp==string.Empty)
            {
                continue;
            }
            task.anilst.Add(tmp);
        }

        task.npclst = chatdata.npcidlst;
        task.sceneName = chatdata.scenename;
        task.changeDir = chatdata.changeDir;
        task.cdTime = chatdata.CDTime;
        task.onceTrigger = chatdata.onceTrigger;
        return task;
    }

    public static void initDialogue(DialogueData data)
    {
        foreach (OneDialogueInfo tmp in data.allDialogue)
        {
            // Hashtable.Add throws if two rows share a chatId.
            allDialogueData.Add(tmp.chatId, tmp);
        }
    }

    public static OneDialogueInfo GetDialogue(int id)
    {
        return (OneDialogueInfo)allDialogueData[id];
    }

    public static List<OneTaskRang> GetChatRant(int id)
    {
        return (List<OneTaskRang>)allChatRangData[id];
    }

    public static OneChatData GetChatData(int id)
    {
        return (OneChatData)allChatData[id];
    }

    public static Hashtable GetZidongChat()
    {
        return ziDongChatData;
    }
}
