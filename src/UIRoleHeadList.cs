/*
 * Manages a row of hero head buttons. InitAwake indexes the child slots by the number in their
 * names and hides them all. Display fills slot 0 with the main hero and the following slots with
 * the minor heroes from Main.actorMgr, and OnSelectedActor tracks one selected slot. A selected
 * slot swaps its head sprite to the pressed image and disables its button, and each selection
 * updates the static currHeroID and chooseRoleIndex and sends callWhenFinished to eventReceiver.
 * Head images come from matching a hero's name against the localized name list, and InitAwake must
 * run before Display or OpenSelectedRole.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 *	英雄选择头像单元封装
 */
public class UIActorRole {
	public GameObject obj;
	public UIImageButton iconHead;
	
	public RoleStatus roleStatus;
	/// <summary>
	/// Hero ID copied from RoleStatus by Display; OpenSelectedRole matches against it.
	/// </summary>
	public int nID;
	public string roleNmae;
	
}

/**
 *	英雄选择头像列表
 */
public class UIRoleHeadList : MonoBehaviour {
	
	public static int currHeroID = 0;					//通过列表选择某个英雄的同时, 附带选中的英雄ID
	[HideInInspector] public GameObject saveCloseObj;	//未上阵时隐藏UIRoleHeadList，要保存原来选中英雄对象
	[HideInInspector] public bool isSaveOpen;			//UIRoleHeadList第一次打开时
	[HideInInspector] public bool isWuGongWnd;			//武功修炼拖拽对象问题
	
	/// <summary>
	/// Maps the slot number parsed from each child's name to its UIActorRole; lookups elsewhere use
	/// keys 0 to Count-1, and slot 0 holds the main hero.
	/// </summary>
	private Hashtable arrActorList = new Hashtable();
	
	public static int chooseRoleIndex = 0;
	
	private UIActorRole currRole;						//当前选择的英雄对象
	
// 注册回调通知
	public GameObject eventReceiver; 
  public string callWhenFinished;
	
	private ArrayList nameList = new ArrayList();
	/// <summary>
	/// Same order as the names added in AddNameList: the i-th localized name maps to the i-th image
	/// prefix.
	/// </summary>
	private string[] imgRoleNames = {"10100", "101001", "10400", "10200", "10500", "10300",};
	
	
	/**
	 * 主界面初始化UIActorList列表对象
	 */
	public void InitAwake()
	{
		//加载UI时读取玩家身上的所有英雄名称
		AddNameList();
		foreach(Transform t in transform){
			UIActorRole uiro = new UIActorRole();
			uiro.obj = t.gameObject;
			
			UIImageButton[] buttons = t.GetComponentsInChildren<UIImageButton>();
			foreach(UIImageButton button in buttons){
				if(button.target.name == "RoleHeadSprite"){
					uiro.iconHead = button;
				}
			}
			
			// The child name after its first five characters must be an integer; OnSelectedActor
			// parses it the same way to find the slot again.
			int nID = int.Parse(t.name.Substring(5, t.name.Length-5));
			arrActorList.Add(nID, uiro);
		}
		
		//初始化状态, 只显示主角英雄
		ShowRoleVisible(0);
	}
	
	private void AddNameList()
	{
		nameList.Add(Localization.Localize("UIActorList-NanGongLi"));
		nameList.Add(Localization.Localize("UIActorList-YeLvLi"));
		nameList.Add(Localization.Localize("UIActorList-YeLvQing"));
		nameList.Add(Localization.Localize("UIActorList-ZhaoHeXian"));
		nameList.Add(Localization.Localize("UIActorList-WenSiJiu"));
		nameList.Add(Localization.Localize("UIActorList-YangBuFan"));
	}
	
	/**
	 * 根据英雄ID选中该英雄
	 */
	public void OpenSelectedRole(int id)
	{
		// Stops at the first slot whose nID matches; if none matches, selection stays unchanged.
		for(int i = 0; i < arrActorList.Count; ++i)
		{
			UIActorRole uiro = (UIActorRole)arrActorList[i];
			if(uiro.nID == id){
				OnSelectedActor(uiro.obj);
				break;
			}
		}
	}
	
	
	/**
	 * 点击选中英雄
     * <param name="go">The gameObject go</param>
	 */
	public void OnSelectedActor(GameObject go)
	{
		// Kept only when isWuGongWnd is set; isRoleInTroops reads it, and Display skips its
		// default selection while it is non-null.
		saveCloseObj = isWuGongWnd?go:null;
		
		//隐藏之前选中的
		if(currRole != null)
		{
			// Clicking the slot that is already selected does nothing, not even the callback,
			// unless isSaveOpen forces a reselect.
			if(currRole.obj.name == go.name && !isSaveOpen){
				return;
			}
			SetObjectState(currRole, false);
		}
		//	清除UIRoleHeadList第一次打开出上阵处隐藏UIRoleHeadList情况
		isSaveOpen = false;
		chooseRoleIndex = int.Parse(go.name.Substring(5, go.name.Length-5));
		UIActorRole obj = (UIActorRole)arrActorList[chooseRoleIndex];
		//显示当前选中的
		currRole = obj;
		SetObjectState(currRole, true);

    currHeroID = obj.nID;
    // The message uses DontRequireReceiver, so a receiver without that method raises no error.
    if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
      eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
	
	/**
	 * 返回当前选择的UIActorRole是否在上阵中
	 */
	public bool isRoleInTroops()
	{
		if(saveCloseObj != null && saveCloseObj.activeSelf){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Linear search. An unknown name returns empty, which leaves sprite names such as "_0.PNG".
	/// </summary>
	private string GetSpriteName(string name)
	{
		if(nameList.Count <= 0){
			return string.Empty;
		}
		
		string sprName = string.Empty;
		for(int i = 0; i < nameList.Count; i ++){
			if((string)nameList[i] == name){
				sprName = imgRoleNames[i];
				break;
			}
		}
		
		return sprName;
	}
	
	/**
	 * 刷新当前所有可显示的英雄头像对象
	 */
	public void Display()
	{
		//重加载英雄姓名列表
		if(nameList.Count<= 0){
			AddNameList();
		}
		
		if(currRole != null){
			// Clears the old selected look before the slots are refilled.
			SetObjectState(currRole, false);
		}
		currRole = null;	
		RoleStatus mainRole = Main.actorMgr.GetMajorStatus();
		ArrayList minors = Main.actorMgr.GetMinorStatus();
		
		// Shows the main hero plus one slot per minor hero; e.g. two minors make slots 0 to 2
		// visible.
		ShowRoleVisible(minors.Count + 1);
		UIActorRole obj = (UIActorRole)arrActorList[0];
		// The suffixes _1, _0 and _2 give the hover, normal and pressed images.
		obj.iconHead.hoverSprite = GetSpriteName(mainRole.szName) + "_1.PNG";
		obj.iconHead.normalSprite = GetSpriteName(mainRole.szName) + "_0.PNG";
		obj.iconHead.pressedSprite = GetSpriteName(mainRole.szName) + "_2.PNG";
		obj.iconHead.target.spriteName = obj.iconHead.normalSprite;
		
		obj.iconHead.target.MakePixelPerfect();
		obj.roleStatus = mainRole;
		obj.nID = mainRole.nID;
		currHeroID = mainRole.nID;
		obj.roleNmae = mainRole.szName;
		for(int i = 0; i < minors.Count; ++i)
		{
			RoleStatus pRole = (RoleStatus)minors[i];
			
			UIActorRole uiro = (UIActorRole)arrActorList[i+1];
			uiro.iconHead.hoverSprite = GetSpriteName(pRole.szName) + "_1.PNG";
			uiro.iconHead.normalSprite = GetSpriteName(pRole.szName) + "_0.PNG";
			uiro.iconHead.pressedSprite = GetSpriteName(pRole.szName) + "_2.PNG";
			uiro.iconHead.target.spriteName = uiro.iconHead.normalSprite;
			
			uiro.iconHead.target.MakePixelPerfect();
			uiro.roleStatus = pRole;
			uiro.nID = pRole.nID;
			uiro.roleNmae = pRole.szName;		
		}
    //加载完成后默认选中链表第一个对象:主角英雄
    if(saveCloseObj==null)
    {
      // currRole is null at this point, so the early return in OnSelectedActor cannot fire and the
      // callback is sent.
      OnSelectedActor(obj.obj);
    }
	}
	
	private void SetObjectState(UIActorRole roleObj, bool isShow)
	{		
		if(isShow){
			roleObj.iconHead.target.spriteName = roleObj.iconHead.pressedSprite;
		}else{
			roleObj.iconHead.target.spriteName = roleObj.iconHead.normalSprite;
		}
		// The selected head's button is disabled and an unselected one re-enabled; the sprite is
		// set explicitly in both cases.
		roleObj.iconHead.enabled = !isShow;
		
		// Resizes the widget to match the image it now shows.
		roleObj.iconHead.target.MakePixelPerfect();
	}

	private void ShowRoleVisible(int i_nNum)
	{
		for(int i = 0; i < arrActorList.Count; ++i)
		{
			UIActorRole pObj = (UIActorRole)arrActorList[i];
			if(i < i_nNum){
				pObj.obj.SetActive(true);
			}else{
				pObj.obj.SetActive(false);
			}
			// Every slot, visible or not, is re-enabled and reset to its stored normal sprite,
			// which clears any selected look.
			pObj.iconHead.enabled = true;
			pObj.iconHead.target.spriteName = pObj.iconHead.normalSprite;
		}
	}
}
