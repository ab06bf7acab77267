/*
 * Handles an actor's death and revival. Dead runs once at death. It clears selection and hover,
 * clears normal buffs, plays the death animation and sound, and marks the state as dead. It then
 * branches on character type: the major player opens the death window, Minor actors talk, and all
 * others may drop loot, are removed from the manager and get a disappearance time. Update runs
 * every frame and later destroys dead NPC and BOSS corpses. Relive and ReliveWithFullHP bring a
 * dead actor back.
 */
using UnityEngine;

/// <summary>
/// 死亡与复活处理
/// </summary>
public class DeathController
{
	private static int s_nReliveBuffID = 4;//复活光波
	/// <summary>
	/// Seconds a corpse without disappear-after-death is kept after death; Dead adds this to
	/// Time.time.
	/// </summary>
	private static float s_fDeadKeepTime = 5f;//npc等尸体消失后还存在的时间
	private static string s_strDropParticle = "diaoluo_E";
	private Actor actor;
	/// <summary>
	/// Set only by StartTask while already dead. Update will not destroy a disappear-after-death
	/// NPC or BOSS until this is true.
	/// </summary>
	private bool bStartTaskAfterDead;
	private float fDisappearTime;//尸体消失时间
	/// <summary>
	/// Loaded once per controller. When it is null, DropItemBag hands the bag straight to
	/// PickDropBag instead of spawning a pickup object.
	/// </summary>
	private UnityEngine.Object dropItemPrefab;
	/// <summary>
	/// Stays empty when no NPCSound entry exists for the actor's resource ID.
	/// </summary>
	private string strDeathSound = string.Empty;

	public DeathController(Actor i_actor)
	{
		actor = i_actor;

		dropItemPrefab = Main.assetMgr.queryConstAsset(s_strDropParticle, ABdataType.Effect);

		NPCSound npcSound = Main.dataMgr.npcSoundData.GetNPCSound(actor.attrCtrl.GetResourceID());
		if (npcSound != null)
		{
			strDeathSound = npcSound.strDeathSound;
		}
	}
	
	public void Update()
	{
		if (!actor.stateCtrl.IsDead())
		{
			return;
		}
		// Only dead NPC and BOSS actors are ever destroyed here; other character types are left
		// alone.
		if(actor.attrCtrl.GetCharacterType() == FightCharacterType.NPC||
		   actor.attrCtrl.GetCharacterType() == FightCharacterType.BOSS)
		{
			if(Time.time < fDisappearTime)
			{
				return;
			}
			// A disappearing corpse waits for both the timer and StartTask, and leaves
			// arrDeadActor before destruction. Any other corpse goes on the timer alone.
			if (actor.attrCtrl.IsDisappearAfterDeath())
			{
				if(!bStartTaskAfterDead)
				{
					return;
				}
				Main.actorMgr.arrDeadActor.Remove(actor);
			}
			actor.Destroy();
		}
	}
	
	public void StartTask()
	{
		// A call made before death is ignored, so StartTask must follow Dead to release a
		// disappearing corpse.
		if (actor.stateCtrl.IsDead())
		{
			bStartTaskAfterDead = true;
		}
	}	
	
    public float Dead(Actor i_srcActor = null, bool i_bPlayAni = true)
    {
        // Stays 0 when i_bPlayAni is false. A disappear-after-death corpse then becomes removable
        // at once, though it still waits for StartTask.
        float fDeadAniTime = 0f;

        // Selection and hover are cleared so neither keeps pointing at the dying actor.
        if (actor == Main.actorMgr.GetCurSelectedActor())
        {
            Main.actorMgr.SetSelectedActor(null);
        }
        if (actor == Main.actorMgr.GetCurMouseEnterActor())
        {
            Main.actorMgr.SetMouseEnterActor(null);
        }

        actor.buffCtrl.ClearNormalBuff();

		if (i_bPlayAni)
        {
            if (actor.stateCtrl.GetState() == ActorState.Jump)
            {
                actor.stateCtrl.JumpOver();
            }
			actor.moveCtrl.StopMoving();
            fDeadAniTime = actor.aniCtrl.PlayAni(AnimationInfo.zhongshang, false);

            actor.fighter.PlaySkillSound(strDeathSound);
        }
        // The state becomes dead whether or not an animation played.
        actor.stateCtrl.Dead();

        Main.actorMgr.Talk(i_srcActor, TalkAIType.AttackEnemyToDeath, actor.GetID(), 0);

        if (actor.attrCtrl.GetCharacterType() == FightCharacterType.MajorPlayer)
        {
            FightUIInterface.HeroDeadOpenWindow(false);
        }
        //死亡后 npc留下来
        else
        {
            if (actor.attrCtrl.GetCharacterType() == FightCharacterType.Minor)
            {
                Main.actorMgr.Talk(actor, TalkAIType.Death, i_srcActor != null ? i_srcActor.GetID() : 0, 0);
            }
            else
            {
                // Experience, loot and bonus are granted only when the killer is given and still
                // has an object, and the dying actor is not on the Player team.
                if (i_srcActor != null && i_srcActor.GetObject() != null && actor.attrCtrl.GetTeam() != TeamFlag.Player)
                {
                    DropItemBag();//死亡掉落道具
                    //掉落金刚石
                    if (actor.attrCtrl.GetCharacterType() == FightCharacterType.BOSS)
                    {
						Main.netMgr.TryGetBonus();
                    }
                    else if (actor.attrCtrl.GetCharacterType() == FightCharacterType.NPC)
                    {
						// Random.Range(0,100) yields 0 to 99, so matching 50 gives a 1 in 100
						// chance per NPC kill.
						int randomIter = Random.Range(0,100);
						if(randomIter == 50)
						{
							Main.netMgr.TryGetBonus();
						}
                    }
                }
                FightUIInterface.HideRoleNameHP(actor.GetObject());
                // The actor leaves the manager here but stays as a corpse until Update destroys
                // it.
                Main.actorMgr.RemoveActor(actor);

                actor.SetLayer(ActorManager.s_nNPCDeadLayer, true);


                // Example: dying at time 30 with a 1.2s animation makes a disappearing corpse
                // removable at 31.2. Any other corpse waits s_fDeadKeepTime, until 35.
                if (actor.attrCtrl.IsDisappearAfterDeath())
                {
                    Main.actorMgr.arrDeadActor.Add(actor);
                    fDisappearTime = Time.time + fDeadAniTime;
                }
                else
                {
                    fDisappearTime = Time.time + s_fDeadKeepTime;
                }
                Main.bUpdateMiniMap = true;
            }
        }

        return fDeadAniTime;
    }
	
	public void Relive()
	{
		// Proceeds when either the state or the attribute controller reports death. HP and MP are
		// changed with value 1 rather than set to max, and no relive buff or talk follows.
		if (!actor.stateCtrl.IsDead() && !actor.attrCtrl.IsDead())
		{
			return;
		}
		
		actor.buffCtrl.ClearNormalBuff();
		actor.attrCtrl.ChangeAttribute(AttributeType.HP,1,true);
		actor.attrCtrl.ChangeAttribute(AttributeType.MP,1,true);
		
		actor.stateCtrl.Relive();
		actor.aniCtrl.RelieveAlart();
		actor.aniCtrl.PlayAni(AnimationInfo.qishen, false);
		
		Main.bUpdateUI = true;
	}

    public bool ReliveWithFullHP()
    {
        // Returns false without changes unless the state controller reports dead; unlike Relive,
        // the attribute controller is not consulted.
        if (!actor.stateCtrl.IsDead())
        {
            return false;
        }

        actor.buffCtrl.ClearNormalBuff();
        int nMaxHP = actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
        actor.attrCtrl.ChangeAttribute(AttributeType.HP, nMaxHP, true);
        int nMaxMP = actor.attrCtrl.GetAttribute(AttributeType.MaxMP);
        actor.attrCtrl.ChangeAttribute(AttributeType.MP, nMaxMP, true);

        actor.stateCtrl.Relive();
        actor.aniCtrl.PlayAni(AnimationInfo.qishen, false);

        actor.buffCtrl.AddBuff(s_nReliveBuffID, actor, 100, true);
        Main.bUpdateUI = true;

        Main.actorMgr.Talk(actor, TalkAIType.Relive, 0, 0);
        return true;
    }

    private void DropItemBag()
    {
        // Experience is awarded before any drop check, so it is granted even when no DropInfo
        // exists or the roll fails.
        Main.actorMgr.AddExp(actor.attrCtrl.GetDeathExp(), true, actor.attrCtrl.GetAttribute(AttributeType.Level));

        DropInfo dropInfo = Main.dataMgr.dropData.GetDropInfo(actor.GetID());
        if (dropInfo == null)
        {
            return;
        }
        if (!dropInfo.HasDropItem())
        {
            return;
        }

        // The roll is 0 to 99 and drops happen below nRate; for example nRate 30 lets 30 of 100
        // values pass.
        int nRand = Random.Range(0, 100);
        if (nRand >= dropInfo.nRate)
        {
            return;
        }

        DropBag bag = new DropBag();
        // Integer Random.Range excludes its max, so the +1 makes the range inclusive, e.g. min 10
        // and max 20 gives 10 to 20.
        bag.nMoney = Random.Range(dropInfo.nMinMoney, dropInfo.nMaxMoney + 1);
        bag.arrDropItem.Clear();
        // Each class rolls independently against its own nRate and adds at most one item, chosen
        // uniformly from its list.
        foreach (DropItemClassInfo item in dropInfo.arrDropItemClassInfo)
        {
            int nRand2 = Random.Range(0, 100);
            if (nRand2 < item.nRate)
            {
                int nRand3 = Random.Range(0, item.arrDropItemInfo.Count);
                bag.arrDropItem.Add(item.arrDropItemInfo[nRand3]);
            }
        }
        bag.v3Pos = actor.moveCtrl.GetPosition();
        if (dropItemPrefab != null)
        {
            bag.obj = Object.Instantiate(dropItemPrefab) as GameObject;
            bag.obj.transform.position = bag.v3Pos;
            DropItem dropItem = bag.obj.GetComponent<DropItem>();
            if (dropItem != null)
            {
                dropItem.SetBag(bag);
            }
            else
            {
                // A prefab without DropItem is destroyed here and this bag is discarded without
                // being picked.
                Object.Destroy(bag.obj);
            }
        }
        else
        {
            bag.PickDropBag();
        }
    }
}
