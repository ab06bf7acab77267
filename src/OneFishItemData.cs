/*
 * Parses one fish-spot row into weighted item bands that FishManager.GetFishData rolls against.
 * Each FishItemList holds one band.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OneFishItemData
{
    public int id;
    public string name;
    public List<FishItemList> fishGaiLvItemList = new List<FishItemList>();
    /// <summary>
    /// Running total of band weights. It lives on the instance, so a second SetData call continues
    /// from the earlier total.
    /// </summary>
    int PreProbability = 0;
    public void SetData(object[] data)
    {
        id = GameData.ReadInt(data[0]);
        name = data[1].ToString();
        // Columns 2 to 5 hold up to four cells such as '30-5|7', meaning weight 30 with item ids 5
        // and 7. The first empty cell ends the bands, and a cell without '-' throws on
        // minMaxStr[1].
        for (int i = 0; i < 4; ++i)
        {
            string tmp = data[i + 2].ToString();
            if (tmp == string.Empty)
            {
                break;
            }
            FishItemList oneItem = new FishItemList();
            string[] minMaxStr = tmp.Split('-');
            int tmpNum = GameData.ReadInt(minMaxStr[0]);
            // Bands stack end to start. Example: weights 30 and 70 give [0,30) and [30,100), so
            // every roll 0-99 falls in a band.
            if (PreProbability == 0)
            {
                oneItem.minProbability = 0;
            }
            else
            {
                oneItem.minProbability = PreProbability;
            }
            PreProbability += tmpNum; ;
            oneItem.maxProbability = PreProbability;
            string[] idstr = minMaxStr[1].ToString().Split('|');
            foreach (string strid in idstr)
            {
                int tmpid = GameData.ReadInt(strid);
                oneItem.itemIdLst.Add(tmpid);
            }
            fishGaiLvItemList.Add(oneItem);
        }
    }
}

[System.Serializable]
public class FishItemList
{
    public int minProbability;
    public int maxProbability;
    public List<int> itemIdLst = new List<int>();
}
