/*
 * Fills AllFishData with one OneFishItemData per DataTable row. A row whose id reads as zero is
 * logged as an error and left out, and the loop carries on.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

public class FishItemData : ScriptableObject
{
    [SerializeField]
    public List<OneFishItemData> AllFishData = new List<OneFishItemData>();

    public void ReadData(DataTable dtData)
    {
        for (int i = 0; i < dtData.Rows.Count; ++i)
        {
            DataRow dr = dtData.Rows[i];
            OneFishItemData Data = new OneFishItemData();
            Data.SetData(dr.ItemArray);
            if (Data.id == 0)
            {
                Debug.LogError("Fish Item id = 0!!!!!!!!");
            }
            else
            {
                AllFishData.Add(Data);
            }
        }
    }
}
