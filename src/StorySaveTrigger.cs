/*
 * Loads trigger records, one per table row, appended in order. Each record copies five columns as
 * text, a trigger ID followed by two big/small ID pairs, with no parsing or checks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;

[System.Serializable]
public class StorySaveTrigger:ScriptableObject {
	public List<OneStoryTrigger> allSaveTrigger = new List<OneStoryTrigger> ();
	
	
	public void ReadData(DataTable i_dtData) {
		for(int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows[i];
			OneStoryTrigger data = new OneStoryTrigger();
			data.getData(drRow.ItemArray);
			allSaveTrigger.Add(data);
		}
	}
}
[System.Serializable]
public class OneStoryTrigger {
	[SerializeField]
	public string triggerId;
	[SerializeField]
	public string bigid1;//要显示的id
	[SerializeField]
	public string smallid1;
	[SerializeField]
	public string bigid2;//要隐藏的id
	[SerializeField]
	public string smallid2;
	
	public OneStoryTrigger () {
	}

	public void getData(object[] data){
		triggerId = data[0].ToString();
		bigid1 = data [1].ToString ();
		smallid1 = data[2].ToString();
		bigid2 = data [3].ToString ();
		smallid2 = data[4].ToString();
	}
}
