/*
 * Toggles the map system's fullscreen mode on each click and marks the click used; the object
 * hides itself at startup.
 */
using UnityEngine;

public class KGFMapNGUIFullscreen : MonoBehaviour
{

	private void OnClick()
	{
        KGFMapSystem		ms = KGFAccessor.GetObject<KGFMapSystem>();
		
		if(ms != null)
		{
			ms.SetFullscreen(!ms.GetFullscreen());
            ms.SetClickUsed();
		}
	} //OnClick

    //---------------------------------------------
    private void         Awake()
    {
        // Deactivating on Awake keeps this button hidden until something re-enables its object.
        transform.gameObject.SetActive(false);
    } //Awake
} //KGFMapNGUIFullscreen
