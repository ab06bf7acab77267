/*
 * Plain public-field data holders: scene terrain and detail rendering values with an initialized
 * flag, ambient particle size and emission ranges, and a door's display name and object.
 */
using UnityEngine;

public class SceneSettings
{
	public bool sceneInitialized;
	
	public float detailObjectDistance;
	public float detailObjectDensity;
	public float treeDistance;
	public float nearTerrainPixelError;
	public float terrainTreesBillboardStart;
	public int maxMeshTrees;
	public int heightmapMaximumLOD;
}

public class AmbientParticleSettings
{
	public float minSize;
	public float maxSize;
	public float minEmission;
	public float maxEmission;
}

public class SceneDoorInfo
{
	public string strDisplayName = string.Empty;
	public GameObject obj;
}
