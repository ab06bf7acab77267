/*
 * Keeps a name plate and health bar above a character. AddXueTiaoToScene binds it to a RoleStatus,
 * LateUpdate places it over the followed object each frame, and SetSliderValue refreshes
 * visibility and fill. The bar uses two sprites: a foreground that jumps to the new ratio and a
 * background that tweens down after it. The plate starts hidden, and ClearXueTiao detaches it.
 */
using UnityEngine;

public class OneXueTiaoClass : MonoBehaviour 
{
	private UILabel nameLa;
	private UISprite uiSpObj;
	private UISprite redSp;
	private CustomOneToZeroTween spTween;
	[HideInInspector] public GameObject addXTObj;
	
	private Camera mainCamera;
	private Camera guiCamera;
	private GameObject followObj;
	private Vector3 centrePoint;
	private float modelHight = 2;
	
	private Transform mTrans;
	
	[HideInInspector]public RoleStatus roleStatus;
	
	private GameObject xueUI;
	
	private bool isStandShow;
	
	private float timeTweens = 1;
	public float timeTween
	{
		set
		{
			timeTweens = value;
		}
		get
		{
			return timeTweens;
		}
	}
	
	private void Awake()
	{
		nameLa = transform.Find("Obj/NameLabel").GetComponent<UILabel>();
		uiSpObj = transform.Find("Obj/XueUI/Yellowground").GetComponent<UISprite>();
		redSp = transform.Find("Obj/XueUI/Foreground").GetComponent<UISprite>();
		spTween = gameObject.AddComponent<CustomOneToZeroTween>();
		spTween.uiSpObj = uiSpObj;
		
		mTrans = transform.Find("Obj");
		
		xueUI = transform.Find("Obj/XueUI").gameObject;
		
		SetUIVisible(3);
	}
	
	/// <summary>
	/// 1显示名称；2显示名称和血条；3都不显示
	/// </summary>
	/// <param name="index"></param>
	private void SetUIVisible(int index)
	{
		if(mainCamera == null)
		{
			mainCamera = Main.cameraMgr.GetMainCamera();
		}
		// Any other index changes nothing; state 3 deactivates the whole object but leaves the
		// name and bar flags as they were.
		if(index == 1)
		{
			nameLa.gameObject.SetActive(true);
			xueUI.SetActive(false);
			gameObject.SetActive(true);
		}
		else if(index == 2)
		{
			nameLa.gameObject.SetActive(true);
			xueUI.SetActive(true);
			gameObject.SetActive(true);
		}
		else if(index == 3)
		{
			gameObject.SetActive(false);
		}
	}
	
	public void SetXueTiaoValue(float num)
	{
		// Only drops animate: going from 0.8 to 0.5, the foreground shows 0.5 at once while the
		// background slides from 0.8 to 0.5 over 0.5 s; rises set both sprites directly.
		if(uiSpObj.fillAmount > num)
		{
			spTween.from = uiSpObj.fillAmount;
			spTween.to = num;
			spTween.duration = 0.5f;
			spTween.Play(true);
			spTween.Reset();
		}
		else
		{
			uiSpObj.fillAmount = num;
		}
		redSp.fillAmount = num;
	}
	
	public void SetObjVisible(bool isShow)
	{
		if(mTrans != null)
		{
			mTrans.gameObject.SetActive(isShow);
		}
	}
	
	public void ClearXueTiao()
	{
		mTrans = null;
		followObj = null;
		addXTObj = null;
	}
	
	public void SetSliderValue(RoleStatus status)
	{
		// bDisplayHP takes priority over bDisplayName. The float cast gives real division, e.g. 30
		// / 120 = 0.25, while an nMaxHP of 0 yields infinity or NaN.
		if(status.bDisplayHP)
		{
			SetUIVisible(2);
		}
		else if(!status.bDisplayHP && status.bDisplayName)
		{
			SetUIVisible(1);
		}
		else if(!status.bDisplayHP && !status.bDisplayName)
		{
			SetUIVisible(3);
		}
		SetXueTiaoValue((float)status.nHP / status.nMaxHP);
	}
	
	public void Hide()
	{
		SetUIVisible(3);
	}
	
	public void AddXueTiaoToScene(RoleStatus status)
	{
		mainCamera = Main.cameraMgr.GetMainCamera();
		guiCamera = FightUIInterface.getNGUICamera;
		
		followObj = status.obj;
		roleStatus = status;
		if(status.bDisplayHP)
		{
			SetUIVisible(2);
		}
		else if(!status.bDisplayHP && status.bDisplayName)
		{
			SetUIVisible(1);
		}
		else if(!status.bDisplayHP && !status.bDisplayName)
		{
			SetUIVisible(3);
		}
		SetXueTiaoValue((float)roleStatus.nHP / roleStatus.nMaxHP);
		if(status.obj == null)
		{
			Debug.LogError("AddXueTiaoToScene " + status.szName + " error.");
		}
		else if(status.obj.GetComponent<CharacterController>() == null)
		{
			Debug.LogError("AddXueTiaoToScene " + status.szName + " " + status.obj.name + " error.");
		}
		else
		{
			// Uses the height of the controller bounds plus 0.2; without a controller, the
			// previous height, 2 at first, stays in use.
			modelHight = status.obj.GetComponent<CharacterController>().bounds.size.y + 0.2f;
		}
		// The level prefix appears only if the bar object's own active flag is on, which state 2
		// sets and state 1 clears.
		if(xueUI.activeSelf)
		{
			nameLa.text = "LV." + roleStatus.nLevel + " " + roleStatus.szName;
		}
		else
		{
			nameLa.text = roleStatus.szName;
		}
	}
	
	public void LateUpdate()
	{
		// LateUpdate runs after every Update, so the plate uses the target's position after this
		// frame's movement; ClearXueTiao stops the following by nulling followObj.
		if(mainCamera != null && guiCamera != null && followObj != null)
		{
			Vector3 nguiPos = new Vector3();
			nguiPos.x = followObj.transform.position.x;
			nguiPos.y = followObj.transform.position.y + modelHight;
			nguiPos.z = followObj.transform.position.z;
			nguiPos = mainCamera.WorldToViewportPoint(nguiPos);
			transform.position = guiCamera.ViewportToWorldPoint(nguiPos);
		}
	}
}
