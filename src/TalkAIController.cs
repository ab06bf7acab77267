/*
 * Lets one actor speak short lines in reaction to game events. Talk receives an event with actor
 * id, type and two values, checks the actor's entries (loaded by actor id at construction) in
 * order, and after a rate roll stores the first match as pending. Update, throttled and limited to
 * Normal, Fighting and PopUI states, waits a short delay, discards a pending line once it is too
 * old, and otherwise calls DoTalk. DoTalk picks weighted content, shows it in a head window above
 * the actor and starts a static cooldown shared by every controller.
 */
using System.Collections;
using UnityEngine;

public class TalkAIController  
{
	/// <summary>
	/// Entries are looked up here, once, so the talk data manager must be available when the
	/// controller is built.
	/// </summary>
	public TalkAIController( Actor i_actor )
	{
		actor = i_actor;
		InitTalkAICondition ();
	}

	public void Update()
	{
		if( arrTalkAIInfoList == null ) {
			return;
		}
		if( arrTalkAIInfoList.Count == 0 ) {
			return;
		}

		// Checks run at most once per 0.2 s per controller.
		if (Time.time < fLastUpdateTime + s_fUpdateIntervalTime) {
			return;
		}
		fLastUpdateTime = Time.time;

		GameStateManager.GameState eCurState = Main.stateMgr.getCurrState ();
		if( eCurState != GameStateManager.GameState.Normal &&
		   eCurState != GameStateManager.GameState.Fighting &&
		   eCurState != GameStateManager.GameState.PopUI ) {
			return;
		}

		if( !actor.stateCtrl.CanExecTalkAI() ) {
			return;
		}
		
		if (talkAI == null) {
			return;
		}

		// A pending line waits at least 0.2 s and is dropped if still unspoken after 2 s:
		// triggered at 5.0, it can show from 5.2 and is discarded after 7.0.
		if( Time.time < fTalkAITime + s_fTalkDelayTime ) {
			return;
		}

		if( Time.time > fTalkAITime + s_fTalkInvalidTime ) { 
			talkAI = null;
			fTalkAITime = 0;
			return;
		}

		// If DoTalk returns false, talkAI stays pending and is retried until it expires.
		DoTalk();
	}

	public void Talk( int i_nActorID, TalkAIType i_eType, int i_nValue1 = 0, int i_nValue2 = 0 )
	{
		if( arrTalkAIInfoList == null ) {
			return;
		}
		if( arrTalkAIInfoList.Count == 0 ) {
			return;
		}

		// The cooldown is static, so one actor's line holds back triggers on every controller.
		if( Time.time < s_fNextCanTalkTime ) {
			return;
		}
		
		TalkAIItem TalkAIItem = new TalkAIItem ();
		TalkAIItem.eTalkAIType = i_eType;
		TalkAIItem.nTalkAIActorID = i_nActorID;
		TalkAIItem.nValue1 = i_nValue1;
		TalkAIItem.nValue2 = i_nValue2;

		// Only the first matching entry counts, and a failed roll still ends the search; nRate 30
		// speaks on rolls 0 to 29 of 0 to 99.
		foreach( TalkAIInfo info in arrTalkAIInfoList ) {
			if( CanTalk( info, TalkAIItem ) ) {
				int result = Random.Range( 0, 100 );
				if( result < info.nRate ) {
					// A newer trigger replaces any pending line and restarts its timing.
					talkAI = info;
					fTalkAITime = Time.time;
				}
				break;
			}
		}
	}

	void InitTalkAICondition()
	{
		arrTalkAIInfoList = Main.dataMgr.talkAIData.GetTalkAIList( actor.GetID() );
	}

	bool CanTalk( TalkAIInfo i_talkAIInfo, TalkAIItem i_talkAIItem )
	{
		// Actor ID
		int temp = i_talkAIInfo.talkAIItem.nTalkAIActorID;
		// An entry actor id of 0 stands for this controller's own actor.
		if( temp == 0 ) {
			temp = actor.GetID();
		}
		if( temp != i_talkAIItem.nTalkAIActorID ) {
			return false;
		}

		if( i_talkAIInfo.talkAIItem.eTalkAIType != i_talkAIItem.eTalkAIType ) {
			return false;
		}

		// Event values are checked by category; other types need only id and type to match.
		switch( i_talkAIItem.eTalkAIType )
		{
			case TalkAIType.AttackEnemy:
			case TalkAIType.BeAttacked:
			case TalkAIType.DecMP:
			
				if( !CanTalkBy_DecValue( i_talkAIInfo.talkAIItem, i_talkAIItem ) ) {
					return false;
				}
				break;
			case TalkAIType.AddIncBuff:
			case TalkAIType.AddDecBuff:
			case TalkAIType.BeAddIncBuff:
			case TalkAIType.BeAddDecBuff:
			
				if( !CanTalkBy_Buff( i_talkAIInfo.talkAIItem, i_talkAIItem ) ) {
					return false;
				}
				break;
			case TalkAIType.BeAddedHP:
			case TalkAIType.BeAddedMP:
			
				if( !CanTalkBy_IncValue( i_talkAIInfo.talkAIItem, i_talkAIItem ) ) {
					return false;
				}
				break;
			default:
				break;
		}
		
		// Every listed condition must hold; unknown conditions pass.
		foreach( TalkAIConditionItem item in i_talkAIInfo.talkAIConditionItemList )
		{
			switch( item.condition ) {
				case TalkAICondition.HPMoreThan:
					if( !CanTalkByCondition_HPMoreThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.HPLessThan:
					if( !CanTalkByCondition_HPLessThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.MPMoreThan:
					if( !CanTalkByCondition_MPMoreThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.MPLessThan:
					if( !CanTalkByCondition_MPLessThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.FavorabilityMoreThan:
					if( !CanTalkByCondition_FavorabilityMoreThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.FavorabilityMoreThanOther:
					if( !CanTalkByCondition_FavorabilityMoreThanOther( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.FavorabilityLessThan:
					if( !CanTalkByCondition_FavorabilityLessThan( item ) ) {
						return false;
					}
					break;
				case TalkAICondition.FavorabilityLessThanOther:
					if( !CanTalkByCondition_FavorabilityLessThanOther( item ) ) {
						return false;
					}
					break;
				default:
					break;
			}
		}

		return true;
	}
	
	bool CanTalkBy_DecValue( TalkAIItem i_talkAIData, TalkAIItem i_talkAIItem )
	{
		// A zero entry value means no bound; otherwise the event's first value must be at least,
		// and its second at most, the entry's: entry (50, 0) rejects event value 40.
		if( i_talkAIData.nValue1 != 0 &&
			i_talkAIItem.nValue1 < i_talkAIData.nValue1 ) {
			return false;
		}
		
		if( i_talkAIData.nValue2 != 0 &&
			i_talkAIItem.nValue2 > i_talkAIData.nValue2 ) {
			return false;
		}
		
		
		return true;
	}
	
	bool CanTalkBy_IncValue( TalkAIItem i_talkAIData, TalkAIItem i_talkAIItem )
	{
		// Bounds reversed from CanTalkBy_DecValue: first value at most, second at least the
		// entry's.
		if( i_talkAIData.nValue1 != 0 &&
			i_talkAIItem.nValue1 > i_talkAIData.nValue1 ) {
			return false;
		}
		
		if( i_talkAIData.nValue2 != 0 &&
			i_talkAIItem.nValue2 < i_talkAIData.nValue2 ) {
			return false;
		}
		return true;
	}

	bool CanTalkBy_Buff( TalkAIItem i_talkAIData, TalkAIItem i_talkAIItem )
	{
		// Non-zero entry values must equal the event's exactly.
		if( i_talkAIData.nValue1 != 0 &&
		   i_talkAIItem.nValue1 != i_talkAIData.nValue1) {
			return false;
		}
		
		if( i_talkAIData.nValue2 != 0 &&
		   i_talkAIItem.nValue2 != i_talkAIData.nValue2 ) {
			return false;
		}

		return true;
	}
	
	bool CanTalkByCondition_HPMoreThan( TalkAIConditionItem i_item )
	{
		// Only the first actor with id nValue1 is checked; integer division makes 37 of 120 HP
		// give 30, which must exceed nValue2. With no such actor the condition fails.
		System.Collections.ArrayList arrActor = Main.actorMgr.GetActorsFromID( i_item.nValue1 );
		foreach( Actor actor in arrActor ) {
			int hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			int maxhp = actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
			int per = 100 * hp / maxhp;
			return per > i_item.nValue2;		
		}

		return false;
	}
	
	bool CanTalkByCondition_HPLessThan( TalkAIConditionItem i_item )
	{
		// Same lookup and percentage as HPMoreThan, with a strict less-than.
		System.Collections.ArrayList arrActor = Main.actorMgr.GetActorsFromID( i_item.nValue1 );
		foreach( Actor actor in arrActor ) {
			int hp = actor.attrCtrl.GetAttribute(AttributeType.HP);
			int maxhp = actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
			int per = 100 * hp / maxhp;
			return per < i_item.nValue2;		
		}
		
		return false;		
	}
	
	bool CanTalkByCondition_MPMoreThan( TalkAIConditionItem i_item )
	{
		// Same scheme as the HP checks, using MP and MaxMP.
		System.Collections.ArrayList arrActor = Main.actorMgr.GetActorsFromID( i_item.nValue1 );
		foreach( Actor actor in arrActor ) {
			int hp = actor.attrCtrl.GetAttribute(AttributeType.MP);
			int maxhp = actor.attrCtrl.GetAttribute(AttributeType.MaxMP);
			int per = 100 * hp / maxhp;
			return per > i_item.nValue2;		
		}
		
		return false;	
	}
	
	bool CanTalkByCondition_MPLessThan( TalkAIConditionItem i_item )
	{
		System.Collections.ArrayList arrActor = Main.actorMgr.GetActorsFromID( i_item.nValue1 );
		foreach( Actor actor in arrActor ) {
			int hp = actor.attrCtrl.GetAttribute(AttributeType.MP);
			int maxhp = actor.attrCtrl.GetAttribute(AttributeType.MaxMP);
			int per = 100 * hp / maxhp;
			return per < i_item.nValue2;		
		}

		return false;	
	}
	
	bool CanTalkByCondition_FavorabilityMoreThan( TalkAIConditionItem i_item )
	{
		// nValue1 selects the favorability type and nValue2 is the threshold.
		int favorability = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue1 );		
		return favorability > i_item.nValue2;
	}
	
	bool CanTalkByCondition_FavorabilityMoreThanOther( TalkAIConditionItem i_item )
	{
		// Compares the favorability types given by nValue1 and nValue2.
		int favorability1 = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue1 );
		int favorability2 = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue2 );		
		return favorability1 > favorability2;
	}
	
	bool CanTalkByCondition_FavorabilityLessThan( TalkAIConditionItem i_item )
	{
		int favorability = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue1 );
		return favorability < i_item.nValue2;
	}
	
	bool CanTalkByCondition_FavorabilityLessThanOther( TalkAIConditionItem i_item )
	{
		int favorability1 = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue1 );
		int favorability2 = Main.actorMgr.GetFavorability( (FavorabilityType)i_item.nValue2 );		
		return favorability1 < favorability2;
	}
	
	bool DoTalk()
	{
		if( talkAI == null) {
			return false;
		}
		
		if( talkAI.talkContentItemList == null ||
			talkAI.talkContentItemList.Count == 0) {
			return false;
		}
		
		// Weighted pick: rates 20, 30, 50 give a total of 100, and a roll of 35 passes 20, then
		// falls under 50, choosing the second item.
		int total = 0;
		foreach( TalkContentItem item in talkAI.talkContentItemList ) {
			total += item.nRandomRate;	
		}
		
		int result = Random.Range( 0, total );
		total = 0;
		foreach( TalkContentItem item in talkAI.talkContentItemList ) {
			total += item.nRandomRate;
			if( result < total ) {
				// Only the dialogue's first line is shown.
				FightUIInterface.ShowNpcHeadWindow( actor.GetObject(), ChatDataManager.GetDialogue( item.nTalkID ).contentlst[0] );
				talkAI = null;
				fTalkAITime = 0;
				// Cooldown of whole seconds from s_nMinIntervalTime to s_nMaxIntervalTime
				// inclusive, 0 to 10 by default; the +1 is needed because integer Random.Range
				// excludes its maximum.
				s_fNextCanTalkTime = Time.time + Random.Range(s_nMinIntervalTime,s_nMaxIntervalTime+1);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Seconds for Update's throttle, the trigger delay and pending-line expiry.
	/// </summary>
	static float s_fUpdateIntervalTime = 0.2f;		// Update Interval
	static float s_fTalkDelayTime = 0.2f;			// Talk Delay Interval
	static float s_fTalkInvalidTime = 2.0f;			// Talk Invalid Time
	/// <summary>
	/// Cooldown bounds in whole seconds; the minimum defaults to 0.
	/// </summary>
	static int	s_nMinIntervalTime;
	static int	s_nMaxIntervalTime = 10;
	
	/// <summary>
	/// Shared by all controllers: Talk accepts no trigger before this time.
	/// </summary>
	static float s_fNextCanTalkTime = 0;
	Actor 		actor;
	System.Collections.ArrayList	arrTalkAIInfoList;
	
	float 		fLastUpdateTime = 0.0f;
	/// <summary>
	/// Entry chosen by Talk and waiting for Update to speak it; null when nothing is pending.
	/// </summary>
	TalkAIInfo  talkAI;
	float		fTalkAITime = 0.0f;
}
