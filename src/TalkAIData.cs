/*
 * Parses AI talk rules from table rows and groups them by actor. ReadData builds a TalkAIInfo for
 * each row through getData and drops rows whose actor ID is 0. Init then files every entry under
 * its actor ID, so one actor can hold several rules. GetTalkAIList looks up that grouping and
 * returns null for every actor before Init has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;

/// <summary>
/// 对话AI方法项.
/// </summary>
[System.Serializable]
public class TalkAIItem {
	public int nTalkAIActorID;											// 角色ID
	public TalkAIType eTalkAIType;	//类型
	public int nValue1;				//数据1  依据类型
	public int nValue2;				//数据2
}

/// <summary>
/// 对话AI方法条件项.
/// </summary>
[System.Serializable]
public class TalkAIConditionItem {
	public TalkAICondition condition;	//条件类型
	public int nValue1 = 0;					//数据1	依据类型
	public int nValue2 = 0;					//数据2
}

/// <summary>
/// AI对话 随机说话项.
/// </summary>
[System.Serializable]
public class TalkContentItem {
	public int nRandomRate;					// 几率
	public int nTalkID;						// 对话ID
}

/// <summary>
/// AI对话信息.
/// </summary>
[System.Serializable]
public class TalkAIInfo {
	public int nActorID = 0;											// 角色ID
	public TalkAIItem talkAIItem = new TalkAIItem();					// AI对话方法项
	public int nStartTaskID = 0;										// 激活任务ID
	public int nEndTaskID = 0;											// 结束任务ID
	public List<TalkAIConditionItem> talkAIConditionItemList = new List<TalkAIConditionItem>();		// AI对话方法条件
	public int nRate = 0;												// 对话几率
	public List<TalkContentItem> talkContentItemList = new List<TalkContentItem>();		// 随机对话ID
	public int nLookAtActorID = 0;										// 看向某个角色
	
	/// <summary>
	/// Columns are consumed in order through i++, so the table layout must match this sequence. The
	/// talk content cell comes after nRate and nLookAtActorID, not in field order.
	/// </summary>
	public void getData(object[] data){
		int i = 0;
		nActorID = GameData.ReadInt (data [i++]);
		talkAIItem.nTalkAIActorID = GameData.ReadInt (data [i++]);
		talkAIItem.eTalkAIType = (TalkAIType)GameData.ReadInt (data[i++]);
		talkAIItem.nValue1 = GameData.ReadInt (data[i++]);
		talkAIItem.nValue2 = GameData.ReadInt (data[i++]);
		nStartTaskID = GameData.ReadInt (data [i++]);
		nEndTaskID = GameData.ReadInt (data [i++]);
		// Conditions are '|'-separated, each written as type-value1-value2; missing values stay 0
		// and empty segments are skipped. Example: "3-10-2|5" gives (3, 10, 2) and (5, 0, 0).
		string strCondition = data [i++].ToString();
		string[] szaryCondition = strCondition.Split ('|');
		for (int j = 0; j < szaryCondition.Length; j++) {
			if(szaryCondition[j] == null || szaryCondition[j].CompareTo(string.Empty) == 0) {
				continue;
			}
			string[] szEach = szaryCondition[j].Split ('-');
			if(szEach.Length == 0) {
				continue ;
			}
			TalkAIConditionItem item = new TalkAIConditionItem();
			item.condition = (TalkAICondition)GameData.ReadInt(szEach[0]);
			if(szEach.Length > 1) {
				item.nValue1 = GameData.ReadInt(szEach[1]);
			}
			if(szEach.Length > 2) {
				item.nValue2 = GameData.ReadInt(szEach[2]);
			}
			
			this.talkAIConditionItemList.Add(item);
		}
		nRate = GameData.ReadInt (data [i++]);
		nLookAtActorID = GameData.ReadInt (data [i++]);
		// Random talk options are written as rate-talkID pairs; a pair without a talk ID keeps
		// nTalkID 0. Example: "30-1001|70" gives (30, 1001) and (70, 0).
		string strContent = data[i++].ToString();
		string[] szaryContent = strContent.Split ('|');
		for (int j = 0; j < szaryContent.Length; j++) {
			if(szaryContent[j] == null || szaryContent[j].CompareTo(string.Empty) == 0) {
				continue;
			}
			string[] szEach = szaryContent[j].Split ('-');
			if(szEach.Length == 0) {
				continue ;
			}
			TalkContentItem item = new TalkContentItem();
			item.nRandomRate = GameData.ReadInt(szEach[0]);
			if(szEach.Length > 1) {
				item.nTalkID = GameData.ReadInt(szEach[1]);
			}
			this.talkContentItemList.Add(item);
		}
	}
}

[System.Serializable]
public class TalkAIData:ScriptableObject {
	public List<TalkAIInfo> allTalkAIs = new List<TalkAIInfo> ();
	
	// AI对话Hash
	private Hashtable htTalkAIInfo = new Hashtable ();
	
	public void ReadData(DataTable i_dtData) {
		for (int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows [i];
			TalkAIInfo info = new TalkAIInfo ();
			info.getData (drRow.ItemArray);
			if ( info.nActorID == 0)
				continue;
			allTalkAIs.Add (info);
		}
	}
	
	/// <summary>
	/// Groups entries per actor in allTalkAIs order. The table is not cleared first, so a second
	/// call adds every entry again to the existing lists.
	/// </summary>
	public void Init() {
		foreach (TalkAIInfo info in allTalkAIs) {
			ArrayList arr = null;
			if ( htTalkAIInfo.Contains( info.nActorID) ) {
				arr = (ArrayList)htTalkAIInfo[info.nActorID];
			} else {
				arr = new ArrayList();
				htTalkAIInfo.Add(info.nActorID, arr);
			}
			arr.Add(info);
		}
	}
	
	/// <summary>
	/// Returns null for an actor with no entries. Otherwise it returns the stored ArrayList itself,
	/// so changing that list changes the table.
	/// </summary>
	public ArrayList GetTalkAIList(int i_nID) {
		if (this.htTalkAIInfo.Contains (i_nID)) {
			ArrayList info = (ArrayList)htTalkAIInfo [i_nID];
			return info;
		}
		return null;
	}
}
