/*
 * Shows a modal save-game dialog naming a scene, and hides it again. Awake stores the instance in
 * the static popWnd and starts hidden, so the static methods work only after Awake has run. Button
 * captions are localized on the first open. Opening also turns on the shared UI background
 * blocker, and closing releases it unless the game is in the UI state.
 */
using UnityEngine;

public class SaveGamePopWnd : MonoBehaviour {

	#region Parameter

	private BoxCollider bgBox;
	private UILabel tipMsgLa;

	public static SaveGamePopWnd popWnd;

	/// <summary>
	/// 标识是否要初始化界面中语言  
	/// </summary>
	private bool isInit;
	#endregion

	#region Function

	void Awake () {
		isInit = true;
		transform.localPosition = Vector3.zero;
		bgBox = transform.Find("SaveGameModelWnd/BGSprite").GetComponent<BoxCollider>();
		tipMsgLa = transform.Find("SaveGameModelWnd/WindowMsg").GetComponent<UILabel>();
		popWnd = this;
			
		CloseSaveGamePopWnd();
	}
	
	/// <summary>
	/// 保存窗口是否打开
	/// </summary>
	public static bool IsOpenSaveGamePopWnd(){
		return popWnd.gameObject.activeSelf;
	}

	/// <summary>
	/// 打开保存窗口
	/// </summary>
	public static void OpenSaveGamePopWnd(string sceneName){
		if(popWnd.isInit)
		{
			popWnd.transform.Find("SaveGameModelWnd/WindowTitle").GetComponent<UILabel>().text = Localization.Localize("SaveGamePopWnd-WndTitle");
			popWnd.transform.Find("SaveGameModelWnd/CancelBtn/CancelLabel").GetComponent<UILabel>().text = Localization.Localize("SaveGamePopWnd-BackBtn");
			popWnd.transform.Find("SaveGameModelWnd/SureBtn/SureLabel").GetComponent<UILabel>().text = Localization.Localize("SaveGamePopWnd-SureBtn");
			popWnd.isInit = false;
		}
		// The collider is sized to the whole screen so clicks behind the dialog are caught.
		popWnd.bgBox.size = new Vector3(Screen.width,Screen.height,1);
		popWnd.tipMsgLa.text = sceneName;
		popWnd.gameObject.SetActive(true);
		FightUIInterface.OpenUIBGBox(true);
	}
	
	/// <summary>
	/// 关闭保存窗口
	/// </summary>
	public void CloseSaveGamePopWnd(){
		this.gameObject.SetActive(false);
		// When stateMgr is null or the state is UI, the blocker is left as it is.
		if(Main.stateMgr!=null && Main.stateMgr.getCurrState() != GameStateManager.GameState.UI)
		{
			FightUIInterface.CloseUIBGBox();
		}
	}
	
	/// <summary>
	/// 关闭窗口响应鼠标事件
	/// </summary>
	public void OnClickCloseThis(){
		// Hides the dialog and releases the background blocker the same way CloseSaveGamePopWnd does.
		CloseSaveGamePopWnd();
	}
	
	/// <summary>
	/// 保存按钮按下事件
	/// </summary>
	public void ClickSureBtn(){
		// Confirming only closes the dialog here.
		OnClickCloseThis();
	}

	#endregion
}
