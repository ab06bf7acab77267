using UnityEngine;
public class CreateNPCTalkWndManage : MonoBehaviour {


	// Update is called once per frame
	void Update () {
	
		
	}

	void Awake()
	{
		// Resets the window to its parent's origin.
		this.transform.localPosition = new Vector3(0, 0, 0);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void OnClickMakeWnd()
	{
		this.MakeWndPrefab(GameObject.Find("Main_man"), "sdfsdf");
	}
	
	public void MakeWndPrefab(GameObject obj, string msg)
	{
	}
}
