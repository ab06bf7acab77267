/*
 * Loads one music entry per table row by reading seven columns in a fixed order: scene, music
 * name, start task and story IDs, end task and story IDs, and isDefault.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;


[System.Serializable]
public class StoryMusic:ScriptableObject {
	public List<OneSceneMusic> allSceneMusic = new List<OneSceneMusic> ();
	
	
	public void ReadData(DataTable i_dtData) {
		for(int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows[i];
			OneSceneMusic data = new OneSceneMusic();
			data.getData(drRow.ItemArray);
			allSceneMusic.Add(data);
			
		}
		
	}
}
[System.Serializable]
public class OneSceneMusic {
	public string sceneName;
	public string musicName;
	public string startTaskId;
	public string startStoryId;
	public string endTaskId;
	public string endStoryId;
	public int isDefault;
	public bool flag;
	public OneSceneMusic () {
	}
	
	public void getData(object[] data){
		sceneName = data [0].ToString ();
		musicName = data [1].ToString ();
		startTaskId = data [2].ToString ();
		startStoryId = data [3].ToString ();
		endTaskId = data [4].ToString ();
		endStoryId = data [5].ToString ();
		// int.Parse throws a FormatException if this cell is empty or not an integer, which stops
		// ReadData partway through the table.
		isDefault = int.Parse(data [6].ToString());
		flag = false;
	}
}
