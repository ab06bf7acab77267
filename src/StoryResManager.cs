/*
 * Holds static story, music, effect, camera-animation and trigger tables, and manages talk and
 * animation assets as story progresses. Init keeps the main camera and subscribes StoryResLoaded
 * to asset arrivals, so it must run before any animation arrives. The update methods release
 * assets of finished stories and request talk assets for upcoming ones, finding talk names through
 * getStoryTalk. The lookups scan their table in order, return the first match or null, and need
 * that table set first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryResManager  {
	public static StoryRes StoryData=null;
	public static StoryMusic MusicData=null;
	public static EffectData RoleEffect=null;
	public static StoryAnimation CameraAniData=null;
	public static StorySaveTrigger AutoTriggerData=null;
	private static GameObject gameCamera;
	
	public static void Init()
	{
		gameCamera = Main.GameMainCamera;
		Main.assetMgr.AssetLoadFinish += StoryResLoaded;
	}
	
	public static void UpdateStoryResEx(List<TaskStoryParam> doneStory,List<TaskStoryParam> currStory,List<TaskStoryParam> futureStory)
	{
		if(doneStory!=null)
		{
			for(int i =0;i<doneStory.Count;i++)
			{
				TaskStoryParam tempStoryParm = doneStory[i];
				// Only finished stories' assets are released, and DeleteDynamicAsset receives a
				// copy rather than the list entry.
				if(tempStoryParm.smallId!=null)
				{
					TaskStoryParam temp = tempStoryParm.clone();
					Main.assetMgr.DeleteDynamicAsset(temp);
				}
				
			}
		}
		if(futureStory!=null)
		{
			for(int i =0;i<futureStory.Count;i++)
			{
				TaskStoryParam tempStoryParm = futureStory[i];
				if(tempStoryParm.smallId!=null)
				{
					for(int j =0;j<tempStoryParm.smallId.Count;j++)
					{
						string strTemp = tempStoryParm.smallId[j];
						List<string> ls = getStoryTalk(tempStoryParm.bigId,strTemp);
						if(ls!=null)
						{
							for(int k =0;k<ls.Count;k++ )
							{
								string allpath = Application.dataPath + "/StreamingAssets/"+"Talk/"+ls[k]+".ABdata";
								System.IO.FileInfo fileInfo = new System.IO.FileInfo(allpath);
								// Talk files absent from StreamingAssets are skipped;
								// UpdateStoryRes below requests each talk without this check.
								if(fileInfo.Exists)
								{
									Main.assetMgr.queryNormalAsset(ls[k],ABdataType.Talk);
								}
							}
						}
					}
				}
				
			}
		}
	}
	
	public static void UpdateStoryRes(TaskStoryParam doneStory,TaskStoryParam currStory,TaskStoryParam futureStory)
	{
		
		if(futureStory!=null)
		{
			if(futureStory.smallId!=null)
			{
				for(int j =0;j<futureStory.smallId.Count;j++)
				{
					string strTemp = futureStory.smallId[j];
					List<string> ls = getStoryTalk(futureStory.bigId,strTemp);
					if(ls!=null)
					{
						for(int k =0;k<ls.Count;k++ )
						{
							Main.assetMgr.queryNormalAsset(ls[k],ABdataType.Talk);
						}
					}
				}
			}
		}
	}
	
	public static OneStoryTrigger getStoryTriggerData(string id)
	{
		for(int i =0;i<StoryResManager.AutoTriggerData.allSaveTrigger.Count;i++)
		{
			OneStoryTrigger one = StoryResManager.AutoTriggerData.allSaveTrigger[i];
			if(one.triggerId==id)
			{
				return one;	
			}
		}
		return null;
	}
	
	public static List<string> getStoryRes(string bid,string sid)
	{
		for(int i =0; i <StoryResManager.StoryData.allStoryRes.Count; i++)
		{
			OneStroyRes one = StoryResManager.StoryData.allStoryRes[i];
			if(one.TaskId==bid&&one.StoryId==sid)
			{
				return one.CameraAnis; 
			}
		}		
		return null;		
	}
	
	public static List<string> getStoryTalk(string bid,string sid)
	{
		for(int i =0; i <StoryResManager.StoryData.allStoryRes.Count; i++)
		{
			OneStroyRes one = StoryResManager.StoryData.allStoryRes[i];
			if(one.TaskId==bid&&one.StoryId==sid)
			{
				return one.StoryTalks; 
			}
		}		
		return null;		
	}
	
	public static void StoryResLoaded(string name,ABdataType type)
	{
		switch(type)
		{
		case ABdataType.Anim:
			UnityEngine.Object o = Main.assetMgr.queryNormalAsset(name,ABdataType.Anim);
			// Each loaded animation is added to the camera's Animation component as a clip named
			// after the asset, so the camera needs that component.
			gameCamera.animation.AddClip((AnimationClip)o,name);
			break;
		}
	}
}
