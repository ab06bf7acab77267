/*
 * Shows a tooltip for an inner-skill entry with its name, type, description text and a spawned
 * effect preview. Awake caches the labels, applies one font, records the background sprite scale
 * as the tooltip size and hides the tooltip. The static OnHoverShowTip then positions and fills
 * the single instance, and DelaySetLayer moves the effect onto the tooltip's layer shortly after
 * it is spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeiGongTipManage : MonoBehaviour
{

    UILabel attributeLa;
    UILabel neiGongNameLa;
    UILabel neiGongTypeLa;
    static NeiGongTipManage tipObj;
    static Vector2 tooltipWH;
    private Transform mParent;
    GameObject ngObj = null;

    static Dictionary<string, int> abw;

    void Awake()
    {
        tipObj = this;

        UIFont trueType = (UIFont)Resources.Load("SimFont/HeiTi", typeof(UIFont));
        attributeLa = transform.Find("HurtAttributeLabel").GetComponent<UILabel>();
        neiGongTypeLa = transform.Find("NeiGongTypeLabel").GetComponent<UILabel>();
        neiGongNameLa = transform.Find("NeiGongNameUI").GetComponent<UILabel>();
        attributeLa.font = trueType;
        neiGongTypeLa.font = trueType;
        neiGongNameLa.font = trueType;

        attributeLa.text = string.Empty;
        neiGongTypeLa.text = string.Empty;
        neiGongNameLa.text = string.Empty;

        mParent = transform.Find("ItemUI");
        Transform tooltipSprite = transform.Find("BGSprite");
        // The background sprite's local scale serves as the tooltip's width and height in the
        // clamping math of OnHoverShowTip.
        tooltipWH = new Vector2( tooltipSprite.localScale.x, tooltipSprite.localScale.y);
        gameObject.SetActive(false);
    }
    public static void OnHoverShowTip(bool state, UINeiGongMessage ngMsg = null)
    {
        #region hover后，删除内功特效
        // Any previous effect preview is destroyed on every hover change, before the early return
        // for an already visible tooltip.
        if (tipObj.ngObj != null)
        {
            Destroy(tipObj.ngObj);
        }
        #endregion
        if (state)
        {
            if (tipObj.gameObject.activeSelf)
                return;

            // Mouse coordinates are shifted to a screen-centered origin, then clamped so the
            // tooltip stays inside the right and bottom edges. Example with a 1280x720 screen, a
            // 300x200 tooltip and the mouse at (1200, 100): posX = 575 exceeds 640 - 300, so it
            // becomes 340. Then 100 - 200 is below 0, so posY becomes -160. The final position is
            // (490, -260, -1).
            float posX = Input.mousePosition.x - Screen.width / 2 + 15;
            float posY = Input.mousePosition.y - Screen.height / 2;
            if (posX + tooltipWH.x > Screen.width / 2)
                posX = Screen.width / 2 - tooltipWH.x;
            if (Input.mousePosition.y - tooltipWH.y < 0)
                posY = tooltipWH.y - Screen.height / 2;

            tipObj.transform.localPosition = new Vector3(posX + tooltipWH.x / 2, posY - tooltipWH.y / 2, -1f);
            tipObj.AddDateToTipUI(ngMsg);
        }
        else
        {
            tipObj.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Copies this tooltip's layer onto the effect object and all its children, putting the preview
    /// on the tooltip's layer. It runs once, 0.2 seconds after AddDateToTipUI.
    /// </summary>
    private void DelaySetLayer()
    {
        CancelInvoke("DelaySetLayer");
        if (ngObj != null)
        {
            Transform[] trans = ngObj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                trans[i].gameObject.layer = gameObject.layer;
            }
        }
    }
    private void AddDateToTipUI(UINeiGongMessage ngMsg)
    {
        if (ngMsg == null)
        {
            return;
        }

        neiGongNameLa.text = ngMsg.neigongName;
        ngObj = FightUIInterface.ShowNeiGongEffect(mParent, ngMsg.neigongID, 0.15f);
        // Cancelling first leaves only one pending layer change when hovers come in quick
        // succession.
        CancelInvoke("DelaySetLayer");
        Invoke("DelaySetLayer", 0.2f);
		
		// The last '$' splits the text into a body and a footer. Earlier '$' marks become line
		// breaks, and the footer is wrapped in an NGUI color tag, so "A$B$C" becomes
		// "A\nB\n\n[ff9900]C[-]".
		if(!string.IsNullOrEmpty(ngMsg.neigongTips) && ngMsg.neigongTips.IndexOf("$") != -1)
		{
			string tips1 = ngMsg.neigongTips.Substring(0, ngMsg.neigongTips.LastIndexOf("$"));
			string tips2 = ngMsg.neigongTips.Substring(ngMsg.neigongTips.LastIndexOf("$") + 1, ngMsg.neigongTips.Length - (ngMsg.neigongTips.LastIndexOf("$") + 1));
			while(tips1.IndexOf("$") != -1)
			{
				tips1 = tips1.Replace("$", "\n");							
			}
			attributeLa.text = tips1 + "\n\n[ff9900]" + tips2 + "[-]";
		}
        else
        {
            attributeLa.text = ngMsg.neigongTips;
        }
        //0表示阴性.1表示阳性.2杜型.3混元.
        switch (ngMsg.neigongType.ToString())
        {
            case "YinXing":
				 neiGongTypeLa.text = Localization.Localize("NeiGongTipManage-ngAttribute") + "[00ffff]" + Localization.Localize("NeiGongTipManage-YinXing") + "[-]";
                break;
            case "YangXing":
				neiGongTypeLa.text = Localization.Localize("NeiGongTipManage-ngAttribute") + "[00ffff]" + Localization.Localize("NeiGongTipManage-YangXing") + "[-]";
                break;
            case "DuXing":
				neiGongTypeLa.text =  Localization.Localize("NeiGongTipManage-ngAttribute") + "[00ffff]" + Localization.Localize("NeiGongTipManage-DuXing") + "[-]";
                break;
            case "HunYuan":
				neiGongTypeLa.text =  Localization.Localize("NeiGongTipManage-ngAttribute") + "[00ffff]" + Localization.Localize("NeiGongTipManage-HunYuan") + "[-]";
                break;
        }
        // A type the switch does not match leaves the type label with its previous text. The
        // tooltip is shown only after all fields are filled.
        gameObject.SetActive(true);
    }

}
