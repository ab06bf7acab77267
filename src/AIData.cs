/*
 * Loads AI rule rows from a DataTable and groups them by nID. ReadData appends one AIInfo per row
 * to allAIs and drops rows whose nID reads as zero. Init then builds the private lookup that
 * GetAIList reads, so GetAIList returns null before Init has run or for an unknown ID.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using UnityEngine;

[System.Serializable]
public class AIInfo
{
    public int nID;
    public int nHPLessThan;
    public TargetType eTargetType;
    public AIConditionType eConditionType;
    public int nConditionNo;
	public AIResultType eResultType;
	public int nWuGongID;
	public int nSkillID;

    /// <summary>
    /// Reads the row's first eight columns in this fixed order. Enum fields are cast from integers
    /// without any range check.
    /// </summary>
    public void getData(object[] data)
    {
        int i = 0;
        nID = GameData.ReadInt(data[i++]);
		nHPLessThan = GameData.ReadInt(data[i++]);
		eTargetType = (TargetType)GameData.ReadInt( data[i++] );
        eConditionType = (AIConditionType)GameData.ReadInt( data[i++] );
        nConditionNo = GameData.ReadInt(data[i++]);
        eResultType = (AIResultType)GameData.ReadInt(data[i++]);
        nWuGongID = GameData.ReadInt(data[i++]);
        nSkillID = GameData.ReadInt(data[i++]);
    }
}

[System.Serializable]		//AI类
public class AIData : ScriptableObject
{
	public List<AIInfo> allAIs = new List<AIInfo>();
	private Hashtable htAIInfo = new Hashtable();			//<nID, ArrayList<AIInfo>>

	public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; ++i)				//按行遍历
        {
			DataRow dr = i_dtData.Rows[i];
			AIInfo action=new AIInfo();
            action.getData(dr.ItemArray);
			if (action.nID == 0)
			{
				continue;
			}
			allAIs.Add(action);
		}
	}

	public void Init()		//赋值AI表-htAIInfo
	{
		foreach (AIInfo ai in allAIs)
		{
			ArrayList alAI;
			// Rows that share an nID collect in one ArrayList, in allAIs order.
			if (htAIInfo.Contains(ai.nID))
			{
				alAI = (ArrayList)htAIInfo[ai.nID];
			}
			else
			{
				alAI = new ArrayList();
				htAIInfo.Add(ai.nID, alAI);
			}
			alAI.Add(ai);
		}
	}

	public ArrayList GetAIList(int i_nID)
	{
		if (htAIInfo.Contains(i_nID))
		{
			ArrayList alAIList = (ArrayList)( htAIInfo[i_nID] );
			return alAIList;
		}
		return null;
	}
}
