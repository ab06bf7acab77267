using System;
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// 场景内容数据
/// </summary>
[Serializable]
public class SceneContent
{
    public String name;                 // 场景名称
    /// <summary>
    /// ArrayList entries are untyped, so readers must cast each element.
    /// </summary>
    public ArrayList allNpcs;           // 场景地图中的Npc
    public ArrayList allTreasureBox;    // 场景地图中的宝藏箱子
    public int weather;                 // 场景所属天气
}
