/*
 * Drives the bag screen for the currently chosen hero. InitAwake walks the child hierarchy once
 * and wires up the attribute labels and tips, equipment slots, item list and title buttons,
 * reading numeric suffixes from object names. Open and the Flush methods re-read the hero's status
 * from Main.actorMgr through UIRoleHeadList.currHeroID, then redraw the attributes, the equipped
 * slots and the item list in that order. Slot state lives in arrEquipList, which is shared with
 * the BagItemManage list and rebuilt from the actor's equipment on every DisplayEquip. InitAwake
 * must run before the display paths, because they use the components it caches.
 */
using UnityEngine;
using System.Collections;

public class BagWindow : MonoBehaviour 
{
	//---------------------------------------
	//各个对象
	private UIRoleHeadList uiActorList = null;
	private BagItemManage uiItemList = null;
	/// <summary>
	/// Equip slots keyed by the integer parsed from each EquipUI child's name, holding UIEquip
	/// records; InitAwake hands this same table to the item list.
	/// </summary>
	System.Collections.Hashtable arrEquipList = new System.Collections.Hashtable(); 
	
	//------------------------------
	//过程变量
	private int currType = 0;
	private RoleStatus curRoleStatus = null;
	private BagChooseItemState bagItemType = null;
	private NGUIModelInfo modelInfo;
	private UISprite currRoleNameSp;
	private UILabel currRoleLevelLa;
	private UIShowGameGlod myGlod = null;//金钱
	/// <summary>
	/// Title buttons keyed by the number after the first five characters of each title child's
	/// name; SetGameTitleState reads them by keys from 0 upward.
	/// </summary>
	System.Collections.Hashtable imgBtnList = new System.Collections.Hashtable();
	/// <summary>
	/// Value labels keyed by attribute id. DisplayAttribute expects keys 0 through 15 to exist.
	/// </summary>
	System.Collections.Hashtable attaibuteList = new System.Collections.Hashtable();//记录属性
	/// <summary>
	/// Tip data for each attribute id except 0 and 2, looked up by OnHoverAttribute.
	/// </summary>
	System.Collections.Hashtable attributeTips = new System.Collections.Hashtable();//属性Tip
	private bool isUnEquip = false;
	private string currUI = "bag";
#region 1 系统函数
	/// <summary>
	/// Runs once before Open. A second call would try to Add keys that are already in the
	/// hashtables, which Hashtable rejects with an exception.
	/// </summary>
	public void InitAwake()
	{		
		transform.localPosition = new Vector3(0, 0, 0);
		Transform[] myAll = GetComponentsInChildren<Transform>();
		foreach(Transform one in myAll)
		{
			
			switch(one.name)
			{
			case "FontRoleNameSprite":
				this.currRoleNameSp = one.GetComponent<UISprite>();
				break;
			case "RoleLevelLabel":
				this.currRoleLevelLa = one.GetComponent<UILabel>();
				break;
			case "ActorList":
				this.uiActorList = one.gameObject.GetComponent<UIRoleHeadList>();
				this.uiActorList.InitAwake();
				// When the role head list finishes a selection it calls FlushUIMessage on this
				// object, so switching heroes redraws the whole screen.
				this.uiActorList.callWhenFinished = "FlushUIMessage";
				this.uiActorList.eventReceiver = this.gameObject;
				break;
			case "AttributeGrid":
				for(int i = 0; i < one.childCount; i++)
				{
					Transform oneChild = one.GetChild(i);            //第i的节点
					//1.记录ListLabel
					int typeID = int.Parse(oneChild.name.Substring(12, oneChild.name.Length - 12));
					UILabel attributeLabel = oneChild.Find("ValueLabel").GetComponent<UILabel>();
					attributeLabel.text = string.Empty;
					attaibuteList.Add(typeID, attributeLabel);
					//排除 MaxHP, MaxMP
					if(typeID == 0 || typeID == 2)
					{
						continue;
					}
					//2.tip属性
					UISprite attributeBG = oneChild.Find("BGSprite").GetComponent<UISprite>();
					// The collider lets the background sprite receive the hover and click events
					// registered below.
					attributeBG.gameObject.AddComponent<BoxCollider>();
					UIEventListener attEvent = UIEventListener.Get(attributeBG.gameObject);
					UIBuffData attributeData = new UIBuffData();
					attEvent.onHover += this.OnHoverAttribute;
					attEvent.onClick += this.OnClickAttribute;
					attributeData.buffName = Localization.Localize("BagWindow-name" + typeID);
					attributeData.buffMsg = Localization.Localize("BagWindow-Tip" + typeID);
					attributeTips.Add(typeID, attributeData);
				}
				break;
			case "ItemType":
				
				break;
			case "GoldUI":
				
				break;
			case "ItemList":                 
				uiItemList = one.GetComponent<BagItemManage>();
				// Passing arrEquipList lets the item list work on the same slot records this
				// window fills.
				uiItemList.InitAwake(arrEquipList);
				uiItemList.SetEventReceiver(this.gameObject, "OnUseItem");
				break;
			case "EquipUI":                                    //装备列表
				for(int i = 0; i < one.childCount; i ++)
				{
					Transform oneChild = one.GetChild(i);            //第i的节点
					// Length - 5 - 2 equals Length - 7, so this parses everything after a
					// 7-character prefix. A suffix of "0" gives slot 0.
					int nEquipID =  int.Parse(oneChild.name.Substring(7, oneChild.name.Length - 5 -2));
					UIEquip oneEquipItem = new UIEquip();
					// Body part values sit one above slot indices, so slot 0 starts with body part
					// value 1.
					oneEquipItem.eBodyPart = (BodyPart)(nEquipID + 1);
					oneEquipItem.obj = oneChild.gameObject;
					oneEquipItem.slot = oneChild.GetComponent<OneItemDragEvent>();
					oneEquipItem.slot.InitAwake(null);
					GameUIItemDate oneDate = oneEquipItem.slot.GetItemData();
					oneDate.eventObj = this.gameObject;
					oneDate.itemEquip = string.Empty;//用装备orNull
					arrEquipList.Add(nEquipID, oneEquipItem);
					// Registers the callback names so that drag and click events on the slot are
					// routed back to this window.
					this.SetUIObjectEvent(oneDate);
					//ui
					UIEventListener eventListener = UIEventListener.Get(oneChild.gameObject);
					eventListener.onHover += this.OnHoverItem;
					eventListener.onPress += this.OnPressItem;
				}
				break;
			case "ArmButtonList":								
				bagItemType = one.GetComponent<BagChooseItemState>();
				break;
			case "3DRoleModel":
				modelInfo = one.GetComponent<NGUIModelInfo>();
				break;
			case "Money":
				this.myGlod = one.GetComponent<UIShowGameGlod>();
				break;
			default:
				
				break;
			}
		}
		
		//---title allChild
		Transform tilte = transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
		for(int i = 0; i < tilte.childCount; i++)
		{
			Transform oneChild = tilte.GetChild(i);            //第i的节点
			int typeID = int.Parse(oneChild.name.Substring(5, oneChild.name.Length - 5));
			imgBtnList.Add(typeID, oneChild.Find("Image Button").GetComponent<UIImageButton>());
		}
	}
	/// <summary>
	/// Clicking an attribute only hides the buff tip that hovering opened.
	/// </summary>
	private void OnClickAttribute(GameObject go)
	{
		BuffTipManage.OnHoverShowTip(false, null);
	}
	private void OnHoverAttribute(GameObject go, bool state)
	{
		//1.
		string name = go.transform.parent.name;
		// The hovered object is the background sprite, so the id is read from its parent's name
		// using the same 12-character prefix as InitAwake.
		int stringID = int.Parse(name.Substring(12, name.Length-12));
		
		//2.
		UIBuffData oneData = (UIBuffData)attributeTips[stringID];
		BuffTipManage.OnHoverShowTip(state, oneData);
	}
	/// <summary>
	/// Pressing an equip slot hides the item tip.
	/// </summary>
	void OnPressItem(GameObject go, bool state)
	{
		BagItemTipManage.OnHoverItem(false, null, null, 0, 0, 0  );
	}
	
	/// <summary>
	/// Only the button with key 1 changes. While the bag is open it is disabled and shows its
	/// pressed sprite; after closing it is clickable again with its normal sprite. Every button is
	/// then resized to its sprite.
	/// </summary>
	void SetGameTitleState(bool flg)
	{
		//人物，行囊，选项
		for(int i = 0; i < this.imgBtnList.Count; i++)
		{
			// Keys are read as 0 to Count-1, so the title children must be numbered consecutively
			// from 0.
			UIImageButton oneImgBtn = (UIImageButton)this.imgBtnList[i];
			if(i == 1)
			{
				if(flg == true)
				{
					oneImgBtn.enabled = false;
					oneImgBtn.target.spriteName = oneImgBtn.pressedSprite;
				}
				else
				{
					oneImgBtn.enabled = true;
					oneImgBtn.target.spriteName = oneImgBtn.normalSprite;
				}
			}
			oneImgBtn.target.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Unlike FlushBeiBaoData, this passes true to the item list and refreshes the 3D model instead
	/// of the gold display.
	/// </summary>
	public void FlushUIMessage()
	{
		this.curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
		
		DisplayAttribute();
		this.DisplayEquip();
		this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, true);
		
		//Role's Model
		modelInfo.ShowModelToUI(UIRoleHeadList.currHeroID);
	}
	void OnHoverItem(GameObject go, bool state)
	{
		OneItemDragEvent oneItemEvent = go.GetComponent<OneItemDragEvent>();
		// Empty slots show no tip and play no sound.
		if(false == oneItemEvent.GetItemData().isHaveItem)
		{
			return;
		}
		
		BagItemTipManage.OnHoverItem(state, oneItemEvent, null);
		// Leaving a slot only hides the tip; the sound plays only when the pointer enters.
		if(state == false)
		{
			return;
		}

		AudioClip audioClip = (AudioClip)Main.assetMgr.queryConstAsset("shubiaoxiangying_S", ABdataType.Sound);
		if(audioClip != null)
		{
			NGUITools.PlaySound(audioClip, Main.audioMgr.getEffectVolume());
		}
	}
	/// <summary>
	/// Handlers are stored as method-name strings, which are the only link from the slot data to
	/// ItemUpRoleBody and ItemUpEquit here. Renaming either method means changing its string too.
	/// </summary>
	private void SetUIObjectEvent(GameUIItemDate ui)
	{
		ui.eventObj = this.gameObject;
		ui.itemAcceptUpEvent = "ItemAcceptUpEvent";
		ui.itemDiscardEvent = "ItemDiscardEvent";
		ui.onDoubleClickName = "ItemOnDoubleClickEvent";
		ui.onClickName = "ItemOnClickEvent";
		ui.itemUpRoleBody = "ItemUpRoleBody";
		ui.itemUpEquit = "ItemUpEquit";
	}
	/// <summary>
	/// Runs when an item is dropped onto the character. The item id comes from the drag source held
	/// in oldItemDragObj and is applied through OnUseItem.
	/// </summary>
	public void ItemUpRoleBody(OneItemDragEvent itemEvent)
	{
		int nItemId = itemEvent.GetItemData().oldItemDragObj.GetItemData().itemID;
		this.OnUseItem(nItemId);
	}
	/// <summary>
	/// Runs when an equipped item is dragged out of its slot.
	/// </summary>
	public void ItemUpEquit(OneItemDragEvent itemEvent)
	{
		this.UnloadEquip(itemEvent.gameObject);
	}
#endregion
	
#region 2 主调函数 
	
	//刷新背包使用
	public void FlushBeiBaoData()
	{
		if(this.gameObject.activeSelf == true)
		{
			this.curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
			
			DisplayAttribute();
			this.DisplayEquip();
			this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, false);
			this.SetShowCurrentGlod();
		}
	}
	
	//打开
	public void Open()
	{
		// Display runs last and resets the item tab to 0, so each opening starts on the first tab.
		this.bagItemType.InitButton();
		this.gameObject.SetActive(true);
		SetGameTitleState(true);
		uiActorList.Display();
		this.Display();
	}
	//关闭
	public void Close()
	{
		// Clears the static role choice and the 3D model before hiding, then restores the title
		// button to its normal state.
		UIRoleHeadList.chooseRoleIndex = 0;
		if(modelInfo != null)
		{
			modelInfo.ClearModel();
		}	
		this.gameObject.SetActive(false);	
		SetGameTitleState(false);
	}
	public void FlushUIData()
	{
		//Role's Model
		modelInfo.ShowModelToUI(UIRoleHeadList.currHeroID);
		this.Display();
	}
	
	
	
	//当前列表的名称===============行囊====
	public void FlushBagDate()
	{
		this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, true);
	}
	//列表切换
	public void OnChangeItemList(GameObject go)
	{
		switch(go.name)
		{
		case "Button0":
			this.currType = 0;
			break;
		case "Button1":
			this.currType = 1;
			break;
		case "Button2":
			this.currType = 2;
			break;
		case "Button3":
			this.currType = 3;
			break;
		case "Button4":
			this.currType = 4;
			break;
		}
		this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, false);
	}
	//使用物品
	public void OnUseItem(int i_nItemID)
	{
		// The screen refreshes only when the actor manager reports that the item was used; on
		// failure nothing changes.
		if(Main.actorMgr.UseItem(curRoleStatus.nID, i_nItemID) == true)
		{
			this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, true);
			this.DisplayEquip();
			this.DisplayAttribute();
		}
	}
	
	//脱掉装备
	public void UnloadEquip(GameObject go)
	{
		// Status is re-read because the chosen hero may have changed since the last draw.
		this.curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
		
		foreach(DictionaryEntry item in arrEquipList)
		{
			UIEquip oneEquip = (UIEquip)item.Value;

			// Slots are matched by their GameObject, and the loop stops after the first match.
			if(oneEquip.obj == go)
			{
				//1是否有装备，无
				if(oneEquip.nID == 0) {return;}

				// The slot's chooseItemType tells the actor manager which body part to clear. For
				// slot 0, DisplayEquip may have set this to the two-handed weapon type.
				Main.actorMgr.UnloadEquip(this.curRoleStatus.nID, oneEquip.slot.chooseItemType);
				oneEquip.slot.GetItemData().iconSp.spriteName = oneEquip.slot.GetItemData().itemIcon;
				oneEquip.slot.GetItemData().iconSp.enabled = false;
				oneEquip.slot.GetItemData().isHaveItem = false;
				
				this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, false);
				BagItemTipManage.OnHoverItem(false, oneEquip.slot, null);
				this.DisplayAttribute();
				
				// ======== 角色换装刷新
				ItemInfo Itemconfig = Main.dataMgr.itemData.GetItemInfo(oneEquip.slot.GetItemData().itemID);
				//武器的话
				if(Itemconfig != null)
				{
					if(Itemconfig.eBodyPart == BodyPart.WuQi || Itemconfig.eBodyPart == BodyPart.DoubleHandWuQi)
					{
						NGUIModelInfo.ChangeCurrModelArm();
					}
				
					//如果是时装的话
					if(Itemconfig.eBodyPart == BodyPart.ShiZhuang)
					{
						NGUIModelInfo.FlushRoleShiZhuang();
					}
				}			
				// ======= End
						
				oneEquip.nID = 0;
				//结束
				break;
			}	
		}
	}
	
	
#endregion
	
	/// <summary>
	/// Full redraw used by Open and FlushUIData. It re-reads status, resets the tab to 0, then
	/// draws the attributes, equipment, item list and gold.
	/// </summary>
	private void Display()
	{
		this.curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
		
		this.currType = 0;
		this.bagItemType.SetIndexShowItemList(this.currType);
		//左边
		this.DisplayAttribute();
		//右边
		this.DisplayEquip();
		
		this.uiItemList.Display(this.curRoleStatus, this.currType, this.currUI, false);
		this.SetShowCurrentGlod();
	}
	
	public void SetShowCurrentGlod()
	{
		this.myGlod.SetCurrGlod(Main.itemMgr.GetMoney());
	}
	
	/// <summary>
	/// Maps a localized hero name to the sprite name of its name graphic. An unrecognized name
	/// yields an empty sprite name.
	/// </summary>
	private string GetRoleName(string name)
	{
		string RoleName = string.Empty;
		if(name == Localization.Localize("UIActorList-NanGongLi"))
		{
			RoleName = "10100_0";
		}
		else if(name == Localization.Localize("UIActorList-YeLvLi"))
		{
			RoleName = "10100_1";
		}
		else if(name == Localization.Localize("UIActorList-YeLvQing"))
		{
			RoleName = "10400";
		}
		else if(name == Localization.Localize("UIActorList-ZhaoHeXian"))
		{
			RoleName = "10200";
		}
		else if(name == Localization.Localize("UIActorList-WenSiJiu"))
		{
			RoleName = "10500";
		}
		else if(name == Localization.Localize("UIActorList-YangBuFan"))
		{
			RoleName = "10300";
		}
		return RoleName;
	}
	
	private void DisplayAttribute()
	{
		// Status is re-read here as well, so this shows the current hero even when called on its
		// own.
		this.curRoleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
		//-------------左上角
		
		currRoleLevelLa.text = "lv" + this.curRoleStatus.nLevel;
		
		currRoleNameSp.spriteName = this.GetRoleName(curRoleStatus.szName);
		currRoleNameSp.MakePixelPerfect();
	
		//3.属性显示
		(this.attaibuteList[0] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.MaxHP, this.curRoleStatus);
		(this.attaibuteList[1] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.HPRecovery, this.curRoleStatus);
		(this.attaibuteList[2] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.MaxMP, this.curRoleStatus);
		(this.attaibuteList[3] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.MPRecovery, this.curRoleStatus);
		(this.attaibuteList[4] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.JianShang, this.curRoleStatus);
		(this.attaibuteList[5] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.QiangGong, this.curRoleStatus);
		(this.attaibuteList[6] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.WuLiGongJi, this.curRoleStatus);
		(this.attaibuteList[7] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.WuLiFangYu, this.curRoleStatus);
		(this.attaibuteList[8] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.WuLiMingZhong, this.curRoleStatus);
		(this.attaibuteList[9] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.ShanBi, this.curRoleStatus);
		(this.attaibuteList[10] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.HuiXin, this.curRoleStatus);
		(this.attaibuteList[11] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.BiSha, this.curRoleStatus);
		(this.attaibuteList[12] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.ZhiLiaoXiaoGuo, this.curRoleStatus);
		(this.attaibuteList[13] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.BaTi, this.curRoleStatus);
		(this.attaibuteList[14] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.WuLiPoFang, this.curRoleStatus);
		(this.attaibuteList[15] as UILabel).text = AttributeWindow.CreateAttributeText(AttributeType.NeiGongPoFang, this.curRoleStatus);
	}
	
	/// <summary>
	/// Returns the localized label for an item category, or an empty string for any other category.
	/// </summary>
	private string GetItemTypeName(ItemType i_eItemType)
	{
		switch(i_eItemType)
		{
		case ItemType.Equip:
			return Localization.Localize("BagWindow-ZhuangBei");// "装备";
		case ItemType.Medicine:
			return Localization.Localize("BagWindow-YaoPin"); //"药品";
		case ItemType.AttackItem:
			  return Localization.Localize("BagWindow-AnQi");//"暗器";
		case ItemType.SkillBook:
			return Localization.Localize("BagWindow-WuGongMiJi");//"武功秘籍";
		case ItemType.SpecialItem:
			return Localization.Localize("BagWindow-TeShu");//"特殊";
		}
		return string.Empty;
	}
	
	
	//装备
	private void DisplayEquip()
	{
		//1.刷新UI
		this.InitEquipIcon();
		
		// InitEquipIcon has already emptied every slot, so unequipped parts stay blank. Each
		// equipped item then fills the first slot whose chooseItemType matches its body part.
		System.Collections.Hashtable equipList = Main.actorMgr.GetEquip(this.curRoleStatus.nID);
		
		foreach(DictionaryEntry item in equipList)
		{
			ItemInfo oneEquipItem = (ItemInfo)item.Value;
			// Both weapon kinds go to slot 0, whose type is switched to match so that the inner
			// search finds it.
			if(oneEquipItem.eBodyPart == BodyPart.DoubleHandWuQi || oneEquipItem.eBodyPart == BodyPart.WuQi)
			{
				UIEquip oneEquipUI = (UIEquip)this.arrEquipList[0];	
				oneEquipUI.eBodyPart = oneEquipItem.eBodyPart;//父物体的类型 武器
				oneEquipUI.slot.chooseItemType = oneEquipItem.eBodyPart;
			}
			//虽然是双手武器，但是UI还是要切换的	
			foreach(DictionaryEntry item2 in arrEquipList)
			{
				UIEquip oneEquipUI = (UIEquip)item2.Value;
				OneItemDragEvent drag = oneEquipUI.slot;
				if(drag.chooseItemType == oneEquipItem.eBodyPart)
				{
					// Setting nID marks the slot as filled for UnloadEquip.
					oneEquipUI.nID = oneEquipItem.nID;
					GameUIItemDate oneDate = drag.GetItemData();
					oneDate.itemType = oneEquipItem.eBodyPart.ToString();
					oneDate.itemIcon = oneEquipItem.szIcon;
					oneDate.itemMsg = oneEquipItem.szTips;
					oneDate.itemName = oneEquipItem.szName;
					oneDate.bgType = ItemType.Equip;
					oneDate.itemID = oneEquipItem.nID;
					oneDate.iconSp.spriteName = BagItemManage.CheckAtlasIcon(oneDate.itemIcon, "kkkkkkkkk");
					oneDate.iconSp.enabled = true;
					oneDate.isHaveItem = true;
					oneDate.needLevel = oneEquipItem.nUseLevel;
					oneDate.roleLevel = this.curRoleStatus.nLevel;
					oneDate.nActorID = oneEquipItem.nActorID; //装到哪个角色
					oneDate.equipAttributMsg = oneEquipItem.GetEquipAttributeInfo();
					oneDate.mBodyPart = oneEquipItem.eBodyPart;
					oneDate.eSexType = oneEquipItem.eSexType;
					break;
				}
			}				
		}	
		
		//在这换装
		NGUIModelInfo.ChangeCurrModelArm();
		//换时装
		NGUIModelInfo.FlushRoleShiZhuang();
		
	}
	

	/// <summary>
	/// Marks every slot empty and hides its icon. The name, icon and id already stored in the item
	/// data stay as they were.
	/// </summary>
	private void InitEquipIcon()
	{
		//死值赋值
		foreach(DictionaryEntry item in arrEquipList)
		{
			UIEquip oneEquipUI = (UIEquip)item.Value;
			oneEquipUI.nID = 0;
			oneEquipUI.slot.GetItemData().iconSp.enabled = false;
			oneEquipUI.slot.GetItemData().isHaveItem = false;
		}	
	}
	/// <summary>
	/// Sets a slot's icon sprite and makes it visible.
	/// </summary>
	private void AddIconToEquip(OneItemDragEvent itemSlot, string iconName)
	{
		//判断是第一次还是第n次进入
		itemSlot.GetItemData().iconSp.spriteName = iconName;
		itemSlot.GetItemData().iconSp.enabled = true;
	}
}
