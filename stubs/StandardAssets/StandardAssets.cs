// Stand-in for Unity 4 Standard Assets scripts (ColorCorrectionCurves image effect, Water4 WaterBase) — keep state, render nothing.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
	public float saturation = 1f;
}

public class WaterBase : MonoBehaviour
{
	// Set on the water prefab, which is missing art: a blank material stands in.
	public Material sharedMaterial = (Material)Resources.Load("WaterBase", typeof(Material));
}
