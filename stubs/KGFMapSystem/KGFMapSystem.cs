// Stand-in for the KGF Map System (KGFAccessor, KGFMapSystem, KGFMapIcon) with the game's own additions (SetFullMapRect,
// SetCameraPos, ChangeScreenTakePhoto, SetMapIconActive, GetRoleLabel, AddSceneTaskIcon, ...) — keeps state, draws no map.
using UnityEngine;

public static class KGFAccessor
{
	public static T GetObject<T>() where T : Object
	{
		return Object.FindObjectOfType(typeof(T)) as T;
	}
}

public class KGFMapSystem : MonoBehaviour
{
	[System.Serializable] public class KGFDataViewport { public bool itsActive; public Camera itsCamera; }
	[System.Serializable] public class KGFDataFogOfWar { public bool itsActive; }
	[System.Serializable] public class KGFDataPhoto { public bool itsTakePhoto; }
	[System.Serializable] public class KGFDataAppearance { public bool itsIsDragMap = true; }
	[System.Serializable] public class KGFDataZoom { public float itsZoomMin = 10f; public float itsZoomMax = 100f; public float itsZoomChangeValue = 10f; public float itsZoomStartValue = 30f; }

	[System.Serializable]
	public class KGFDataMinimap
	{
		public KGFDataViewport itsViewport = new KGFDataViewport();
		public KGFDataFogOfWar itsFogOfWar = new KGFDataFogOfWar();
		public KGFDataPhoto itsPhoto = new KGFDataPhoto();
		public KGFDataAppearance itsAppearanceMiniMap = new KGFDataAppearance();
		public KGFDataAppearance itsAppearanceMap = new KGFDataAppearance();
		public KGFDataZoom itsZoomMap = new KGFDataZoom();
	}

	public KGFDataMinimap itsDataModuleMinimap = new KGFDataMinimap();
	public GameObject mainCamera;
	public GameObject itsRoleLabel;

	bool mFullscreen, mModeStatic, mClickUsed, mMapIconActive = true, mPhotoTaken, mFogInited;
	float mZoom = -1f;
	GameObject mTarget;
	Vector4 mFullMapRect;
	Vector3 mCameraPos;

	public bool GetFullscreen() { return mFullscreen; }
	public void SetFullscreen(bool fullscreen) { mFullscreen = fullscreen; }
	public bool GetModeStatic() { return mModeStatic; }
	public void SetModeStatic(bool modeStatic) { mModeStatic = modeStatic; }
	public void SetClickUsed() { mClickUsed = true; }
	public void SetTarget(GameObject target) { mTarget = target; }
	public void SetMapIconActive(bool active) { mMapIconActive = active; }
	public GameObject GetRoleLabel() { return itsRoleLabel; }
	// The game opens its area map by giving the full-map rectangle (MiniMapManage.SetShowFullMap): the map goes full screen.
	public Vector4 SetFullMapRect { set { mFullMapRect = value; mFullscreen = true; } }
	public Vector3 SetCameraPos { set { mCameraPos = value; } }

	// Zoom moves by itsZoomChangeValue within itsZoomMin..itsZoomMax, starting at itsZoomStartValue.
	public void ZoomIn() { Zoom(-itsDataModuleMinimap.itsZoomMap.itsZoomChangeValue); }
	public void ZoomOut() { Zoom(itsDataModuleMinimap.itsZoomMap.itsZoomChangeValue); }

	void Zoom(float change)
	{
		KGFDataZoom z = itsDataModuleMinimap.itsZoomMap;
		if (mZoom < 0f) mZoom = z.itsZoomStartValue;
		mZoom = Mathf.Clamp(mZoom + change, z.itsZoomMin, z.itsZoomMax);
	}

	// Turning the viewport on gives it a camera, as the map system makes one for it.
	public void SetViewportEnabled(bool enable)
	{
		KGFDataViewport vp = itsDataModuleMinimap.itsViewport;
		vp.itsActive = enable;
		if (enable && vp.itsCamera == null)
		{
			GameObject go = new GameObject("viewportcamera");
			go.transform.parent = transform;
			vp.itsCamera = go.AddComponent<Camera>();
		}
	}

	public void ChangeScreenTakePhoto() { mPhotoTaken = false; }
	public void StartTakePhoto() { if (itsDataModuleMinimap.itsPhoto.itsTakePhoto) mPhotoTaken = true; }
	public void InitFogOfWar() { mFogInited = itsDataModuleMinimap.itsFogOfWar.itsActive; }
	public void SaveFogOfWar() { }

	// A task marker at a world position.
	public KGFMapIcon AddSceneTaskIcon(Vector3 pos)
	{
		GameObject go = new GameObject("SceneTaskIcon");
		go.transform.position = pos;
		return go.AddComponent<KGFMapIcon>();
	}
}

public class KGFMapIcon : MonoBehaviour
{
	[System.Serializable]
	public class KGFDataMapIcon
	{
		public float itsIconScale = 1f;
		public Texture2D itsTextureIcon;
		public Color itsColor = Color.white;
		public bool itsVisible = true;
		public bool itsShowToolTip;
		public string itsToolTipText = "";
		public bool itsIsBlinking;
	}

	public KGFDataMapIcon itsDataMapIcon = new KGFDataMapIcon();

	public void SetTextureIcon(Texture2D texture) { itsDataMapIcon.itsTextureIcon = texture; }
	public void SetVisibility(bool visible) { itsDataMapIcon.itsVisible = visible; }
	public void SetColor(Color color) { itsDataMapIcon.itsColor = color; }
	public void SetShowToolTip(bool show) { itsDataMapIcon.itsShowToolTip = show; }
	public void SetToolTipText(string text) { itsDataMapIcon.itsToolTipText = text; }
	public void SetIsBlinking(bool blinking) { itsDataMapIcon.itsIsBlinking = blinking; }
}
