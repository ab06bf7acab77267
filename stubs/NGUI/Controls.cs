// Stand-in for NGUI 2.x controls (UIInput, UISlider, UICheckbox, UIPopupList, UIImageButton, UIButtonMessage, UIButtonTween,
// UIGrid, UIAnchor) — they keep their values and tell their receivers of changes; they react to the NGUI messages
// (OnClick, OnHover, OnPress, OnSelect, OnInput) that whoever plays the user sends.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public string defaultText = "";
	public int maxChars;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; UpdateLabel(); } }

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	void Awake() { if (label == null) label = GetComponentInChildren<UILabel>(); }

	void OnSelect(bool isSelected) { UpdateLabel(); }

	// Typed characters: '\b' deletes the last one, Enter submits, the rest are appended up to maxChars.
	void OnInput(string input)
	{
		foreach (char c in input)
		{
			if (c == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
			else if (c == '\r' || c == '\n')
			{
				if (onSubmit != null) onSubmit(mText);
				GameObject target = eventReceiver != null ? eventReceiver : gameObject;
				if (!string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
			}
			else if (c >= ' ' && (maxChars <= 0 || mText.Length < maxChars)) mText += c;
		}
		UpdateLabel();
	}

	// An empty, unselected input shows its default text.
	void UpdateLabel()
	{
		if (label != null) label.text = (mText.Length == 0 && !selected) ? defaultText : mText;
	}
}

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Transform thumb;
	public int numberOfSteps;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;
	[SerializeField] float mValue = 1f;

	// Clamped to 0..1 and snapped to numberOfSteps when set; a change goes to onValueChange and the receiver.
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			if (onValueChange != null) onValueChange(mValue);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	public Transform radioButtonRoot;
	[SerializeField] bool mChecked; // unchecked until set
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			// Before Start a value is only kept; Start tells it, as NGUI's does.
			if (!mStarted) { mChecked = value; return; }
			if (mChecked == value) return;
			// Checking one box of a radio group unchecks the others under the same root.
			if (value && radioButtonRoot != null)
				foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
					if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.isChecked = false;
			mChecked = value;
			if (onStateChange != null) onStateChange(mChecked);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start() { mStarted = true; mChecked = !mChecked; isChecked = !mChecked; }

	void OnClick()
	{
		if (enabled && (!mChecked || radioButtonRoot == null)) isChecked = !mChecked;
	}
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;
	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (onSelectionChange != null) onSelectionChange(mSelectedItem);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	// As NGUI's, Start tells the selection held (or picks the first item).
	void Start()
	{
		string s = mSelectedItem;
		mSelectedItem = null;
		selection = string.IsNullOrEmpty(s) && items.Count > 0 ? items[0] : s;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }

	void SetSprite(string sp)
	{
		if (!enabled || target == null) return;
		target.spriteName = sp;
		target.MakePixelPerfect();
	}

	void OnHover(bool isOver) { SetSprite(isOver ? hoverSprite : normalSprite); }
	void OnPress(bool pressed) { SetSprite(pressed ? pressedSprite : normalSprite); }
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnHover(bool isOver) { if (isOver ? trigger == Trigger.OnMouseOver : trigger == Trigger.OnMouseOut) Send(); }
	void OnPress(bool isPressed) { if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease) Send(); }
	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }

	// Calls functionName on the target (or on this object) with this object as argument.
	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonTween : MonoBehaviour
{
	public enum Trigger { OnClick, OnHover, OnPress, OnDoubleClick }

	public GameObject tweenTarget;
	public Trigger trigger = Trigger.OnClick;
	public bool resetOnPlay;

	void OnClick() { if (trigger == Trigger.OnClick) Play(true); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Play(true); }
	void OnHover(bool isOver) { if (trigger == Trigger.OnHover) Play(isOver); }
	void OnPress(bool isPressed) { if (trigger == Trigger.OnPress) Play(isPressed); }

	// Plays the target's tweens forward (or back) while this component is enabled.
	public void Play(bool forward)
	{
		if (!enabled) return;
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in go.GetComponents<UITweener>())
		{
			tw.Play(forward);
			if (resetOnPlay) tw.Reset();
		}
	}
}

// Lays its children out in a grid of cellWidth x cellHeight cells, maxPerLine to a row (or column), when repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Keeps the screen side it anchors to; there is no screen to place it on.
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset;
}
