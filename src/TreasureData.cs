/*
 * Loads treasure-box definitions from a DataTable into a list kept in a ScriptableObject. ReadData
 * turns each row into a OneTreasureData. Each one reads a box ID, a money range, and four groups
 * of drop chance, item IDs and counts from fixed column positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;


[System.Serializable]
public class TreasureData : ScriptableObject
{
    public List<OneTreasureData> allTreasureData = new List<OneTreasureData>();
    #region 初始化
    /// <summary>
    /// 从外界放入数据表
    /// </summary>
    /// <param name="i_dtData"></param>
    public void ReadData(DataTable i_dtData)
    {
        // Rows are appended to whatever the list already holds, and boxid is not checked for
        // duplicates.
        for (int i = 0; i < i_dtData.Rows.Count; i++)
        {
            DataRow itemData = i_dtData.Rows[i];
            OneTreasureData item = new OneTreasureData();
            item.getData(itemData.ItemArray);
            allTreasureData.Add(item);
        }
    }
    #endregion
}

[System.Serializable]
public class OneTreasureData
{
    public int boxid;
    public int lestMoney;
    public int mostMoney;
    public int proba1;
    public List<string> items1;
    public List<int> counts1;
    public int proba2;
    public List<string> items2;
    public List<int> counts2;
    public int proba3;
    public List<string> items3;
    public List<int> counts3;
    public int proba4;
    public List<string> items4;
    public List<int> counts4;
    public OneTreasureData() { }
    /// <summary>
    /// Column layout is 0 for the box ID and 1 for the money range. Then, for each group n from 1
    /// to 4, a chance, a '|'-separated item list and a '|'-separated count list sit at columns
    /// 3n-1, 3n and 3n+1, so group 1 uses 2 to 4 and group 4 uses 11 to 13.
    /// </summary>
    public void getData(object[] data)
    {

        char[] charSeparator = new char[] { '|' };
        char[] charSeparator2 = new char[] {'-'};
        boxid = GameData.ReadInt(data[0]);

        ArrayList t_lsttemp;
        string tempStr = data[1].ToString();
        t_lsttemp = new ArrayList();
        // The money range is split on '-' and empty pieces are dropped. "10-50" gives 10 to 50,
        // "30" gives 30 to 30, "-5" gives 5 to 5 and an empty cell gives 0 to 0, while pieces
        // after the second are ignored.
        string[] t_szTemp = tempStr.Split(charSeparator2);
        for (int i = 0; i < t_szTemp.Length; i++)
        {
            if (t_szTemp[i] != string.Empty)
            {
                t_lsttemp.Add(t_szTemp[i]);
            }
        }

        if (t_lsttemp.Count < 1)
        {
            lestMoney = mostMoney = 0;
        }
        else if (t_lsttemp.Count == 1)
        {
            lestMoney = mostMoney = Convert.ToInt32(t_lsttemp[0]);
        }
        else
        {
            lestMoney = Convert.ToInt32(t_lsttemp[0]);
            mostMoney = Convert.ToInt32(t_lsttemp[1]);
        }

        proba1 = GameData.ReadInt(data[2]);
        items1 = GameData.ReadStringList(data[3], charSeparator);
        counts1 = GameData.ReadIntList(data[4], charSeparator);

        proba2 = GameData.ReadInt(data[5]);
        items2 = GameData.ReadStringList(data[6], charSeparator);
        counts2 = GameData.ReadIntList(data[7], charSeparator);

        proba3 = GameData.ReadInt(data[8]);
        items3 = GameData.ReadStringList(data[9], charSeparator);
        counts3 = GameData.ReadIntList(data[10], charSeparator);

        proba4 = GameData.ReadInt(data[11]);
        items4 = GameData.ReadStringList(data[12], charSeparator);
        counts4 = GameData.ReadIntList(data[13], charSeparator);
    }
}
