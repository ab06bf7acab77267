using UnityEngine;

/// <summary>
/// Shared reference size for the background layout, read through the static fields.
/// </summary>
public class AutoScreenControl : MonoBehaviour
{ 

	//背景宽度
	public static float BackGroundWidth = 1200.0f;
	//背景高度
	public static float BackGroundHeight = 800.0f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
