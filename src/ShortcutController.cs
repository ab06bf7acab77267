/*
 * Manages a fixed bar of shortcut slots that each point at either a fight skill or an inventory
 * item, and triggers them from their mapped keys or from the right mouse button. Each slot is
 * created once in the constructor and changed in place afterwards. Update polls the keys each call
 * and fires at most one slot. Save and load go through ShortcutArchive, which stores an ID instead
 * of the object; LoadArchive resolves that ID through the actor's skill controller or the item
 * manager, so those must already hold their data. nRightClickItemIndex mirrors the single slot
 * whose bSetRightClick is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Which of skillStatus or item matters depends on eType. Neither is read while bUsed is false.
/// </summary>
public class ShortcutItem
{
    public int			nIndex;
    public string		szButtonName	= string.Empty;
	public bool			bUsed;
	public bool			bSetRightClick;
	
	public ShortcutType	eType			= ShortcutType.Item;
	public FightSkillStatus	skillStatus;
	public Item		item;
	
	public InputFunction inputFunc;
}

/// <summary>
/// The persisted form of a ShortcutItem: nID replaces the object reference and is written only for
/// used slots.
/// </summary>
[Serializable]
public class ShortcutArchive
{
	public int			nIndex;
	public string		szButtonName	= string.Empty;
    public bool			bUsed;
	public bool			bSetRightClick;
	
	public ShortcutType	eType;
	public int			nID;
}


/// <summary>
/// 快捷按钮
///     该类用生管理角色的快捷按钮
/// </summary>
public class ShortcutController
{
	private Actor			actor;
	/// <summary>
	/// The array length comes from s_nShortcutNum as it is when the controller is constructed.
	/// </summary>
	private ShortcutItem[]	aShortcutItems			= new ShortcutItem[s_nShortcutNum];
	/// <summary>
	/// -1 means no right-click slot; otherwise it is the index UseShortcutItem fires on a right
	/// click.
	/// </summary>
	private int				nRightClickItemIndex	= -1;

	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="i_actor">角色信息</param>
	public ShortcutController( Actor i_actor )
	{
		actor			= i_actor;
		
		for( int i = 0; i < aShortcutItems.Length; i++ )
		{
			aShortcutItems[i]				= new ShortcutItem();
			aShortcutItems[i].nIndex		= i;
			// Names run from skill1 to skill10, while the key mapping sends index 9 to Shortcut0.
			aShortcutItems[i].szButtonName	= "skill" + ( i + 1 );
            aShortcutItems[i].bUsed			= false;
            aShortcutItems[i].inputFunc		= GetInputFuncKey( i );
		}
		
		nRightClickItemIndex	= -1;
	}
	
	static public int s_nShortcutNum = 10;
	
	/// <summary>
	/// 创建存档
	/// </summary>
	/// <param name="i_roleArchive">需要保存的存档</param>
	public void	CreateArchive( RoleArchive i_roleArchive )
	{
		// Writes into the first aShortcutItems.Length entries of the role archive's array, which
		// therefore needs at least that many entries. Each entry is replaced with a new
		// ShortcutArchive.
		for( int i = 0; i < aShortcutItems.Length; i++ )
		{
			i_roleArchive.aShortcutArchive[i]					= new ShortcutArchive();
			i_roleArchive.aShortcutArchive[i].nIndex			= aShortcutItems[i].nIndex;
			i_roleArchive.aShortcutArchive[i].szButtonName		= aShortcutItems[i].szButtonName;
			i_roleArchive.aShortcutArchive[i].bUsed				= aShortcutItems[i].bUsed;
			i_roleArchive.aShortcutArchive[i].eType				= aShortcutItems[i].eType;
			i_roleArchive.aShortcutArchive[i].bSetRightClick	= aShortcutItems[i].bSetRightClick;
			
			// Empty slots keep nID at its default of 0.
			if( i_roleArchive.aShortcutArchive[i].bUsed == false )
				continue;
			
			if( aShortcutItems[i].eType == ShortcutType.Skill )
			{
		        // For a used skill slot, skillStatus and its fightSkillInfo must be non-null here.
		        i_roleArchive.aShortcutArchive[i].nID			= aShortcutItems[i].skillStatus.fightSkillInfo.nID;
			}
			else if( aShortcutItems[i].eType == ShortcutType.Item )
			{
				i_roleArchive.aShortcutArchive[i].nID			= aShortcutItems[i].item.nID;
			}
		}
	}
	
	/// <summary>
	/// 读取存档
	/// </summary>
	/// <param name="i_roleArchive">需要读取的存档信息</param>
	public void LoadArchive( RoleArchive i_roleArchive )
	{
		// Reads one archive entry per slot, so the archive needs at least as many entries as there
		// are slots.
		for( int i = 0;  i < aShortcutItems.Length; i++ )
		{
			aShortcutItems[i].nIndex			= i_roleArchive.aShortcutArchive[i].nIndex;
			aShortcutItems[i].szButtonName		= i_roleArchive.aShortcutArchive[i].szButtonName;
			aShortcutItems[i].bUsed				= i_roleArchive.aShortcutArchive[i].bUsed;
			aShortcutItems[i].eType				= i_roleArchive.aShortcutArchive[i].eType;
			aShortcutItems[i].bSetRightClick	= i_roleArchive.aShortcutArchive[i].bSetRightClick;
			
			if( aShortcutItems[i].bUsed == false )
				continue;
			
			if( aShortcutItems[i].eType == ShortcutType.Skill )
			{
				// A saved ID that no longer resolves marks the slot unused instead of leaving a
				// null reference behind.
				aShortcutItems[i].skillStatus	= actor.skillCtrl.GetSkillStatus( i_roleArchive.aShortcutArchive[i].nID );
				if( aShortcutItems[i].skillStatus == null )
					aShortcutItems[i].bUsed		= false;
			}
			else if( aShortcutItems[i].eType == ShortcutType.Item )
			{
                aShortcutItems[i].item = Main.itemMgr.GetItem(i_roleArchive.aShortcutArchive[i].nID);
				if( aShortcutItems[i].item == null )
					aShortcutItems[i].bUsed		= false;
			}
			
			// Only slots that are still usable after resolving can become the right-click slot. If
			// several are flagged, the last one in index order wins.
			if( aShortcutItems[i].bUsed == true && aShortcutItems[i].bSetRightClick == true )
				nRightClickItemIndex = i;
		}
	}
	
	/// <summary>
	/// 更新按钮
	/// </summary>
	/// <returns></returns>
	public bool Update()
	{
		// The scan stops at the first used slot whose key went down, so two keys pressed in the
		// same frame fire only the lower index.
		for( int i = 0; i < aShortcutItems.Length; i++ )
		{
			if( aShortcutItems[i].bUsed == false )
				continue;
			
			if( Main.inputMgr.GetKeyDown( aShortcutItems[i].inputFunc ) )
			{
				UseShortcutItem( i );
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 添加技能到快捷按钮 
	/// </summary>
	/// <param name="i_skillStatus">技能状态</param>
	/// <returns></returns>
	public bool AddSkillShortcut( FightSkillStatus i_skillStatus )
	{
		// Fills the first free slot in index order and returns false when all slots are taken. The
		// same skill can occupy several slots.
		for( int i = 0; i < aShortcutItems.Length; i++ )
        {
            if ( aShortcutItems[i].bUsed == true )
				continue;
			
			aShortcutItems[i].eType			= ShortcutType.Skill;
		
			aShortcutItems[i].skillStatus	= i_skillStatus;
			aShortcutItems[i].bUsed			= true;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 添加技能到快捷按钮 
	/// </summary>
	/// <param name="i_nSkillID">技能ID</param>
	/// <param name="i_nShortcutIndex">快捷按钮序号</param>
	/// <returns></returns>
	public bool AddSkillShortcut( int i_nSkillID, int i_nShortcutIndex )
	{
		// Valid indexes are 0 to Length - 1; anything else is rejected before the actor's skill
		// controller is asked.
		if( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1 )
			return false;
		
		FightSkillStatus skillStatus = actor.skillCtrl.GetSkillStatus( i_nSkillID );
		if( skillStatus == null )
			return false;
		
		// Overwrites whatever the slot held before. The old item reference and the right-click
		// flag are kept, but eType now marks the item reference as unused.
		aShortcutItems[i_nShortcutIndex].eType			= ShortcutType.Skill;
		
		aShortcutItems[i_nShortcutIndex].skillStatus	= skillStatus;
		aShortcutItems[i_nShortcutIndex].bUsed			= true;
		
		return true;
	}
	
	/// <summary>
	/// 添加道具到快捷按钮
	/// </summary>
	/// <param name="i_nItemID">道具ID</param>
	/// <param name="i_nShortcutIndex">快捷按钮序号</param>
	public void	AddItemShortcut( int i_nItemID, int i_nShortcutIndex )
	{
		if( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1 )
			return;

		// An unknown item ID leaves the slot untouched, and the method gives no failure signal.
		Item item = Main.itemMgr.GetItem( i_nItemID );
		if( item == null )
			return;

		aShortcutItems[i_nShortcutIndex].eType	= ShortcutType.Item;
		aShortcutItems[i_nShortcutIndex].item	= item;
		aShortcutItems[i_nShortcutIndex].bUsed	= true;
	}
	
	/// <summary>
	/// 删除快捷按钮
	/// </summary>
	/// <param name="i_nShortcutIndex">快捷按钮序号</param>
	public void RemoveShortcut( int i_nShortcutIndex )
	{
		if( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1 )
			return;

		// Clears the right-click index only if this slot held it, so another slot's assignment
		// survives.
		if( aShortcutItems[i_nShortcutIndex].bSetRightClick == true )
			nRightClickItemIndex = -1;
		aShortcutItems[i_nShortcutIndex].bUsed				= false;
		aShortcutItems[i_nShortcutIndex].bSetRightClick		= false;
		
		aShortcutItems[i_nShortcutIndex].skillStatus		= null;
		aShortcutItems[i_nShortcutIndex].item				= null;
		
	}
	
	/// <summary>
	/// 删除快捷按钮
	/// </summary>
	/// <param name="i_nItemID"></param>
	public void	RemoveItemShortcut( int i_nItemID )
	{
		for( int i = 0; i < aShortcutItems.Length; i++ )
		{
			if( aShortcutItems[i].bUsed == false )
				continue;
			
			// The loop does not stop at the first match: every slot holding this item ID is
			// cleared, and UseItemEnd is called once per cleared slot.
			if( aShortcutItems[i].eType == ShortcutType.Item 
				&& aShortcutItems[i].item != null && aShortcutItems[i].item.nID == i_nItemID )
			{
                this.RemoveShortcut(i);
                FightUIInterface.UseItemEnd();
			}
		}		
	}
	
	/// <summary>
	/// 获取快捷按钮列表
	/// </summary>
	/// <returns>设置好的快捷按钮的超级按钮列表</returns>
	public ShortcutItem[] GetShortcutList()
	{
		// Returns the live array, not a copy, so callers' changes affect the controller directly.
		return aShortcutItems;
	}
	
	/// <summary>
	/// 设置右键快捷按钮
	/// </summary>
	/// <param name="i_nShortcutIndex">快捷按钮的序号</param>
	/// <param name="i_bAdd">是添加还是取消当前按钮为右键按钮</param>
	/// <returns>是否成功</returns>
	public bool SetRightButtonShortcut( int i_nShortcutIndex, bool i_bAdd )
	{
		if( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1 )
			return false;
		
		// Only used slots can be made, or stop being, the right-click slot.
		if( aShortcutItems[i_nShortcutIndex].bUsed == false )
			return false;
		
		aShortcutItems[i_nShortcutIndex].bSetRightClick = i_bAdd;
		
		if( i_bAdd == true )
		{
			// Assigning a new right-click slot clears the flag on every other used slot, which
			// keeps at most one used slot flagged.
			for( int i = 0; i < aShortcutItems.Length; i++ )
			{
				if( aShortcutItems[i].bUsed == false )
					continue;
				
				if( i != i_nShortcutIndex )
					aShortcutItems[i].bSetRightClick	= false;
			}
			
			nRightClickItemIndex = i_nShortcutIndex;
		}
		else
			nRightClickItemIndex = -1;
		
		return true;
	}
	
	/// <summary>
	/// 是否可以直接使用该道具
	/// </summary>
	/// <param name="i_nShortcutIndex">快捷按钮的序号</param>
	/// <returns>是否可以直接使用该道具</returns>
	public bool CanUseShortcutItem( int i_nShortcutIndex )
	{
		if( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1 )
			return false;
		
		if( aShortcutItems[i_nShortcutIndex].bUsed == false )
			return false;
		
		if( aShortcutItems[i_nShortcutIndex].eType == ShortcutType.Skill )
		{
			FightSkillStatus skillStatus = aShortcutItems[i_nShortcutIndex].skillStatus;
			// A passive skill that is already on counts as usable, since using it again switches
			// it off.
			if( skillStatus.fightSkillInfo.eType == SkillType.Passive && skillStatus.bActive == true )
				return true;
			
			return ( actor.skillCtrl.CanUseSkill( skillStatus.fightSkillInfo.nID ) == CantUseSkillReason.None );
		}
		else
		{
			// Any slot that is not a skill is treated as an item and is usable while its count is
			// above zero.
			return ( aShortcutItems[i_nShortcutIndex].item.nNum > 0 );
		}
	}
	
	/// <summary>
	/// 使用快捷按钮的道具
	/// </summary>
	/// <param name="i_nShortcutIndex">快捷按钮的序号</param>
	/// <returns></returns>
	public bool UseShortcutItem( int i_nShortcutIndex )
	{
        if ( i_nShortcutIndex < 0 || i_nShortcutIndex > aShortcutItems.Length - 1)
			return false;
		
		if( aShortcutItems[i_nShortcutIndex].bUsed == false )
			return false;
		
		// State checks below use the currently controlled actor, while the skill or item itself is
		// used by this controller's own actor.
		Actor curActor = Main.actorMgr.GetCurControlActor();
		if( curActor == null )
			return false;
		
		if( aShortcutItems[i_nShortcutIndex].eType == ShortcutType.Skill )
		{
			if( curActor.stateCtrl.CanUseSkill() == false )
			{
				FightUIInterface.ShowPromptText( Localization.Localize( "GameTip-zanshiNotUse" ), 
				                                 (int)PromptTextType.Normal, 3.0f );
			}
			
			FightSkillStatus skillStatus = aShortcutItems[i_nShortcutIndex].skillStatus;
			if( skillStatus.fightSkillInfo.eType == SkillType.Initiative )
			{
                Actor targetActor = Main.actorMgr.GetCurSelectedActor();
                // Target choice: self-target skills always hit the owner, team skills fall back to
                // the owner when nothing is selected, and all other skills take the current
                // selection, which may be null.
                if (skillStatus.fightSkillInfo.eCastTargetType == TargetType.Self)
                {
                    targetActor = actor;
                }
                else if (skillStatus.fightSkillInfo.eCastTargetType == TargetType.OurTeam && targetActor == null)
                {
                    targetActor = actor;
                }
                actor.fighter.UseSkill(skillStatus.fightSkillInfo.nID, targetActor, false);
			}
			else if( skillStatus.fightSkillInfo.eType == SkillType.Passive )
			{
                // Pressing a passive skill's shortcut toggles it: use it when inactive, otherwise
                // ask the skill controller to turn it off.
                if (skillStatus.bActive == false)
                {
				    actor.fighter.UseSkill( skillStatus.fightSkillInfo.nID, null, false );
                }
                else
                {
                    actor.skillCtrl.InActivePassiveSkill(skillStatus.fightSkillInfo.nID);
                }
			}
		}
		else
		{
			if( curActor.stateCtrl.CanUseItem() == false )
			{
                FightUIInterface.ShowPromptText(Localization.Localize("GameTip-zanshiNotUse"),
                                                 (int)PromptTextType.Normal, 3.0f);
				return false;
			}
			
			if( aShortcutItems[i_nShortcutIndex].item.itemInfo == null )
				return false;
		
			// Attack items need a selected target and show a prompt without using the item when
			// there is none; all other items are used on the owner.
			if(aShortcutItems[i_nShortcutIndex].item.itemInfo.eType == ItemType.AttackItem )
			{
                if (Main.actorMgr.GetCurSelectedActor() == null)
                {
                    FightUIInterface.ShowPromptText(Localization.Localize("GameTip-TargetNull"),
						                                 (int)PromptTextType.Normal, 3.0f );
					return false;
                }
                Main.itemMgr.UseItem(Main.actorMgr.GetCurSelectedActor(), aShortcutItems[i_nShortcutIndex].item.itemInfo.nID, false);
			}
			else
			{
				Main.itemMgr.UseItem( actor, aShortcutItems[i_nShortcutIndex].item.itemInfo.nID, false );
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 右键使用快捷技能
	/// 	如果有技能快捷按钮被设为右键快捷按钮，施放该技能
	/// </summary>
	/// <returns>使用了右键快捷技能</returns>
	public bool	RightClickUseSkill()
	{
		// Returns true whenever a right-click slot is set, even if UseShortcutItem then refuses to
		// fire it.
		if( nRightClickItemIndex != -1 )
		{
			UseShortcutItem( nRightClickItemIndex );
			return true;
		}
		
		return false;
	}

    /// <summary>
    /// 根据序号获取键盘输入映射
    /// </summary>
    /// <param name="i_nIndex"></param>
    /// <returns></returns>
    private InputFunction GetInputFuncKey( int i_nIndex )
    {
		// Indexes 0 to 8 map to Shortcut1 to Shortcut9 and index 9 maps to Shortcut0. Any other
		// index gets None, so slots added beyond ten would have no key.
		switch( i_nIndex )
		{
			case 0:
				return InputFunction.Shortcut1;
			case 1:
				return InputFunction.Shortcut2;
			case 2:
				return InputFunction.Shortcut3;
			case 3:
				return InputFunction.Shortcut4;
			case 4:
				return InputFunction.Shortcut5;
			case 5:
                return InputFunction.Shortcut6;
			case 6:
				return InputFunction.Shortcut7;
			case 7:
				return InputFunction.Shortcut8;
			case 8:
				return InputFunction.Shortcut9;
			case 9:
				return InputFunction.Shortcut0;
			default:
				return InputFunction.None;
			
		}
    }
}
