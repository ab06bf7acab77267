/*
 * Drives a bar-like display by tweening this object's x scale and copying that scale each frame
 * into an optional slider and up to two sprite fills. Setting CurrentUIValue either animates
 * through PlayTween or, for a rise above the last finished value, jumps straight there through
 * SetCurrentEffectValue. The self-created TweenScale calls CallEnterFrame every frame and
 * SendEventToChild on finish, which records saveUIValue and forwards a message to
 * eventReceiverObj. The two effect flags let one sprite trail the animated scale while the other
 * snaps to the target.
 */
using UnityEngine;

public class MyTweenScale : MonoBehaviour
{
	public TweenScale MyTween = null;
	
	public UISlider MySlider;//直接挂在有MySlider的物体上面
	public UISprite MySprite;//一般挂在底图上，不能挂在使用特效的图片上
	public UISprite CutSpObj;//播放特效的图片对象
	
	public UITweener.Style style = UITweener.Style.Once;
	public UITweener.Method method = UITweener.Method.EaseOut;
	
	public GameObject eventReceiverObj;//事件接收对象
	public string callWhenFinishedFun;//播放完成后 调用的方法
	public float TweenDuration = 1.0f;//播放特校时间
	
	public Vector3 FromStart = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 ToEnd = new Vector3(1.0f, 1.0f, 1.0f);
	
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0,0,0,1),new Keyframe(1,1,1,0));
	
	public bool isSpUseEffect = false;
	public bool isCutSpUseEffect = false;
	
	public float saveTweenValue;
	public float saveUIValue;
	
	private void Awake()
	{
		// A TweenScale assigned beforehand is used as is; only one created here is wired to the
		// per-frame and finish callbacks below.
		if(MyTween != null)return;//脚本中绑定的就按照脚本规则使用，不再添加其他Effect
		
		MyTween = gameObject.AddComponent<TweenScale>();
		
		MyTween.MyUISlider = MySlider;
		MyTween.MyUISprite = MySprite;
		
		MyTween.callEnterFrame = "CallEnterFrame";
		MyTween.EnterFrameReceiver = gameObject;
		
		MyTween.animationCurve = animationCurve;
		
		MyTween.eventReceiver = gameObject;
		MyTween.callWhenFinished = "SendEventToChild";
		
		MyTween.method = method;
		MyTween.style = style;
		MyTween.duration = TweenDuration;
		MyTween.from = FromStart;
		MyTween.to = ToEnd;
		MyTween.Play(true);
		MyTween.Reset();
	}
	
	private float _CurrentUIValue = 0.2f;
	public float CurrentUIValue
	{
		set
		{
			_CurrentUIValue = value;
			// saveUIValue stays 0 until a tween first finishes, so early sets always animate.
			// Example: with saveUIValue 0.5, setting 0.8 jumps at once, while setting 0.3 tweens
			// the x scale down to 0.3.
			if(saveUIValue != 0 && saveUIValue < value) 
			{
				SetCurrentEffectValue(value);
				saveUIValue = value;
			}
			else
			{
				PlayTween();
			}
		}
		get
		{
			return _CurrentUIValue;
		}
	}
	
	/// <summary>
	/// 播放特效
	/// </summary>
	private void PlayTween()
	{
		FromStart = gameObject.transform.localScale;
		
		// Only x carries the value; y and z keep their current scale.
		ToEnd = new Vector3(CurrentUIValue, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
		
		if(MyTween == null)
		{
			return;
		}
		
		MyTween.animationCurve = animationCurve;
		
		MyTween.method = method;
		MyTween.style = style;
		MyTween.duration = TweenDuration;
		MyTween.from = FromStart;
		MyTween.to = ToEnd;
		MyTween.Play(true);
		MyTween.Reset();
	}
	
	private void CallEnterFrame()
	{
		if(MySlider != null)
		{
			MySlider.sliderValue = gameObject.transform.localScale.x;
		}
		
		if(MySprite != null)
		{
			if(isSpUseEffect)
			{
				if(saveUIValue < CurrentUIValue && saveUIValue != 0)
				{
					MySprite.fillAmount = CurrentUIValue;
				}
				else
				{
					MySprite.fillAmount = gameObject.transform.localScale.x;
					saveTweenValue = MySprite.fillAmount;
				}
			}
			else
			{
				MySprite.fillAmount = CurrentUIValue;
			}
		}
		
		if(CutSpObj != null)
		{
			if(isCutSpUseEffect)
			{
				if(CutSpObj.fillAmount != CurrentUIValue)
				{
					// With the effect on, drops snap to the target while rises follow the animated
					// x scale, e.g. going from 0.8 to 0.3 cuts CutSpObj straight to 0.3 as
					// MySprite trails down with the scale.
					if(CutSpObj.fillAmount > CurrentUIValue)
					{
						CutSpObj.fillAmount = CurrentUIValue;
					}
					else
					{
						CutSpObj.fillAmount = gameObject.transform.localScale.x;
					}
				}
			}
			else
			{
				CutSpObj.fillAmount = CurrentUIValue;
			}
		}
	}
	
	private void SendEventToChild()
	{
		// Stored before notifying, so the next CurrentUIValue set compares against the value just
		// reached; the receiver gets this component as its argument and need not have the method.
		saveUIValue = CurrentUIValue;
		if(eventReceiverObj != null && !string.IsNullOrEmpty(callWhenFinishedFun))
		{
			eventReceiverObj.SendMessage(callWhenFinishedFun, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void InitGameObjectScale()
	{
		gameObject.transform.localScale = new Vector3(1.0f, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
	}
	
	public void SetCurrentEffectValue(float num)
	{
		if(MySlider != null)
		{
			MySlider.sliderValue = num;
		}
		
		if(MySprite != null)
		{
			MySprite.fillAmount = num;
		}
		
		if(CutSpObj != null)
		{
			CutSpObj.fillAmount = num;
		}
	}
	
}
