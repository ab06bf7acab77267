/*
 * Loads per-scene lists of camera animation names, one entry per table row. Column 0 is the scene
 * name and column 2 is a '|'-separated list with empty segments dropped; column 1 is not read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using JsonFx.Json;


[System.Serializable]
public class StoryAnimation:ScriptableObject {
	public List<SceneCamAni> SceneCameraAnis = new List<SceneCamAni> ();
	
	
	public void ReadData(DataTable i_dtData) {
		for(int i = 0; i < i_dtData.Rows.Count; i++) {
			DataRow drRow = i_dtData.Rows[i];
			SceneCamAni data = new SceneCamAni();
			data.getData(drRow.ItemArray);
			SceneCameraAnis.Add(data);
			
		}
		
	}
}
[System.Serializable]
public class SceneCamAni {
	[SerializeField]
	public string sceneName;
	[SerializeField]
	public List<string> CamAnis;
	public SceneCamAni () {
	}
	
	public void getData(object[] data){
		sceneName = data [0].ToString ();
		CamAnis = new List<string> ();
		string strAddBuffList = data [2].ToString ();
		char[] charSplitsa = {'|'};
		string[] szAddBuffList = strAddBuffList.Split (charSplitsa);
		foreach (string name in szAddBuffList) {
			if(name != string.Empty ){
				CamAnis.Add(name);
			}
		}
	}
	/// <summary>
	/// Appends column 2 of another row onto CamAnis and leaves sceneName unchanged. CamAnis must
	/// already exist, as getData creates it, and ReadData never calls this.
	/// </summary>
	public void addData(object[] data){
		string strAddBuffList = data [2].ToString ();
		char[] charSplitsa = {'|'};
		string[] szAddBuffList = strAddBuffList.Split (charSplitsa);
		foreach (string name in szAddBuffList) {
			if(name != string.Empty ){
				CamAnis.Add(name);
			}
		}
	}
}
