/*
 * Formats money amounts into one or two NGUI labels with icons. SetCurrGlod and SetShopGlod split
 * a value into its last three digits and the rest, while SetNetShopGlod shows the whole value in
 * one label. The two Init methods switch icons and visibility between these two layouts.
 */
using UnityEngine;

public class UIShowGameGlod : MonoBehaviour
{
	public UILabel yinyuanLa;

	public UILabel tongLa;

	public UISprite yinyuanSp;

	public UISprite tongSp;

	private string yuanBaoIconName = "l_jyb";

	private string yinyuanIconName = "l_yb";

	private void Awake()
	{
		if (yinyuanLa != null)
		{
			yinyuanLa.text = string.Empty;
		}
		if (tongLa != null)
		{
			tongLa.text = string.Empty;
		}
	}

	public void SetCurrGlod(int mValue)
	{
		if (!(yinyuanLa == null) && !(tongLa == null))
		{
			string text = mValue.ToString();
			// 12045 gives "12" and "045", and int.Parse drops the leading zero so the second label
			// reads 45; 7 leaves the first label empty and shows 7.
			if (text.Length > 3)
			{
				yinyuanLa.text = text.Substring(0, text.Length - 3);
				tongLa.text = int.Parse(text.Substring(text.Length - 3, 3)).ToString();
			}
			else
			{
				yinyuanLa.text = string.Empty;
				tongLa.text = int.Parse(text).ToString();
			}
		}
	}

	public void SetNetShopGlod(int mValue, bool isIntoColor = false)
	{
		string text = "[ffffff]";
		// Red only when isIntoColor is set and the price is above Main.itemMgr.GetGold().
		if (isIntoColor && mValue > Main.itemMgr.GetGold())
		{
			text = "[ff0000]";
		}
		if (yinyuanLa != null)
		{
			yinyuanLa.text = text + mValue + "[-]";
		}
	}

	public void SetShopGlod(int mValue, bool isIntoColor = false)
	{
		string text = mValue.ToString();
		string text2 = "[ffffff]";
		// Same three-digit split as SetCurrGlod, coloured red when isIntoColor is set and the
		// value is above Main.itemMgr.GetMoney().
		if (isIntoColor && mValue > Main.itemMgr.GetMoney())
		{
			text2 = "[ff0000]";
		}
		if (text.Length > 3)
		{
			yinyuanLa.text = text2 + text.Substring(0, text.Length - 3) + "[-]";
			tongLa.text = text2 + int.Parse(text.Substring(text.Length - 3, 3)) + "[-]";
			// Places the second icon after the first label, estimating that label's width from its
			// text length times half its x scale, then puts the second label just past the icon.
			tongSp.transform.localPosition = new Vector3(yinyuanLa.transform.localPosition.x + (float)yinyuanLa.text.Length * (yinyuanLa.transform.localScale.x / 2f) + tongSp.transform.localScale.x / 2f - 96f, tongSp.transform.localPosition.y, tongSp.transform.localPosition.z);
			tongLa.transform.localPosition = new Vector3(tongSp.transform.localPosition.x + tongSp.transform.localScale.x - 8.5f, tongLa.transform.localPosition.y, tongLa.transform.localPosition.z);
			yinyuanSp.gameObject.SetActive(true);
		}
		else
		{
			yinyuanLa.text = string.Empty;
			tongLa.text = text2 + int.Parse(text) + "[-]";
			// Small values move the second label and icon into the first pair's spots and hide the
			// first icon.
			tongLa.transform.localPosition = yinyuanLa.transform.localPosition;
			tongSp.transform.localPosition = yinyuanSp.transform.localPosition;
			yinyuanSp.gameObject.SetActive(false);
		}
	}

	public void InitNetShopUI()
	{
		tongLa.gameObject.SetActive(false);
		tongSp.gameObject.SetActive(false);
		yinyuanSp.spriteName = yuanBaoIconName;
		yinyuanSp.MakePixelPerfect();
		yinyuanSp.transform.localPosition = new Vector3(-3.9f, 0f, -5f);
		yinyuanSp.gameObject.SetActive(true);
	}

	public void InitShopUI()
	{
		tongLa.gameObject.SetActive(true);
		tongSp.gameObject.SetActive(true);
		yinyuanSp.spriteName = yinyuanIconName;
		yinyuanSp.MakePixelPerfect();
		yinyuanSp.transform.localPosition = new Vector3(0.5f, 0f, -5f);
	}
}
