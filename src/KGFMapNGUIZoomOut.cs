/*
 * On click, zooms the map system out and marks the click used; without a map system nothing
 * happens.
 */
using UnityEngine;

public class KGFMapNGUIZoomOut : MonoBehaviour
{

	private void OnClick()
	{
        KGFMapSystem		ms = KGFAccessor.GetObject<KGFMapSystem>();
		
		if(ms != null)
		{
			ms.ZoomOut();
            ms.SetClickUsed();
		}
	} //OnClick
} //KGFMapNGUIZoomOut
