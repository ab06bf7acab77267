/*
 * Asset of dialogue entries read from a DataTable. Each row is parsed by OneDialogueInfo.SetData,
 * and rows are kept only when their chatId is nonzero. Each call appends to the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueData : ScriptableObject
{
    [SerializeField]
    public List<OneDialogueInfo> allDialogue = new List<OneDialogueInfo>(); 

    public DialogueData()
    {

    }

    public void ReadDialogueData(System.Data.DataTable dtData)
    {
        for (int i = 0; i < dtData.Rows.Count; i++)
        {
            System.Data.DataRow dr = dtData.Rows[i];

            OneDialogueInfo ocd = new OneDialogueInfo();
            ocd.SetData(dr.ItemArray);
            // SetData returns early when column 0 reads as 0.
            if (ocd.chatId == 0)
            {
                continue;
            }
            allDialogue.Add(ocd);
        }
    }
}
