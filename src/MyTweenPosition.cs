/*
 * Moves this object vertically to show a chosen digit, using a TweenPosition it adds to itself.
 * Awake records the absolute local y of each child into floatList in order, so child n gives the
 * stop for digit n. It then plays a tween that does not move. Setting CurrentNumverValue to a new
 * value tweens from the current local position to that stop's y over TweenDuration, with the
 * configured curve, method and style.
 */
using UnityEngine;

public class MyTweenPosition : MonoBehaviour
{
	public float TweenDuration = 1;

	private TweenPosition MyTween;
	public UITweener.Style style;
	public UITweener.Method method = UITweener.Method.EaseOut;

	public Vector3 FromStart = new Vector3(0,0,0);
	public Vector3 ToEnd = new Vector3(0, 0, 0);
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1f), new Keyframe(1, 1, 1f, 0f));

	private int _CurrentNumverValue = 0;
	private float CurrentPosIndex = 0;

	/// <summary>
	/// Ten slots, one stop for each digit 0 to 9.
	/// </summary>
	float[] floatList = new float[10];



	private void Awake()
	{
		
		Transform[] GridItemObjs = this.gameObject.GetComponentsInChildren<Transform>();
		for (int i = 0; i < GridItemObjs.Length; ++i)
		{
			Transform tartgetObj = GridItemObjs[i];
			// The object itself comes first in GetComponentsInChildren and is skipped, so element
			// i fills slot i-1; more than ten descendants will not fit.
			if (tartgetObj.name == transform.name)
				continue;
			float value = tartgetObj.localPosition.y;
			if (value < 0)
			{
				// Negated, so a child at y -40 gives a stop of 40.
				value = value* -1;
			}

			floatList[i - 1] = value;
		}

		FromStart = gameObject.transform.localPosition;
		ToEnd = gameObject.transform.localPosition;

		// The starting stop is digit 0's.
		CurrentPosIndex = floatList[0];

		if (MyTween != null)
			return;
		MyTween = gameObject.AddComponent<TweenPosition>();

		MyTween.method = this.method;
		MyTween.style = this.style;

		MyTween.from = FromStart;
		MyTween.to = ToEnd;

		MyTween.animationCurve = animationCurve;
		MyTween.duration = TweenDuration;
		MyTween.Play(true);
		MyTween.Reset();

	}

	public int CurrentNumverValue
	{
		set
		{
			// An equal value skips the tween; since the field starts at 0, setting 0 first does
			// not move. The value must be 0 to 9 to index floatList.
			if (this.CurrentNumverValue != value)
			{
				_CurrentNumverValue = value;
				CurrentPosIndex = floatList[value];
				this.PlayFrame();
			}
		}
		get
		{
			return _CurrentNumverValue;
		}
	}


	private void PlayFrame()
	{

		FromStart = gameObject.transform.localPosition;
		ToEnd = new Vector3()
		{
			x = gameObject.transform.localPosition.x,
			y = CurrentPosIndex,
			z = gameObject.transform.localPosition.z
		}
		;

		MyTween.method = this.method;
		MyTween.style = this.style;

		MyTween.from = FromStart;
		MyTween.to = ToEnd;

		MyTween.animationCurve = animationCurve;
		MyTween.duration = TweenDuration;
		MyTween.Play(true);
		MyTween.Reset();


	}

}
