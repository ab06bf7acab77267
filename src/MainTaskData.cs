/*
 * Serializable containers for the task and dialogue data; they hold values only and do no loading.
 * A BigTaskData groups MainTaskData parts and points to a following task through string IDs. Each
 * part carries its fight conditions, trigger position, jump IDs and nodes. Requirement entries are
 * attached to FriendsValue and TalkOpention, NpcInit and NpcMove hold an ID with position and
 * angle, and OneDuihua holds a message key with sound and animation IDs and delays.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class BigTaskData {
	[SerializeField]
	public bool loop;//是否是循环大任务
	[SerializeField]
	public int posnum; //该大任务循环显示的位置数量
	[SerializeField]
	public string id = string.Empty;
	[SerializeField]
	public string nextid = string.Empty;//后续任务
	[SerializeField]
	public string name= string.Empty;
	[SerializeField]
	public string des = string.Empty;
	/// <summary>
	/// Parts are kept in list order; nothing here enforces an order or unique part IDs.
	/// </summary>
	[SerializeField]
	public List<MainTaskData> allParts = new List<MainTaskData> ();
}

[System.Serializable]
public class FriendsValue {
	public bool cjcandan;
	[SerializeField]
	public string nxtnodeid = string.Empty;
	[SerializeField]
	public List< Requirement> requirement = new List< Requirement>();

	/// <summary>
	/// MemberwiseClone copies field values only. The copy gets its own bool and string fields but
	/// shares the same requirement list instance, so adding to or removing from that list shows up
	/// in both objects.
	/// </summary>
	public FriendsValue DeepCopy(){
		FriendsValue temp = (FriendsValue)MemberwiseClone();
		return temp;
	}
}


[System.Serializable]
public class Requirement {
	[SerializeField]
	public string type;
	[SerializeField]
	public string haogan;
	[SerializeField]
	public string firistid;
	[SerializeField]
	public string secondid;
}

[System.Serializable]
public class TalkOpention {
	[SerializeField]
	public int haogan = 0;
	[SerializeField]
	public bool flag = false;
	public bool optionSwitch = false;
	[SerializeField]
	public string ntid = string.Empty;
	[SerializeField]
	public string TalkKey = string.Empty;
	[SerializeField]
	public int hgid = 1;
	[SerializeField]
	public List< Requirement> requirement = new List< Requirement>();
	
	/// <summary>
	/// Same copy behaviour as FriendsValue.DeepCopy: the value fields are independent, but the
	/// requirement list is shared with the original.
	/// </summary>
	public TalkOpention DeepCopy(){
		TalkOpention talk = (TalkOpention)MemberwiseClone();
		return talk;
	}
}

[System.Serializable]
public class FightCondition {
	[SerializeField]
	public string ntid = string.Empty;
	[SerializeField]
	public Endfight type;
	[SerializeField]
	public string troopid = string.Empty;
	[SerializeField]
	public string npcId = string.Empty;
	public bool flag  = false;
	[SerializeField]
	public int blood = 0;
	[SerializeField]
	public float times = 0;
	[SerializeField]
	public string npcIds = string.Empty;
	[SerializeField]
	public bool succeedLevel = false;
}

[System.Serializable]
public class NpcInit{
	[SerializeField]
	public string id;
	[SerializeField]
	public Vector3 Pos = Vector3.zero;
	[SerializeField]
	public Vector3 Angle = Vector3.zero;
	public bool isshow = true;
}

[System.Serializable]
public class NpcMove{
	[SerializeField]
	public string Npcid;
	[SerializeField]
	public Vector3 Pos =Vector3.zero;
	[SerializeField]
	public Vector3 Angle = Vector3.zero;
	public bool isshow = false;
}

[System.Serializable]
public class OneDuihua {
	public bool soundUse;
	public bool animationUse;
	[SerializeField]
	public string msgKey = string.Empty;
	[SerializeField]
	public string soundId ;
	[SerializeField]
	public float soundDely ;
	/// <summary>
	/// Defaults to the text "none" rather than an empty string, unlike the other string fields
	/// here.
	/// </summary>
	[SerializeField]
	public string animationId = "none";
	[SerializeField]
	public float animationDely;
	public bool isshow = true;
	
	/// <summary>
	/// Every field here is a value type or a string, so the memberwise copy can be changed without
	/// affecting the original.
	/// </summary>
	public OneDuihua DeepCopy(){
		OneDuihua duihua = (OneDuihua)MemberwiseClone();
		return duihua;
	}
}

[System.Serializable]
public class MainTaskData {
	[SerializeField]
	public PartType parttype;
	[SerializeField]
	public SceneName sceneName;
	[SerializeField]
	public string id = string.Empty;
	[SerializeField]
	public ConditionType conditiontype;
	[SerializeField]
	public bool firstPart;
	[SerializeField]
	public string relationid = string.Empty;
	[SerializeField]
	public WindowInfo windowinfo;
	[SerializeField]
	public string nextid = string.Empty;//后续任务
	[SerializeField]
	public string name= string.Empty;
	[SerializeField]
	public string des = string.Empty;
	[SerializeField]
	public string changeSceneTishi = string.Empty;
	[SerializeField]
	public List<FightCondition> condition = new List<FightCondition>();//过程任务的条件
	[SerializeField]
	public string conditionId = string.Empty;
	[SerializeField]
	public Vector3 triggerPos = Vector3.zero;
	[SerializeField]//碰撞区域相关
	public string sceneStr =  string.Empty;
	[SerializeField]
	public List<string> jumpPartIdList = new List<string>(); 
	[SerializeField]
	public List<MainTaskNode> allNodes = new List<MainTaskNode>();
}
