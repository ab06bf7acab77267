// Stand-in for NGUI 2.x NGUITools (AddChild, AddWidget, AddSprite, PlaySound, soundVolume) — plays through the engine stand-in's AudioSource.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	// One-shot on an AudioSource beside the listener (or the main camera), scaled by soundVolume.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		GameObject go = listener != null ? listener.gameObject : (Camera.main != null ? Camera.main.gameObject : null);
		if (go == null) return null;
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null) source = go.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// One above the deepest widget already under the object.
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		child.transform.localScale = new Vector3(100f, 100f, 1f);
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}
}
