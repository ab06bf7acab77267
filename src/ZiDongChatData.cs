/*
 * Asset of chat rows read from a DataTable. Each row is parsed by OneChatData.SetData, and only
 * rows with a nonzero id are appended to allZiDongChatData, so repeated ReadData calls accumulate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZiDongChatData : ScriptableObject
{
    [SerializeField]
    public List<OneChatData> allZiDongChatData = new List<OneChatData>(); 

    public ZiDongChatData()
    {

    }

    public void ReadData(System.Data.DataTable dtData)
    {
        for (int i = 0; i < dtData.Rows.Count; i++)
        {
            System.Data.DataRow dr = dtData.Rows[i];

            OneChatData ocd = new OneChatData();
            ocd.SetData(dr.ItemArray);
            // SetData returns early when column 0 reads as 0.
            if (ocd.id == 0)
            {
                continue;
            }
            allZiDongChatData.Add(ocd);
        }
    }
}
