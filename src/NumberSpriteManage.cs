/*
 * Spawns a floating number prefab, loaded from Resources on each call, at a target's local
 * position under this object, and hands it the text, travel distance and duration.
 */
using UnityEngine;

public class NumberSpriteManage : MonoBehaviour {
	public float MoveTime = 0.5f;
	public float MoveSpace = 100;
	
	public void MakeClonNum(GameObject obj, int NumStr, bool isMiss)
	{
		GameObject tmpObj = (GameObject)Instantiate(Resources.Load("UIResource/Prefabs/FightUIPrefab/NumGridCon"));
		tmpObj.transform.parent = gameObject.transform;
		tmpObj.transform.localPosition = obj.transform.localPosition;
		tmpObj.transform.localScale = new Vector3(1, 1, 1);
		CreateNumberScript script = tmpObj.GetComponent<CreateNumberScript>();
		
		script.TweenDuration = MoveTime;
		if(isMiss)
		{
			script.SetCurrentPosition(obj, MoveSpace, string.Empty, isMiss);
		}
		else
		{
			string str = string.Empty;
			// Negatives keep their own minus sign, positives get a plus, and zero gives an empty
			// string, e.g. -5 stays -5 while 5 becomes +5.
			if(NumStr < 0)
			{
				str = string.Empty + NumStr;
			}
			else if(NumStr > 0)
			{
				str = "+" + NumStr;
			}
			script.SetCurrentPosition(obj, MoveSpace, str, isMiss);
		}
	}
}
