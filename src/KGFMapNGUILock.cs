/*
 * On click, toggles the map system's static mode and marks the click used, if a map system is
 * found.
 */
using UnityEngine;

public class KGFMapNGUILock : MonoBehaviour
{

	private void OnClick()
	{
        KGFMapSystem		ms = KGFAccessor.GetObject<KGFMapSystem>();
		
		if(ms != null)
		{
			ms.SetModeStatic(!ms.GetModeStatic());
            ms.SetClickUsed();
		}
	} //OnClick
} //KGFMapNGUILock
