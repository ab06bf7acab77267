using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ActorTests
{
	static Actor NewGame()
	{
		GameHost.NewGame();
		return Main.actorMgr.GetCurControlActor();
	}

	static Actor Npc(int id)
	{
		foreach (Actor a in Main.actorMgr.arrFightActor) if (a.GetID() == id) return a;
		return null;
	}

	[Fact]
	public void HeroWalksWithKeysJumpsForMPAndCameraFollows()
	{
		Actor hero = NewGame();
		Transform cam = Main.cameraMgr.GetMainCamera().transform;
		Input.SetKey(KeyCode.W, true);
		GameHost.Frames(30);
		Input.SetKey(KeyCode.W, false);
		GameHost.Frames(10);
		Assert.True(hero.moveCtrl.GetPosition().z > 3f);
		Assert.InRange(hero.moveCtrl.GetPosition().z - cam.position.z, 2f, 3.5f);
		int mp = hero.attrCtrl.GetAttribute(AttributeType.MP);
		int cost = (int)(0.03f * hero.attrCtrl.GetFullAttribute(AttributeType.MaxMP) + 3);
		Input.SetKey(KeyCode.Space, true);
		GameHost.Frames(1);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(ActorState.Jump, hero.stateCtrl.GetState());
		Assert.Equal(mp - cost, hero.attrCtrl.GetAttribute(AttributeType.MP));
		Assert.True(GameHost.RunUntil(() => hero.stateCtrl.GetState() == ActorState.Stand, 120));
		// Death in mid-air: the landing leaves the hero dead.
		Input.SetKey(KeyCode.Space, true);
		GameHost.Frames(1);
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(ActorState.Jump, hero.stateCtrl.GetState());
		hero.stateCtrl.Dead();
		GameHost.Frames(120);
		Assert.True(hero.stateCtrl.IsDead());
	}

	[Fact]
	public void TabSelectsNearEnemy()
	{
		Actor hero = NewGame();
		hero.moveCtrl.SetPosition(new Vector3(24f, 0f, 14f));
		GameHost.PressKey(KeyCode.Tab);
		Actor sel = Main.actorMgr.GetCurSelectedActor();
		Assert.True(sel != null && sel.attrCtrl.IsEnemy(hero));
	}

	[Fact]
	public void EnemiesAlertCastTheirAISkillAndLeaveCombat()
	{
		Actor hero = NewGame();
		Actor a = Npc(30001), b = Npc(30002);
		Assert.Equal(ActorState.Stand, a.stateCtrl.GetState());
		hero.moveCtrl.SetPosition(new Vector3(24f, 0f, 14f));
		float t0 = Time.time;
		// The AI table row asks for skill 2001, which is usable: its cooldown starts when it is cast.
		Assert.True(GameHost.RunUntil(() => a.skillCtrl.GetSkillStatus(2001).fCanUseTime > t0 || b.skillCtrl.GetSkillStatus(2001).fCanUseTime > t0, 300));
		Assert.True(a.stateCtrl.IsInFight());
		Assert.Equal(GameStateManager.GameState.Fighting, Main.stateMgr.getCurrState());
		// The hero runs off: the enemies chase.
		hero.moveCtrl.SetPosition(new Vector3(-40f, 0f, -40f));
		float d0 = a.moveCtrl.GetDistance(hero);
		GameHost.Frames(60);
		Assert.Equal(ActorState.Trace, a.stateCtrl.GetState());
		Assert.True(a.moveCtrl.GetDistance(hero) < d0 - 5f);
		// With no enemy left the party leaves combat after its 3 s wait.
		a.Dead();
		b.Dead();
		GameHost.Frames(30);
		Assert.True(hero.stateCtrl.IsInFight());
		Assert.True(GameHost.RunUntil(() => !hero.stateCtrl.IsInFight(), 300));
		Assert.Equal(GameStateManager.GameState.Normal, Main.stateMgr.getCurrState());
	}

	// A foe under 30% health takes the AI table's AwayFromTarget row before its skills: it stops fighting to get away from the hero
	// (with no ground for its rays to find, it finds no spot to run to and stands), and fights again once healed.
	[Fact]
	public void BadlyHurtFoeGivesUpFightingUntilHealed()
	{
		Actor hero = NewGame(), a = Npc(30001);
		a.attrCtrl.ChangeAttribute(AttributeType.HP, -a.attrCtrl.GetAttribute(AttributeType.MaxHP) * 8 / 10);
		hero.moveCtrl.SetPosition(a.moveCtrl.GetPosition() + new Vector3(0f, 0f, -1.5f));
		Assert.True(GameHost.RunUntil(() => a.stateCtrl.IsInFight(), 300));
		Assert.False(GameHost.RunUntil(() => a.stateCtrl.GetState() == ActorState.UseSkill, 90));
		a.attrCtrl.ChangeAttribute(AttributeType.HP, a.attrCtrl.GetAttribute(AttributeType.MaxHP));
		Assert.True(GameHost.RunUntil(() => a.stateCtrl.GetState() == ActorState.UseSkill, 90));
	}

	[Fact]
	public void StoneTrapKillsOnlyTheControlledActor()
	{
		Actor hero = NewGame();
		GameObject stone = new GameObject("dg_gunshi");
		stone.AddComponent<HandleStoneHurt>();
		Collider minor = Npc(10200).GetObject().GetComponent<CharacterController>();
		stone.SendMessage("OnTriggerEnter", minor);
		Assert.False(Npc(10200).stateCtrl.IsDead());
		stone.SendMessage("OnTriggerEnter", hero.GetObject().GetComponent<CharacterController>());
		Assert.True(hero.stateCtrl.IsDead());
	}

	// Rolling stone: it rolls to its end point, breaks, and after one second starts again from the top, once.
	[Fact]
	public void RollingStoneRollsToItsEndAndRestartsOnce()
	{
		NewGame();
		GameObject trap = new GameObject("gunshi");
		Transform stone = new GameObject("stone").transform, end = new GameObject("endPos").transform;
		stone.parent = end.parent = trap.transform;
		Animation breakClip = new GameObject("dg_gunshi").AddComponent<Animation>();
		breakClip.AddClip(new AnimationClip(), "Take 001");
		breakClip.transform.parent = stone;
		new GameObject("rollingPos").transform.parent = stone;
		end.position = new Vector3(-5f, 0f, 0f);
		trap.AddComponent<HandleRollingStone>();
		Assert.True(GameHost.RunUntil(() => stone.position.x < -2.9f, 150));
		Assert.True(GameHost.RunUntil(() => stone.position.x == 0f, 60));
		GameHost.Frames(45);
		Assert.True(stone.position.x < -1.2f);
	}

	// LuoYingZhen: the level's slabs sink when stepped on in the order drawn at entry; a wrong step resets them all.
	[Fact]
	public void LuoYingZhenStonesSinkInOrderAndResetOnAWrongStep()
	{
		Collider feet = Enter("LuoYingZhen").GetObject().GetComponent<CharacterController>();
		Transform root = GameObject.Find("10_DesignLevel/LevelFunc/LuoYingZhen").transform;
		StoneMove[] steps = new StoneMove[3];
		for (int i = 1; i <= 3; i++) steps[i - 1] = root.Find("ShiBan_" + i + "/Trigger").GetComponent<StoneMove>();
		LuoYingZhenData data = Main.leveMgr.LYZ.GetSaveData();
		int first = data.dataLst.Find(d => d.id == 1).sbXuHao, second = data.dataLst.Find(d => d.id == 2).sbXuHao;
		int wrong = 6 - first - second;
		steps[first - 1].SendMessage("OnTriggerStay", feet);
		Assert.Equal(1, data.curSBXuHao);
		Assert.True(root.Find("ShiBan_" + first).localPosition.y < 0f);
		steps[wrong - 1].SendMessage("OnTriggerStay", feet);
		Assert.Equal(0, data.curSBXuHao);
		Assert.Equal(0f, root.Find("ShiBan_" + first).localPosition.y);
		steps[first - 1].SendMessage("OnTriggerStay", feet);
		steps[second - 1].SendMessage("OnTriggerStay", feet);
		steps[wrong - 1].SendMessage("OnTriggerStay", feet);
		Assert.Equal(LevelState.finish, data.state);
	}

	static bool Bubble(string line)
	{
		foreach (NpcTalkAutoWindowTest w in Object.FindObjectsOfType(typeof(NpcTalkAutoWindowTest)))
			if (w.transform.Find("Label").GetComponent<UILabel>().text == line) return true;
		return false;
	}

	// Party chatter: on the IntoFight event 10200 (rate 30) says dialogue 4 over her head, only while her HP is above half.
	[Fact]
	public void PartnerCallsOutOnEnteringAFightOnlyWhileHealthy()
	{
		GameHost.NewGame();
		Actor yelv = Npc(10200);
		yelv.attrCtrl.SetHPPercent(10);
		for (int i = 0; i < 30; i++) { Main.actorMgr.Talk(yelv, TalkAIType.IntoFight); GameHost.Frames(10); }
		Assert.False(Bubble("小心，敌人来了！"));
		yelv.attrCtrl.ChangeAttribute(AttributeType.HP, yelv.attrCtrl.GetAttribute(AttributeType.MaxHP));
		for (int i = 0; i < 100 && !Bubble("小心，敌人来了！"); i++) { Main.actorMgr.Talk(yelv, TalkAIType.IntoFight); GameHost.Frames(10); }
		Assert.True(Bubble("小心，敌人来了！"));
	}

	// Boat cut-scene: the hero stepping onto the jetty starts part 101-1019, whose story node fades out; the ship prefab (ShipMoveManage with its camera cubes) carries the hero and
	// actor 10400 under its own camera through the scripted steps, then gives the normal camera back and ends the part.
	[Fact]
	public void BoatCutSceneRunsOnTheShipCameraAndHandsBack()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetMajor(), wen = (Actor)Main.actorMgr.GetActorsFromID(10400)[0];
		Assert.False(wen.GetObject().activeSelf);
		Vector3 stood = hero.moveCtrl.GetPosition();
		GameObject.Find("10_DesignLevel/Story/MaTou").SendMessage("OnTriggerEnter", hero.GetObject().GetComponent<CharacterController>());
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType(typeof(ShipControlCamera)) != null, 200));
		Component cam = (Component)Object.FindObjectOfType(typeof(ShipControlCamera));
		Transform ship = ((Component)Object.FindObjectOfType(typeof(ShipMoveManage))).transform;
		Assert.False(cam.GetComponent<NearCamera>().enabled);
		Assert.True(wen.GetObject().activeSelf);
		Assert.Equal(GameStateManager.GameState.Talking, Main.stateMgr.getCurrState());
		// After the 13 s opening camera move the ship camera cuts to the first cube, and the hero rides the ship.
		Assert.True(GameHost.RunUntil(() => Vector3.Distance(cam.transform.position, ship.Find("AllCamCubePos/CamCube1").position) < 0.01f, 600));
		Assert.True(Vector3.Distance(hero.moveCtrl.GetPosition(), ship.position) < 0.01f);
		Assert.True(GameHost.RunUntil(() => Object.FindObjectOfType(typeof(ShipMoveManage)) == null, 6000));
		Assert.True(cam.GetComponent<NearCamera>().enabled);
		Assert.True(Vector3.Distance(stood, hero.moveCtrl.GetPosition()) < 0.5f);
		Assert.Contains(Main.taskMgr.getTaskData().finshTask, t => t.partid == "1019");
		Assert.DoesNotContain("Exception:", GameHost.Log);
	}

	// Fight barriers: switching barrier 1 off turns off its collider and effect; the switch is kept in the save.
	[Fact]
	public void FightBarrierSwitchesAndComesBackFromTheSave()
	{
		GameHost.NewGame();
		GameObject wall = new GameObject("FightShield1");
		FightShield shield = wall.AddComponent<FightShield>();
		shield.ID = "1";
		shield.Open = true;
		BoxCollider box = wall.AddComponent<BoxCollider>();
		GameObject fx = new GameObject("fx");
		fx.transform.parent = wall.transform;
		FightAreaShield.GetInstance().SetObstacles("1", false);
		Assert.False(box.enabled);
		Assert.False(fx.activeSelf);
		Main.archiveMgr.Save(0);
		GameHost.Frames(3);
		FightAreaShield.GetInstance().SetObstacles("1", true);
		Assert.True(box.enabled && fx.activeSelf);
		Main.archiveMgr.Load(1);
		Assert.True(GameHost.PlayUntilFree());
		Assert.False(FightAreaShield.GetInstance().GetArchive().fightAreaShieldList.Find(o => o.nID == 1).bOpenFlag);
	}

	// Gas trap: the cloud goes on and off in turn; its particles poison only the controlled actor.
	[Fact]
	public void GasTrapCloudTogglesAndPoisonsOnlyTheControlledActor()
	{
		GameHost.NewGame();
		Actor hero = Main.actorMgr.GetCurControlActor(), yelv = Npc(10200);
		GameObject trap = new GameObject("dg_pendu");
		trap.AddComponent<HandleGas>().OpenTime = 2;
		GameObject cloud = new GameObject("E_DiGongpendu");
		cloud.transform.parent = trap.transform;
		HandleFireAndIceHurt hurt = cloud.AddComponent<HandleFireAndIceHurt>();
		hurt.HurtType = HandleFireAndIceHurt.type.Gas;
		hurt.BuffID = 202;
		GameHost.Frames(1);
		Assert.True(GameHost.RunUntil(() => cloud.activeSelf, 10));
		Assert.True(GameHost.RunUntil(() => !cloud.activeSelf, 90));
		Assert.True(GameHost.RunUntil(() => cloud.activeSelf, 90));
		cloud.SendMessage("OnParticleCollision", yelv.GetObject());
		Assert.False(yelv.buffCtrl.HaveBuff(202));
		cloud.SendMessage("OnParticleCollision", hero.GetObject());
		Assert.True(hero.buffCtrl.HaveBuff(202));
	}

	// Click to move: InputController casts the camera ray at the ground (the stand-in's Physics hits nothing, so the ray is what is
	// missing) and hands the hit point to moveCtrl.MoveTo, which feeds ClickToMove.ChangeTargetPosition; the hero walks there.
	// The role prefab's own ClickMoveTarget is absent (placeholder roles share their parent's), so the hero gets its own here.
	[Fact]
	public void HeroWalksToAClickedPoint()
	{
		Actor hero = NewGame();
		ClickToMove path = hero.GetObject().GetComponent<ClickToMove>();
		path.target = new GameObject("ClickMoveTarget").transform;
		Vector3 p = hero.moveCtrl.GetPosition() + new Vector3(6f, 0f, 4f);
		hero.moveCtrl.MoveTo(p, ActorMoveType.None);
		Assert.False(path.isOnTarget);
		Assert.True(GameHost.RunUntil(() => path.isOnTarget, 300));
		p.y = hero.moveCtrl.GetPosition().y;
		Assert.True(Vector3.Distance(hero.moveCtrl.GetPosition(), p) < 0.5f);
	}

	// Part 101-1011 as a player takes it, from the shopkeeper's talk button. The WuXianChi part follows it.
	static void ShopkeeperPart()
	{
		GameHost.ShopkeeperButton(0);
		Assert.True(GameHost.RunUntil(() => !Main.taskMgr.taskStatus, 600));
	}

	static Actor Enter(string scene, bool afterShopkeeper = false)
	{
		GameHost.NewGame();
		if (afterShopkeeper) ShopkeeperPart();
		Main.sceneMgr.LoadScene(scene, string.Empty);
		Assert.True(GameHost.RunUntil(() => Main.sceneMgr.currSceneName == scene, 900) && GameHost.PlayUntilFree());
		GameHost.Frames(2);
		return Main.actorMgr.GetCurControlActor();
	}

	// WuXianChi, after the shopkeeper's part: a click on a statue out of reach walks the hero up and is replayed there; each click
	// turns it a quarter (none while it turns); the level is done only when every statue faces front, and then clicks do nothing.
	// Its part's level condition then starts the story node that raises the stone bridge.
	[Fact]
	public void WuXianChiStatuesTurnOnClickAndAllFacingFrontRaiseTheBridge()
	{
		Actor hero = Enter("WuXianChi", true);
		WuXianChiData data = Main.leveMgr.WXC.GetSaveData();
		Transform root = GameObject.Find("10_DesignLevel/LevelFunc/WuXianChi").transform;
		for (int id = 1; id <= 2; id++)
		{
			OneDiaoXiangData one = data.dataLst.Find(d => d.id == id);
			WXCMouseEvent statue = root.Find("DiaoXiang_" + id).GetComponent<WXCMouseEvent>();
			while (one.states != 0)
			{
				Assert.Equal(LevelState.undone, data.state);
				int want = (one.states + 1) % 4;
				statue.LeftClicked();
				Assert.True(GameHost.RunUntil(() => one.states == want, 300));
				statue.LeftClicked();
				Assert.Equal(want, one.states);
				Assert.True(GameHost.RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(one.Yang, 90f * want)) < 0.5f, 100));
			}
		}
		Assert.Equal(LevelState.finish, data.state);
		Assert.True(hero.moveCtrl.GetPosition().x > -3.1f);
		root.Find("DiaoXiang_1").GetComponent<WXCMouseEvent>().LeftClicked();
		Assert.Equal(0, data.dataLst[0].states);
		Transform bridge = root.Find("ShiQiao");
		Assert.True(GameHost.RunUntil(() => bridge.gameObject.activeSelf && Main.taskMgr.taskStatus, 30));
		Assert.True(bridge.localPosition.y < -2f);
		Assert.True(GameHost.RunUntil(() => !Main.taskMgr.taskStatus, 300));
		Assert.True(Mathf.Abs(bridge.localPosition.y) < 0.2f);
		Assert.Contains(Main.taskMgr.getTaskData().finshTask, t => t.partid == "1012");
	}

	static void Portal(Transform func, string id, Collider feet)
	{
		func.Find("ChuanSongPos/ChuanSongPos_" + id).gameObject.SendMessage("OnTriggerEnter", feet);
		GameHost.Frames(60);
	}

	static void At(Actor hero, Transform point)
	{
		Assert.True(Vector3.Distance(hero.moveCtrl.GetPosition(), point.position) < 0.1f);
	}

	// LangXieShan: portal 2.1 leads to 4.1 and its guards (portals are shut and saving barred while they stand); with them dead the
	// colour effects stand at portals 4.2-4.4, each to 2.2 and its colour's team; back through 2.1 the colour is kept, and with all
	// three the puzzle is done and 2.1 leads on.
	[Fact]
	public void LangXieShanPortalsTeleportSpawnGuardsAndThreeColoursOpenTheWayOn()
	{
		Actor hero = Enter("langXieshan");
		Collider feet = hero.GetObject().GetComponent<CharacterController>();
		Transform func = GameObject.Find("10_DesignLevel/LevelFunc").transform, to = func.Find("ChuanSongBirth");
		Transform b22 = to.Find("BirthPos2.2"), b41 = to.Find("BirthPos4.1"), b61 = to.Find("BirthPos6.1");
		b22.position = new Vector3(20f, 0f, 0f);
		b41.position = new Vector3(40f, 0f, 0f);
		b61.position = new Vector3(60f, 0f, 0f);
		func.Find("ChuanSongPos/ChuanSongPos_2.1").GetComponent<ChuanSong>().BirthPos = new List<Transform> { b41, b61 };
		foreach (string p in new[] { "4.2", "4.3", "4.4" })
			func.Find("ChuanSongPos/ChuanSongPos_" + p).GetComponent<ChuanSong>().BirthPos = new List<Transform> { b22 };
		foreach (string colour in new[] { "E_langxieshan_csC2", "E_langxieshan_csC1", "E_langxieshan_csC3" })
		{
			Portal(func, "2.1", feet);
			At(hero, b41);
			Assert.True(Main.actorMgr.GetActorsFromID(30001).Count > 0 && !Main.archiveMgr.saveAllowed());
			Portal(func, "4.2", feet);
			At(hero, b41);
			foreach (Actor a in Main.actorMgr.GetActorsFromID(30001)) a.Dead();
			GameHost.Frames(5);
			Assert.True(Main.archiveMgr.saveAllowed());
			Portal(func, Main.leveMgr.LXS.GetSaveData().dataLst.Find(d => d.TexiaoName == colour).name, feet);
			At(hero, b22);
			foreach (Actor a in Main.actorMgr.GetActorsFromID(30001)) a.Dead();
			GameHost.Frames(5);
		}
		Portal(func, "2.1", feet);
		At(hero, b61);
		LangXieShanData save = Main.leveMgr.LXS.GetSaveData();
		Assert.True(save.state == LevelState.finish && save.red && save.green && save.blue);
	}

	// Guillotine: the controlled actor stepping in drops the blade (its local forward is up, as in the level); down, it harms no one
	// until the actor has left and it is raised again, then it kills the controlled actor. A partner does not set it off.
	[Fact]
	public void AxeTrapDropsForTheHeroAndRearmsWhenRaised()
	{
		Actor hero = NewGame();
		Collider feet = hero.GetObject().GetComponent<CharacterController>();
		GameObject trap = new GameObject("zhadao");
		trap.AddComponent<HandleAxe>();
		Transform blade = new GameObject("dg_zhadao").transform;
		blade.parent = trap.transform;
		blade.localEulerAngles = new Vector3(-90f, 0f, 0f);
		HandleAxeHurt hurt = blade.gameObject.AddComponent<HandleAxeHurt>();
		GameHost.Frames(1);
		trap.SendMessage("OnTriggerEnter", Npc(10200).GetObject().GetComponent<CharacterController>());
		GameHost.Frames(10);
		Assert.Equal(0f, blade.localPosition.y);
		trap.SendMessage("OnTriggerEnter", feet);
		Assert.True(GameHost.RunUntil(() => !hurt.canHurt, 60));
		Assert.True(blade.localPosition.y < -8.8f);
		blade.SendMessage("OnTriggerEnter", feet);
		Assert.False(hero.stateCtrl.IsDead());
		trap.SendMessage("OnTriggerExit", feet);
		Assert.True(GameHost.RunUntil(() => hurt.canHurt, 120));
		blade.SendMessage("OnTriggerEnter", feet);
		Assert.True(hero.stateCtrl.IsDead());
	}
}
