/*
 * Binds a scene GameObject to a set of per-actor controllers, each built with a back-reference to
 * this actor. Init must run before Update does anything. Each frame, Update chooses which
 * controllers tick from three things: whether the actor is dead, whether it is player-controlled,
 * and its character type. Snapshots for the UI are assembled into one reused RoleStatus from the
 * attribute, equipment and buff controllers. Save data is built and restored by handing a
 * RoleArchive to each controller in a fixed order.
 */
using UnityEngine;

public class Actor
{
    /// <summary>
    /// Controllers are public so the manager and other code reach an actor's parts through it; this
    /// class assigns each one only in the constructor.
    /// </summary>
    public AttributeController attrCtrl;  
    public MoveController moveCtrl;
    public InputController inputCtrl;
    public AnimationController aniCtrl;
    public BuffController buffCtrl;
    public EquipController equipCtrl;
    public SkillController skillCtrl;
    public ShortcutController shortcutCtrl;
    public Fighter fighter;
    public AI ai;
    public TalkAIController talkAICtrl;
    public StateController stateCtrl;
    public DeathController deathCtrl;
    private string strName = string.Empty;
    private GameObject gameObject;
    private int nID;
    private bool bFight = true;
    private bool bTask = true;
    private NPCType eNpcType;
    /// <summary>
    /// Set and cleared only through StartControl and StopControl; ActorManager.SetActorControlled
    /// stops the previous actor before starting the next, so only the actor it tracks as controlled
    /// has this set.
    /// </summary>
    private bool bBeControlled = false;
    /// <summary>
    /// One RoleStatus per actor, refilled in place by UpdateNameHPDisplay and GetRoleStatus, so
    /// every call returns the same object and earlier results change with it.
    /// </summary>
    private RoleStatus roleStatus;
    /// <summary>
    /// Guards Update: nothing ticks until Init has finished.
    /// </summary>
    private bool bInited = false;

    public Actor(GameObject i_Object, int i_nID, string i_strName, bool i_bFight, bool i_bTask, NPCType i_eNPCType)
    {
        gameObject = i_Object;
        nID = i_nID;
        strName = i_strName;
        bFight = i_bFight;
        bTask = i_bTask;
        eNpcType = i_eNPCType;
        roleStatus = new RoleStatus();

        // Each controller receives this actor while it is being built; a controller constructor
        // that read a controller created later in this list would see null, so the order matters
        // when adding one.
        attrCtrl = new AttributeController(this);
        stateCtrl = new StateController(this);
        aniCtrl = new AnimationController(this);
        moveCtrl = new MoveController(this);
        inputCtrl = new InputController(this);
        buffCtrl = new BuffController(this);
        equipCtrl = new EquipController(this);
        shortcutCtrl = new ShortcutController(this);
        skillCtrl = new SkillController(this);
        fighter = new Fighter(this);
        ai = new AI(this);
        talkAICtrl = new TalkAIController(this);
        deathCtrl = new DeathController(this);
    }

    public static float s_fDisplayNameDistance = 25.0f;

    public void Init()
    {
        // Passes false so even the controlled actor moves to the no-collider layer, which SetLayer
        // would otherwise refuse.
        SetLayer(ActorManager.s_nNoColliderLayer, false);
        skillCtrl.Init();
        ai.Init();
        moveCtrl.Init();
        // Set last so Update stays idle until skill, AI and movement setup have all run.
        bInited = true;
    }

    public void Update()
    {
        if (bInited == false)
        {
            return;
        }
        // Death is checked before control, so a dead controlled actor gets no input, attribute or
        // fighter update; only movement, state, death and AI tick.
        if (stateCtrl.IsDead())
        {            
            moveCtrl.Update();
            stateCtrl.Update();
            deathCtrl.Update();
            ai.Update();
        }
        else if (bBeControlled)
        {
            // This controlled branch is the only one that ticks inputCtrl; apart from that it runs
            // the same list as the Minor and other typed branches.
            attrCtrl.Update(); 
            moveCtrl.Update();
            stateCtrl.Update();
            ai.Update();
            talkAICtrl.Update();
            fighter.Update();
            inputCtrl.Update();
            aniCtrl.Update();
            buffCtrl.Update();
            equipCtrl.Update();
        }
        else if (attrCtrl.GetCharacterType() == FightCharacterType.Minor)
        {
            attrCtrl.Update();
            moveCtrl.Update();
            stateCtrl.Update();
            ai.Update();
            talkAICtrl.Update();
            fighter.Update();
            aniCtrl.Update();
            buffCtrl.Update();
            equipCtrl.Update();
        }
        else if (attrCtrl.GetCharacterType() != FightCharacterType.None)
        {
            // Any character type other than Minor and None runs exactly the Minor list.
            attrCtrl.Update();
            moveCtrl.Update();
            stateCtrl.Update();
            ai.Update();
            talkAICtrl.Update();
            fighter.Update();
            aniCtrl.Update();
            buffCtrl.Update();
            equipCtrl.Update();
        }
        else
        {
            // Type None skips attributes, talk, fighting, buffs and equipment.
            moveCtrl.Update();
            stateCtrl.Update();
            ai.Update();
            aniCtrl.Update();
        }
    }
    
    public GameObject GetObject()
    {
        return gameObject;
    }

    public int GetID()
    {
        return nID;
    }

    public string GetName()
    {
        return strName;
    }

    public NPCType GetNpcType()
    {
        return eNpcType;
    }

    public bool GetFightFlag()
    {
        return bFight;
    }

    public bool GetTaskFlag()
    {
        return bTask;
    }

    public bool IsInited()
    {
        return bInited;
    }

    public bool IsBeControlled()
    {
        return bBeControlled;
    }

    /// <summary>
    /// With the default flag, a request to put the controlled actor on the no-collider layer is
    /// dropped; any other layer, or a false flag, is applied.
    /// </summary>
    public void SetLayer(int i_nLayer, bool i_bIgnoreMajor = true)
    {
        if (i_bIgnoreMajor && IsBeControlled() && i_nLayer == ActorManager.s_nNoColliderLayer)
        {
            return;
        }
        gameObject.layer = i_nLayer;
    }

    public void Destroy()
    {
        // Fighter flags are cleared before the GameObject goes; Unity destroys it at the end of
        // the frame, and the field keeps the reference, which then compares equal to null.
        fighter.ClearAttackFlag();
        fighter.ClearBeAttackFlag();
        Object.Destroy(gameObject);
        Main.bUpdateMiniMap = true;
    }

    public void ChangeScene()
    {
        // Unlike Destroy, this leaves fighter flags alone and nulls the reference, so GetObject
        // returns null afterwards; ActorManager.Clear calls this on every actor.
        Object.Destroy(gameObject);
        gameObject = null;
    }

    public void StartControl()
    {
        bBeControlled = true;
    }

    public void StopControl()
    {
        bBeControlled = false;
    }

    public void Dead()
    {
        // Only Fight-type NPCs are killed here; an actor already dead, or of any other type, is
        // left alone. The HP change passed is minus the current HP, and deathCtrl.Dead runs after
        // it.
        if (stateCtrl.IsDead())
        {
            return;
        }
        if (eNpcType == NPCType.Fight)
        {
            int nCurHP = attrCtrl.GetAttribute(AttributeType.HP);
            attrCtrl.ChangeAttribute(AttributeType.HP, -nCurHP, true);
            deathCtrl.Dead(null, true);
        }
    }
    
    public void AddExp(int i_nExp, bool i_bRandom, int i_nLevel)
    {
        // Dead actors gain no experience.
        if (stateCtrl.IsDead())
        {
            return;
        }
        int nExp = 0;
        // A level of 0 or a false random flag gives the exact amount.
        if (i_nLevel == 0 || i_bRandom == false)
        {
            nExp = i_nExp;
        }
        else
        {
            float fRatio = 1.0f;
            int nLevel = attrCtrl.GetAttribute(AttributeType.Level);
            // Example: an actor at level 13 taking 1000 from a level 10 source gets 0.5 × 1000 =
            // 500; at level 12 it gets a random factor between 0.9 and 1.1, so 900 to 1100,
            // truncated toward zero by the cast.
            if (nLevel >= i_nLevel + 3)
            {
                fRatio = 0.5f;
            }
            else
            {
                fRatio = Random.Range(0.9f,1.1f);
            }
            nExp = (int)(fRatio * i_nExp);
        }

        attrCtrl.ChangeAttribute(AttributeType.Exp, nExp, true);
    }

    public void UpdateNameHPDisplay()
    {
        if (GetObject() == null)
        {
            return;
        }
        // Actors without a CharacterController get no name/HP refresh. Unlike GetRoleStatus, this
        // fills the shared status without NPC type or favorability before passing it to the UI.
        if (GetObject().GetComponent<CharacterController>() == null)
        {
            return;
        }
        roleStatus.obj = GetObject();
        roleStatus.nID = nID;
        attrCtrl.GetRoleStatus(roleStatus);
        equipCtrl.GetRoleStatus(roleStatus);
        buffCtrl.GetRoleStatus(roleStatus);
        FightUIInterface.UpdateRoleNameVisible(roleStatus);
    }
    
    public void MouseEnter()
    {        
        // The attack cursor needs a Fight NPC whose team is neither 0 nor Player. The listed
        // shop-like NPC types get the JiaoHu cursor, and other actors get it only when their
        // ActorTriggerTask allows it. The cursor is left unchanged when nothing matches.
        bool bFightNpc = (eNpcType == NPCType.Fight && attrCtrl.GetTeam() != 0 && attrCtrl.GetTeam() != TeamFlag.Player);
        if (bFightNpc)
        {
            Main.MouseSet.ChangeMousesor(MouseType.GongJi);
        }
        else if (eNpcType == NPCType.Shop || eNpcType == NPCType.TieJiang || eNpcType == NPCType.CaiFeng ||eNpcType == NPCType.ShouShi || eNpcType == NPCType.YaoDian || eNpcType == NPCType.ZaHuo)
        {
            Main.MouseSet.ChangeMousesor(MouseType.JiaoHu);
        }
        else if (GetObject() != null)
        {
            ActorTriggerTask task = GetObject().GetComponent<ActorTriggerTask>();
            if (task != null && task.IsCanJiaoHu())
            {
                Main.MouseSet.ChangeMousesor(MouseType.JiaoHu);
            }
        }
    }

    public RoleStatus GetRoleStatus()
    {
        roleStatus.obj = GetObject();
        roleStatus.nID = nID;
        roleStatus.eNpcType = eNpcType;
        attrCtrl.GetRoleStatus(roleStatus);
        equipCtrl.GetRoleStatus(roleStatus);
        buffCtrl.GetRoleStatus(roleStatus);

        // These four role IDs read their favorability from ActorManager, which adds a zero entry
        // on first read; for any other ID nFavorability is not written here.
        if (GetID() == 10200)
        {
            roleStatus.nFavorability = Main.actorMgr.GetFavorability(FavorabilityType.ZhaoHeXian);
        }
        else if (GetID() == 10300)
        {
            roleStatus.nFavorability = Main.actorMgr.GetFavorability(FavorabilityType.YangBuFan);
        }
        else if (GetID() == 10400)
        {
            roleStatus.nFavorability = Main.actorMgr.GetFavorability(FavorabilityType.YeLvQing);
        }
        else if (GetID() == 10500)
        {
            roleStatus.nFavorability = Main.actorMgr.GetFavorability(FavorabilityType.WenSiJiu);
        }
        return roleStatus;
    }

    public RoleArchive CreateArchive()
    {
        RoleArchive archive = new RoleArchive();
        archive.roleID = nID;
        archive.strName = strName;
        attrCtrl.CreateArchive(archive.attributeArchive);
        equipCtrl.CreateArchive(archive.equipArchive);
        skillCtrl.CreateArchive(archive.skillArchive);
        shortcutCtrl.CreateArchive(archive);
        ai.CreateArchive(archive);
        buffCtrl.CreateArchive(archive.buffArchive);
        moveCtrl.CreateArchive(archive.moveArchive);
        // ScanActor loads a scene NPC's archive only when flag is set, and LoadArchive restores
        // controller data only when bExtraArchiveFlag is set, so both are marked.
        archive.flag = true;
        archive.bExtraArchiveFlag = true;
        return archive;
    }

    public void LoadArchive(RoleArchive i_roleArchive,LoadMode i_loadMode, bool i_bLoadMoveInfo = true)
    {
        // Controllers are restored in the same order CreateArchive saved them; an archive without
        // the extra flag skips all of them.
        if (i_roleArchive.bExtraArchiveFlag)
        {
            attrCtrl.LoadArchive(i_roleArchive.attributeArchive);
            equipCtrl.LoadArchive(i_roleArchive.equipArchive);
            skillCtrl.LoadArchive(i_roleArchive.skillArchive);
            shortcutCtrl.LoadArchive(i_roleArchive);
            ai.LoadArchive(i_roleArchive);
            buffCtrl.LoadArchive(i_roleArchive.buffArchive);
        }
        // Movement is always restored for a save load; on a scene switch it is restored only when
        // i_bLoadMoveInfo is true, even if the extra flag skipped everything else.
        if (i_loadMode == LoadMode.LoadSaveData || i_bLoadMoveInfo)
        {
            moveCtrl.LoadArchive(i_roleArchive, i_loadMode);
        }
    }
}
