/*
 * Boots once, then reads one known row from each loaded data table through the same lookup the
 * game calls, so a broken table file or parser fails a single assertion. Most lookups go through
 * Main.dataMgr. Story, chat, task, treasure, fish, sound and localization data are read through
 * their own managers or statics. The scene config is polled over frames, because it may not be
 * ready when the boot returns.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests
{
	// The start loads Assets/Resources/Data; each table answers one shipped row through the lookup the game calls.
	[Fact]
	public void StartLoadsEveryTableAndLookupsAnswerShippedRows()
	{
		GameHost.Boot(750);
		DataManager d = Main.dataMgr;
		Assert.Equal(10100, d.itemData.GetItemInfo(1001).nActorID);
		Assert.Equal(1001, d.npcData.GetNPCInfo(10100).nDefaultWeapon);
		Assert.Equal(500, d.fightNpcData.GetFightCharacter(10100).GetAttributeValue((int)AttributeType.MaxHP));
		Assert.Equal(2, d.teamData.GetTeamInfo(300).allTeamNPCs[0].nCount);
		Assert.Equal("gongji_1", d.skillData.GetFightSkill(11).szAction);
		Assert.Equal(20, d.buffData.GetBuffInfo(101).nConstantValue);
		// AI and talk-AI lists hand back untyped entries, so each element is cast to its info type
		// before a field is read.
		Assert.Equal(2001, ((AIInfo)d.aiData.GetAIList(1)[1]).nSkillID);
		Assert.Equal(3, ((TalkAIInfo)d.talkAIData.GetTalkAIList(10200)[0]).talkContentItemList[0].nTalkID);
		DropItemClassInfo stone = d.dropData.GetDropInfo(30002).arrDropItemClassInfo[1];
		// Rate and item ID are joined into one string, so a single assertion reports both values
		// of the second drop class.
		Assert.Equal("100 7001", stone.nRate + " " + stone.arrDropItemInfo[0].nItemID);
		Assert.Equal("天人教总坛", d.mapData.GetMapInfo("TianRenJiaoZongTan").strDisplayName);
		Assert.Equal(301, d.neiGongData.GetNeiGongInfo(5501).buffList[0]);
		Assert.Equal(102, d.wuGongData.GetWuGongInfo(10100).skillIDList[1]);
		Assert.Equal(103, ((RealizeSkillInfo)d.realizationData.GetDestSkill(101, 7001)[0]).nSkillID);
		Assert.Equal("tiaoluo_S", d.npcSoundData.GetNPCSound("A001").strTiaoLuoSound);
		Assert.Equal("A001jineng1_E", StoryResManager.RoleEffect.allEffectData.Find(e => e.prefabName == "A001").effects[0]);
		Assert.Equal("本店药材货真价实。", d.npcDialogData.allDialogs.Find(n => n.id == "20001").allDialogs[1]);
		Assert.Equal("是啊，听说有外人闯了进来。", ChatDataManager.GetDialogue(1).contentlst[1]);
		Assert.Equal("1011", Main.taskMgr.getPartObj("101", "1010").nextid);
		Assert.Equal("20001", d.taskConditionData.AllTaskConditionDt.Find(c => c.id == "1").npcId);
		Assert.Equal(200, TreasureBoxManager.GetTreasureById(1).mostMoney);
		// A fishing spot and direction are set on a throwaway object first, and only then is the
		// fish lookup queried.
		Main.fishMgr.SetPosDir(new GameObject("FishSpot").transform, 1);
		Assert.Equal(2201, Main.fishMgr.GetFishData(75));
		Assert.Equal("liaotian1", ChatDataManager.GetChatRant(1)[0].anilst[0]);
		Assert.Equal(30f, ChatDataManager.GetChatRant(2)[0].cdTime);
		Assert.Equal("y", ((List<OneTaskRang>)ChatDataManager.GetZidongChat()[10001])[0].onceTrigger);
		Assert.Equal("1_2", StoryResManager.getStoryTalk("101", "1010")[1]);
		Assert.Equal("1011", StoryResManager.MusicData.allSceneMusic.Find(m => m.sceneName == "TianRenJiaoHouYuan").startStoryId);
		Assert.Equal("101-1010-1", StoryResManager.CameraAniData.SceneCameraAnis.Find(a => a.sceneName == "TianRenJiaoZongTan").CamAnis[0]);
		Assert.Equal("1011", StoryResManager.getStoryTriggerData("1").smallid1);
		Assert.Equal("C002", Main.assetMgr.sceneOpt.allSceneOptData[0].roles[4]);
		Assert.Equal("霸体", Localization.Localize("AttributeWindow-BaTi"));
		Assert.Equal("这里就是天人教总坛了。", Main.languageMgr.GetText("10101_0"));
		// Up to 60 frames are run until the scene config is non-null; reading it at once could
		// dereference null on the next line.
		Assert.True(GameHost.RunUntil(() => Main.sceneMgr.getConfigData("TianRenJiaoZongTan") != null, 60));
		Assert.Equal("南宫离", Main.sceneMgr.getConfigData("TianRenJiaoZongTan").roles[0].names[0]);
	}
}
