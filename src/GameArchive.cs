/*
 * Serializable data classes that together form one save file. Archive holds one section per
 * subsystem: GenerateArchive fills each section from the running managers, BinarySaver writes and
 * reads it, and GetShowData reduces it to the menu summary. GameArchive is the older layout
 * without the fight shield section, which BinarySaver turns into an Archive through
 * ConvertOldArchive.
 */
using System.Collections.Generic;
using System.Collections;
using System;

[Serializable]
public class RoleArchive
{
    public int roleID;
    public string strName = string.Empty;
    public bool flag = false;

    public bool bExtraArchiveFlag = false;
    public bool bPatrol = false;

    public MoveArchive moveArchive = new MoveArchive();
    public AttributeArchive attributeArchive = new AttributeArchive();
    public EquipArchive equipArchive = new EquipArchive();
    public SkillArchive skillArchive = new SkillArchive();
    public BuffArchive buffArchive = new BuffArchive();

    /// <summary>
    /// Array length comes from ShortcutController.s_nShortcutNum; its elements start as null.
    /// </summary>
    public ShortcutArchive[] aShortcutArchive = new ShortcutArchive[ShortcutController.s_nShortcutNum];
}

[Serializable]
public class ItemArchive
{
    public int nMoney;
    public List<OneItemArchive> itemList = new List<OneItemArchive>();
}

[Serializable]
public class CameraArchive
{
    public CameraMode mode;
    public float posX;
    public float posY;
    public float posZ;
    public float rotX;
    public float rotY;
    public float rotZ;
    /// <summary>
    /// Rotation is stored as four components, rotX to rotW.
    /// </summary>
    public float rotW;
}

[Serializable]
public class ChatArchive
{
    public Hashtable ChatDataLst = new Hashtable();
}

[Serializable]
public class TaskArchive
{
	public List<TaskSaveData> taskSave;
	public List<TaskSaveData> finshTask;
    public List<string> mainRely;
    public List<string> subRely;
    public List<string> advRely;
	public List<int> finishChatIdLst;

    public List<string> hideNpcLst;
    public List<OneSceneState> sceneStateLst;
}

[Serializable]
public class LevelArchive
{
    public LuoYingZhenData luoyingzhendata = null;
    public WuXianChiData wuxianchidata = null;
    public LangXieShanData langXianShanData = null;
}

[Serializable]
public class SceneArchive
{
    public string sceneName;
	public Hashtable sceneData;
	public List<string> sceneAutoSave;
}

[Serializable]
public class SysArchive
{
	public string localTime;
	public float gameTime;
	/// <summary>
	/// Counter that orders saves: ArchiveComparer sorts by it and AutoContinueGame compares it.
	/// </summary>
	public int saveTimes;
}

[Serializable]
public class TreasureBoxArchive
{
	public int id;
	public bool isOpen;
	public bool isTask;
}

[Serializable]
public class XinShouArchive
{
	public Hashtable saveShowStage = null;//存储已经显示过的新手引导项
	public bool isFirstLevelUp;//第一次升级
	public bool isFirstLearnZhaoShi;//第一次招式
	public bool isFirstGetLingWuItem;//第一次顿悟道具
	public bool isFirstGetNewArm;//第一次新武器
	public bool isFirstGetSkillBook;//第一次武功
	public bool isFirstLearnNeiGong;//第一次内功

	public bool isPassGetNewArm;
	public bool isPassGetSkillBook;
	public bool isPassGetLingWuItem;
	public bool isFirstNeiGongBook;
	public bool isPassGetNeiGongBook;
}

[Serializable]
public class Archive
{
	/// <summary>
	/// Slot number, matching the suffix of the file name ArchiveManager writes.
	/// </summary>
	public int index;
    /// <summary>
    /// Set to true by clone and GenerateArchive; ConvertOldArchive copies it unchanged.
    /// </summary>
    public bool hasData;

    public ActorArchive actors;
	public ItemArchive itemInfo;
    public SysArchive sysInfo;
	public SceneArchive sceneInfo;
    public CameraArchive cameraInfo;
	public TaskArchive taskInfo;
    public LevelArchive levelInfo;
	public XinShouArchive xinshouInfo;
    public ChatArchive chatInfo;

    public FightAreaShieldArchive fightAreaShieldInfo;

	/// <summary>
	/// Used by BinarySaver when it converts an older GameArchive.
	/// </summary>
	public Archive()
	{
	}

    /// <summary>
    /// Every section starts as null until GenerateArchive or clone fills it.
    /// </summary>
    public Archive(int i_nIndex)
    {
        index = i_nIndex;
        hasData = false;
        actors = null;
        itemInfo = null;
        sysInfo = null;
        sceneInfo = null;
        cameraInfo = null;
        taskInfo = null;
        levelInfo = null;
        xinshouInfo = null;
        chatInfo = null;
        fightAreaShieldInfo = null;
    }

    /// <summary>
    /// Copies section references, not their contents, and leaves index unchanged, so both archives
    /// then share the same section objects.
    /// </summary>
    public void clone(Archive data)
    {
        actors = data.actors;
        itemInfo = data.itemInfo;
        sysInfo = data.sysInfo;
        sceneInfo = data.sceneInfo;
        cameraInfo = data.cameraInfo;
        taskInfo = data.taskInfo;
        levelInfo = data.levelInfo;
        xinshouInfo = data.xinshouInfo;
        chatInfo = data.chatInfo;
        fightAreaShieldInfo = data.fightAreaShieldInfo;
        hasData = true;
    }

    /// <summary>
    /// Older saves carry no shield states, so an empty section is supplied, and
    /// FightAreaShield.LoadArchive then just clears its states.
    /// </summary>
    public void ConvertOldArchive(GameArchive data)
    {
        index = data.index;
        hasData = data.hasData;
        actors = data.actors;
        itemInfo = data.itemInfo;
        sysInfo = data.sysInfo;
        sceneInfo = data.sceneInfo;
        cameraInfo = data.cameraInfo;
        taskInfo = data.taskInfo;
        levelInfo = data.levelInfo;
        xinshouInfo = data.xinshouInfo;
        chatInfo = data.chatInfo;
        fightAreaShieldInfo = new FightAreaShieldArchive();
    }

    /// <summary>
    /// Asks each owning manager for its section; ArchiveManager.Save calls this just before writing
    /// the file.
    /// </summary>
    public void GenerateArchive()
    {
        hasData = true;

        sysInfo = Main.sceneMgr.getSystemData();
        sceneInfo = Main.sceneMgr.getSceneData();
        cameraInfo = Main.cameraMgr.getCameraData();
        actors = Main.actorMgr.GetActorData();
        itemInfo = Main.itemMgr.GetItemData();
        taskInfo = Main.taskMgr.getTaskData();
        levelInfo = Main.leveMgr.GetLevelData();
        chatInfo = Main.chat.GetChatSaveData();
        xinshouInfo = Main.xinshouMgr.GetXinShouData();

        fightAreaShieldInfo = FightAreaShield.GetInstance().GetArchive();
    }

    /// <summary>
    /// Needs sceneInfo, sysInfo and taskInfo to be set. The task description list is built by the
    /// task manager from the saved taskSave list.
    /// </summary>
    public void GetShowData(ArchiveShowData o_ShowData)
    {
        o_ShowData.index = index;
        o_ShowData.sceneName = sceneInfo.sceneName;
        o_ShowData.localTime = sysInfo.localTime;
        o_ShowData.gameTime = sysInfo.gameTime;
        o_ShowData.saveTimes = sysInfo.saveTimes;
        o_ShowData.taskDes = Main.taskMgr.GetMainDescribe(taskInfo.taskSave);
        o_ShowData.bHasData = true;
    }
}

/// <summary>
/// Older save layout, kept so BinarySaver can still read files written with it.
/// </summary>
[Serializable]
public class GameArchive
{
    public int index;
    public bool hasData;

	public ActorArchive actors;
	public ItemArchive itemInfo;
	public SysArchive sysInfo;
	public SceneArchive sceneInfo;
	public CameraArchive cameraInfo;
	public TaskArchive taskInfo;
	public LevelArchive levelInfo;
	public XinShouArchive xinshouInfo;
    public ChatArchive chatInfo;

	public GameArchive()
	{
	}

    public GameArchive(int i_nIndex)
    {
        index = i_nIndex;
        hasData = false;
        actors = null;
        itemInfo = null;
        sysInfo = null;
        sceneInfo = null;
        cameraInfo = null;
        taskInfo = null;
        levelInfo = null;
        xinshouInfo = null;
        chatInfo = null;
    }

    /// <summary>
    /// The same reference copy as Archive.clone, without a shield section.
    /// </summary>
    public void clone(GameArchive data)
    {
        actors = data.actors;
        sysInfo = data.sysInfo;
        sceneInfo = data.sceneInfo;
        cameraInfo = data.cameraInfo;
        itemInfo = data.itemInfo;
        taskInfo = data.taskInfo;
        levelInfo = data.levelInfo;
        xinshouInfo = data.xinshouInfo;
        chatInfo = data.chatInfo;
        hasData = true;
    }

    public void GenerateArchive()
    {
        hasData = true;

        sysInfo = Main.sceneMgr.getSystemData();
        sceneInfo = Main.sceneMgr.getSceneData();
        cameraInfo = Main.cameraMgr.getCameraData();
        actors = Main.actorMgr.GetActorData();
        itemInfo = Main.itemMgr.GetItemData();
        taskInfo = Main.taskMgr.getTaskData();
        levelInfo = Main.leveMgr.GetLevelData();
        chatInfo = Main.chat.GetChatSaveData();
        xinshouInfo = Main.xinshouMgr.GetXinShouData();
    }

    public void GetShowData(ArchiveShowData o_ShowData)
    {
        o_ShowData.index = index;
        o_ShowData.sceneName = sceneInfo.sceneName;
        o_ShowData.localTime = sysInfo.localTime;
        o_ShowData.gameTime = sysInfo.gameTime;
        o_ShowData.saveTimes = sysInfo.saveTimes;
        o_ShowData.taskDes = Main.taskMgr.GetMainDescribe(taskInfo.taskSave);
        o_ShowData.bHasData = true;
    }
}
