/*
 * Describes one prefab placed in a scene with lists of positions, rotations, scales and layers;
 * init names it, creates the empty lists and clears loaded.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScenePackModel
{
	public string prefabName;
	
	public bool loaded;
	
	public List<Vector3> pos;
    public List<Quaternion> rot;
    public List<Vector3> scale;

	public List<int> layers;

    public void init(string name) {
		prefabName = name;
        pos = new List<Vector3>();
        rot = new List<Quaternion>();
        scale = new List<Vector3>();
		layers = new List<int>();
		loaded = false;
    }
}
