/*
 * Keeps an open or closed flag for each fight shield id and applies these flags to the FightShield
 * objects in the loaded scene. The single shared instance is updated by SetObstacles, turned into
 * a serializable list for saving, and refilled from a save on load. UpdateObstacles is the step
 * that actually switches colliders and child objects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SingleFightAreaShield
{
    public int nID;
    public bool bOpenFlag;
}

[Serializable]
public class FightAreaShieldArchive
{
    public List<SingleFightAreaShield> fightAreaShieldList = new List<SingleFightAreaShield>();
}

/// <summary>
/// 战斗阻挡区域: 场景中的FightShield按id开关(碰撞和特效)
/// </summary>
public class FightAreaShield
{
    private static FightAreaShield instance;
    /// <summary>
    /// Keys are shield ids as integers; ids never set leave the shield's own Open value in place.
    /// </summary>
    private Dictionary<int, bool> shieldState = new Dictionary<int, bool>();

    public static FightAreaShield GetInstance()
    {
        if (instance == null)
            instance = new FightAreaShield();
        return instance;
    }

    // ids 以'-'分隔
    public void SetObstacles(string ids, bool open)
    {
        // Empty pieces are skipped, so "3--7-" sets ids 3 and 7; a repeated id keeps the last
        // value.
        foreach (string s in ids.Split('-'))
        {
            if (s == string.Empty)
                continue;
            shieldState[GameData.ReadInt(s)] = open;
        }
        UpdateObstacles();
    }

    // 按记录的状态设置当前场景中的阻挡(FightShield), 没有记录的用其自身的Open
    public void UpdateObstacles()
    {
        // Finds the active FightShield components in the scene each time it is called.
        FightShield[] shields = UnityEngine.Object.FindObjectsOfType(typeof(FightShield)) as FightShield[];
        foreach (FightShield shield in shields)
        {
            int id = GameData.ReadInt(shield.ID);
            if (shieldState.ContainsKey(id))
                shield.Open = shieldState[id];
            if (shield.collider != null)
                shield.collider.enabled = shield.Open;
            // Iterating the transform visits direct children only; each is shown when open and
            // hidden when closed.
            foreach (Transform child in shield.transform)
                child.gameObject.SetActive(shield.Open);
        }
    }

    public void Clear()
    {
        shieldState.Clear();
    }

    public FightAreaShieldArchive GetArchive()
    {
        FightAreaShieldArchive archive = new FightAreaShieldArchive();
        foreach (KeyValuePair<int, bool> kv in shieldState)
        {
            SingleFightAreaShield one = new SingleFightAreaShield();
            one.nID = kv.Key;
            one.bOpenFlag = kv.Value;
            archive.fightAreaShieldList.Add(one);
        }
        return archive;
    }

    public void LoadArchive(FightAreaShieldArchive archive)
    {
        // Cleared before reading, so a null archive leaves no recorded states; scene objects are
        // untouched until UpdateObstacles runs.
        shieldState.Clear();
        if (archive == null)
            return;
        foreach (SingleFightAreaShield one in archive.fightAreaShieldList)
        {
            shieldState[one.nID] = one.bOpenFlag;
        }
    }
}
