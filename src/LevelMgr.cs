/*
 * Defines the serializable save records for three puzzle levels and LevelManager, which owns one
 * controller per level. LevelManager forwards Init and Update only to the controller whose scene
 * name matches the loaded scene. Save data moves in and out as one LevelArchive holding each
 * level's record, and ClearLevelData resets all three.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class LuoYingZhenData
{		
	public LevelState state;
	public int curSBXuHao;
	public List<LuoYingZhenOneData> dataLst=new List<LuoYingZhenOneData>();
}
[System.Serializable]
public class LuoYingZhenOneData
{
	public int sbXuHao;
	public int id;// 顺序
	public int states; // 开关状态
	public int PosStates; // 移动状态
}
[System.Serializable]
public class WuXianChiData
{
	public LevelState state;
	public List<OneDiaoXiangData> dataLst=new List<OneDiaoXiangData>();
}
[System.Serializable]
public class OneDiaoXiangData
{
	public int id;
	public float Xpos;
	public float Ypos;
	public float Zpos;
	public float Xang;
	public float Yang;
	public float Zang;
	public int states;
}
[System.Serializable]
public class LangXieShanData
{
	public LevelState state;
	/// <summary>
	/// The initialisers give a new record empty strings and an empty list rather than null.
	/// </summary>
	public string curBirthpos=string.Empty;
	public List<OneChuanSongData> dataLst=new List<OneChuanSongData>();
	public string curEffectsName=string.Empty;
	public bool red=false;
	public bool green=false;
	public bool blue=false;
}
[System.Serializable]
public class OneChuanSongData
{
	public string name;
	public string TexiaoName;//当前传送门有的特效
}
public class LevelManager {

	public luoYingZhen LYZ=new luoYingZhen();
	public WuXianChi WXC=new WuXianChi();
	public LangXieShan LXS=new LangXieShan();
	private string curSceneName=string.Empty;
	
	public void EnterScene()
	{
		curSceneName=Application.loadedLevelName;
		// The scene name is captured only here and Update reuses it, so EnterScene must run after
		// each load; an unmatched name makes both methods do nothing.
		if(curSceneName=="LuoYingZhen")
		{
			LYZ.Init();
		}
		else if(curSceneName=="WuXianChi")
		{
			WXC.Init();
		}
		else if(curSceneName=="langXieshan")
		{
			LXS.Init();
		}
	}
	public void Update()
	{
		if(curSceneName=="LuoYingZhen")
		{
			LYZ.Update();
		}
		else if(curSceneName=="WuXianChi")
		{
			WXC.Update();
		}
		else if(curSceneName=="langXieshan")
		{
			LXS.Update();
		}
	}
	public void SetLevelData(LevelArchive cddata)
	{
		// Each controller gets its own record, which may be null; LangXieShan treats null as a
		// reset.
		LYZ.SetSaveData(cddata.luoyingzhendata);
		WXC.InitSaveData(cddata.wuxianchidata);
		LXS.SetSaveData(cddata.langXianShanData);
	}
	public LevelArchive GetLevelData()
	{
		LevelArchive data=new LevelArchive();
		data.luoyingzhendata=LYZ.GetSaveData();
		data.wuxianchidata=WXC.GetSaveData();
		// LangXieShan returns null here until its teleport list exists.
		data.langXianShanData=LXS.GetSaveData();
		return data;
	}
	public void ClearLevelData()
	{
		WXC.ClearSave();
		LXS.ClearSave();
		LYZ.ClearSave();
	}
}
