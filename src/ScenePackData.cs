/*
 * Asset holding a scene's name with its role and model placement lists, which init creates empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScenePackData : ScriptableObject
{
	public string sName;
    public List<ScenePackRole> roles;
    public List<ScenePackModel> models;
    public void init(string name) {
		sName = name;
        roles = new List<ScenePackRole>();
        models = new List<ScenePackModel>();
    }
}
