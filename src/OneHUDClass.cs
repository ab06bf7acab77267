/*
 * Shows one floating combat text over a world object, placed through the main camera and the tip
 * camera. For most effect types the text fades in over 0.5 s while rising 20 units for 1 s, then
 * fades out over 1 s and is destroyed. Level-up text instead follows its target every frame and is
 * destroyed after 4 s. currStr keeps the shown text, so SetMsgVisible can clear it and later
 * restore it.
 */
using UnityEngine;

public class OneHUDClass : MonoBehaviour 
{
	/// <summary>
	/// The curve is keyed over time 0..1 with values 0..1, matching the tween factor of the position tween.
	/// </summary>
	AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1f, 1f));
	
	private TweenPosition posTween;
	private TweenAlpha alphaTween;
	private Camera worldCamera;
	private Camera guiCamera;

	private int alphaUICount;
	
	private Transform lockObj;
	private UILabel showNumLa;
	private string currStr;
	
	private void Awake()
	{
		showNumLa = transform.Find("Label").GetComponent<UILabel>();
		showNumLa.text = string.Empty;
	}
	
	public void PlayTween(SceneFightNumManage fightObj, GameObject obj, SceneEffectType effectType, int num, bool NPC)
	{
		worldCamera = Main.cameraMgr.GetMainCamera();
		guiCamera = FightUIInterface.getTipCamera;
		
		switch(effectType)
		{
		case SceneEffectType.AddExp://经验
			// Experience and healing with num of 0 or below, and damage or critical values of
			// exactly 0, destroy the object without showing anything.
			if(num <= 0)
			{
				Destroy(gameObject);
				return;
			}
			if(!NPC)//NPC不会就求经验
			{
				StartAlphaTween(obj, "[ffff00]经验+" + num + "[-]");
			}
			break;
		case SceneEffectType.AddNum://加血
			if(num <= 0)
			{
				Destroy(gameObject);
				return;
			}
			StartAlphaTween(obj, "[00ff00]+" + num + "[-]");
			break;
		case SceneEffectType.CutNum://减血
			if(num == 0)
			{
				Destroy(gameObject);
				return;
			}
			string str = NPC ? "[ffffff]" + num + "[-]" : "[ff0000]" + num + "[-]";
			StartAlphaTween(obj, str);
			break;
		case SceneEffectType.BaoJi://会心
			if(num == 0)
			{
				Destroy(gameObject);
				return;
			}
			string str1 = NPC ? "[ffffff]会心！" + num + "[-]" : "[ff0000]会心！" + num + "[-]";
			StartAlphaTween(obj, str1);
			break;
		case SceneEffectType.LevelUp://升级
			lockObj = obj.transform;
			showNumLa.text = "[ffff00]升级！[-]";
			ShowLevelPrompt();
			currStr = showNumLa.text;
			break;
		case SceneEffectType.ShanBi://闪避
			StartAlphaTween(obj, "[9900ff]未命中！[-]");
			break;
		default:
			break;
		}
	}
	
	public void SetMsgVisible(bool state)
	{
		if(showNumLa != null)
		{
			showNumLa.text = state ? currStr : string.Empty;
		}
	}
	
	private void StartAlphaTween(GameObject obj, string msg)
	{
		currStr = msg;
		Vector3 nguiPos = new Vector3();
		nguiPos.x = obj.transform.position.x;
		// The point two world units above the object is projected to viewport space by the world
		// camera, then back to world space by the GUI camera, so the label sits over the target on
		// screen.
		nguiPos.y = obj.transform.position.y + 2;
		nguiPos.z = obj.transform.position.z;
		
		nguiPos = worldCamera.WorldToViewportPoint(nguiPos);
		nguiPos = guiCamera.ViewportToWorldPoint(nguiPos);
		transform.position = nguiPos;
		showNumLa.text = msg;
		
		alphaTween = gameObject.AddComponent<TweenAlpha>();
		alphaTween.from = 0.0001f;
		alphaTween.to = 1;
		alphaTween.duration = 0.5f;
		alphaTween.Play(true);
		alphaTween.Reset();
		
		StartPositionTween();
	}
	
	private void ShowLevelPrompt()
	{
		showNumLa.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 60, transform.localPosition.z);
		// Level-up uses no tweens; only lockObj drives its position in Update until this timed
		// destroy.
		Invoke("PositionTweenFinish", 4f);
	}
	
	private void PositionTweenFinish()
	{
		lockObj = null;
		Destroy(gameObject);
	}
	
	private void StartPositionTween()
	{
		posTween = gameObject.AddComponent<TweenPosition>();
		posTween.eventReceiver = gameObject;
		posTween.callWhenFinished = "PositionTweenOver";
		posTween.duration = 1;
		posTween.animationCurve = offsetCurve;
		posTween.from = transform.localPosition;
		posTween.to = new Vector3(transform.localPosition.x, transform.localPosition.y + 20, transform.localPosition.z);
		posTween.Play(true);
		posTween.Reset();
	}
	
	private void Update()
	{
		// lockObj is set only for level-up, so other texts stay where StartAlphaTween placed them;
		// guiCamera must be set whenever worldCamera is.
		if(lockObj != null)
		{
			if(worldCamera != null)
			{
				Vector3 nguiPos = new Vector3();
				nguiPos.x = lockObj.transform.position.x;
				nguiPos.y = lockObj.transform.position.y + 2;
				nguiPos.z = lockObj.transform.position.z;
				
				nguiPos = worldCamera.WorldToViewportPoint(nguiPos);
				nguiPos = guiCamera.ViewportToWorldPoint(nguiPos);
				transform.position = nguiPos;
			}
		}
	}
	
	private void PositionTweenOver()
	{	
		TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
		ta.duration = 1;
		ta.from = 1;
		ta.to = 0.001f;
		ta.Play(true);
		ta.Reset();
		// The finish callback chains to AlphaTweenOver, completing the rise, fade-out and destroy
		// sequence.
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "AlphaTweenOver";
	}
	
	public void AlphaTweenOver()
	{
		// Public so SceneFightNumManage can end a text early; Destroy takes effect at the end of
		// the frame, so clearing the fields afterwards is still valid.
		Destroy(gameObject);
		lockObj = null;
		alphaTween = null;
		posTween = null;
		showNumLa = null;
	}
}
