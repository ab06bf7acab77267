/*
 * Creates floating combat texts from cloneXueTiaoObj under this object and tracks them, so they
 * can be hidden, shown or cleared together.
 */
using System.Collections;
using UnityEngine;

public class SceneFightNumManage : MonoBehaviour 
{
	public GameObject cloneXueTiaoObj;
	public float tweenTime = 1.0f;
	public float moveSpace = 300;
	
	private ArrayList arr = new ArrayList();
	
	public void MakeClonNum(GameObject obj, SceneEffectType effectType, int index, bool NPC)
	{
		if(Main.stateMgr.getCurrState() == GameStateManager.GameState.UI || Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking)
		{
			return;
		}
		GameObject tmpObj = (GameObject)Instantiate(cloneXueTiaoObj);
		tmpObj.transform.parent = transform;
		tmpObj.transform.localPosition = Vector3.zero;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.eulerAngles = Vector3.zero;
		OneHUDClass scrpit = tmpObj.GetComponent<OneHUDClass>();
		scrpit.PlayTween(this, obj, effectType, index, NPC);
		arr.Add(scrpit);
	}
	
	public void ClearAllClonNum()
	{
		// Entries stay listed after their objects destroy themselves; Unity's == treats destroyed
		// components as null, so the checks skip them until Clear empties the list.
		foreach(OneHUDClass script in arr)
		{
			if(script != null)
			{
				script.AlphaTweenOver();
			}
		}
		arr.Clear();
	}
	
	public void SetTextVisible(bool state)
	{
		foreach(OneHUDClass script in arr)
		{
			if(script != null)
			{
				script.SetMsgVisible(state);
			}
		}
	}
	
}
