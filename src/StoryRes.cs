/*
 * Loads story resources keyed by task ID plus story ID. Each has camera animation names from
 * column 2 and talk names from column 3, both '|'-separated with empty segments dropped. A row
 * whose key is already loaded is merged into that entry instead of being added.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;


[System.Serializable]
public class StoryRes:ScriptableObject {
	public List<OneStroyRes> allStoryRes = new List<OneStroyRes> ();
	
	
	public void ReadData(DataTable i_dtData) {
		for(int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows[i];
			OneStroyRes data = new OneStroyRes();
			data.getData(drRow.ItemArray);
			bool isSame =false;
			// A merge appends only the new row's talks; its camera animations are dropped.
			// Example: rows (T1, S1, "camA", "t1|t2") and (T1, S1, "camB", "t3") give one entry
			// with cameras [camA] and talks [t1, t2, t3].
			for(int j =0; j < allStoryRes.Count ; j++){
				OneStroyRes temp = allStoryRes[j];
				if(data.TaskId == temp.TaskId && data.StoryId == temp.StoryId){
					isSame = true;
					for(int k = 0; k < data.StoryTalks.Count ; k++){
						temp.StoryTalks.Add(data.StoryTalks[k]);
					}
				}
			}
			if(!isSame){
				allStoryRes.Add(data);
			}
			
			
		}
		
	}
}
[System.Serializable]
public class OneStroyRes {
	[SerializeField]
	public string  TaskId;
	[SerializeField]
	public string StoryId;
	[SerializeField]
	public List<string> CameraAnis;
	[SerializeField]
	public List<string> StoryTalks;
	public OneStroyRes () {
	}
	
	public void getData(object[] data){
		TaskId = data [0].ToString ();
		StoryId = data [1].ToString ();
		CameraAnis = new List<string> ();
		string strCameraAni = data [2].ToString ();
		char[] charSplitsa = {'|'};
		string[] szCameraAni = strCameraAni.Split (charSplitsa);
		foreach (string name in szCameraAni) {
			if(name != string.Empty ){
				CameraAnis.Add(name);
			}
		}
		StoryTalks = new List<string> ();
		string strTalks = data [3].ToString ();
		string[] szTalks = strTalks.Split (charSplitsa);
		foreach (string name in szTalks) {
			if(name != string.Empty ){
				StoryTalks.Add(name);
			}
		}
	}
}
