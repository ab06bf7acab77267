/*
 * Shakes the main camera in two ways: CameraShake jitters the camera's viewport rectangle, and the
 * other coroutines add oscillating offsets to a copy of the projection matrix captured in Start,
 * then call ResetProjectionMatrix when done. Each Start* method writes a preset into the shared
 * amplitude, decrement, speed and time fields and starts one coroutine. That coroutine counts time
 * down and shrinks the amplitudes by a fixed step every frame. Because these fields are shared,
 * several starters call StopAllCoroutines first so only one coroutine changes them. Start must run
 * before any projection shake so oProjection holds the base matrix.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// Holds its own defaults for the same set of shake parameters that HandleShakeCamera keeps as
/// fields.
/// </summary>
public class shakeInfo
{
	public float hzhenfu = 0.2f;

	public float vzhenfu = 0.05f;

	public float hzhenfuSub = 0.02f;

	public float vzhenfuSub = 0.005f;
	public float SuoFangzhenfu; //缩放
	public float SuoFangzhenfuSub; //缩放
	public float SuoFangSpeed;

	public float time = 0.8f;

	public float speed = 30f;
}
public class HandleShakeCamera : MonoBehaviour
{
	/// <summary>
	/// Projection matrix of Camera.main read in Start; every frame a shake copies it and adds
	/// offsets, so offsets never build up across frames.
	/// </summary>
	private Matrix4x4 oProjection;
	private float shakeTime;
	//抖动的实现
	public static bool isshakeCamera = false;
	public Camera cam;

	/// <summary>
	/// Inspector switches for OtherShake: each flag adds a cosine term to the matrix element of the
	/// same name, and the s-suffixed ones add a sine term; both kinds can add to the same element.
	/// </summary>
	public bool m02;
	public bool m12;

	public bool m00;
	public bool m01;
	public bool m10;
	public bool m11;

	public bool m02s;
	public bool m12s;

	public bool m00s;
	public bool m01s;
	public bool m10s;
	public bool m11s;
	/// <summary>
	/// CameraShake re-randomizes the viewport when frameTime exceeds 1/fps = 0.0005 s, which a
	/// normal frame time already exceeds, so in practice it changes every frame.
	/// </summary>
	private float fps = 2000f;

	private float frameTime = 0.003f;

	/// <summary>
	/// Largest viewport offset per axis, in normalized viewport units.
	/// </summary>
	private float shakeDelta = 0.00005f;

	/// <summary>
	/// Horizontal amplitude added to projection m02, which shifts the image sideways; the Sub
	/// fields are subtracted once per frame, not per second, so how long a shake lasts depends on
	/// frame rate.
	/// </summary>
	public float hzhenfu = 0.05f;

	public float vzhenfu = 0.05f;

	public float hzhenfuSub = 0.001f;

	public float vzhenfuSub = 0.001f;

	public float SuoFangzhenfu = 0.05f;//缩放值
	public float SuoFangzhenfuSub = 0.001f;//缩放值

	public float SuoFangSpeed = 25f;

	/// <summary>
	/// Seconds left for the running projection shake; coroutines count it down and stop once it is
	/// zero or below.
	/// </summary>
	public float time = 2f;

	/// <summary>
	/// Rate in radians per second applied to Time.time inside Cos and Sin.
	/// </summary>
	public float speed = 25f;

	private Vector3 originPosition;

	public Quaternion originRotation;

	public float shake_decay;

	public float shake_intensity;

	private shakeInfo info;
	
	void Start ()
	{
		oProjection = Camera.main.projectionMatrix;
		cam = Camera.main;
	}
	/// <summary>
	/// Runs CameraShake for a fixed 2 seconds.
	/// </summary>
	public void StartShakeCamera(float shakeTime,float range)
	{
		StartCoroutine(CameraShake(2F,range));


	}
	/// <summary>
	/// The local shakeTime counts down by the frame time; on the frame it reaches zero the viewport
	/// goes back to the full screen rectangle (0,0,1,1).
	/// </summary>
	public IEnumerator CameraShake(float shakeTime,float range)
	{
		while(shakeTime > 0)
		{
			shakeTime-=Time.deltaTime;
			if(shakeTime<=0){
				cam.rect = new Rect(0,0,1,1);
			}
			else
			{
				frameTime+=Time.deltaTime;
				if(frameTime>1/fps){
					frameTime = 0;
					// -1+2*Random.value lies in [-1,1], so x and y each land within ±shakeDelta;
					// e.g. a value of 0.75 gives 0.5*0.00005 = 0.000025.
					cam.rect = new Rect(shakeDelta*(-1+2*UnityEngine.Random.value), shakeDelta*(-1+2*UnityEngine.Random.value), 1, 1);
				}
			}
			
			yield return 0;
		}
	}
		
	
	// Update is called once per frame
	public void Update () 
	{
	}
	/// <summary>
	/// Uses whatever amplitude and time values the fields currently hold, together with the
	/// m00…m12s flags, without setting a preset or stopping other coroutines.
	/// </summary>
	public void StartShake()
	{
		this.StartCoroutine(	OtherShake());
	}
	/// <summary>
	/// Per-frame decay here: horizontal 0.03 minus 0.003 reaches about zero after 10 frames,
	/// vertical 0.1/0.002 after about 50 and zoom 0.02/0.001 after about 20, while time ends the
	/// shake after 1 second; an amplitude below zero just stops contributing.
	/// </summary>
	public void CymStartShake()
	{

		 hzhenfu = 0.03f;
		 vzhenfu = 0.1f;
		 vzhenfuSub = 0.002f;
		 hzhenfuSub = 0.003f;
		
		 SuoFangSpeed = 25f;
		 SuoFangzhenfu = 0.02f;
		 SuoFangzhenfuSub = 0.001f;
		 time = 1.0f;
		 speed = 25f;

		this.StartCoroutine(	CuiYanMenTXShake());
	}
	IEnumerator CuiYanMenTXShake()
	{
		while(time > 0)
		{ 
			time-= Time.deltaTime;
			
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;
			SuoFangzhenfu -= SuoFangzhenfuSub;
			
			
			Matrix4x4 p = oProjection;
			
			if(hzhenfu >=0)
			{
				// m02 and m12 share the same cosine phase, so the image moves back and forth along
				// one diagonal line.
				p.m02 +=  Mathf.Cos(Time.time*speed) *hzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m12 += Mathf.Cos(Time.time*speed) *vzhenfu;
			}
			if(SuoFangzhenfu >=0)
			{
				// Zoom uses Sin at its own rate SuoFangSpeed, whereas WXCShake uses Cos.
				p.m00 += Mathf.Sin(Time.time*SuoFangSpeed) *SuoFangzhenfu;
			}
			
			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}
	/// <summary>
	/// With a zoom decrement of 0.01, the 0.02 zoom amplitude is gone after about two frames.
	/// </summary>
	public void StartWXCShake()
	{
		
		 hzhenfu = 0.02f;
		 vzhenfu = 0.03f;
		 vzhenfuSub = 0.0015f;
		 hzhenfuSub = 0.0025f;
		
		 SuoFangSpeed = 25f;
		 SuoFangzhenfu = 0.02f;
		 SuoFangzhenfuSub = 0.01f;
		 time = 0.8f;
		 speed = 22f;

		StopAllCoroutines();
		this.StartCoroutine(	WXCShake());
	}

	/// <summary>
	/// Quieter 0.5-second preset for the same WXCShake coroutine.
	/// </summary>
	public void StartWXCQShake()
	{
		
		hzhenfu = 0.005f;
		vzhenfu = 0.015f;
		vzhenfuSub = 0.001f;
		hzhenfuSub = 0.001f;
		
		SuoFangSpeed = 25f;
		SuoFangzhenfu = 0.01f;
		SuoFangzhenfuSub = 0.005f;
		time = 0.5f;
		speed = 22f;
		
		StopAllCoroutines();
		this.StartCoroutine(	WXCShake());
	}
	
	/// <summary>
	/// CommonShake1 reads only vzhenfu: 0.04 decaying by 0.0008 fades after about 50 frames, after
	/// which the base projection is drawn until the 2 seconds run out; speed 110 gives a fast
	/// wobble.
	/// </summary>
	public void StartCommonShake1()
	{
		
		hzhenfu = 0.04f;
		vzhenfu = 0.04f;
		vzhenfuSub = 0.0008f;
		hzhenfuSub = 0.0008f;
		
		SuoFangSpeed = 25f;
		SuoFangzhenfu = 0.01f;
		SuoFangzhenfuSub = 0.005f;
		time = 2f;
		speed = 110f;

		StopAllCoroutines();
		this.StartCoroutine(	CommonShake1());
	}
	public void StartCommonShake2()
	{
		
		hzhenfu = 0.04f;
		vzhenfu = 0.04f;
		vzhenfuSub = 0.0008f;
		hzhenfuSub = 0.0008f;
		
		SuoFangSpeed = 25f;
		SuoFangzhenfu = 0.01f;
		SuoFangzhenfuSub = 0.005f;
		time = 2f;
		speed = 80f;

		StopAllCoroutines();
		this.StartCoroutine(	CommonShake2());
	}

	IEnumerator WXCShake()
	{
		while(time > 0)
		{ 
			time-= Time.deltaTime;
			
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;
			SuoFangzhenfu -= SuoFangzhenfuSub;
			
			
			Matrix4x4 p = oProjection;
			
			if(hzhenfu >=0)
			{
				p.m02 += Mathf.Cos (Time.time*speed) * hzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m12 += Mathf.Cos (Time.time*speed)  * vzhenfu;
			}
			if(SuoFangzhenfu >=0)
			{
				p.m00 += Mathf.Cos (Time.time*SuoFangSpeed)  * SuoFangzhenfu;
			}
			
			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}
	//-------------------------------------------------------------
	public void StartLYZ_DoorShake(bool control)
	{
		float hShake = 0f;
		float vShake = 0f;
		if(control)
		{
			hShake = 0.0015f;
			vShake = 0.001f;
			
			hzhenfu = 0f;
			vzhenfu = 0f;
			vzhenfuSub = 0f;
			hzhenfuSub = 0f;
			
			speed = 20f;
			time = 20f;
		}
		else
		{
			time = 0.8f;
			hzhenfu = 0.01f;
			vzhenfu = 0.012f;
			vzhenfuSub = 0.0008f;
			hzhenfuSub = 0.0008f;
			
			StopAllCoroutines();
		}
		
		this.StartCoroutine(LYZDShake(control,hShake,vShake));
	}
	
	/// <summary>
	/// When contr is set, t grows by 1.2 per second, so hzhenfu and vzhenfu lerp from 0 to the
	/// maxima in about 0.83 s and then hold, since their Sub values are 0.
	/// </summary>
	IEnumerator LYZDShake(bool contr, float maxHzhenfu, float maxVzhenfu)
	{
		
		float t = 0;
		while(time > 0)
		{
			if(contr)
			{
				t += Time.deltaTime * 1.2f;
				hzhenfu = Mathf.Lerp(0f, maxHzhenfu, t);
				vzhenfu = Mathf.Lerp(0f, maxVzhenfu, t);
			}
			
			time-= Time.deltaTime;
			
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;
			SuoFangzhenfu -= SuoFangzhenfuSub;
			
			
			Matrix4x4 p = oProjection;
			
			if(hzhenfu >=0)
			{
				p.m02 += Mathf.Cos (Time.time*speed) * hzhenfu;
			}
			if(vzhenfu >=0)
			{
				// Cos horizontally and Sin vertically at the same rate trace a small ellipse
				// rather than a line.
				p.m12 += Mathf.Sin (Time.time*speed) * vzhenfu;
			}
			
			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}
	
	
	/// <summary>
	/// m12 shifts the image vertically and m10 shears it, driven by Cos and Sin of the same phase.
	/// </summary>
	private IEnumerator CommonShake1()
	{
		while(time > 0)
		{ 
			time-= Time.deltaTime;
			Matrix4x4 p = oProjection;
			
			if(vzhenfu >=0)
			{
				p.m12 += Mathf.Cos (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m10 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;

			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}
	
	/// <summary>
	/// Adds m01 (shear) and m11 (vertical scale) to the CommonShake1 terms, all scaled by vzhenfu.
	/// </summary>
	private IEnumerator CommonShake2()
	{
		while(time > 0)
		{ 
			time-= Time.deltaTime;
			Matrix4x4 p = oProjection;
			
			if(vzhenfu >=0)
			{
				p.m12 += Mathf.Cos (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m10 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m01 += Mathf.Sin (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0)
			{
				p.m11 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;
			
			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}

	/// <summary>
	/// Only the flags set in the inspector contribute; with none set, the base projection is
	/// applied until time runs out.
	/// </summary>
	IEnumerator OtherShake()
	{
		while(time > 0)
		{ 
			time-= Time.deltaTime;
			
			hzhenfu -= hzhenfuSub;
			vzhenfu -= vzhenfuSub;
			
			
			Matrix4x4 p = oProjection;
			
			if(vzhenfu >=0 && m00)
			{
				p.m00 += Mathf.Cos (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0  && m01)
			{
				p.m01 += Mathf.Cos (Time.time*speed)  * vzhenfu;
			}
			if(hzhenfu >=0 && m02)
			{
				p.m02 += Mathf.Cos (Time.time*speed)  * hzhenfu;
			}
			if(vzhenfu >=0 && m10)
			{
				p.m10 += Mathf.Cos (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0 && m11)
			{
				p.m11 += Mathf.Cos (Time.time*speed)  * vzhenfu;
			}
			if(vzhenfu >=0 && m12)
			{
				p.m12 += Mathf.Cos (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0 && m12s)
			{
				p.m12 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			if(vzhenfu >=0 && m00s)
			{
				p.m00 += Mathf.Sin (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0 && m01s)
			{
				p.m01 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			if(vzhenfu >=0 && m10s)
			{
				p.m10 += Mathf.Sin (Time.time*speed) * vzhenfu;
			}
			if(vzhenfu >=0 && m11s)
			{
				p.m11 += Mathf.Sin (Time.time*speed)  * vzhenfu;
			}
			if(hzhenfu >=0 && m02s)
			{
				p.m02 += Mathf.Sin (Time.time*speed)  * hzhenfu;
			}
			
			Camera.main.projectionMatrix = p;
			yield return 0;
		}
		Camera.main.ResetProjectionMatrix();
	}
	/// <summary>
	/// Records the current pose and sets shake_intensity and shake_decay; no coroutine is started
	/// here.
	/// </summary>
	public void FightShakeCamera()
	{
		originPosition = transform.position;
		originRotation = transform.rotation;
	 	shake_intensity = .03f;
		shake_decay = 0.002f;
	}
}
