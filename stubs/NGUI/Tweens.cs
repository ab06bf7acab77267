// Stand-in for NGUI 2.x tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenAlpha) with the game's added
// per-frame callbacks (EnterFrameObject/EnterFrameFun, EnterFrameObject/EnterFrameFunction, EnterFrameReceiver/callEnterFrame).
// A tween plays while enabled: Update moves its factor over duration (after delay) and samples it; at the end of a Once tween
// it disables itself, then calls onFinished and eventReceiver's callWhenFinished by SendMessage with the tween as argument.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted;
	float mStartTime;
	float mDirection = 1f;
	float mFactor;
	float mLastReal;

	public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void OnEnable() { mLastReal = Time.realtimeSinceStartup; }

	// UI tweens run on real time by default, so they go on while the game's time scale is 0.
	void Update()
	{
		float real = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? real - mLastReal : Time.deltaTime;
		float time = ignoreTimeScale ? real : Time.time;
		mLastReal = real;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = 1f - Bounce(1f - val); break;
			case Method.BounceOut: val = Bounce(val); break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 1f / 2.75f) return 7.5625f * val * val;
		if (val < 2f / 2.75f) { val -= 1.5f / 2.75f; return 7.5625f * val * val + 0.75f; }
		if (val < 2.5f / 2.75f) { val -= 2.25f / 2.75f; return 7.5625f * val * val + 0.9375f; }
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	// Sets the direction and starts playing from the current factor (Reset rewinds to the start of that direction).
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		Play(mFactor > 0f ? mDirection < 0f : true);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public GameObject EnterFrameObject;
	public string EnterFrameFun;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
		if (EnterFrameObject != null && !string.IsNullOrEmpty(EnterFrameFun))
			EnterFrameObject.SendMessage(EnterFrameFun, this, SendMessageOptions.DontRequireReceiver);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

// MyUISlider and MyUISprite are kept for the receiver of callEnterFrame, which copies the tweened x scale onto them.
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public UISlider MyUISlider;
	public UISprite MyUISprite;
	public GameObject EnterFrameReceiver;
	public string callEnterFrame;

	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
		if (EnterFrameReceiver != null && !string.IsNullOrEmpty(callEnterFrame))
			EnterFrameReceiver.SendMessage(callEnterFrame, this, SendMessageOptions.DontRequireReceiver);
	}
}

// Fades the first widget found on this object or under it.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public GameObject EnterFrameObject;
	public string EnterFrameFunction;
	UIWidget mWidget;

	public float alpha
	{
		get { if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); return mWidget != null ? mWidget.alpha : 0f; }
		set { if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>(); if (mWidget != null) mWidget.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
		if (EnterFrameObject != null && !string.IsNullOrEmpty(EnterFrameFunction))
			EnterFrameObject.SendMessage(EnterFrameFunction, this, SendMessageOptions.DontRequireReceiver);
	}
}
