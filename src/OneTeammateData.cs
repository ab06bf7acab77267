/*
 * Shows one teammate's panel. InitAwake finds the HP and MP bars, name, head, level label and
 * skill icon among the descendants by name, and hooks the icon's click and hover. AddDataToList
 * fills these from a RoleStatus and keeps it, so a click on the icon opens that teammate's skill
 * window. The hover tip shows the shared ngMsgObj that ShowNeiGongEffect fills.
 */
using UnityEngine;

public class OneTeammateData : MonoBehaviour 
{
	private CustomXueTiaoManage RedTween;
	private CustomXueTiaoManage BlueTween;
	private UILabel DuiYouName;
	private UISprite DuiYouHead;

	//Buff对象
	UIBuffManage buffObj;
	//神功对象
	Transform neigongTrans;
	UINeiGongMessage ngMsgObj;
	/// <summary>
	/// Starts at 0 and is compared in AddDataToList, so the effect is rebuilt only when the skill
	/// ID changes.
	/// </summary>
	int saveNeiGongID;
	//队伍延时隐藏等级
	UILabel levelLa;
	RoleStatus currRole;

	public void InitAwake()
	{
		//Buff状态
		buffObj = transform.Find("BuffGrid").GetComponent<UIBuffManage>();
		buffObj.InitAwake();

		//内功显示
		ngMsgObj = new UINeiGongMessage();

		// The array includes this object and its nested children, and each one is matched by name.
		Transform[] trans = transform.GetComponentsInChildren<Transform>();
		foreach (Transform childObj in trans)
		{
			//红色血条
			if (childObj.name == "RedSlider")
				RedTween = childObj.GetComponent<CustomXueTiaoManage>();
			//兰色蓝条
			else if (childObj.name == "BlueSlider")
				BlueTween = childObj.GetComponent<CustomXueTiaoManage>();
			//队友名字
			else if (childObj.name == "TeammateName")
				DuiYouName = childObj.GetComponent<UILabel>();
			//队友头像
			else if (childObj.name == "TeammateHead")
				DuiYouHead = childObj.GetComponent<UISprite>();
			//内功显示
			else if (childObj.name == "NeiGongUI")
			{
				neigongTrans = childObj;
				
				//添加点击内功ICON可以打开他人内功
				UIEventListener icon = UIEventListener.Get(neigongTrans.gameObject);
				icon.onClick += OnClickOpenNeiGongWnd;
				icon.onHover += OnHoverNeiGong;
			}//队友等级.
			else if (childObj.name == "LevelLabel")
			{
				levelLa = childObj.GetComponent<UILabel>();
				// Moves the level label to a fixed local position.
				levelLa.transform.localPosition = new Vector3(-31.5f, -1.5f , -10.14f);
			}
		}
	}

	void OnClickOpenNeiGongWnd(GameObject go)
	{
		//隐藏提示框
		NeiGongTipManage.OnHoverShowTip(false, null);
		// currRole is set only once AddDataToList has run.
		FightUIInterface.OtherOpenNeiGongWindow(currRole.nID);
	}
	
	/// <summary>显示神功信息</summary>
	void OnHoverNeiGong(GameObject go, bool state)
	{
		NeiGongTipManage.OnHoverShowTip(state, ngMsgObj);
	}

	/// <summary>
	/// 队友数据
	/// </summary>
	/// <param name="onTeammate">On teammate.</param>
	public void AddDataToList(RoleStatus onTeammate)
	{
		currRole = onTeammate;
		// Passes the HP fraction, for example 300 of 1200 gives 0.25.
		RedTween.PlayTween((float)onTeammate.nHP / (float)onTeammate.nMaxHP, null);
		BlueTween.SetBGSpriteLong(onTeammate, true);
		DuiYouName.text = onTeammate.szName;
		DuiYouHead.spriteName = onTeammate.nID + ".PNG";
		DuiYouHead.MakePixelPerfect();
		buffObj.ShowBuffUIList(onTeammate.arrBuff);

		//显示神功
		NeiGong ng = Main.actorMgr.GetCurNeiGong(onTeammate.nID);

		levelLa.text = onTeammate.nLevel.ToString();

		//如果当前神功信息不为空并且神功ID发生改变才变更UI
		if (ng != null && ng.neiGongInfo != null && saveNeiGongID != ng.neiGongInfo.nID)
		{
			saveNeiGongID = ng.neiGongInfo.nID;
			
			if (ngMsgObj.neigongEffectObj != null)
				Destroy(ngMsgObj.neigongEffectObj);
			
			FightUIInterface.ShowNeiGongEffect(neigongTrans, ngMsgObj, ng, 0.08f);
		}
	}
}
