/*
 * Runs a row of shop tabs, each child an image button with a marker sprite, so that one tab shows
 * as selected. InitAwake indexes buttons and markers by the number after the first six characters
 * of each child's name and records tab 0's y as the shared base height. SetImgButtonStates then
 * presses, lowers and locks the chosen tab while restoring all the others. InitButton undoes only
 * the current one, and SetIndexShowItemList selects a tab by index at the end of the frame.
 */
using UnityEngine;

public class ShopTitleManage : MonoBehaviour
{
	/// <summary>
	/// Keyed 0 to Count-1; SetImgButtonStates walks those keys, so the child names must be numbered
	/// that way.
	/// </summary>
	private System.Collections.Hashtable btnList = new System.Collections.Hashtable();

	private System.Collections.Hashtable spNameList = new System.Collections.Hashtable();

	private float saveOldPos;

	private int saveCount;

	private UIImageButton currBtn;

	private UISprite currSp;

	public void InitAwake()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			UIImageButton component = child.GetComponent<UIImageButton>();
			int key = int.Parse(component.name.Substring(6, component.name.Length - 6));
			btnList.Add(key, component);
			UISprite component2 = child.Find("Sprite").GetComponent<UISprite>();
			component2.gameObject.SetActive(false);
			spNameList.Add(key, component2);
		}
		// Every unselected tab is placed at this y; it needs a child numbered 0.
		saveOldPos = (btnList[0] as UIImageButton).transform.localPosition.y;
	}

	public void OnChangeItemList(GameObject go)
	{
		int index = int.Parse(go.name.Substring(6, go.name.Length - 6));
		SetImgButtonStates((UIImageButton)btnList[index]);
	}

	public void SetImgButtonStates(UIImageButton btn)
	{
		for (int i = 0; i < btnList.Count; i++)
		{
			UIImageButton uIImageButton = (UIImageButton)btnList[i];
			UISprite uISprite = (UISprite)spNameList[i];
			if (btn == uIImageButton)
			{
				uIImageButton.GetComponent<BoxCollider>().enabled = false;
				uIImageButton.enabled = false;
				uIImageButton.target.spriteName = uIImageButton.pressedSprite;
				// The 6 is subtracted from the shared base y, so pressing the same tab twice leaves
				// it in place; disabling its collider above keeps it from being clicked again.
				uIImageButton.transform.localPosition = new Vector3(uIImageButton.transform.localPosition.x, saveOldPos - 6f, uIImageButton.transform.localPosition.z);
				currBtn = uIImageButton;
				currSp = uISprite;
				uISprite.gameObject.SetActive(true);
			}
			else
			{
				uIImageButton.GetComponent<BoxCollider>().enabled = true;
				uIImageButton.enabled = true;
				uIImageButton.target.spriteName = uIImageButton.normalSprite;
				uIImageButton.transform.localPosition = new Vector3(uIImageButton.transform.localPosition.x, saveOldPos, uIImageButton.transform.localPosition.z);
				uISprite.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Restores only the selected tab and its marker, leaving no tab selected; it does nothing when
	/// none is.
	/// </summary>
	public void InitButton()
	{
		if (!(currBtn == null))
		{
			currBtn.GetComponent<BoxCollider>().enabled = true;
			currBtn.enabled = true;
			currBtn.target.spriteName = currBtn.normalSprite;
			currBtn.transform.localPosition = new Vector3(currBtn.transform.localPosition.x, saveOldPos, currBtn.transform.localPosition.z);
			currSp.gameObject.SetActive(false);
			currBtn = null;
		}
	}

	/// <summary>
	/// Out-of-range indexes are ignored; the coroutine below applies the selection after the
	/// current frame has rendered.
	/// </summary>
	public void SetIndexShowItemList(int index)
	{
		if (index >= btnList.Count || index < 0)
		{
			return;
		}
		saveCount = index;
		StartCoroutine(NextSetImgState());
	}

	private System.Collections.IEnumerator NextSetImgState()
	{
		yield return new WaitForEndOfFrame();
		SetImgButtonStates((UIImageButton)btnList[saveCount]);
	}
}
