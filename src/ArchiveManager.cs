/*
 * Keeps the list of save slots and moves game state between the running managers and numbered save
 * files. Init creates the comparer and the triggered-id list, then scans every slot file into
 * short ArchiveShowData summaries. Slot 0 is the autosave; the manual saves are kept sorted with
 * the highest saveTimes first. Save collects an Archive from the subsystems, writes it with
 * BinarySaver, refreshes the matching summary and takes a thumbnail. Load reads a slot file back
 * and hands each section to its subsystem.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Small summary of one save file, used for menus and for ordering; index holds the file's slot
/// number, not its position in the list.
/// </summary>
public class ArchiveShowData
{
    public int index;//逻辑序号
    public bool bHasData;
    public string sceneName;
    public string localTime;
    public float gameTime;
    public List<string> taskDes;
    public int saveTimes;

    public ArchiveShowData(int i_nIndex)
    { index = i_nIndex; }

    /// <summary>
    /// Copies field by field; taskDes is copied by reference, so both summaries then share one
    /// list.
    /// </summary>
    public void CopyData(ArchiveShowData i_archiveData)
    {
        index = i_archiveData.index;
        bHasData = i_archiveData.bHasData;
        sceneName = i_archiveData.sceneName;
        localTime = i_archiveData.localTime;
        gameTime = i_archiveData.gameTime;
        taskDes = i_archiveData.taskDes;
        saveTimes = i_archiveData.saveTimes;
    }
    /// <summary>
    /// Only resets bHasData; every other field keeps its value.
    /// </summary>
    public void Clear()
    {
        bHasData = false;
    }
}

/// <summary>
/// Orders summaries by saveTimes, highest first.
/// </summary>
public class ArchiveComparer : IComparer
{
    public ArchiveComparer()
    {
    }

    // 按存档次数从大到小排序
    public int Compare(object x, object y)
    {
        // Subtracting x from y reverses the usual order: with x=3 and y=7 the result is 4, so x
        // sorts after y and the most-saved summary comes first.
        return ((ArchiveShowData)y).saveTimes - ((ArchiveShowData)x).saveTimes;
    }
}

public class ArchiveManager
{
    public float archiveGameTime = 0f;//游戏里的时间（旧的相对存储时间。。。）
    public float loadArchiveTime = 0f;
	/// <summary>
	/// Number of slot files LoadAllSave scans: slot 0 plus slots 1 to 100.
	/// </summary>
	private int TOTAL_SAVE = 101;
    /// <summary>
    /// Largest saveTimes seen among manual saves during the slot scan.
    /// </summary>
    public int currGameSaveTimes = 0;
	/// <summary>
	/// Trigger ids whose autosave has already fired; the list is created in Init, so ClearMainMenu
	/// and the lookups need Init to have run first.
	/// </summary>
	public List<string> sceneAutoSave;

	private ArchiveShowData autoShowData = null;//Auto对应的是第零项
    /// <summary>
    /// Manual-save summaries, resorted after every Save so that position 1 (element 0) holds the
    /// highest saveTimes.
    /// </summary>
    private System.Collections.ArrayList arrArchiveList = new System.Collections.ArrayList();//手动存档的逻辑数据
    private ArchiveComparer archiveComparer = null;

    public ArchiveManager()
	{
	}

    public void ClearMainMenu()
    {
        archiveGameTime = 0f;
        loadArchiveTime = 0f;
        sceneAutoSave.Clear();
    }

    /// <summary>
    /// True when an autosave summary exists or at least one manual save was found.
    /// </summary>
    public bool AlreadyHaveSave()
    {
        if (autoShowData != null || arrArchiveList.Count > 0)
            return true;

        return false;
    }

	public void addTriggeredAutoSave(string triggerId)
	{
		sceneAutoSave.Add(triggerId);
	}

    public ArchiveShowData getAutoShowData()
    {
        return autoShowData;
    }
	
	/// <summary>
	/// Linear scan; string == compares by value, so any equal id matches.
	/// </summary>
	public bool getAutoSaveStatus(string triggerId)
	{
		for(int i = 0;i < sceneAutoSave.Count;i ++)
		{
			string j = sceneAutoSave[i];
			if(j == triggerId)
			{
				return true;
			}
		}
		
		return false;
	}

    /// <summary>
    /// Reset to true at the start of every Load.
    /// </summary>
    private bool allowSave = true;

    /// <summary>
    /// Summary of the last save written; ScreenCatcher reads it through getCurrShowData once the
    /// thumbnail is done.
    /// </summary>
    private ArchiveShowData curArchiveData = new ArchiveShowData(0);
    public void Init()
    {
        archiveComparer = new ArchiveComparer();
		sceneAutoSave = new List<string>();
        LoadAllSave();
    }

    public void setAllowFlag(bool flag)
    {
        allowSave = flag;
    }

    public bool saveAllowed()
    {
        return allowSave;
    }

	/// <summary>
	/// Calls the actor manager first, then writes slot 0 through Save(-1).
	/// </summary>
	public void AutoSave()
	{
		Main.actorMgr.AutoSave();
		Save(-1);
	}

	/// <summary>
	/// File name prefix with the slot number appended, e.g. slot 3 becomes GameData.save_3.
	/// </summary>
	string dataFileName = "GameData.save_";

    private XmlSaver xs = new XmlSaver();
    private BinarySaver bs = new BinarySaver();

    /// <summary>
    /// index chooses the target: 0 means a new manual slot, -1 the autosave slot, and 1..Count the
    /// list position of an existing manual save. That position becomes the save's file slot, and
    /// nListIndex keeps the position. For example, with three manual saves Save(0) writes slot 4.
    /// </summary>
    public void Save(int index)
    {
        int nListIndex = 1;
        if (index == 0)
        {//新存档
            index = arrArchiveList.Count + 1;
        }
        else if (index == -1)
        {//自动存档
            index = 0;
        }
        else if (index <= arrArchiveList.Count)
        {//手动存档
            ArchiveShowData Data = (ArchiveShowData)arrArchiveList[index - 1];
            nListIndex = index;
            index = Data.index;
        }

        Archive archive = new Archive(index);
		archive.GenerateArchive();
		
		string saveFile = GetSaveFilePath() + "/" + dataFileName + index.ToString();

        // BinarySaver opens the file with FileMode.Create, so an existing file at this path is
        // replaced.
        WriteBinarySave(saveFile, archive);

        //for save and load
        ArchiveShowData archiveShowData = new ArchiveShowData(index);
        archive.GetShowData(archiveShowData);
        // Set before the thumbnail step, because ScreenCatcher passes it on to the UI when it
        // finishes.
        curArchiveData = archiveShowData;
        // A slot beyond the list size is treated as new and appended, and slot 0 replaces the
        // autosave summary. Otherwise the summary at the remembered list position is overwritten
        // in place.
        if (index > arrArchiveList.Count)
        {//新存档
            arrArchiveList.Add(archiveShowData);
        }
        else if (index == 0)
        {//自动存档
            autoShowData = archiveShowData;
        }
        else
        {//手动存档
            ArchiveShowData Data = (ArchiveShowData)arrArchiveList[nListIndex - 1];
            Data.CopyData(archiveShowData);
        }

        // Resorting keeps the highest saveTimes first, so list positions can change after each
        // save.
        arrArchiveList.Sort(archiveComparer);

        // Save Jpg
        ScreenCatcher.SaveScreen(index);
    }

    /// <summary>
    /// Chooses between the autosave and the top manual save by saveTimes, and a tie goes to the
    /// autosave. With no autosave it calls Load(1), which logs an error and returns when there are
    /// no manual saves either.
    /// </summary>
    public void AutoContinueGame()
    {
        if (autoShowData == null)
        {
            Load(1);
        }
        else if (arrArchiveList.Count < 1)
        {
            Load(0);
        }
        else
        {
            ArchiveShowData showData = (ArchiveShowData)arrArchiveList[0];
            if (showData.saveTimes > autoShowData.saveTimes)
            {
                Load(1);
            }
            else
            {
                Load(0);
            }
        }
    }

    // 0:auto, 1:latest
    public void Load(int index)
    {
        setAllowFlag(true);
        // Accepted range is 0 to Count; position p reads arrArchiveList[p-1].
        if (index < 0 || index > arrArchiveList.Count)
        {
            Debug.LogError("Wrong Load Archive!");
            return;
        }

        ArchiveShowData Data;
        if (index == 0 && autoShowData != null)
        {
            Data = autoShowData;
        }
        else
        {
            Data = (ArchiveShowData)arrArchiveList[index - 1];
        }

        // Data.index is the file slot, which can differ from the list position after sorting.
        int nIndex = Data.index;
        string saveFile = GetSaveFilePath() + "/" + dataFileName + nIndex.ToString();

        Archive tmp = ReadBinarySave(saveFile);

		this.archiveGameTime = tmp.sysInfo.gameTime;
		
        Main.actorMgr.LoadActorData(tmp.actors);
		Main.itemMgr.LoadArchive(tmp.itemInfo);
		Main.cameraMgr.setCameraData(tmp.cameraInfo);
		Main.taskMgr.setTaskData(tmp.taskInfo);

        // Only restores the recorded shield states; scene objects change when UpdateObstacles
        // runs.
        FightAreaShield.GetInstance().LoadArchive(tmp.fightAreaShieldInfo);

		Main.sceneMgr.LoadArchive(tmp.sceneInfo);

        // level info
        Main.leveMgr.SetLevelData(tmp.levelInfo);

        // Add for character talk
        Main.chat.SetChatSaveData(tmp.chatInfo);

		Main.xinshouMgr.SetPassingXinShouData(tmp.xinshouInfo);

        // Real time at which loading finished, unaffected by Time.timeScale.
        loadArchiveTime = UnityEngine.Time.realtimeSinceStartup;
    }
	
	/// <summary>
	/// Returns the live list, so callers see later sorting and updates.
	/// </summary>
	public System.Collections.ArrayList getArchiveShowDatas()
	{
		return arrArchiveList;
	}

    public ArchiveShowData getCurrShowData()
    {
        return curArchiveData;
    }

    /// <summary>
    /// Rebuilds the summaries from disk; missing slot files are skipped, so gaps in the numbering
    /// are allowed.
    /// </summary>
    private void LoadAllSave()
    {
        arrArchiveList.Clear();
        autoShowData = null;
        string archivePath = GetSaveFilePath();
        for (int nIndex = 0; nIndex < TOTAL_SAVE; ++nIndex)
        {
            string saveFile = archivePath + "/" + dataFileName + nIndex.ToString();
            Archive data = ReadBinarySave(saveFile);

            if (data != null)
            {
                ArchiveShowData archiveShowData = new ArchiveShowData(nIndex);
                data.GetShowData(archiveShowData);
                if (nIndex == 0)
                {
                    autoShowData = archiveShowData;
                }
                else
                {
                    arrArchiveList.Add(archiveShowData);
					// Only grows here; the value is not reset before the scan.
					if(archiveShowData.saveTimes > currGameSaveTimes)
					{
						currGameSaveTimes = archiveShowData.saveTimes;
					}
                }
            }
        }
        arrArchiveList.Sort(archiveComparer);
    }

    /// <summary>
    /// On iPhone the path comes from Application.dataPath: its last five characters are dropped,
    /// the part after the last '/' is cut, and Documents is appended. Elsewhere saves go under
    /// dataPath/UserData/Save, which is created on first use.
    /// </summary>
    private string GetSaveFilePath()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // get documents path
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return path + "/Documents";
        }
        else
        {
            // get project root path
            string tmp = Application.dataPath + "/UserData/Save";
            if (!Directory.Exists(tmp))
            {
                Directory.CreateDirectory(tmp);
            }
            return tmp;
        }
    }

    private void WriteBinarySave(string i_strSaveFile, Archive i_data)
    {
        bs.SerializeObject(i_data, i_strSaveFile);
    }

    /// <summary>
    /// Returns null when the file does not exist or holds an unrecognised object type.
    /// </summary>
    private Archive ReadBinarySave(string i_strSaveFile)
    {
        if (bs.hasFile(i_strSaveFile))
        {
            Archive outResult = bs.DeserializeObject(i_strSaveFile);
            return outResult;
        }

        return null;
    }

    /// <summary>
    /// XML form of the save round trip through XmlSaver; ReadXmlSave takes a slot number it does
    /// not use.
    /// </summary>
    private void WriteXmlSave(string i_strSaveFile, Archive i_data)
    {
        string viewXmlString = xs.SerializeObject(i_data, typeof(Archive));

        xs.CreateXML(i_strSaveFile, viewXmlString);
    }

    private Archive ReadXmlSave(string i_strSaveFile, int i_nIndex)
    {
        if (xs.hasFile(i_strSaveFile))
        {
            string viewXmlString = xs.LoadXML(i_strSaveFile);

            Archive data = xs.DeserializeObject(viewXmlString, typeof(Archive)) as Archive;

            return data;
        }

        return null;
    }
}
