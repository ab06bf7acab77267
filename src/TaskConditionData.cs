/*
 * Holds task condition rows in a serialized list, which ReadData fills from a DataTable. InitData
 * then indexes the list by id into a Hashtable. InitData must run after the list is filled.
 * Hashtable.Add throws on a duplicate id, so a second InitData call throws on the first entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;

[System.Serializable]
public class TaskConditionData : ScriptableObject
{
    [SerializeField]
    public List<OneTaskConditionData> AllTaskConditionDt = new List<OneTaskConditionData>();

    /// <summary>
    /// Private and without SerializeField, so Unity does not save it, and InitData has to rebuild
    /// it after loading.
    /// </summary>
    private Hashtable AllConditionHs = new Hashtable();

    public void ReadData(DataTable dtData)
    {
        for (int i = 0; i < dtData.Rows.Count; i++)
        {
            DataRow dw = dtData.Rows[i];
            OneTaskConditionData otcd = new OneTaskConditionData();
            otcd.SetData(dw.ItemArray);
            AllTaskConditionDt.Add(otcd);
        }
    }

    public void InitData()
    {
        foreach (OneTaskConditionData otcd in AllTaskConditionDt)
        {
            AllConditionHs.Add(otcd.id, otcd);
        }
    }
}

[System.Serializable]
public class OneTaskConditionData
{
    public string id;
    public string taskRang;
    public string haoGandu;
    public string wuGongId;
    public string itemId;
    public string finishZhiTaskId;
    public string npcId;
    public string sceneName;
    public float gaiLv;

    /// <summary>
    /// Expects at least nine columns in fixed order; DBNull cells turn into empty strings through
    /// ToString.
    /// </summary>
    public void SetData(object[] data)
    {
        id = data[0].ToString();
        taskRang = data[1].ToString();
        haoGandu = data[2].ToString();
        wuGongId = data[3].ToString();
        itemId = data[4].ToString();
        finishZhiTaskId = data[5].ToString();
        npcId = data[6].ToString();
        sceneName = data[7].ToString();
        gaiLv = GameData.ReadFloat(data[8].ToString());
    }
}
