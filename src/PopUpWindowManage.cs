/*
 * Runs one shared confirmation popup that is reused for exiting the game and for skill, shop,
 * story and net-shop messages. Awake stores the instance in popObj, finds its parts by child name,
 * localizes the buttons and starts closed. Each Open method shows the window, sets its text and
 * records popType. SureExitGame and ClosePopWindow read popType to decide what confirming or
 * closing does.
 */
using UnityEngine;

public class PopUpWindowManage : MonoBehaviour
{
	#region Parameter

	private string popType = string.Empty;
	private UILabel windowMsg;
	private GameObject popWndObj;

	public static PopUpWindowManage popObj;

	private BoxCollider boxBG;

	#endregion
	
	#region Function

	void Awake(){
		popObj = this;
		Transform[] Trans = this.transform.GetComponentsInChildren<Transform>();
		for(int i=0;i<Trans.Length;i++){
			if(Trans[i].name == "WindowMsg"){
				windowMsg = Trans[i].GetComponent<UILabel>();
			}else if(Trans[i].name == "CancelLabel"){
				Trans[i].GetComponent<UILabel>().text = Localization.Localize("PopUpWindowManage-BackBtn");
			}else if(Trans[i].name == "SureLabel"){
				Trans[i].GetComponent<UILabel>().text = Localization.Localize("PopUpWindowManage-SureBtn");
			}else if(Trans[i].name == "PopupWindow"){
				popWndObj = Trans[i].gameObject;
			}else if(Trans[i].name == "BGSprite"){
				boxBG = Trans[i].GetComponent<BoxCollider>();
			}
		}
		ClosePopWindow();
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void ClosePopWindow(){
		// Shrinking the background collider to zero stops it catching clicks. The Open methods
		// grow it to screen size so nothing behind the popup can be clicked while it shows.
		boxBG.size = Vector3.zero;
		popWndObj.SetActive(false);
		if(popType == "story")
		{
			Main.uiMgr.TiShi(false);
		}
		
		// 如果在购买网积分页面弹出窗，消失后在把当前网积分页面打开
		Actor actor = Main.actorMgr.GetCurControlActor();
		// A net-shop popup replaces the hero-death window, so closing it reopens that window while
		// the controlled actor is still dead.
		if (popType == "netShop" && actor != null && actor.stateCtrl.IsDead())
			FightUIInterface.HeroDeadOpenWindow(true);
	}

	public void OpenPopWindow(GameObject go){
		popWndObj.SetActive(true);
		popType = string.Empty;
		boxBG.size = new Vector3(Screen.width,Screen.height,boxBG.size.y);
		windowMsg.text = Localization.Localize("PopUpWindowManage-ExitGame");
	}

	public void SureExitGame(GameObject go){
		// An empty popType means the exit prompt, so confirming quits. A story popup hides itself
		// and calls TiShi(true) rather than going through ClosePopWindow.
		if(popType == string.Empty){Application.Quit ();}
		if(popType == "story"){popWndObj.SetActive(false);Main.uiMgr.TiShi(true);}
		else if(popType == "netShop"){ClosePopWindow();}
		else{ClosePopWindow();}
	}

	public void OpenSkillPrompt(string msg){
		popWndObj.SetActive(true);
		windowMsg.text = msg;
		popType = "wugong";
		boxBG.size = new Vector3(Screen.width,Screen.height,boxBG.size.y);
	}
	public void OpenShopPrompt(string msg){
		popWndObj.SetActive(true);
		windowMsg.text = msg;
		popType = "shop";
		boxBG.size = new Vector3(Screen.width,Screen.height,boxBG.size.y);
	}
	public void OpenStoryPrompt(string msg){
		popWndObj.SetActive(true);
		windowMsg.text = msg;
		popType = "story";
		boxBG.size = new Vector3(Screen.width,Screen.height,boxBG.size.y);
	}

	public void OpenNetShop(string msg){
		boxBG.size = new Vector3(Screen.width,Screen.height,1);
		popWndObj.SetActive(true);
		windowMsg.text = msg;
		popType = "netShop";
		boxBG.size = new Vector3(Screen.width,Screen.height,boxBG.size.y);
		FightUIInterface.uiInterface.CloseRoleDeadWindow();
	}
	#endregion
}
