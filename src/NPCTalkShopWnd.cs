/*
 * Runs an NPC dialogue menu built from the buttons under BtnGridListObj. InitAwake indexes each
 * button's label by the number in its name, localizes the first three labels and leaves the window
 * hidden. OpenShop and OpenNetShop then show it, revealing button 0 only when the shop manager has
 * a task for the NPC and labelling button 1 so that OnClickBtn knows which shop to open. Each of
 * Button0 to Button2 closes the window and calls StaticSetGameState(3, false).
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 对话界面
/// </summary>
public class NPCTalkShopWnd : MonoBehaviour
{
	private Hashtable nameList = new Hashtable();
	private int mNpcID;
	private UIGrid mGrid;
	
	public void InitAwake()
	{
		transform.parent.localPosition = Vector3.zero;
		
		Transform tmpBtnGridObj = transform.Find("BtnGridListObj");
		mGrid = tmpBtnGridObj.GetComponent<UIGrid>();
		for(int index = 0; index < tmpBtnGridObj.childCount; index ++)
		{
			Transform tmpTrans = tmpBtnGridObj.GetChild(index);
			// Keys come from the name after its first six characters, e.g. Button2 gives 2; a
			// non-numeric suffix makes int.Parse throw, and a repeated number makes Hashtable.Add
			// throw.
			int i = int.Parse(tmpTrans.name.Substring(6, tmpTrans.name.Length - 6));
			nameList.Add(i, tmpTrans.Find("Label").GetComponent<UILabel>());
			UIEventListener listener = UIEventListener.Get(tmpTrans.gameObject);
			listener.onClick += OnClickBtn;
		}
		
		(nameList[0] as UILabel).text = Localization.Localize("NPCTalkShopWnd-JiaoTan");
		(nameList[1] as UILabel).text = Localization.Localize("NPCTalkShopWnd-shop");
		(nameList[2] as UILabel).text = Localization.Localize("NPCTalkShopWnd-backGame");
		
		InitUI(0);
	}
	
	
	private void InitUI(int index)
	{
		gameObject.SetActive(false);
		// Assumes keys run 0..Count-1. Buttons below index are shown except the one carrying the
		// JiaoTan text, and the rest are hidden, so InitUI(0) hides all and InitUI(3) shows
		// buttons 1 and 2.
		for(int i = 0; i < nameList.Count; i ++)
		{
			UILabel tmpLa = nameList[i] as UILabel;
			if(i < index)
			{
				if(tmpLa.text == Localization.Localize("NPCTalkShopWnd-JiaoTan"))
				{
					tmpLa.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					tmpLa.transform.parent.gameObject.SetActive(true);
				}
			}
			else
			{
				tmpLa.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	private void OnClickBtn(GameObject go)
	{
		switch(go.name)
		{
		case "Button0":
			Main.shopMgr.TriggerTask(mNpcID);
			gameObject.SetActive(false);
			FightUIInterface.StaticSetGameState(3, false);
			FightUIInterface.SetItemLayerBoxActive(false);
			break;
		case "Button1":
			FightUIInterface.StaticSetGameState(3, false);
			// The label text written by OpenShop or OpenNetShop selects the shop; any other text
			// opens none.
			if((nameList[1] as UILabel).text == Localization.Localize("NPCTalkShopWnd-netShop"))
			{
				FightUIInterface.OpenNetShopInStatic();
			}
			else if((nameList[1] as UILabel).text == Localization.Localize("NPCTalkShopWnd-shop"))
			{
				FightUIInterface.OpenShopWnd();
			}
			gameObject.SetActive(false);
			FightUIInterface.SetItemLayerBoxActive(false);
			break;
		case "Button2":
			gameObject.SetActive(false);
			FightUIInterface.StaticSetGameState(3, false);
			FightUIInterface.SetItemLayerBoxActive(false);
			break;
		}
	}
	
	public void OpenShop(int npcID)
	{
		InitUI(3);
		mNpcID = npcID;
		if(Main.shopMgr.HasTriggerTask(npcID))
		{
			(nameList[0] as UILabel).transform.parent.gameObject.SetActive(true);
			(nameList[0] as UILabel).text = Localization.Localize("NPCTalkShopWnd-JiaoTan");
		}
		(nameList[1] as UILabel).text = Localization.Localize("NPCTalkShopWnd-shop");
		
		// Activated only after InitUI, which deactivates the window; repositionNow afterwards lets
		// the grid close up the gaps left by hidden buttons.
		gameObject.SetActive(true);
		AudioClip clip = (AudioClip)Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
		if(clip != null)
		{
			NGUITools.PlaySound(clip, Main.audioMgr.getEffectVolume());
		}
		FightUIInterface.SetItemLayerBoxActive(true);
		mGrid.repositionNow = true;
	}
	
	public void OpenNetShop(int npcID)
	{
		InitUI(3);
		mNpcID = npcID;
		if(Main.shopMgr.HasTriggerTask(npcID))
		{
			(nameList[0] as UILabel).transform.parent.gameObject.SetActive(true);
			(nameList[0] as UILabel).text = Localization.Localize("NPCTalkShopWnd-JiaoTan");
		}
		(nameList[1] as UILabel).text = Localization.Localize("NPCTalkShopWnd-netShop");
		
		gameObject.SetActive(true);
		AudioClip clip = (AudioClip)Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
		if(clip != null)
		{
			NGUITools.PlaySound(clip, Main.audioMgr.getEffectVolume());
		}
		FightUIInterface.SetItemLayerBoxActive(true);
		mGrid.repositionNow = true;
	}
	
	
}
