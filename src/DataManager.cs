/*
 * Load reads each data table once, in a fixed order, then hands the results to the static holders
 * and managers that use them. Most tables are tab-separated text under Resources/Data. ReadTable
 * turns a file into a DataTable of string cells, and Read<T> creates a ScriptableObject of type T
 * and passes it the table named after that type through a parse call chosen by the caller. Some
 * tables then get Init or InitData. TaskData and scene packs are JSON read with JsonFx. Those
 * holders receive nothing until Load has run.
 */
using System;
using System.Data;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// 数据表管理: Resources/Data 下每张表一个文本文件(制表符分隔,首行为列名),
/// 读入 DataTable 后交给表自己的 ReadData, 再 Init; 没有 ReadData 的表(TaskData)是 JSON.
/// </summary>
public class DataManager
{
    public ItemData itemData;
    public GameNPCData npcData;
    public FightNPCData fightNpcData;
    public FightTeamData teamData;
    public SkillData skillData;
    public BuffData buffData;
    public AIData aiData;
    public TalkAIData talkAIData;
    public DropData dropData;
    public MapData mapData;
    public NeiGongData neiGongData;
    public WuGongData wuGongData;
    public RealizationData realizationData;
    public NPCSoundData npcSoundData;
    public EffectData effectData;
    public NPCDialogData npcDialogData;
    public DialogueData dialogueData;
    public TaskData taskData;
    public TaskConditionData taskConditionData;
    public TreasureData treasureData;
    public FishItemData fishItemData;
    public ClickChatData clickChatData;
    public RangChatData rangChatData;
    public ZiDongChatData ziDongChatData;
    public StoryRes storyRes;
    public StoryMusic storyMusic;
    public StoryAnimation storyAnimation;
    public StorySaveTrigger storySaveTrigger;
    public SceneRoleOptData sceneRoleOptData;

    public void Load()
    {
        // Each table is parsed before its own Init call on the same line. The lambda picks the
        // parse method, because not every table uses ReadData.
        itemData = Read<ItemData>((t, dt) => t.ReadData(dt)); itemData.Init();
        npcData = Read<GameNPCData>((t, dt) => t.ReadData(dt)); npcData.Init();
        fightNpcData = Read<FightNPCData>((t, dt) => t.ReadData(dt)); fightNpcData.Init();
        teamData = Read<FightTeamData>((t, dt) => t.ReadData(dt)); teamData.Init();
        skillData = Read<SkillData>((t, dt) => t.ReadData(dt)); skillData.Init();
        buffData = Read<BuffData>((t, dt) => t.ReadData(dt)); buffData.Init();
        aiData = Read<AIData>((t, dt) => t.ReadData(dt)); aiData.Init();
        talkAIData = Read<TalkAIData>((t, dt) => t.ReadData(dt)); talkAIData.Init();
        dropData = Read<DropData>((t, dt) => t.ReadData(dt)); dropData.Init();
        mapData = Read<MapData>((t, dt) => t.ReadData(dt)); mapData.Init();
        neiGongData = Read<NeiGongData>((t, dt) => t.ReadData(dt)); neiGongData.Init();
        wuGongData = Read<WuGongData>((t, dt) => t.ReadData(dt)); wuGongData.Init();
        // RealizationData and the tables after npcSoundData, except taskConditionData, get no Init
        // call after parsing.
        realizationData = Read<RealizationData>((t, dt) => t.ReadData(dt));
        npcSoundData = Read<NPCSoundData>((t, dt) => t.ReadData(dt)); npcSoundData.Init();
        effectData = Read<EffectData>((t, dt) => t.ReadData(dt));
        npcDialogData = Read<NPCDialogData>((t, dt) => t.ReadData(dt));
        // DialogueData is the one tab table parsed with ReadDialogueData instead of ReadData.
        dialogueData = Read<DialogueData>((t, dt) => t.ReadDialogueData(dt));
        // This table uses InitData rather than Init.
        taskConditionData = Read<TaskConditionData>((t, dt) => t.ReadData(dt)); taskConditionData.InitData();
        treasureData = Read<TreasureData>((t, dt) => t.ReadData(dt));
        fishItemData = Read<FishItemData>((t, dt) => t.ReadData(dt));
        clickChatData = Read<ClickChatData>((t, dt) => t.ReadData(dt));
        rangChatData = Read<RangChatData>((t, dt) => t.ReadData(dt));
        ziDongChatData = Read<ZiDongChatData>((t, dt) => t.ReadData(dt));
        storyRes = Read<StoryRes>((t, dt) => t.ReadData(dt));
        storyMusic = Read<StoryMusic>((t, dt) => t.ReadData(dt));
        storyAnimation = Read<StoryAnimation>((t, dt) => t.ReadData(dt));
        storySaveTrigger = Read<StorySaveTrigger>((t, dt) => t.ReadData(dt));
        sceneRoleOptData = Read<SceneRoleOptData>((t, dt) => t.ReadData(dt));
        // TaskData is read as JSON from Data/TaskData, not as a tab table. A missing file is
        // logged by LoadText.
        taskData = JsonReader.Deserialize<TaskData>(LoadText("TaskData"));

        // 交给各自的使用者
        StoryResManager.StoryData = storyRes;
        StoryResManager.MusicData = storyMusic;
        StoryResManager.RoleEffect = effectData;
        StoryResManager.CameraAniData = storyAnimation;
        StoryResManager.AutoTriggerData = storySaveTrigger;
        TreasureBoxManager.treasureData = treasureData;
        // 静态表, 重新载入时先清掉旧数据
        ChatDataManager.allChatRangData.Clear();
        ChatDataManager.allChatData.Clear();
        ChatDataManager.ziDongChatData.Clear();
        ChatDataManager.allDialogueData.Clear();
        ChatDataManager.InitChatData(clickChatData.allClickChatData);
        ChatDataManager.InitChatData(rangChatData.allRangChatData);
        ChatDataManager.InitChatData(ziDongChatData.allZiDongChatData);
        ChatDataManager.initDialogue(dialogueData);
        // The fish data and the scene option table reach their managers only if those managers
        // already exist when Load runs.
        if (Main.fishMgr != null)
        {
            Main.fishMgr.InitFishData(fishItemData);
        }
        if (Main.assetMgr != null)
        {
            Main.assetMgr.sceneOpt = sceneRoleOptData;
        }
        // 任务管理器还没创建时由 Main 在创建后调用 AddTaskChain(taskData.allTaskData)
        if (Main.taskMgr != null)
        {
            Main.taskMgr.AddTaskChain(taskData.allTaskData);
        }
        Debug.Log("DataManager: tables loaded");
    }

    public static string LoadText(string name)
    {
        // Resources paths have no extension, so this is Resources/Data/name. A missing file logs
        // an error and returns an empty string instead of throwing.
        TextAsset ta = Resources.Load("Data/" + name, typeof(TextAsset)) as TextAsset;
        if (ta == null)
        {
            Debug.LogError("not have Data table:" + name);
            return string.Empty;
        }
        return ta.text;
    }

    /// <summary>
    /// 首行为列名, 以后每行一条记录; 空行跳过, 缺少的格子为空串.
    /// </summary>
    public static DataTable ReadTable(string name)
    {
        DataTable dt = new DataTable(name);
        // Removing \r first lets CRLF and LF files split the same way, so the last cell of a row
        // carries no trailing \r.
        string[] lines = LoadText(name).Replace("\r", string.Empty).Split('\n');
        // Header names become the columns in file order. Cells are matched to columns by position,
        // not by name.
        foreach (string head in lines[0].Split('\t'))
        {
            dt.Columns.Add(head);
        }
        for (int i = 1; i < lines.Length; i++)
        {
            // The empty element left by a trailing newline is dropped here, as are blank lines in
            // between.
            if (lines[i] == string.Empty)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            DataRow row = dt.NewRow();
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                // Short rows are padded with empty strings, and cells beyond the header count are
                // dropped. Example: with three columns, the row a\tb gives a, b and an empty cell.
                row[j] = j < cells.Length ? cells[j] : string.Empty;
            }
            dt.Rows.Add(row);
        }
        return dt;
    }

    private static T Read<T>(Action<T, DataTable> read) where T : ScriptableObject
    {
        T table = ScriptableObject.CreateInstance<T>();
        // The file is the type's simple name, so ItemData reads Resources/Data/ItemData.
        read(table, ReadTable(typeof(T).Name));
        return table;
    }

    /// <summary>
    /// 场景配置(SceneConfig/{scene}Config)是 ScenePackData 的 JSON 文本.
    /// </summary>
    public static ScenePackData ReadScenePack(string text)
    {
        // The caller supplies the text; this only deserializes it.
        return JsonReader.Deserialize<ScenePackData>(text);
    }
}
