/*
 * Owns every Actor in the loaded scene. It sorts them into lists: all actors, fight actors, task
 * actors and dead actors, plus the MajorPlayer actor and a hashtable of minors keyed by ID.
 * EnterScene clears the old actors, scans the scene's ActorComponents, and restores the major and
 * minors from archives staged by SwitchScene or LoadActorData. It then inits every actor and sets
 * the physics layer rules. Display and Hide methods toggle GameObjects and keep the fight and task
 * lists matched to activeness. Most UI calls are routed by actor ID through GetMajorMinor, and
 * favorability values are kept in a hashtable that is saved with the actors.
 */
using UnityEngine;
using System.Collections;

public class ActorManager
{
	// layers
	public static int s_nDefaultLayer = 0;
	public static int s_nItemLayer = 9;
	public static int s_nNPCLayer = 13;
    public static int s_nNoColliderLayer = 15;
	public static int s_nNPCDeadLayer = 17;
	public static int s_nTranLayer = 23;
	public static int s_nRoofLayer = 27;
	public static int s_nBuildingLayer = 28;
	public static int s_nPlantLayer = 29;
	public static int s_nTerrainLayer = 30;
	
	// layer mask
	public static LayerMask s_TerrainLayerMask = 1 << s_nTerrainLayer | 1 << s_nBuildingLayer; 
	public static LayerMask s_BlockLayerMask = 1 << 16 | 1 << 18 | 1 << s_nTranLayer | 1 << 26 | 1 << s_nRoofLayer | 1 << s_nPlantLayer;
	/// <summary>
	/// The right-click mask is the click mask without the item layer.
	/// </summary>
	public static LayerMask s_ClickLayerMask = 1 << s_nItemLayer | 1 << s_nNPCLayer | 1 << s_nNoColliderLayer;
    public static LayerMask s_ItemLayerMask = 1 << s_nItemLayer; 
	public static LayerMask s_RightClickLayerMask = 1 << s_nNPCLayer | 1 << s_nNoColliderLayer;
	
	// panel folder
	private Actor major;
	/// <summary>
	/// Fight and task lists are meant to hold only active actors: ScanActor, CreateMajor,
	/// CreateMinor and DisplayActor add an actor when it becomes active, and HideActor removes it.
	/// arrAllActor also keeps hidden actors.
	/// </summary>
	public ArrayList arrFightActor;
	/// <summary>
	/// Minor actors keyed by ID. Hashtable.Add throws on a duplicate key, so two Minor actors with
	/// the same ID in one scene stop ScanActor. Iteration order is the table's own order, not
	/// insertion order, and it sets the cycle order in SwitchControlActor and GetMinorIndex.
	/// </summary>
	private Hashtable htMinor;
	public ArrayList arrTaskActor;
	public ArrayList arrDeadActor;
	private ArrayList arrAllActor;
	
	// wait for being asign
	private Actor curControlActor;
	private Actor curMouseEnterActor;
	private Actor curSelectedActor;
	private Transform roleFolderTF;
    /// <summary>
    /// Either SwitchScene or LoadSaveData. CreateMajor and CreateMinor use it to decide whether to
    /// place actors at birth points or near the major. It is also passed to every LoadArchive.
    /// </summary>
    private LoadMode loadMode;
    private ArrayList arrRoleArchive; // when enter scene, load major and minor's info
    /// <summary>
    /// FavorabilityType to int; reads and changes add a zero entry for a missing type.
    /// </summary>
    private Hashtable htFavorability;
    
    // just major's moveai has
   	private HandleRandPro handlePro;
	
	public ActorManager() 
	{
		arrFightActor = new ArrayList();
		arrTaskActor = new ArrayList();		
		arrDeadActor = new ArrayList();
		arrAllActor = new ArrayList();
		htMinor = new Hashtable();
        arrRoleArchive = new ArrayList();
        htFavorability = new Hashtable();
	}
	
	public void Init()
	{
        // Unlike Clear, this also drops staged archives, favorability and a loaded save's load mode,
        // which suits a new game.
        loadMode = LoadMode.SwitchScene;
        arrRoleArchive.Clear();
        htFavorability.Clear();
		
		Clear();
	}
	
	/// <summary>
	/// Clear drops the previous scene's actors first. ScanActor must run before CreateMajor and
	/// CreateMinor, because it finds the major and fills the minor table. InitActor runs after
	/// archives and positions are applied.
	/// </summary>
	public void EnterScene()
	{
		Clear();
		
		GameObject roleFolderGO = GameObject.Find("07_Role");
		if (roleFolderGO != null)
			roleFolderTF = roleFolderGO.transform;
        
		ScanActor();
		CreateMajor();
		CreateMinor();
		InitActor();
		
		// Requires the scene to contain a MajorPlayer actor with a HandleRandPro somewhere beneath
		// it.
		GameObject majorGO = GetMajor().GetObject();
		handlePro = majorGO.GetComponentInChildren<HandleRandPro>();
		handlePro.StartEx();
		
		// Frees assets no longer referenced once the old scene's actors are gone.
		Resources.UnloadUnusedAssets();
	}
    
 	public void SetRandProState(bool state)
	{
		// Depends on handlePro having been set by EnterScene.
		if(state)
		{
			handlePro.DisplayRand();
			
		}
		else if(!state)
		{
			handlePro.HideRand();
		}
	}
	
    public void EnterSceneTempInit()
    {
        // Gives 100 skill points to the major and 50 to every minor, whatever its team.
        major.attrCtrl.ChangeAttribute(AttributeType.SkillPoint, 100, true);
        
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
            minor.attrCtrl.ChangeAttribute(AttributeType.SkillPoint, 50, true);
        }
    }
    
    public void SwitchScene()
    {
        // Snapshots the major first, then every minor, into the staged list that the next
        // EnterScene reads. Favorability and non-minor NPCs are not touched here.
        loadMode = LoadMode.SwitchScene;

        // record info for load
        arrRoleArchive.Clear();
        if (major != null)
        {
            arrRoleArchive.Add(major.CreateArchive());
        }
        
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
            arrRoleArchive.Add(minor.CreateArchive());
        }
    }
    
    public ActorArchive GetActorData()
    {
        // Builds a fresh archive, leaving loadMode and the staged list untouched. Favorability
        // entries are included, even the zero ones added by reads.
        ActorArchive actorArchive = new ActorArchive();
        if (major != null)
        {
            actorArchive.actorList.Add(major.CreateArchive());
        }
        
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
            actorArchive.actorList.Add(minor.CreateArchive());
        }
        
        foreach (DictionaryEntry entry in htFavorability)
        {
            FavorabilityInfo info = new FavorabilityInfo();
            info.eType = (FavorabilityType)entry.Key;
            info.nValue = (int)entry.Value;
            actorArchive.favorabilityList.Add(info);
        }
        return actorArchive;
    }
    
    public void LoadActorData(ActorArchive i_actorArchive)
    {
        // Only stages data; it takes effect at the next EnterScene. Hashtable.Add throws if the
        // favorability list repeats a type.
        loadMode = LoadMode.LoadSaveData;
        
        arrRoleArchive.Clear();
        htFavorability.Clear();
        
        foreach (RoleArchive archive in i_actorArchive.actorList)
        {
            arrRoleArchive.Add(archive);
        }
        
        foreach (FavorabilityInfo info in i_actorArchive.favorabilityList)
        {
            htFavorability.Add(info.eType, info.nValue);
        }
    }
    
    public ArrayList GetNpcData()
    {
        ArrayList npcList = new ArrayList();
        foreach (Actor actor in arrAllActor)
        {
            // Only active task actors outside the player team are archived.
            if (!actor.GetTaskFlag() || actor.attrCtrl.GetTeam() == TeamFlag.Player || actor.GetObject().activeInHierarchy == false)
                continue;
            
            npcList.Add(actor.CreateArchive());
        }
        return npcList;
    }
    
    public ArrayList CreateActor(Vector3 i_v3Pos, int i_nNpcID, int i_nNum, int i_nRandomDistance = 0, string i_strEffect = "")
    {
        // Returns null when there is no major. Otherwise it returns the Actors that were created,
        // and creations that fail are skipped; asking for 3 with one bad prefab yields 2. A count
        // of 0 or less yields an empty list, but the minimap is still flagged.
        if (major == null)
            return null;
            
        Vector3 offPos = new Vector3(0, 0.1f, 0);
        ArrayList arrIDList = new ArrayList();
        for (; i_nNum > 0; i_nNum --)
        {
            Actor actor = CreateActor(i_nNpcID);
            if (actor != null)
            {
                // A zero vector from GetPointAround is taken as no point found, and the exact
                // requested position is used instead.
                Vector3 pos = actor.ai.moveAI.GetPointAround(i_v3Pos, i_nRandomDistance, false);
                if (pos == Vector3.zero)
                    pos = i_v3Pos;
                    
                pos += offPos;
                    
                actor.moveCtrl.SetPosition(pos);
                actor.moveCtrl.Look(major.moveCtrl.GetPosition() - pos);
                // Init runs after position and facing are set, so it starts from the final
                // placement.
                actor.Init();
                
                if (!i_strEffect.Equals(string.Empty))
                {
                    actor.aniCtrl.PlayEffect(i_strEffect, ParticleSite.Foot);
                }
                
                // The list membership follows the actor's own flags, as in ScanActor.
                if (actor.GetTaskFlag())
                    arrTaskActor.Add(actor);
                if (actor.GetFightFlag())
                    arrFightActor.Add(actor);
                    
                arrAllActor.Add(actor);
                arrIDList.Add(actor);
            }
        }
        
        Main.bUpdateMiniMap = true;
        
        return arrIDList;
    }
    
    public ArrayList GetActorsFromID(int i_nID)
    {
        ArrayList arrActor = new ArrayList();
        foreach (Actor actor in arrAllActor)
        {
            if (actor.GetID() == i_nID)
                arrActor.Add(actor);
        }
        return arrActor;
    }
	
	/// <summary>
	/// Searches arrAllActor, so hidden task actors are returned too, which lets DisplayActor find
	/// them.
	/// </summary>
	public ArrayList GetTaskActorsFromID(int i_nID)
	{
		ArrayList arrActor = new ArrayList();
		foreach (Actor actor in arrAllActor)
		{
			if (actor.GetTaskFlag() && actor.GetID() == i_nID)
				arrActor.Add(actor);
		}
		return arrActor;
	}
	
	public ArrayList GetTaskActorsFromName(string i_strName)
	{
		ArrayList arrActor = new ArrayList();
		foreach (Actor actor in arrAllActor)
		{
			if (actor.GetTaskFlag() && actor.GetName() == i_strName)
				arrActor.Add(actor);
		}
		return arrActor;
	}
    
    public ArrayList GetAllTriggerTaskActors()
    {
        ArrayList arrActor = new ArrayList();
        foreach (Actor actor in arrAllActor)
        {
            // Skips destroyed or inactive actors; only those carrying an ActorTriggerTask are
            // returned.
            if (actor == null || actor.GetObject() == null)
                continue;
                
            if (!actor.GetObject().activeInHierarchy)
                continue;
                
            ActorTriggerTask triggerTaskCmp = actor.GetObject().GetComponent<ActorTriggerTask>();
            if (triggerTaskCmp != null)
                arrActor.Add(actor);
        }
        return arrActor;
    }
    
    public Actor GetActor(int i_nID, string i_strName)
    {
        foreach (Actor actor in arrAllActor)
        {
            // Returns the first actor matching both ID and name, or null.
            if (actor.GetID() == i_nID && actor.GetName() == i_strName)
            {
                return actor;
            }
        }
        return null;
    }
	
	public Actor GetMajor()
	{
		return major;
	}
	
	public ArrayList GetMajorMinorActors()
	{
		ArrayList actorList = new ArrayList();
		// The major comes first, then minors of every team.
		if (major != null)
		{
			actorList.Add(major);
		}
		
		foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
			actorList.Add(minor);
        }
		return actorList;
	}
	
	public Actor GetCurControlActor()
	{
		return curControlActor;
	}
	
	public int GetMinorIndex(Actor i_minor)
	{
		// Counts only player-team minors in table order. If the table order is A(Player),
		// B(other), C(Player), then C gets 1. A non-player minor, the major or an unknown actor
		// gets -1.
		int index = 0;
		foreach (DictionaryEntry entry in htMinor)
        {
            Actor actor = (Actor)entry.Value;
			if (actor.attrCtrl.GetTeam() == TeamFlag.Player)
			{
				if (i_minor == actor)
					return index;
				index ++;
			}
        }
		return -1;
	}
	
	public void SetMouseEnterActor(Actor i_actor)
	{
		// No-op when unchanged. The field is switched, then the old and the new actor each refresh
		// their name/HP display.
		if (i_actor == curMouseEnterActor)
			return;
			
		Actor oldActor = curMouseEnterActor;
		curMouseEnterActor = i_actor;

		if (oldActor != null)
			oldActor.UpdateNameHPDisplay();
		
		if (i_actor != null)
			i_actor.UpdateNameHPDisplay();
	}
	
	public void SetSelectedActor(Actor i_actor)
	{
		// No-op when unchanged; otherwise the old selection is cancelled before the new one is
		// selected.
		if (i_actor == curSelectedActor)
			return;
		
		if (curSelectedActor != null)
			curSelectedActor.inputCtrl.CancelSelected();

		if (i_actor != null)
			i_actor.inputCtrl.Selected();
		
		curSelectedActor = i_actor;
	}
	
	public Actor GetCurMouseEnterActor()
	{
		return curMouseEnterActor;
	}
	
	public Actor GetCurSelectedActor()
	{
		if (curSelectedActor != null)
		{
			// A selection whose object is gone, or whose actor is dead, is dropped here, so
			// callers get null.
			if (curSelectedActor.GetObject() == null || curSelectedActor.stateCtrl.IsDead())
				curSelectedActor = null;
		}
		
		return curSelectedActor;
	}
	
	public void SwitchControlActor()
	{
		// From the major, control goes to the first player-team minor in table order; with none,
		// it stays on the major.
		if (curControlActor == major)
		{
			foreach (DictionaryEntry entry in htMinor)
	        {
	            Actor actor = (Actor)entry.Value;
				if (actor.attrCtrl.GetTeam() == TeamFlag.Player)
				{
					SetActorControlled(actor);
					break;
				}
	        }
		}
		else
		{
			// Otherwise control goes to the next player-team minor after the current one, or to
			// the major once the last entry is reached. With order M1(Player), M2(other),
			// M3(Player): M1 gives M3, and M3 gives the major. If the current actor is not in the
			// table, the last entry hands control to the major. An empty table leaves control
			// unchanged.
			bool bFound = false;
			int nMinorCount = htMinor.Count;
			int nIndex = 0;
			foreach (DictionaryEntry entry in htMinor)
	        {
	            Actor actor = (Actor)entry.Value;
				
				if (bFound)
				{
					if (actor.attrCtrl.GetTeam() == TeamFlag.Player)
					{
						SetActorControlled(actor);
						break;
					}
					else
					{
						if (nIndex == (nMinorCount - 1))
						{
							SetActorControlled(major);
							break;
						}
					}
				}
				else
				{
					if (curControlActor == actor)
					{
						bFound = true;
						if (nIndex == (nMinorCount - 1))
						{
							SetActorControlled(major);
							break;
						}
					}
					else if (nIndex == (nMinorCount - 1))
					{
						SetActorControlled(major);
						break;
					}
				}
				
				nIndex ++;
	        }
		}
        
        // need reset camera, otherwise ui will reset between them in one frame when loadsave
        Main.cameraMgr.ResetTarget();

        // Every actor's AI is re-initialised after control changes.
        foreach (Actor actor in arrAllActor)
        {
            actor.ai.Init();
        }
        
        Main.bUpdateUI = true;
	}
	
	public void RemoveActor(Actor i_actor)
	{
		// Removes the actor only from the general lists; major, minors, dead list and the
		// GameObject are left alone.
		arrAllActor.Remove(i_actor);
		arrFightActor.Remove(i_actor);
		arrTaskActor.Remove(i_actor);
	}
	
	public void DisplayActor(int i_nActorID)
	{
		// Only task actors are affected. The minimap is flagged only when at least one matched.
		ArrayList arrActor = GetTaskActorsFromID(i_nActorID);
		if (arrActor != null && arrActor.Count > 0)
		{
			foreach (Actor actor in arrActor)
			{
				DisplayActor(actor);
			}
			Main.bUpdateMiniMap = true;
		}
	}
    
	public void HideActor(int i_nActorID)
	{
		ArrayList arrActor = GetTaskActorsFromID(i_nActorID);
		if (arrActor != null && arrActor.Count > 0)
		{
			foreach (Actor actor in arrActor)
			{
				HideActor(actor);
			}
			Main.bUpdateMiniMap = true;
		}
	}
	
	public void DisplayActorsByIDList(ArrayList i_arrActorIDList)
	{
		// Unlike the single-ID version, the minimap is flagged whenever the list is non-empty,
		// even if nothing matched. Each element must be a boxed int, or the foreach cast throws.
		if (i_arrActorIDList == null || i_arrActorIDList.Count == 0)
			return;
			
		foreach (int id in i_arrActorIDList)
		{
			ArrayList arrActor = GetTaskActorsFromID(id);
			foreach (Actor actor in arrActor)
			{
				DisplayActor(actor);
			}
		}
		Main.bUpdateMiniMap = true;
	}
	
	public void HideActorsByIDList(ArrayList i_arrActorIDList)
	{
		if (i_arrActorIDList == null || i_arrActorIDList.Count == 0)
			return;
			
		foreach (int id in i_arrActorIDList)
		{
			ArrayList arrActor = GetTaskActorsFromID(id);
			foreach (Actor actor in arrActor)
			{
				HideActor(actor);
			}
		}
		Main.bUpdateMiniMap = true;
	}
	
	public void DisplayTeam(int i_nTeamID)
	{
		// Unknown team IDs do nothing. The boss and every listed team NPC with the task flag are
		// shown, and the minimap is flagged only if any were.
		FightTeamInfo info = Main.dataMgr.teamData.GetTeamInfo(i_nTeamID);
		if (info == null)
			return;
		
		int nDisplayCount = 0;
		ArrayList arrActor = GetTaskActorsFromID(info.nBossID);
		foreach (Actor actor in arrActor)
		{
			DisplayActor(actor);
			nDisplayCount ++;
		}
		
		foreach (TeamNPC npc in info.allTeamNPCs)
		{
			arrActor = GetTaskActorsFromID(npc.nNPCID);
			foreach (Actor actor in arrActor)
			{
				DisplayActor(actor);
				nDisplayCount ++;
			}
		}
		
		if (nDisplayCount > 0)
			Main.bUpdateMiniMap = true;
	}
	
	public void HideTeam(int i_nTeamID)
	{
		// Mirror of DisplayTeam using HideActor.
		FightTeamInfo info = Main.dataMgr.teamData.GetTeamInfo(i_nTeamID);
		if (info == null)
			return;
		
		int nHideCount = 0;
		ArrayList arrActor = GetTaskActorsFromID(info.nBossID);
		foreach (Actor actor in arrActor)
		{
			HideActor(actor);
			nHideCount ++;
		}
		
		foreach (TeamNPC npc in info.allTeamNPCs)
		{
			arrActor = GetTaskActorsFromID(npc.nNPCID);
			foreach (Actor actor in arrActor)
			{
				HideActor(actor);
				nHideCount ++;
			}
		}
		
		if (nHideCount > 0)
			Main.bUpdateMiniMap = true;
	}
	
	public void DisplayActorsByName(string i_strName)
	{
		ArrayList arrActor = GetTaskActorsFromName(i_strName);
		if (arrActor != null && arrActor.Count > 0)
		{
			foreach (Actor actor in arrActor)
			{
				DisplayActor(actor);
			}
			Main.bUpdateMiniMap = true;
		}
	}
	
	public void HideActorsByName(string i_strName)
	{
		ArrayList arrActor = GetTaskActorsFromName(i_strName);
		if (arrActor != null && arrActor.Count > 0)
		{
			foreach (Actor actor in arrActor)
			{
				HideActor(actor);
			}
			Main.bUpdateMiniMap = true;
		}
	}
	
	public void DisplayActorsByNameList(ArrayList i_arrActorNameList)
	{
		if (i_arrActorNameList == null || i_arrActorNameList.Count == 0)
			return;
			
		// Each element must be a string, or the foreach cast throws.
		foreach (string name in i_arrActorNameList)
		{
			ArrayList arrActor = GetTaskActorsFromName(name);
			foreach (Actor actor in arrActor)
			{
				DisplayActor(actor);
			}
		}
		Main.bUpdateMiniMap = true;
	}
	
	public void HideActorsByNameList(ArrayList i_arrActorNameList)
	{
		if (i_arrActorNameList == null || i_arrActorNameList.Count == 0)
			return;
			
		foreach (string name in i_arrActorNameList)
		{
			ArrayList arrActor = GetTaskActorsFromName(name);
			foreach (Actor actor in arrActor)
			{
				HideActor(actor);
			}
		}
		Main.bUpdateMiniMap = true;
	}
    
    public void SetActorName(int i_nActorID, string i_strName)
    {
        ArrayList arrActor = GetActorsFromID(i_nActorID);
        foreach (Actor actor in arrActor)
        {
            // Renames through attrCtrl for hidden and shown actors alike. Actor's own name, which
            // GetActor and the name lookups compare, does not change.
            actor.attrCtrl.SetName(i_strName);
        }
    }
	
	// test wrapper for ui
	public void SetMajorHPPercent(int i_nPercent)
	{
		if (major == null)
			return;
		
		major.attrCtrl.SetHPPercent(i_nPercent);
    }
    
    public bool UseSkill(int i_nSkillID)
    {
        // Goes through UsePassiveSkill on the controlled actor; returns false when no actor is
        // controlled.
        if (curControlActor != null)
        {
            return curControlActor.skillCtrl.UsePassiveSkill(i_nSkillID);
        }
        return false;
    }
    
    public int GetFavorability(FavorabilityType i_eFavorabilityType)
    {
        // Reading a missing type stores 0, so it appears in later save data.
        if (!htFavorability.Contains(i_eFavorabilityType))
        {
            htFavorability.Add(i_eFavorabilityType, 0);
        }
        int nValue = (int)htFavorability[i_eFavorabilityType];
        return nValue;
    }
    
    public int ChangeFavorability(FavorabilityType i_eFavorabilityType, int i_nValue)
    {
        if (!htFavorability.Contains(i_eFavorabilityType))
        {
            htFavorability.Add(i_eFavorabilityType, 0);
        }
        int nValue = (int)htFavorability[i_eFavorabilityType];
        nValue += i_nValue;
        // Clamped to 0–999: 990 + 20 gives 999, and 5 - 10 gives 0. The clamped value is stored
        // and returned.
        if (nValue < 0)
            nValue = 0;
        else if (nValue > 999)
            nValue = 999;
        
        htFavorability[i_eFavorabilityType] = nValue;
        
        string strPrompt = string.Empty;
        // A prompt is shown only for the four listed types.
        switch (i_eFavorabilityType)
        {
        case FavorabilityType.YeLvQing:
            strPrompt = Localization.Localize("UIActorList-YeLvQing");
            break;
        case FavorabilityType.ZhaoHeXian:
            strPrompt = Localization.Localize("UIActorList-ZhaoHeXian");
            break;
        case FavorabilityType.WenSiJiu:
            strPrompt = Localization.Localize("UIActorList-WenSiJiu");
            break;
        case FavorabilityType.YangBuFan:
            strPrompt = Localization.Localize("UIActorList-YangBuFan");
            break;
        default:
            return nValue;
        }
        
        // The prompt's direction comes from the requested change, not the stored one, so adding 5
        // at 999 still shows the rising text; a zero change shows nothing.
        if (i_nValue > 0)
        {
            strPrompt += Localization.Localize("Favorability-Up");
        }
        else if (i_nValue < 0)
        {
            strPrompt += Localization.Localize("Favorability-Low");
        }
        else
        {
            return nValue;
        }
        FightUIInterface.ShowPromptText(strPrompt, 4, 3);
        return nValue;
    }
    
    // just for uitask
    public bool IsMajorDead()
    {
        // With no major, the major counts as dead.
        if (major != null)
        {
            return major.stateCtrl.IsDead();
        }
        return true;
    }
    
    public bool IsActorDead(int i_nActorID)
    {
        // Searches only the fight list, which holds active actors, so an ID that is hidden or
        // absent reports dead. The first match decides.
        foreach (Actor actor in arrFightActor)
        {
            if (actor.GetID() == i_nActorID)
            {
                return actor.stateCtrl.IsDead();
            }
        }
        return true;
    }
    
    public bool IsTeamDead(int i_nTeamID)
    {
        // An unknown team reports not dead. Inactive members are skipped, so a team whose members
        // are all hidden reports dead.
        FightTeamInfo info = Main.dataMgr.teamData.GetTeamInfo(i_nTeamID);
        if (info == null)
            return false;
        
        ArrayList arrActor = GetTaskActorsFromID(info.nBossID);
        foreach (Actor actor in arrActor)
        {
            if (!actor.GetObject().activeInHierarchy)
                continue;
            if (!actor.stateCtrl.IsDead())
                return false;
        }
        
        foreach (TeamNPC npc in info.allTeamNPCs)
        {
            arrActor = GetTaskActorsFromID(npc.nNPCID);
            foreach (Actor actor in arrActor)
            {
                if (!actor.GetObject().activeInHierarchy)
                    continue;
                if (!actor.stateCtrl.IsDead())
                    return false;
            }
        }
        return true;
    }

    public float GetActorHPRatio(int i_nActorID)
    {
        // Uses the first active fight actor with the ID, with float division: 50 HP of 200 gives
        // 0.25. Returns 0 when no actor is found.
        foreach (Actor actor in arrFightActor)
        {
            if (actor.GetID() == i_nActorID)
            {
                float fHP = actor.attrCtrl.GetAttribute(AttributeType.HP);
                float fMaxHP = actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
                return fHP / fMaxHP;
            }
        }
        return 0.0f;
    }
    
    public void AddExp(int i_nExp, bool i_bRandom = false, int i_nLevel = 0)
    {
        // Every minor gets the experience, whatever its team; each applies its own level ratio.
        major.AddExp(i_nExp, i_bRandom, i_nLevel);
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
            minor.AddExp(i_nExp, i_bRandom, i_nLevel);
        }
    }
    
    public void ClearNormalBuff()
    {
        // Only task actors, which are the active ones, lose their normal buffs.
        foreach (Actor actor in arrTaskActor)
        {
            actor.buffCtrl.ClearNormalBuff();
        }
    }
    
    public bool HaveBlockFrontMajor()
    {
        if (major == null)
            return false;
            
        foreach (Actor actor in arrFightActor)
        {
            // True when an enemy fight actor lies within the hit-move angle of the major's facing
            // and closer than the minimum normal-attack distance.
            if (!major.attrCtrl.IsEnemy(actor))
                continue;
                
            if (major.moveCtrl.GetActorAngle(actor) < FightSkill.s_fHitMoveAngle)
            {
                float fDistance = major.moveCtrl.GetDistance(actor);
                if (fDistance < FightSkill.s_fMinNormalAttackDistance)
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    public void Talk(Actor i_actor, TalkAIType i_eType, int i_nValue1 = 0, int i_nValue2 = 0)
    {
        if (i_actor == null)
            return;
        // The speaker must be a MajorPlayer or Minor on the player team. The talk event then goes
        // to the major and every player-team minor, the speaker included.
        if (i_actor.attrCtrl.GetCharacterType() != FightCharacterType.MajorPlayer && i_actor.attrCtrl.GetCharacterType() != FightCharacterType.Minor)
            return;
        if (i_actor.attrCtrl.GetTeam() != TeamFlag.Player)
            return;
        
        major.talkAICtrl.Talk(i_actor.GetID(), i_eType, i_nValue1, i_nValue2);
        
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor minor = (Actor)entry.Value;
            if (minor.attrCtrl.GetTeam() == TeamFlag.Player)
            {
                minor.talkAICtrl.Talk(i_actor.GetID(), i_eType, i_nValue1, i_nValue2);
            }
        }
    }
    
    public void AutoSave()
    {
        if (major != null)
            major.fighter.BreakSkill();
    }
    
    public void StartTask()
    {
        // Buffs are cleared and skills broken before task actors reset. Player-team minors are
        // revived before their state and movement start the task, and alert is relieved
        // afterwards.
        ClearNormalBuff();
 
        foreach (Actor actor in arrFightActor)
        {
            actor.fighter.BreakSkill();
        }

		foreach (Actor actor in arrTaskActor)
		{
            if (actor.attrCtrl.GetTeam() == TeamFlag.Player && actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor)
                actor.deathCtrl.Relive();
			actor.stateCtrl.StartTask();
			actor.moveCtrl.StartTask();
			actor.ai.RelieveAlart(false);
		}
        
        // Dead actors get their own task start after the living ones.
        foreach (Actor actor in arrDeadActor)
        {
            actor.deathCtrl.StartTask();
        }
    }
    
    public void OpenUI()
    {
        if (major != null)
            major.moveCtrl.StopMoving();
    }
    
    public ArrayList GetAllActorStatus()
    {
        ArrayList actorStatusList = new ArrayList();
        foreach (Actor actor in arrAllActor)
        {            
            // A destroyed actor is logged and skipped, and inactive actors are left out. Each
            // entry is that actor's own reused RoleStatus.
            if (actor.GetObject() == null) 
            {
                Debug.LogError("object is null in GetAllActorStatus, id: " + actor.GetID() + ", actor: " + actor.attrCtrl.GetName() + ", name: " + actor.GetName());
            }
            else if (actor.GetObject().activeInHierarchy)
            {
                RoleStatus actorStatus = actor.GetRoleStatus();
                actorStatusList.Add(actorStatus);
            }
        }
        return actorStatusList;
    }
    
    public ArrayList GetAllDisplayHPNameActors()
    {
        ArrayList arrHPNameActors = new ArrayList();
        foreach (Actor actor in arrAllActor)
        {   
            if (actor.GetObject() != null && actor.GetObject().activeInHierarchy)
            {
                RoleStatus actorStatus = actor.GetRoleStatus();
                // Only actors whose status asks for a name or HP display are returned.
                if (actorStatus.bDisplayName || actorStatus.bDisplayHP)
                {
                    arrHPNameActors.Add(actorStatus);
                }
            }
        }
        return arrHPNameActors;
    }
	
    public RoleStatus GetMajorMinorStatus(int i_nActorID)
    {
		// Null unless the ID is the major or a minor.
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
        {
            return actor.GetRoleStatus();
        }
        return null;
    }
    public RoleStatus GetMajorStatus()
    {
        // Returns the controlled actor's status, which is a minor after SwitchControlActor picks
        // one.
        if (curControlActor != null)
        {
            return curControlActor.GetRoleStatus();
        }
        return null;
    }
	
    public ArrayList GetMinorStatus()
    {
        ArrayList minorStatusList = new ArrayList();
        foreach (DictionaryEntry entry in htMinor)
        {
            Actor actor = (Actor)entry.Value;
            // Minors on other teams are left out.
            if (actor.attrCtrl.GetTeam() != TeamFlag.Player)
                continue;
            RoleStatus minorStatus = actor.GetRoleStatus();
            minorStatusList.Add(minorStatus);
        }
        return minorStatusList;
    }
    
    public ArrayList GetBossStatus()
    {
        ArrayList bossStatusList = new ArrayList();
        foreach (Actor actor in arrFightActor)
        {
            // Only bosses in fight are listed, and only when they are neither neutral nor on the
            // player team.
            if (actor.attrCtrl.GetCharacterType() != FightCharacterType.BOSS)
                continue;
            if (actor.attrCtrl.IsNeutral() || actor.attrCtrl.GetTeam() == TeamFlag.Player)
                continue;
            if (!actor.stateCtrl.IsInFight())
                continue;
        
            bossStatusList.Add(actor.GetRoleStatus());
        }
        return bossStatusList;
    }
	
	public bool CanUseItem(int i_nActorID, int i_nItemID)
	{
		// These UI wrappers resolve the ID through GetMajorMinor, so only the major or a minor of
		// any team can be targeted. An unknown ID returns false, null, an empty string or 0
		// without reaching a controller.
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            return Main.itemMgr.CanUseItem(actor, i_nItemID);
		}
		return false;
	}
	
	public bool UseItem(int i_nActorID, int i_nItemID)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            return Main.itemMgr.UseItem(actor, i_nItemID, false);
		}
		return false;
	}
	
	public Hashtable GetEquip(int i_nActorID)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            return actor.equipCtrl.GetEquip();
		}
		return null;
	}
	
	public bool UnloadEquip(int i_nActorID, BodyPart i_eBodyPart)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            return actor.equipCtrl.UnloadEquip(i_eBodyPart);
		}
		return false;
	}
	
	public string GetEquipAttributeInfo(int i_nActorID, BodyPart i_eBodyPart)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.equipCtrl.GetAttributeInfo(i_eBodyPart);
		}
		return string.Empty;
	}
	
	public void AddSkillShortcut(int i_nActorID, int i_nSkillID, int i_nShortcutIndex)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            actor.shortcutCtrl.AddSkillShortcut(i_nSkillID, i_nShortcutIndex);
		}
	}
	
	public void AddItemShortcut(int i_nActorID, int i_nItemID, int i_nShortcutIndex)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            actor.shortcutCtrl.AddItemShortcut(i_nItemID, i_nShortcutIndex);
		}
	}

	public void RemoveShortcut(int i_nActorID, int i_nShortcutIndex)
	{
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
            actor.shortcutCtrl.RemoveShortcut(i_nShortcutIndex);
		}
	}
	
	public ShortcutItem[] GetSkillList(int i_nActorID = 0)
	{
		Actor actor = null;
		// An ID of 0 means the controlled actor.
		if (i_nActorID == 0)
		{
			actor = curControlActor;
		}
		else
		{
			actor = GetMajorMinor(i_nActorID);
		}
		if (actor == null)
			return null;
        
        return actor.shortcutCtrl.GetShortcutList();
	}
	
	public bool UseShortcutItem(int i_nShortcutIndex)
	{
        // Uses the controlled actor directly, with no ID lookup.
        return curControlActor.shortcutCtrl.UseShortcutItem(i_nShortcutIndex);
	}
    
    public bool SetRightButtonShortcut(int i_nShortcutIndex, bool i_bAdd)
    {
        // Returns false when no actor is controlled.
        if (curControlActor == null)
            return false;
            
        return curControlActor.shortcutCtrl.SetRightButtonShortcut(i_nShortcutIndex, i_bAdd);
    }
    
    public ArrayList GetWuGong(int i_nActorID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.GetWuGong();
		}
		return null;
    }
    
    public ArrayList GetNeiGong(int i_nActorID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.GetNeiGong();
		}
		return null;
    }
    
    public NeiGong GetCurNeiGong(int i_nActorID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.GetCurNeiGong();
		}
		return null;
    }
    
    public bool SetCurNeiGong(int i_nActorID, int i_nNeiGongID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.SetCurNeiGong(i_nNeiGongID, false);
		}
		return false;
    }
    
    public bool UpgradeSkill(int i_nActorID, int i_nSkillID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.UpgradeSkill(i_nSkillID);
		}
		return false;
    }
    
    public bool CanUseSkill(int i_nActorID, int i_nSkillID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.CanUseSkill(i_nSkillID) == CantUseSkillReason.None;
		}
		return false;
    }
    
    public bool SkillMPIsEnough(int i_nActorID, int i_nSkillID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.SkillMPIsEnough(i_nSkillID);
		}
		return false;
    }
    
    public FightSkillStatus GetSkillStatus(int i_nActorID, int i_nSkillID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.GetSkillStatus(i_nSkillID);
		}
		return null;
    }
    
    
    public ArrayList GetRealizeSkillInfo(int i_nActorID, int i_nSrcSkillID, int i_nItemID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.GetRealizeSkillInfo(i_nSrcSkillID, i_nItemID);
		}
		return null;
    }
    
    public int RealizeSkill(int i_nActorID, int i_nSrcSkillID, int i_nItemID)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			return actor.skillCtrl.RealizeSkill(i_nSrcSkillID, i_nItemID);
		}
		return 0;
    }
    
    public void SetSkillName(int i_nActorID, int i_nSkillID, string i_strName)
    {
		Actor actor = GetMajorMinor(i_nActorID);
        if (actor != null)
		{
			actor.skillCtrl.SetSkillName(i_nSkillID, i_strName);
		}
    }
	
	// here is test interface
	public void Test_LearnSkill(int i_nSkillID, int i_nLevel)
	{
		// Sets the level on the skill status directly; unknown skills are ignored.
		FightSkillStatus skillStatus = major.skillCtrl.GetSkillStatus(i_nSkillID);
		if (skillStatus != null)
			skillStatus.nLevel = i_nLevel;
	}
    

    public void Test_SetFavorability(FavorabilityType i_eFavorabilityType, int i_nValue)
    {
        // Bypasses the 0–999 clamp and the prompt that ChangeFavorability applies.
        if (!htFavorability.Contains(i_eFavorabilityType))
        {
            htFavorability.Add(i_eFavorabilityType, 0);
        }

        htFavorability[i_eFavorabilityType] = i_nValue;
    }

    public void Test_WuDi()
    {
        // Each listed attribute of the major gets an extra amount equal to its own maximum.
        major.attrCtrl.ChangeExtraAttribute(AttributeType.WuLiFangYu, major.attrCtrl.GetMaxValue(AttributeType.WuLiFangYu), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.YangXingNeiGongFangYu, major.attrCtrl.GetMaxValue(AttributeType.YangXingNeiGongFangYu), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.YinXingNeiGongFangYu, major.attrCtrl.GetMaxValue(AttributeType.YinXingNeiGongFangYu), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.DuXingNeiGongFangYu, major.attrCtrl.GetMaxValue(AttributeType.DuXingNeiGongFangYu), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.HunYuanNeiGongFangYu, major.attrCtrl.GetMaxValue(AttributeType.HunYuanNeiGongFangYu), true, true);
    }

    public void Test_MiaoGuai()
    {
        major.attrCtrl.ChangeExtraAttribute(AttributeType.WuLiGongJi, major.attrCtrl.GetMaxValue(AttributeType.WuLiGongJi), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.YangXingNeiGongShangHai, major.attrCtrl.GetMaxValue(AttributeType.YangXingNeiGongShangHai), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.YinXingNeiGongShangHai, major.attrCtrl.GetMaxValue(AttributeType.YinXingNeiGongShangHai), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.DuXingNeiGongShangHai, major.attrCtrl.GetMaxValue(AttributeType.DuXingNeiGongShangHai), true, true);
        major.attrCtrl.ChangeExtraAttribute(AttributeType.HunYuanNeiGongShangHai, major.attrCtrl.GetMaxValue(AttributeType.HunYuanNeiGongShangHai), true, true);
    }

    public void Test_ToNormal()
    {
        major.buffCtrl.RefreshAttribute(true);
    }

	public void Clear()
	{
		// Destroys every known actor's GameObject and nulls its reference, then empties all lists
		// and drops hover, selection and control. The staged archives, favorability and loadMode
		// are kept, so data from SwitchScene or LoadActorData survives until CreateMajor and
		// CreateMinor read it.
		foreach (Actor actor in arrAllActor)
		{
			actor.ChangeScene();
		}
		
		arrAllActor.Clear();
		arrFightActor.Clear();
		arrTaskActor.Clear();
		arrDeadActor.Clear();
		major = null;
		htMinor.Clear();

		curMouseEnterActor = null;
		curSelectedActor = null;
		curControlActor = null;
	}
	
	private void ScanActor()
	{
        // npc data of current scene, saved before when returning to start menu
        ArrayList arrRoleArchive = Main.sceneMgr.GetCurrSceneNpcData();
        
		// scan scene's actor
		ActorComponent[] actorArray = Object.FindObjectsOfType(typeof(ActorComponent)) as ActorComponent[];
		foreach (ActorComponent gen in actorArray)
		{
			// Components whose Init fails are skipped and never listed.
			if (!gen.Init())
				continue;
			
			Actor actor = gen.GetActor();
			
			arrAllActor.Add(actor);
			
			// A MajorPlayer becomes the major and is controlled at once; if several exist, the
			// last scanned one wins. Major and minors are listed even if hidden below.
			if (actor.attrCtrl.GetCharacterType() == FightCharacterType.MajorPlayer)
			{
				major = actor;
				SetActorControlled(major);
			}
			else if (actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor)
				htMinor.Add(actor.GetID(), actor);
			
            // task actors are hidden unless recorded in the scene's npc data
			if (gen.task)
			{
				if (arrRoleArchive == null)
				{
					actor.GetObject().SetActive(false);
					continue;
				}
				
				// decide if display actor

				bool match = false;
				RoleArchive found = null;
				
				// An archive with a non-empty name matches only the actor with that name. An
				// empty-named archive shows every actor of its ID, but it is loaded only into an
				// actor whose name is also empty. For example, archive {5, ""} with actor {5, "B"}
				// shows the actor and loads nothing.
				foreach (RoleArchive archive in arrRoleArchive)
				{
					if (archive.roleID == actor.GetID())
					{
						if (archive.strName.CompareTo(string.Empty) != 0)
						{
							if (archive.strName.CompareTo(actor.GetName()) == 0)
							{
                                match = true;
                                found = archive;
								break;
							}
						}
						else
						{
							match = true;
							if (archive.strName.CompareTo(actor.GetName()) == 0)
							{
                                found = archive;
								break;
							}
						}
					}
				}
				
				if (match == false)
				{
					actor.GetObject().SetActive(false);
				}
				else
				{
					// Archives are loaded only when their flag was set by CreateArchive.
					if (found != null && found.flag)
					{
						actor.LoadArchive(found, loadMode, true);
					}
				}
			}
			
			// add to list
			if (actor.GetObject().activeInHierarchy)
			{
				// Only actors still active after the archive check join the fight and task lists,
				// according to the component flags. Non-task actors are never hidden here.
				if (gen.fight)
				{
					arrFightActor.Add(actor);
				}
				
				if (gen.task)
				{
					arrTaskActor.Add(actor);
				}
			}
		}
	}
	
	/// <summary>
	/// create major player and random location and load archive
	/// </summary>
	private void CreateMajor()
	{
		if (major == null || major.GetObject() == null)
		{
			Debug.LogError("cant find major.");
			return;
		}
		
		// A major hidden by the task check is forced active and added to the fight and task lists.
		if (!major.GetObject().activeInHierarchy)
		{
			major.GetObject().SetActive(true);
			arrFightActor.Add(major);
			arrTaskActor.Add(major);
		}
		
		// load archive
		foreach (RoleArchive archive in arrRoleArchive)
		{
			// The first archive with the major's ID is loaded with movement included. On a scene
			// switch, a matching birth point below then overrides that position.
			if (archive.roleID == major.GetID())
			{
				major.LoadArchive(archive, loadMode);
				break;
			}
		}
		
		// first time enter scence
		if (loadMode == LoadMode.SwitchScene)
		{
			// The birth point named by the scene manager is snapped to the ground, or used raw
			// when no ground point is found, and raised by 0.1. If no name matches, the major
			// keeps its archived or placed position.
			BirtPosCamcontr[] birtPositions = Object.FindObjectsOfType(typeof(BirtPosCamcontr)) as BirtPosCamcontr[];
			foreach (BirtPosCamcontr birt in birtPositions)
			{
				if (birt.BirthPosName == Main.sceneMgr.GetBirthPos())
				{
					Vector3 pos = major.ai.moveAI.GetGroundPoint(birt.transform.position);
					if (pos == Vector3.zero)
						pos = birt.transform.position;
             		major.moveCtrl.SetPosition(pos + new Vector3(0, 0.1f, 0));
                    major.moveCtrl.SetAngle(birt.transform.eulerAngles);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// create minors and random location around major
	/// </summary>
	private void CreateMinor()
	{
		// Each staged archive other than the major's is loaded into the minor with its ID,
		// whatever the team. Only player-team minors are forced active and, on a scene switch,
		// placed near the major with the major's facing.
		foreach (RoleArchive archive in arrRoleArchive)
		{
			if (archive.roleID == major.GetID())
				continue;
			
			// Only minors already found by ScanActor can be restored; any other ID is logged and
			// skipped.
			Actor actor = GetMajorMinor(archive.roleID);
			if (actor == null || actor.GetObject() == null)
			{
				Debug.LogError("cant find minor " + archive.roleID);
				continue;
			}
			
			actor.LoadArchive(archive, loadMode);
			
			if (archive.attributeArchive.eTeam == TeamFlag.Player)
			{
				if (!actor.GetObject().activeInHierarchy)
				{
					actor.GetObject().SetActive(true);
					arrFightActor.Add(actor);
					arrTaskActor.Add(actor);
				}
				
				if (loadMode == LoadMode.SwitchScene)
				{
					actor.moveCtrl.SetPosition(actor.ai.moveAI.RandomMajorNearPos() + new Vector3(0, 0.1f, 0));
                    actor.moveCtrl.SetAngle(major.moveCtrl.GetTransform().eulerAngles);
				}
			}
		}
	}
	
	private Actor CreateActor(int i_nID)
	{
		// load prefabs of actor config
		NPCInfo npcInfo = Main.dataMgr.npcData.GetNPCInfo(i_nID);
		if (npcInfo == null)
		{
			Debug.LogError("actor id is wrong, " + i_nID);
			return null;
		}
		Object prefab;
		// The RunEnv player preference chooses between Resources and the asset manager for the
		// prefab.
		if (PlayerPrefs.GetString("RunEnv") != "Asset")
			prefab = Resources.Load("Prefabs/Role/" + npcInfo.szResource, typeof(GameObject));
		else
			prefab = Main.assetMgr.queryNormalAsset(npcInfo.szResource, ABdataType.Character);
		
		if (prefab == null)
		{
			Debug.LogError("fail to load actor prefabs, " + i_nID);
			return null; 
		}
	
		// create actor
		GameObject actorGO = Object.Instantiate(prefab) as GameObject;
		// Parents the actor under the role folder found by EnterScene, when there is one.
		if (roleFolderTF != null)
			actorGO.transform.parent = roleFolderTF;
		actorGO.name = npcInfo.szResource;
		ActorComponent actorComp = actorGO.GetComponentInChildren<ActorComponent>();
		if (actorComp == null)
		{
			Debug.LogError("actor have not actor component, " + i_nID);
			return null;
		}
		// The ID is overwritten before Init, so the prefab's own ID is not used.
		actorComp.ID = i_nID;
		actorComp.Init();
		Actor actor = actorComp.GetActor();
		
		// don't deal with dead logic
		if (actor != null)
			actor.ai.SetPatrolFlag(false);

		return actor;
	}
	
	private Actor GetMajorMinor(int i_nActorID)
	{
		// The major is checked first, then minors by ID.
		if (i_nActorID == major.GetID())
			return major;
			
		foreach (DictionaryEntry entry in htMinor)
        {
            Actor actor = (Actor)entry.Value;
			if (actor.GetID() == i_nActorID)
				return actor;
        }
		return null;
	}
	
	private void InitActor()
	{
		// Every scanned actor is inited, including hidden ones.
		foreach (Actor actor in arrAllActor)
		{
			actor.Init();
		}
		
		// init layers
		Physics.IgnoreLayerCollision(s_nNPCLayer, s_nNoColliderLayer);
		Physics.IgnoreLayerCollision(s_nNoColliderLayer, s_nNoColliderLayer);
		Physics.IgnoreLayerCollision(s_nNPCLayer, s_nNPCDeadLayer);
		Physics.IgnoreLayerCollision(s_nNoColliderLayer, s_nNPCDeadLayer);
		
		Physics.IgnoreLayerCollision(s_nNPCLayer, s_nItemLayer);
		Physics.IgnoreLayerCollision(s_nNoColliderLayer, s_nItemLayer);
	}
		
	private void DisplayActor(Actor i_actor)
	{
		// Only an inactive actor is changed, so repeated calls add no duplicates to the lists.
		if (!i_actor.GetObject().activeInHierarchy)
		{
			i_actor.GetObject().SetActive(true);
			if (i_actor.GetFightFlag())
			{
				arrFightActor.Add(i_actor);
			}
			if (i_actor.GetTaskFlag())
			{
				arrTaskActor.Add(i_actor);
			}
		}
	}
    
	private void HideActor(Actor i_actor)
	{
		// Hover and selection on the actor are cleared first, so neither points at a hidden actor.
		// The name/HP UI is hidden before deactivation.
		if (i_actor == GetCurSelectedActor())
			SetSelectedActor(null);
		
		if (i_actor == GetCurMouseEnterActor())
			SetMouseEnterActor(null);
		
		FightUIInterface.HideRoleNameHP(i_actor.GetObject());
		i_actor.GetObject().SetActive(false);
		
		arrFightActor.Remove(i_actor);
		arrTaskActor.Remove(i_actor);
	}
	
	private void SetActorControlled(Actor i_actor)
	{
		// The previous controlled actor is stopped first, so at most one actor is flagged as
		// controlled through this path.
		if (curControlActor != null)
		{
			curControlActor.StopControl();
		}
		
		i_actor.StartControl();
		curControlActor = i_actor;
	}
}
