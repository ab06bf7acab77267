/*
 * Holds the data of one buff slot. AddDataToUI copies the buff's info from Main.dataMgr into a
 * UIBuffData and sets the slot's sprite, and hovering passes that same object to BuffTipManage for
 * the tooltip.
 */
using UnityEngine;

public class OneBuffData : MonoBehaviour 
{
	private UIBuffData buffData;

	public void InitAwake()
	{
		buffData = new UIBuffData();
		buffData.buffSp = transform.Find("BuffImage").GetComponent<UISprite>();
	}

	/// <summary>
	/// 添加Buff数据
	/// </summary>
	public void AddDataToUI(BuffStatus buff)
	{
		BuffInfo info = Main.dataMgr.buffData.GetBuffInfo(buff.nBuffID);
		buffData.buffID = buff.nBuffID;
		buffData.buffIcon = info.szIcon;
		buffData.buffMsg = info.szTips;
		buffData.buffName = info.szName;
		buffData.buffTime = info.fTime;
		buffData.buffSp.spriteName = BagItemManage.CheckAtlasIcon(info.szIcon, "1153");

		// Slots whose buff has no icon are hidden.
		if (info.szIcon == string.Empty)
			gameObject.SetActive(false);
		else
			gameObject.SetActive(true);
	}

	/// <summary>
	/// 显示提示
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	void OnHover(bool flg)
	{
		// isShowTip records that the tip is open, so UIBuffManage can close it when it hides this
		// slot.
		buffData.isShowTip = flg;
		BuffTipManage.OnHoverShowTip(flg, buffData);
	}

	/// <summary>
	/// Buff数据
	/// </summary>
	/// <returns>The buff data.</returns>
	public UIBuffData GetBuffData()
	{
		return buffData;
	}
}

/// <summary>
/// Plain data record shared with the tooltip code; buffSp is the slot's sprite, set in InitAwake.
/// </summary>
public class UIBuffData
{
	public int buffID;
	public UISprite buffSp;
	public string buffIcon;
	public float buffTime;
	public string buffName;
	public string buffMsg;
	public bool isShowTip;
}
