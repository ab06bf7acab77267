/*
 * Tracks the treasure boxes of the current scene, which are children of
 * 10_DesignLevel/LevelFunc/Boxes and each carry a HandleTreasureBox component. EnterScene fetches
 * saved box archives from the scene manager and applies each one to the child with the same id,
 * and GetSceneTreasureBoxData collects archives back from the children.
 */
using UnityEngine;
using System.Collections;

public class TreasureBoxManager{
	public static TreasureData treasureData;
	private ArrayList treasureBoxData;
	public TreasureBoxManager () {
	}
	
	public void Init(){
	}
	
	//  Get treasureData by an id
	public static OneTreasureData GetTreasureById(int id){
		// Linear search by boxid that returns the first match, or null when none matches;
		// treasureData must be assigned first.
		for(int i=0;i<treasureData.allTreasureData.Count;i++){
			OneTreasureData one = treasureData.allTreasureData[i];
			if(one.boxid == id){
				return one;
			}
		}
		return null;
	}
	
	public bool GetTreasureBoxState(int id){
		return false;
	}
	
	public void SaveBoxInfo(int id){
		
	}
	
	public ArrayList GetTreasureBoxData(){
		return treasureBoxData;
	}
	
	public ArrayList GetSceneTreasureBoxData(){
		ArrayList arr=new ArrayList();
		GameObject obj = GameObject.Find("10_DesignLevel/LevelFunc/Boxes");
		if(obj == null){
			// Returns null when the scene has no Boxes object, unlike the empty list returned when
			// it has no children.
			return null;
		}
		Transform tf =obj.transform;
		foreach(Transform child in tf){
			HandleTreasureBox script = child.GetComponent<HandleTreasureBox>();
			arr.Add(script.CreateBoxArchive());
		}
		return arr;
	}
	//  Set treasure box task state in the current scene, or pass it to the scene manager
	public void SetTreasureBoxTaskState(string sceneName,int boxId){
		if(Main.sceneMgr.currSceneName == sceneName){
			GameObject obj=GameObject.Find("10_DesignLevel/LevelFunc/Boxes");
			if(obj==null)return;
			foreach(Transform child in obj.transform){
				HandleTreasureBox script = child.GetComponent<HandleTreasureBox>();
				if(script.id == boxId){
					script.isTask = false;
					script.ShowBox();
					break;
				}
			}
		}else{
			// Boxes in other scenes go to sceneMgr.ChangeTaskBox, since only the current scene's
			// objects can be found.
			Main.sceneMgr.ChangeTaskBox(sceneName,boxId);
		}
	}
	
	
	public void EnterScene(){
		treasureBoxData=Main.sceneMgr.GetTreasureBoxData();
		
		GameObject obj=GameObject.Find("10_DesignLevel/LevelFunc/Boxes");
		if(obj==null)return;
		
		foreach(Transform child in obj.transform){
			HandleTreasureBox script = child.GetComponent<HandleTreasureBox>();
			// Init runs on every box even without saved data; a matching archive is applied only
			// afterwards.
			script.Init();

			if(treasureBoxData==null)continue;
			
			for(int i=0;i<treasureBoxData.Count;i++){
				TreasureBoxArchive one = (TreasureBoxArchive)treasureBoxData[i];
				if(one.id==script.id){
					script.SetBoxData(one);
					break;
				}
			}
			
		}
		
	}

}
