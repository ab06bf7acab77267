/*
 * On click, zooms the map system in and marks the click used; without a map system nothing
 * happens.
 */
using UnityEngine;

public class KGFMapNGUIZoomIn : MonoBehaviour
{

	private void OnClick()
	{
        KGFMapSystem		ms = KGFAccessor.GetObject<KGFMapSystem>();
		
		if(ms != null)
		{
			ms.ZoomIn();
            ms.SetClickUsed();
		}
	} //OnClick
} //KGFMapNGUIZoomIn
