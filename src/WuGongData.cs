/*
 * Holds WuGong entries read from a DataTable and looks them up by ID. ReadData parses the rows
 * into WuGongInfo objects and keeps those whose ID is not zero. Init must run afterwards to fill
 * the hash table, because GetWuGongInfo searches only that table and returns null before it is
 * filled.
 */
using System.Collections.Generic;
using System.Data;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class WuGongInfo
{
    public int nID;
    public string szName;
    public string szTips;
    public List<int> skillIDList = new List<int>();

    public WuGongInfo()
    {
    }

    public void getData(object[] data)
    {
        nID = GameData.ReadInt(data[0]);
        szName = data[1].ToString();
        szTips = data[2].ToString();

        string strTemp = data[3].ToString();
        if(strTemp != string.Empty)
        {               
            // Skill IDs are '|'-separated and reading stops at the first empty piece, so
            // "101|102||103" yields only 101 and 102.
            string[] strTempStr = strTemp.Split('|');                
            for (int j = 0; j < strTempStr.Length; j++)
            {
                if (strTempStr[j] == string.Empty)
                {
                    break;
                }                    
                int nSkillID = GameData.ReadInt(strTempStr[j]);
                skillIDList.Add(nSkillID);
            }
        }
    }
}

[System.Serializable]
public class WuGongData : ScriptableObject
{
    /// <summary>
    /// Unity serializes this list but not the private hash table below, which is why Init has to
    /// rebuild the table.
    /// </summary>
    public List<WuGongInfo> allWuGongs = new List<WuGongInfo>();
    private Hashtable htWuGongInfo = new Hashtable();

    public WuGongData()
    {
    }

    #region 初始化

    /// <summary>
    /// 从外界放入数据表
    /// </summary>
    /// <param name="i_dtData"></param>
    public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; i++)
        {
            DataRow itemData = i_dtData.Rows[i];
            WuGongInfo item = new WuGongInfo();
            item.getData(itemData.ItemArray);
            // A row whose ID reads as 0 is skipped.
            if (item.nID == 0)
            {
                continue;
            }

            allWuGongs.Add(item);
        }
    }

    public void Init()
    {
        for (int i = 0; i < allWuGongs.Count; i++)
        {
            WuGongInfo info = allWuGongs[i];
            // When IDs repeat, the first entry in allWuGongs wins; later ones stay in the list but
            // cannot be looked up.
            if (htWuGongInfo.Contains(info.nID) == true)
            {
                continue;
            }
            htWuGongInfo.Add(info.nID, info);
        }
    }
    #endregion

    #region 取数据接口
    public WuGongInfo GetWuGongInfo(int i_nID)
    {
        if (htWuGongInfo.Contains(i_nID) == true)
        {
            return (WuGongInfo)htWuGongInfo[i_nID];
        }
        return null;
    }
}
#endregion
