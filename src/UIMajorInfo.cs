/*
 * Drives the player's own status panel and shortcut bar. InitAwake must run before anything else:
 * it finds the child widgets by name, builds per-slot tables keyed by the number in each slot's
 * name, and routes each slot's click, drag, discard and drop events back to this object by method
 * name. Display reads the major RoleStatus and updates bars, labels, buffs and the inner-power
 * icon, then rebuilds the bar through AddSkillItem. The drag, drop and discard handlers change
 * shortcuts through Main.actorMgr and then call AddSkillItem, so slot contents are redrawn from
 * the actor manager's skill list.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIMajorInfo : MonoBehaviour
{
	private UILabel PlayName;
	private UISprite PlayHead;
	private CustomXueTiaoManage RedXT;
	private CustomXueTiaoManage BlueXT;
	private CustomXueTiaoManage SkillXT;
	private UIBuffManage buffManage;
	private bool isUpHome;
	private Transform neigongTrans;
	private UINeiGongMessage ngMsgObj;
	private UISprite playerExp;
	private UILabel levelLa;
	private UILabel redLa;
	private UILabel yellowLa;
	[HideInInspector]
	public GameObject mainBtnObj;
	/// <summary>
	/// The one slot currently bound to the right mouse button; OnClickItemFun clears the binding at
	/// its currPos before binding another slot.
	/// </summary>
	private OneDaoJuLanData lockSkillObj;
	private Transform itemContainer;
	/// <summary>
	/// Id of the inner-power entry whose effect is shown; Display rebuilds the effect only when the
	/// current id differs from this.
	/// </summary>
	private int saveNeiGongID;
	private UISprite headShanDong;
	private GameObject heroAttributeObj;
	private GameObject kjlObj;
	/// <summary>
	/// Shortcut bar positions chosen by SetDaoJuLanPosition: index 0 for "main", 1 for "wugong", 2
	/// for "bag".
	/// </summary>
	private Vector3[] itemKJLPosList = new Vector3[]
	{
		new Vector3(314f, 49f, 0f),
		new Vector3(-100f, 230f, 0f),
		new Vector3(-200f, 35f, 0f)
	};
	/// <summary>
	/// Item data of every used slot, rebuilt on each AddSkillItem pass.
	/// </summary>
	private ArrayList dicItem = new ArrayList();
	/// <summary>
	/// Slot transforms added by AddSkillItem and searched by CheckItemEffect; empty until the first
	/// refresh.
	/// </summary>
	private ArrayList effectMoveList = new ArrayList();
	/// <summary>
	/// These three tables share the slot number parsed from each ItemContainer child name as key,
	/// and AddSkillItem and SkillCanUseCheck index them with the skill list position, so a key must
	/// exist for every list index.
	/// </summary>
	private Hashtable imgNumUIList = new Hashtable();
	private Hashtable itemConList = new Hashtable();
	private Hashtable itemDragList = new Hashtable();

	public void InitAwake()
	{
		// GetComponentsInChildren also returns this object's own transform and inactive-free
		// descendants at any depth, so every named widget is found however deeply nested.
		Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
		this.ngMsgObj = new UINeiGongMessage();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform transform = componentsInChildren[i];
			// Each widget is recognised by exact name; a name matching none of the branches is
			// ignored.
			if (!(transform.name == "ItemContainer"))
			{
				if (!(transform.name == "HeroLifeUIAnchor"))
				{
					if (!(transform.name == "ShanDongHeadSprite"))
					{
						if (transform.name == "BuffGrid")
						{
							this.buffManage = transform.GetComponent<UIBuffManage>();
							this.buffManage.InitAwake();
						}
						else if (transform.name == "PlayerBuleSlider")
						{
							this.BlueXT = transform.GetComponent<CustomXueTiaoManage>();
						}
						else if (transform.name == "PlayerRedSlider")
						{
							this.RedXT = transform.GetComponent<CustomXueTiaoManage>();
						}
						else if (transform.name == "PlayerSkillSlider")
						{
							this.SkillXT = transform.GetComponent<CustomXueTiaoManage>();
						}
						else if (transform.name == "HeroHeadSprite")
						{
							this.PlayHead = transform.GetComponent<UISprite>();
							UIEventListener headListener = UIEventListener.Get(transform.gameObject);
							headListener.onHover += new UIEventListener.BoolDelegate(this.OnHoverHead);
						}
						else if (transform.name == "NeiGongUI")
						{
							this.neigongTrans = transform;
							UIEventListener neiGongListener = UIEventListener.Get(this.neigongTrans.gameObject);
							neiGongListener.onClick += new UIEventListener.VoidDelegate(this.OnClickOpenNeiGongWnd);
							neiGongListener.onHover += new UIEventListener.BoolDelegate(this.OnHoverNeiGong);
						}
						else if (transform.name == "UIBtn")
						{
							this.mainBtnObj = transform.gameObject;
						}
						else if (transform.name == "LevelLabel")
						{
							this.levelLa = transform.GetComponent<UILabel>();
						}
						else if (transform.name == "PlayerEXP")
						{
							this.playerExp = transform.GetComponent<UISprite>();
						}
						else if (transform.name == "RedLabel")
						{
							this.redLa = transform.GetComponent<UILabel>();
						}
						else if (transform.name == "YellowLabel")
						{
							this.yellowLa = transform.GetComponent<UILabel>();
						}
					}
					else
					{
						this.headShanDong = transform.GetComponent<UISprite>();
						// The flashing head sprite starts hidden and is handed to the red bar at
						// the end of this method.
						this.headShanDong.gameObject.SetActive(false);
					}
				}
				else
				{
					this.heroAttributeObj = transform.gameObject;
				}
			}
			else
			{
				this.kjlObj = transform.gameObject;
				for (int j = 0; j < transform.childCount; j++)
				{
					Transform child = transform.GetChild(j);
					// The slot number is everything after the first 15 characters of the child's
					// name; int.Parse throws if that suffix is not a whole number, and
					// Hashtable.Add below throws if two children share a number.
					int key = int.Parse(child.name.Substring(15, child.name.Length - 15));
					global::ImageNumberSet imageNumberSet = child.Find("ItemNumberGrid").GetComponent<ImageNumberSet>();
					imageNumberSet.InitAwake(false);
					this.imgNumUIList.Add(key, imageNumberSet);
					this.itemConList.Add(key, child);
					OneItemDragEvent oneItemDragEvent = child.GetComponent<OneItemDragEvent>();
					oneItemDragEvent.InitAwake(null);
					this.itemDragList.Add(key, oneItemDragEvent);
					GameUIItemDate itemData = oneItemDragEvent.GetItemData();
					// Must run before kjlPos is set so the slot's events point at this component
					// before it is used.
					this.SetUIObjectEvent(itemData);
					itemData.kjlPos = key;
					OneDaoJuLanData component = child.GetComponent<OneDaoJuLanData>();
					component.InitAwake();
					component.InitItemData();
					global::UIButtonTween component2 = child.GetComponent<UIButtonTween>();
					// Slot tweens stay off until AddSkillItem finds content for the slot.
					component2.enabled = false;
				}
				this.itemContainer = transform;
			}
		}
		// Runs after the loop, so a child named PlayerRedSlider must exist or this throws.
		this.RedXT.headShanDongSp = this.headShanDong;
		this.yellowLa.text = string.Empty;
		this.redLa.text = string.Empty;
		this.SetDaoJuLanVisible(false);
	}

	public void SetUIActive(bool state)
	{
		this.heroAttributeObj.SetActive(state);
		this.kjlObj.SetActive(state);
	}

	private void OnHoverHead(GameObject go, bool state)
	{
		this.PlayHead.spriteName = ((!state) ? "b_ngl.PNG" : "b_ngl2.PNG");
	}

	private void OnClickOpenNeiGongWnd(GameObject go)
	{
		NeiGongTipManage.OnHoverShowTip(false, null);
		FightUIInterface.OpenNeiGongWindows();
	}

	private void OnHoverNeiGong(GameObject go, bool state)
	{
		NeiGongTipManage.OnHoverShowTip(state, this.ngMsgObj);
	}

	/// <summary>
	/// Event targets are stored as this gameObject plus method names, which is how OnClickItemFun,
	/// OnDiscardItem, OnAcceptUpItem, OnUpHomeItem, OnDragUpItemEvent and OnDragItemEvent get
	/// invoked.
	/// </summary>
	private void SetUIObjectEvent(GameUIItemDate ui)
	{
		ui.eventObj = base.gameObject;
		ui.onClickName = "OnClickItemFun";
		ui.itemDiscardEvent = "OnDiscardItem";
		ui.itemAcceptUpEvent = "OnAcceptUpItem";
		ui.itemUpHomeEvent = "OnUpHomeItem";
		ui.onPressFalseClickName = "OnDragUpItemEvent";
		ui.itemDragHaveItemEvent = "OnDragItemEvent";
	}

	private void OnDragItemEvent(OneItemDragEvent itemDrag)
	{
		this.SetDaoJuLanVisible(true);
	}

	private void OnDragUpItemEvent(OneItemDragEvent itemDrag)
	{
		this.SetDaoJuLanVisible(false);
	}

	public void SetDaoJuLanVisible(bool flag)
	{
	}

	/// <summary>
	/// Re-anchors the bar for the named window; any other name leaves anchor and position
	/// unchanged. Example: "bag" sets the parent anchor to Bottom and moves the bar to (-200, 35,
	/// 0).
	/// </summary>
	public void SetDaoJuLanPosition(string windowName)
	{
		switch (windowName)
		{
		case "wugong":
			itemContainer.parent.GetComponent<UIAnchor>().side = UIAnchor.Side.Center;
			itemContainer.transform.localPosition = itemKJLPosList[1];
			break;
		case "bag":
			itemContainer.parent.GetComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
			itemContainer.transform.localPosition = itemKJLPosList[2];
			break;
		case "main":
			itemContainer.parent.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
			itemContainer.transform.localPosition = itemKJLPosList[0];
			break;
		}
	}

	/// <summary>
	/// If list slot index holds a shortcut, copies it into slot pos (item or skill by type) and
	/// returns true; returns false when index is past the list or that slot is unused.
	/// OnAcceptUpItem uses this to move the drop target's old content back into the emptied source
	/// slot.
	/// </summary>
	private bool CheckHaveItem(int index, int pos)
	{
		ShortcutItem[] skillList = Main.actorMgr.GetSkillList(0);
		if (skillList != null && skillList.Length > 0)
		{
			for (int i = 0; i < skillList.Length; i++)
			{
				if (index == i)
				{
					ShortcutItem shortcutItem = skillList[i];
					if (shortcutItem.bUsed)
					{
						if (shortcutItem.eType == ShortcutType.Item)
						{
							Main.actorMgr.AddItemShortcut(Main.actorMgr.GetCurControlActor().GetID(), shortcutItem.item.itemInfo.nID, pos);
						}
						else
						{
							Main.actorMgr.AddSkillShortcut(Main.actorMgr.GetCurControlActor().GetID(), shortcutItem.skillStatus.fightSkillInfo.nID, pos);
						}
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// dragObj is the slot dropped onto and oldItemDragObj the slot or source the content came
	/// from. For a move between two bar slots the cooldown tweens are swapped, the source slot is
	/// cleared, and the target's old content moves to the source before the dragged content is
	/// written to the target.
	/// </summary>
	public void OnAcceptUpItem(OneItemDragEvent dragObj)
	{
		GameUIItemDate gameUIItemDate = dragObj.GetItemData().oldItemDragObj.GetItemData();
		// Target slot number, parsed the same way as in InitAwake.
		int num = int.Parse(dragObj.name.Substring(15, dragObj.name.Length - 15));
		if (dragObj.GetItemData().oldItemDragObj.isKJL && dragObj.isKJL)
		{
			OneDaoJuLanData component = dragObj.GetItemData().oldItemDragObj.transform.GetComponent<OneDaoJuLanData>();
			OneDaoJuLanData component2 = dragObj.GetComponent<OneDaoJuLanData>();
			component2.currTimeCount = 0f;
			float currTweenValue = component2.currTweenValue;
			// The target takes the source's tween value; the target's old value is kept to hand
			// back to the source if a swap happens.
			component2.currTweenValue = component.currTweenValue;
			if (dragObj.GetItemData().skillType == SkillType.Passive && dragObj.GetItemData().itemID != gameUIItemDate.itemID)
			{
				component2.SetEffectActive(false);
			}
			if (dragObj.GetItemData().oldItemDragObj.GetItemData().isLockSkill)
			{
				Main.actorMgr.SetRightButtonShortcut(dragObj.GetItemData().oldItemDragObj.GetItemData().kjlPos, false);
			}
			// The source slot must be emptied first, because CheckHaveItem writes the target's old
			// content into it, and that read must also happen before the Add calls below overwrite
			// the target.
			Main.actorMgr.RemoveShortcut(Main.actorMgr.GetCurControlActor().GetID(), gameUIItemDate.kjlPos);
			if (this.CheckHaveItem(dragObj.GetItemData().kjlPos, gameUIItemDate.kjlPos))
			{
				component.currTweenValue = currTweenValue;
			}
		}
		if (gameUIItemDate.isItem)
		{
			OneDaoJuLanData component3 = dragObj.GetComponent<OneDaoJuLanData>();
			component3.currTimeCount = 0f;
			Main.actorMgr.AddItemShortcut(Main.actorMgr.GetCurControlActor().GetID(), gameUIItemDate.itemID, num);
		}
		else
		{
			Main.actorMgr.AddSkillShortcut(Main.actorMgr.GetCurControlActor().GetID(), gameUIItemDate.itemID, num);
			OneDaoJuLanData component4 = dragObj.GetComponent<OneDaoJuLanData>();
			component4.currTimeCount = 0f;
			// A passive skill that is not active gets no glow effect in its new slot.
			if (gameUIItemDate.skillType == SkillType.Passive && !gameUIItemDate.isActiveSkill)
			{
				OneDaoJuLanData component5 = dragObj.GetComponent<OneDaoJuLanData>();
				component5.SetEffectActive(false);
			}
		}
		// A right-click binding follows the dragged content to the target slot, which becomes the
		// tracked lock slot.
		if (dragObj.GetItemData().oldItemDragObj.GetItemData().isLockSkill)
		{
			Main.actorMgr.SetRightButtonShortcut(dragObj.GetItemData().kjlPos, true);
			this.lockSkillObj = dragObj.GetComponent<OneDaoJuLanData>();
			this.lockSkillObj.currPos = dragObj.GetItemData().kjlPos;
		}
		this.AddSkillItem();
	}

	public void OnDiscardItem(OneItemDragEvent dragObj)
	{
		// Only drops from the shortcut bar remove a shortcut; discards from elsewhere do nothing
		// here.
		if (dragObj.isKJL)
		{
			GameUIItemDate itemData = dragObj.GetItemData();
			if (itemData.isLockSkill)
			{
				Main.actorMgr.SetRightButtonShortcut(itemData.kjlPos, false);
				this.lockSkillObj = null;
			}
			Main.actorMgr.RemoveShortcut(Main.actorMgr.GetCurControlActor().GetID(), itemData.kjlPos);
			this.AddSkillItem();
		}
	}

	public void OnClickItemFun(OneItemDragEvent dragObj)
	{
		OneDaoJuLanData component = dragObj.transform.GetComponent<OneDaoJuLanData>();
		// OnUpHomeItem sets this flag, and the next click is swallowed once and clears it.
		if (this.isUpHome)
		{
			this.isUpHome = false;
			return;
		}
		int num = int.Parse(dragObj.name.Substring(15, dragObj.name.Length - 15));
		GameUIItemDate itemData = dragObj.GetItemData();
		// buttonIndex -3 ignores the click; -2 toggles the right-click binding instead of using
		// the shortcut.
		if (itemData.buttonIndex == -3)
		{
			return;
		}
		if (itemData.buttonIndex == -2)
		{
			// Binding a new slot first unbinds the previous lock slot, so at most one slot is
			// bound at a time through this path.
			if (!itemData.isLockSkill)
			{
				if (this.lockSkillObj != null)
				{
					Main.actorMgr.SetRightButtonShortcut(this.lockSkillObj.currPos, false);
				}
				this.lockSkillObj = component;
				this.lockSkillObj.currPos = num;
				Main.actorMgr.SetRightButtonShortcut(num, true);
			}
			else
			{
				Main.actorMgr.SetRightButtonShortcut(num, false);
				itemData.isLockSkill = false;
			}
			this.AddSkillItem();
			return;
		}
		// If no cooldown animation is running the click starts one from fCanUseTime; otherwise the
		// running one is moved toward zero.
		if (!component.isPlaying)
		{
			if (component.GetEffectObjActive)
			{
				component.SetEffectActive(false);
			}
			component.OnClickItem(itemData.fCanUseTime);
		}
		else
		{
			component.MoveToZero(itemData.fCanUseTime);
		}
		// The shortcut is used by slot number after the UI has been updated, then the bag or, if
		// open, the skill window is refreshed to match.
		Main.actorMgr.UseShortcutItem(num);
		if (itemData.isItem)
		{
			FightUIInterface.FlushBagItemData();
		}
		else if (FightUIInterface.uiInterface.wuGongWindow.gameObject.activeSelf)
		{
			SkillManage.FlushSkillMian(itemData.itemID);
		}
	}

	public void FlushItemUIList()
	{
		this.AddSkillItem();
	}

	public void OnUpHomeItem(OneItemDragEvent dragObj)
	{
		this.isUpHome = true;
	}

	private void Start()
	{
	}

	/// <summary>
	/// Does nothing if there is no major status. Ratios are float divisions, so a zero maximum
	/// gives infinity or NaN rather than an exception.
	/// </summary>
	public void Display()
	{
		RoleStatus majorStatus = Main.actorMgr.GetMajorStatus();
		if (majorStatus == null)
		{
			return;
		}
		this.ChangePlayerMsg("PlayerName", majorStatus, 0.7692308f);
		this.ChangePlayerMsg("PlayerBottomHead", majorStatus, 0f);
		this.ChangePlayerMsg("PlayerRedSlider", majorStatus, (float)majorStatus.nHP / (float)majorStatus.nMaxHP);
		this.ChangePlayerMsg("PlayerBuleSlider", majorStatus, (float)majorStatus.nMP / (float)majorStatus.nMaxMP);
		this.ChangePlayerMsg("RedNum", majorStatus, (float)majorStatus.nHP);
		this.ChangePlayerMsg("BlueNum", majorStatus, (float)majorStatus.nMP);
		this.ChangePlayerMsg("SkillItems", majorStatus, 0f);
		this.buffManage.ShowBuffUIList(majorStatus.arrBuff);
		// The inner-power effect is rebuilt only when its id changes; since the stored id starts
		// at 0, an entry with id 0 is never shown by this path.
		NeiGong curNeiGong = Main.actorMgr.GetCurNeiGong(majorStatus.nID);
		if (curNeiGong != null && curNeiGong.neiGongInfo != null && this.saveNeiGongID != curNeiGong.neiGongInfo.nID)
		{
			this.saveNeiGongID = curNeiGong.neiGongInfo.nID;
			this.ShowNeiGongImg(curNeiGong);
		}
		this.levelLa.text = "LV " + majorStatus.nLevel.ToString();
		// Example: 150 experience of 600 needed fills the bar to 0.25.
		this.playerExp.fillAmount = (float)majorStatus.nExp / (float)majorStatus.nUpgradeExp;
		this.redLa.text = ((majorStatus.nMaxHP != majorStatus.nHP) ? ("+" + majorStatus.nHPRecover) : string.Empty);
		// The MP regeneration hint is hidden when MP equals the maximum minus locked MP; for
		// example max 500, locked 100 and MP 400 shows nothing.
		this.yellowLa.text = ((majorStatus.nMaxMP - majorStatus.nLockMP != majorStatus.nMP) ? ("+" + majorStatus.nMPRecover) : string.Empty);
	}

	private void ShowNeiGongImg(NeiGong ngData)
	{
		// The previous effect object is destroyed first so only one inner-power effect hangs under
		// neigongTrans.
		if (this.ngMsgObj.neigongEffectObj != null)
		{
			UnityEngine.Object.Destroy(this.ngMsgObj.neigongEffectObj);
		}
		FightUIInterface.ShowNeiGongEffect(this.neigongTrans, this.ngMsgObj, ngData, 0.12f);
	}

	public void SetRoleXueTiaoShanDong(bool state)
	{
		this.RedXT.SetRoleXueTiaoShanDong(state);
	}

	/// <summary>
	/// Dispatches one panel update by key; the name, number and unknown keys do nothing, and
	/// "SkillItems" rebuilds the whole shortcut bar.
	/// </summary>
	public void ChangePlayerMsg(string objType, RoleStatus i_rs, float changeValue)
	{
		switch (objType)
		{
		case "PlayerName":
			break;
		case "PlayerBottomHead":
			this.PlayHead.MakePixelPerfect();
			break;
		case "PlayerRedSlider":
			this.RedXT.PlayTween(changeValue, i_rs);
			break;
		case "PlayerBuleSlider":
			this.BlueXT.SetBGSpriteLong(i_rs, false);
			break;
		case "PlayerSkillSlider":
			this.SkillXT.PlayTween(changeValue, null);
			break;
		case "RedNum":
			break;
		case "BlueNum":
			break;
		case "SkillItems":
			this.AddSkillItem();
			break;
		}
	}

	private void ClearItemCon()
	{
		for (int i = 0; i < this.itemConList.Count; i++)
		{
		}
	}

	/// <summary>
	/// Turns off the glow on every refreshed slot holding the given item or skill id.
	/// </summary>
	public void CheckItemEffect(int id)
	{
		for (int i = 0; i < this.effectMoveList.Count; i++)
		{
			Transform transform = (Transform)this.effectMoveList[i];
			OneDaoJuLanData component = transform.GetComponent<OneDaoJuLanData>();
			OneItemDragEvent component2 = transform.GetComponent<OneItemDragEvent>();
			if (component2.GetItemData().itemID == id)
			{
				component.SetEffectActive(false);
			}
		}
	}

	/// <summary>
	/// Updates each slot's not-enough-MP background from the skill list; slots without a skill
	/// always get true, and unused slots also have their cooldown count reset.
	/// </summary>
	public void SkillCanUseCheck()
	{
		ShortcutItem[] skillList = Main.actorMgr.GetSkillList(0);
		if (skillList != null && skillList.Length > 0)
		{
			for (int i = 0; i < skillList.Length; i++)
			{
				ShortcutItem shortcutItem = skillList[i];
				Transform transform = (Transform)this.itemConList[i];
				OneDaoJuLanData component = transform.GetComponent<OneDaoJuLanData>();
				if (shortcutItem.eType != ShortcutType.Skill || shortcutItem.skillStatus == null)
				{
					component.SetNeiLiBuZuShowBG(true);
					if (!shortcutItem.bUsed)
					{
						component.currTimeCount = 0f;
					}
				}
				else
				{
					component.SetNeiLiBuZuShowBG(Main.actorMgr.SkillMPIsEnough(10100, shortcutItem.skillStatus.fightSkillInfo.nID));
				}
			}
		}
	}

	/// <summary>
	/// Redraws every slot from the actor manager's skill list, slot i matching list index i. Unused
	/// slots are reset, skills and items copy their data and icons and restart their cooldown
	/// display, and an empty or null list leaves the bar as is and only prints a debug message.
	/// </summary>
	private void AddSkillItem()
	{
		ShortcutItem[] skillList = Main.actorMgr.GetSkillList(0);
		if (skillList != null && skillList.Length > 0)
		{
			this.ClearItemCon();
			this.dicItem.Clear();
			this.effectMoveList.Clear();
			for (int i = 0; i < skillList.Length; i++)
			{
				Transform transform = (Transform)this.itemConList[i];
				OneDaoJuLanData component = transform.GetComponent<OneDaoJuLanData>();
				OneItemDragEvent component2 = transform.GetComponent<OneItemDragEvent>();
				GameUIItemDate itemData = component2.GetItemData();
				this.effectMoveList.Add(transform);
				component.currDragObj = component2;
				global::UIButtonTween component3 = transform.GetComponent<global::UIButtonTween>();
				global::ImageNumberSet imageNumberSet = (global::ImageNumberSet)this.imgNumUIList[i];
				ShortcutItem shortcutItem = skillList[i];
				if (!shortcutItem.bUsed)
				{
					itemData.isHaveItem = false;
					component3.enabled = false;
					component.isHaveItem = false;
					component.InitItemData();
					component.SetEffectActive(false);
					imageNumberSet.InitNumUI(0);
					itemData.iconSp.enabled = false;
					component.SetSkillLockState(false);
					// Frame state 2 marks an empty slot, 0 an initiative skill or item, 1 a
					// passive skill.
					component.SetWaiKuangState(2);
					itemData.isLockSkill = false;
					component.isSkill = false;
					component.currTimeCount = 0f;
				}
				else
				{
					if (shortcutItem.eType == ShortcutType.Skill)
					{
						itemData.itemIcon = shortcutItem.skillStatus.fightSkillInfo.szIcon;
						itemData.itemName = shortcutItem.skillStatus.strName;
						itemData.itemID = shortcutItem.skillStatus.fightSkillInfo.nID;
						itemData.itemMsg = shortcutItem.skillStatus.fightSkillInfo.szTips;
						itemData.tipCDTime = shortcutItem.skillStatus.GetCDTime();
						itemData.skillType = shortcutItem.skillStatus.fightSkillInfo.eType;
						itemData.attMaxDistance = shortcutItem.skillStatus.fightSkillInfo.fCastDistance;
						itemData.lossMP = shortcutItem.skillStatus.fightSkillInfo.nCostMP;
						itemData.isChooseTarget = shortcutItem.skillStatus.fightSkillInfo.bSelectTarget;
						itemData.ngType = shortcutItem.skillStatus.fightSkillInfo.eNeiGongType;
						component.isSkill = true;
						component.isHaveItem = true;
						itemData.isHaveItem = true;
						itemData.isItem = false;
						itemData.iconSp.enabled = true;
						itemData.itemType = "skill";
						imageNumberSet.InitNumUI(0);
						if (shortcutItem.skillStatus.fightSkillInfo.eType == SkillType.Initiative)
						{
							itemData.fCanUseTime = shortcutItem.skillStatus.fCanUseTime;
							itemData.fCDTime = shortcutItem.skillStatus.GetCDTime();
							component.SetWaiKuangState(0);
							component3.enabled = true;
							itemData.iconSp.spriteName = BagItemManage.CheckAtlasIcon(itemData.itemIcon, "1117");
							itemData.iconSp.MakePixelPerfect();
							// While cooldown remains the mask starts full. Example: fCanUseTime
							// 12.5 at Time.time 10 leaves 2.5 seconds, so a tween of 0 becomes 1.
							if (itemData.fCanUseTime - Time.time >= 0f && component.currTweenValue == 0f)
							{
								component.currTweenValue = 1f;
							}
							// A slot with no tween left also has its elapsed cooldown count
							// cleared before MoveToZero runs.
							if (component.currTweenValue == 0f && component.currTimeCount != 0f)
							{
								component.currTimeCount = 0f;
							}
							component.MoveToZero(itemData.fCanUseTime);
							component.SetActionPlay(false);
							component.SetEffectActive(false);
						}
						else if (shortcutItem.skillStatus.fightSkillInfo.eType == SkillType.Passive)
						{
							itemData.fCanUseTime = shortcutItem.skillStatus.fCanUseTime;
							itemData.fCDTime = shortcutItem.skillStatus.GetCDTime();
							itemData.iconSp.spriteName = BagItemManage.CheckAtlasIcon(itemData.itemIcon, "1151");
							itemData.iconSp.MakePixelPerfect();
							component.SetWaiKuangState(1);
							component3.enabled = true;
							if (itemData.fCanUseTime - Time.time >= 0f && component.currTweenValue == 0f)
							{
								component.currTweenValue = 1f;
							}
							if (component.currTweenValue == 0f && component.currTimeCount != 0f)
							{
								component.currTimeCount = 0f;
							}
							component.MoveToZero(itemData.fCanUseTime);
							Actor curControlActor = Main.actorMgr.GetCurControlActor();
							// A passive skill that the controlled actor can use glows only when
							// active; one that cannot be used is masked and its active flag
							// cleared.
							if (curControlActor.shortcutCtrl.CanUseShortcutItem(i))
							{
								if (shortcutItem.skillStatus.bActive)
								{
									component.SetActionPlay(true);
									component.SetEffectActive(true);
									itemData.isActiveSkill = true;
								}
								else
								{
									component.MaskBeiDongNotUse(false);
									component.SetActionPlay(false);
								}
							}
							else
							{
								component.MaskBeiDongNotUse(true);
								component.SetActionPlay(false);
								component.SetEffectActive(false);
								itemData.isActiveSkill = false;
							}
						}
					}
					else if (shortcutItem.eType == ShortcutType.Item)
					{
						global::ImageNumberSet imageNumberSet2 = (global::ImageNumberSet)this.imgNumUIList[i];
						if (shortcutItem.item == null)
						{
							// A null item skips the slot entirely, so it is neither locked nor
							// added to dicItem.
							continue;
						}
						imageNumberSet2.SetShowNumber(shortcutItem.item.nNum);
						itemData.itemIcon = shortcutItem.item.itemInfo.szIcon;
						itemData.itemName = shortcutItem.item.itemInfo.szName;
						itemData.itemID = shortcutItem.item.itemInfo.nID;
						itemData.itemMsg = shortcutItem.item.itemInfo.szTips;
						itemData.iconSp.spriteName = BagItemManage.CheckAtlasIcon(itemData.itemIcon, "1150");
						itemData.iconSp.MakePixelPerfect();
						itemData.itemNum = shortcutItem.item.nNum;
						itemData.bgType = shortcutItem.item.itemInfo.eType;
						itemData.iconSp.enabled = true;
						itemData.isHaveItem = true;
						component.isHaveItem = true;
						itemData.isItem = true;
						itemData.itemType = "item";
						component.SetActionPlay(false);
						component.SetEffectActive(false);
						component.SetWaiKuangState(0);
						component.isSkill = false;
						itemData.fCanUseTime = shortcutItem.item.fCanUseTime;
						itemData.fCDTime = shortcutItem.item.itemInfo.nCDTime;
						component3.enabled = true;
						if (itemData.fCanUseTime - Time.time >= 0f && component.currTweenValue == 0f)
						{
							component.currTweenValue = 1f;
						}
						if (component.currTweenValue == 0f && component.currTimeCount != 0f)
						{
							component.currTimeCount = 0f;
						}
						component.MoveToZero(itemData.fCanUseTime);
						imageNumberSet.SetShowNumber(itemData.itemNum);
						// A stack that reached zero is removed and the bar is rebuilt by a nested
						// call from the updated list before this slot's tween is reversed and its
						// data reset; the outer loop then carries on with the next slot.
						if (itemData.itemNum == 0)
						{
							Main.actorMgr.RemoveShortcut(Main.actorMgr.GetCurControlActor().GetID(), i);
							this.AddSkillItem();
							component3.Play(false);
							component.InitItemData();
						}
					}
					// The right-click binding shown on the slot comes from the shortcut itself.
					itemData.isLockSkill = shortcutItem.bSetRightClick;
					component.SetSkillLockState(shortcutItem.bSetRightClick);
					this.dicItem.Add(itemData);
				}
			}
			this.SetDaoJuLanVisible(false);
		}
		else
		{
			MonoBehaviour.print("itemnotsss");
		}
	}

	public void SetCurrentSkillMask(int itemID)
	{
	}
}
