/*
 * Loads one SceneOptData per table row and appends them in row order, so repeated scene names stay
 * as separate entries. Column 0 gives the scene name. Column 1 is a '|'-separated list of names,
 * with empty segments dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;

[System.Serializable]
public class SceneRoleOptData:ScriptableObject {
	public List<SceneOptData> allSceneOptData = new List<SceneOptData> ();
	
	
	public void ReadData(DataTable i_dtData) {
		for(int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows[i];
			SceneOptData data = new SceneOptData();
			data.getData(drRow.ItemArray);
			allSceneOptData.Add(data);
			
		}
		
	}
}

[System.Serializable]
public class SceneOptData {
	[SerializeField]
	public string sceneName;
	[SerializeField]
	public List<string> roles;
	
	public SceneOptData () {
	}
	
	public void getData(object[] data){
		sceneName = data [0].ToString ();
		roles = new List<string> ();
		string strAddBuffList = data [1].ToString ();
		char[] charSplitsa = {'|'};
		string[] szAddBuffList = strAddBuffList.Split (charSplitsa);
		foreach (string name in szAddBuffList) {
			if(name != string.Empty ){
				roles.Add(name);
			}
		}
	}
}
