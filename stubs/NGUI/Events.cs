// Stand-in for NGUI 2.x event plumbing (UICamera, UIEventListener, UICursor). NGUI delivers its events by SendMessage
// (OnClick, OnDoubleClick, OnHover(bool), OnPress(bool), OnSelect(bool), OnScroll(float), OnDrag(Vector2), OnDrop(GameObject),
// OnInput(string), OnSubmit, OnKey(KeyCode)); whoever plays the user (host, tests) sends them, e.g. UICamera.Notify(go, "OnClick", null).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;
	public static int currentTouchID = -1;

	static GameObject mSelected;

	// Changing the selection tells the old object OnSelect(false) and the new one OnSelect(true).
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void StringDelegate(GameObject go, string text);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public object parameter;
	public VoidDelegate onSubmit, onClick, onDoubleClick;
	public BoolDelegate onHover, onPress, onSelect;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public StringDelegate onInput;
	public KeyCodeDelegate onKey;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
	void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }
	void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// The drag cursor: a sprite under this object that takes the dragged item's image until Clear puts its own back.
public class UICursor : MonoBehaviour
{
	static UICursor mInstance;
	UISprite mSprite;
	UIAtlas mAtlas;
	string mSpriteName;

	void Awake() { mInstance = this; }
	void OnDestroy() { if (mInstance == this) mInstance = null; }

	void Start()
	{
		mSprite = GetComponentInChildren<UISprite>();
		if (mSprite != null) { mAtlas = mSprite.atlas; mSpriteName = mSprite.spriteName; }
	}

	public static void Set(UIAtlas atlas, string sprite)
	{
		if (mInstance == null || mInstance.mSprite == null) return;
		mInstance.mSprite.atlas = atlas;
		mInstance.mSprite.spriteName = sprite;
		mInstance.mSprite.MakePixelPerfect();
	}

	public static void Clear()
	{
		if (mInstance != null) Set(mInstance.mAtlas, mInstance.mSpriteName);
	}
}
