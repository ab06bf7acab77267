// Stand-in for NGUI 2.x widgets (UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIFont, UIPanel) — keeps their state, draws nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	// Rounds the position to whole pixels; the widgets below also size themselves to their image.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public UIFont font;
	public int lineWidth;
	public int maxLineCount;
	public bool supportEncoding = true;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Printed size in units of the font size (x: widest line, y: line count). The label's x scale is its font size in
	// pixels and lineWidth wraps in pixels; there are no glyph metrics, so a CJK character counts 1 and any other 0.5.
	public Vector2 relativeSize
	{
		get
		{
			string s = supportEncoding ? System.Text.RegularExpressions.Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "") : mText;
			float size = Mathf.Abs(transform.localScale.x);
			float wrap = (lineWidth > 0 && size > 0f) ? lineWidth / size : 0f;
			float widest = 0f, w = 0f;
			int lines = 1;
			foreach (char c in s)
			{
				if (c == '\n') { lines++; w = 0f; continue; }
				float cw = c >= 0x2E80 ? 1f : 0.5f;
				if (wrap > 0f && w + cw > wrap && w > 0f) { lines++; w = 0f; }
				w += cw;
				if (w > widest) widest = w;
			}
			if (maxLineCount > 0 && lines > maxLineCount) lines = maxLineCount;
			return new Vector2(widest, lines);
		}
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	UIAtlas mAtlas;
	// Missing art: a sprite whose atlas was set in the absent scene or prefab uses a blank atlas.
	public UIAtlas atlas { get { return mAtlas ?? (mAtlas = UIAtlas.blank); } set { mAtlas = value; } }
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	// Simple and filled sprites take the pixel size of their atlas entry, when the atlas knows it.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(mSpriteName) : null;
		if (sp != null && (type == Type.Simple || type == Type.Filled) && sp.outer.width > 0f && sp.outer.height > 0f)
			transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mainTexture != null && mainTexture.width > 0 && mainTexture.height > 0)
			transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
	}
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	static UIAtlas sBlank;
	internal static UIAtlas blank { get { return sBlank != null ? sBlank : (sBlank = (UIAtlas)Resources.Load("UIAtlas", typeof(UIAtlas))); } }

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
