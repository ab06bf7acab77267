// Stand-in for UnityEngine (Unity 4 API): Camera with real projection maths — not the real engine; keeps state, draws nothing.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
		public int cullingMask = -1;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public TransparencySortMode transparencySortMode;
		bool m_CustomProjection;
		Matrix4x4 m_Projection;

		public static Camera main
		{
			// Any object tagged MainCamera is taken, and the result is null if that object has no
			// Camera; Unity returns the first enabled camera with that tag.
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; }
		}

		public float pixelWidth { get { return rect.width * (targetTexture != null ? targetTexture.width : Screen.width); } }
		public float pixelHeight { get { return rect.height * (targetTexture != null ? targetTexture.height : Screen.height); } }
		public float aspect { get { float h = pixelHeight; return h > 0 ? pixelWidth / h : 1f; } }

		public Matrix4x4 projectionMatrix
		{
			get { return m_CustomProjection ? m_Projection : orthographic ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane) : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set { m_Projection = value; m_CustomProjection = true; }
		}
		public void ResetProjectionMatrix() { m_CustomProjection = false; }

		// Half extents of the view at distance z (camera space, +z forward, left-handed as Unity).
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (p - t.position);
			Vector2 hs = HalfSize(l.z);
			if (hs.y == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + 0.5f * l.x / hs.x, 0.5f + 0.5f * l.y / hs.y, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Transform t = transform;
			Vector2 hs = HalfSize(v.z);
			return t.position + t.rotation * new Vector3((v.x - 0.5f) * 2f * hs.x, (v.y - 0.5f) * 2f * hs.y, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			float pw = pixelWidth, ph = pixelHeight, sw = targetTexture != null ? targetTexture.width : Screen.width, sh = targetTexture != null ? targetTexture.height : Screen.height;
			return new Vector3(pw > 0 ? (s.x - rect.x * sw) / pw : 0f, ph > 0 ? (s.y - rect.y * sh) / ph : 0f, s.z);
		}
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }

		// Nothing is drawn: a render into a target only clears it, as an empty scene would.
		public void Render()
		{
			if (targetTexture != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
				targetTexture.Fill(backgroundColor);
		}
	}
}
