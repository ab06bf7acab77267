/*
 * Plain data for a mini-map task marker: world position, scene name, TaskId and PartId, with
 * sceneName set to an empty string rather than null.
 */
using UnityEngine;

/// <summary>
/// 小地图任务指引点
/// </summary>
public class MiniMapTaskPos
{
    public Vector3 Pos;
    public string sceneName = string.Empty;
    public int TaskId;
    public int PartId;
}
