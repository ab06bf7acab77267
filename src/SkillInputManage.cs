/*
 * Names a newly realized skill. A single static instance registered in Awake backs the static
 * open, close and query calls, so Awake must run before any of them. Confirming with a non-empty
 * name stores it for the current hero and SkillManage.newSkillID; OnNotName then announces the
 * skill, refreshes the UI and hides the window.
 */
using UnityEngine;
using KGFScut;
using LuaInterface;

public class SkillInputManage : MonoBehaviour {
	
	private static SkillInputManage inputSkillObj;
	private static UIInput inputLa;
	private static BoxCollider bgBox;
	private bool isInit;

	void Awake() {
		isInit = true;
		transform.localPosition = Vector3.zero;
		inputSkillObj = this;
		inputLa = transform.Find("Input").GetComponent<UIInput>();
		inputLa.defaultText = string.Empty;
		inputLa.text = string.Empty;
		inputLa.label.text = string.Empty;
		bgBox = transform.Find("BGSprite").GetComponent<BoxCollider>();
		gameObject.SetActive(false);
	}

	public static void OpenSkillInputWnd() {
		//如果是非中文操作系统下, 需要将默认字体改为英文
		if (inputSkillObj.isInit) {
			inputSkillObj.isInit = false;
			inputSkillObj.transform.Find("ChinaLabel").GetComponent<UILabel>().text = Localization.Localize("SkillInputManage-inputPrompt");
			inputSkillObj.transform.Find("ChatMaxLabel").GetComponent<UILabel>().text = Localization.Localize("SkillInputManage-sevenFont");
		}
		// Sizes the background collider to the screen in pixels, keeping its depth.
		bgBox.size = new Vector3(Screen.width, Screen.height, bgBox.size.z);
		inputSkillObj.gameObject.SetActive(true);
	}

	public static void OnCloseSkillInputWnd() {
		inputSkillObj.gameObject.SetActive(false);
	}

	public static bool IsOpenSkillInputWnd() {
		return inputSkillObj.gameObject.activeSelf;
	}
	
	public void OnSureSkillName() {
		if(inputLa.text != string.Empty) {
			//关闭
			Main.actorMgr.SetSkillName(UIRoleHeadList.currHeroID, SkillManage.newSkillID, inputLa.text);
			OnNotName();
		}else {
			FightUIInterface.ShowPromptText(Localization.Localize("SkillInputManage-newInput"), 2, 3f);
		}
	}

	public void OnNotName() {
		FightSkillStatus skillStatus = Main.actorMgr.GetSkillStatus(UIRoleHeadList.currHeroID, SkillManage.newSkillID);
		// Reads the name back from the skill status, so it shows the name just set, or the
		// existing one when OnNotName is called directly.
		string strPrompt = Localization.Localize("NewZhaoShiUI-LingWuSuccess") + " " + skillStatus.strName;
		FightUIInterface.ShowPromptText(strPrompt, 1, 3f);
		FightUIInterface.UpdataPlayMsg(UIUpdateDataType.All, 0);
		WuGongManage.isNewLearnSkill = true;
		FightUIInterface.uiInterface.wuGongWindow.wugongObj.FlushWuGongList();
		gameObject.SetActive(false);
	}
}
