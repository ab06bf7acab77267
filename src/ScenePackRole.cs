/*
 * Serializable scene data for role prefabs. ScenePackRole keeps, under one prefab name, lists of
 * ids, names, flags, transforms, patrol types and paths, start and end exactness, layers, two
 * string lists and trigger tasks. RolePatrolPath holds one patrol's points, and RoleTriggerTask
 * holds a trigger radius, flag, task ids, chat ids and team id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RolePatrolPath
{
    public List<Vector3> patrol;
}

[System.Serializable]
public class RoleTriggerTask
{
	/// <summary>
	/// New instances start with a radius of 3.
	/// </summary>
	public float radius = 3f;
	public bool flag;
	public List<string> taskid;
	public List<int> ChatIdLst;
	public int teamID;
}

[System.Serializable]
public class ScenePackRole
{
	public string prefabName;
	
	public bool loaded;
	
	public List<int>    ids;
	public List<string> names;
	public List<bool>   fights;
	public List<bool>   tasks;
	public List<bool>   patrols;

	public List<Vector3> pos;
	public List<Quaternion> rot;
	public List<Vector3> scale;

	public List<PatrolType> patrolTypes;

	public List<RolePatrolPath> paths;

	public List<StartEndModifier.Exactness> startPoints;
    public List<StartEndModifier.Exactness> endPoints;

	public List<string> daijiAnis;
	public List<string> wuliaoAnis;

	public List<int> layers;

	public List<RoleTriggerTask> triggerTasks;

    /// <summary>
    /// Creates every list empty and clears loaded; an instance made with new has null lists until
    /// this runs.
    /// </summary>
    public void init(string name) {
		prefabName = name;
		ids = new List<int>();
		names = new List<string>();
		fights = new List<bool>();
		tasks = new List<bool>();
		patrols = new List<bool>();
		pos = new List<Vector3>();
		rot = new List<Quaternion>();
		scale = new List<Vector3>();
		patrolTypes = new List<PatrolType>();
		paths = new List<RolePatrolPath>();
		startPoints = new List<StartEndModifier.Exactness>();
		endPoints = new List<StartEndModifier.Exactness>();
		daijiAnis = new List<string>();
		wuliaoAnis = new List<string>();
		layers = new List<int>();
		triggerTasks = new List<RoleTriggerTask>();
		loaded = false;
    }
}
