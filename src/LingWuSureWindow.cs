/*
 * Drives a single static confirmation popup that shows an item icon and a skill icon. Awake stores
 * the instance and its child widgets in static fields and hides the window, so the static open,
 * query and close methods work only after Awake has run.
 */
using UnityEngine;

public class LingWuSureWindow : MonoBehaviour
{
    static GameObject skillObj;
    static UISprite itemSp;
    static UISprite skillSp;
    static BoxCollider myBox;
    public static int itemID;
    private bool isInit = false;
    static LingWuSureWindow thisObj = null;

    void Awake()
    {
        thisObj = this;
        itemSp = transform.Find("ItemIconUI/ItemSprite").GetComponent<UISprite>();
        skillSp = transform.Find("SkillIconUI/SkillSprite").GetComponent<UISprite>();
        skillObj = transform.gameObject;
        myBox = transform.Find("BGSprite").GetComponent<BoxCollider>();

        skillObj.SetActive(false);
        isInit = true;
    }
    public static void OpenSkillPopWnd(string itemIcon, string skillIcon)
    {
        // isInit is true only after Awake, so the localized label texts are filled in on the first
        // open and skipped on later opens.
        if (thisObj.isInit)
        {
            thisObj.transform.Find("WindowMsg").GetComponent<UILabel>().text = Localization.Localize("LingWuSureWindow-WindowMsg");
            thisObj.transform.Find("SureMsg").GetComponent<UILabel>().text = Localization.Localize("LingWuSureWindow-SureMsg"); 
            thisObj.isInit = false;
        }
        skillObj.SetActive(true);
        itemSp.spriteName = itemIcon;
        skillSp.spriteName = skillIcon;
        // The background collider is stretched to the full screen size each time the window opens.
        myBox.size = new Vector3(Screen.width, Screen.height, 1f);
        FightUIInterface.OpenUIBGBox(true);
    }
    public static bool IsOpenSkillInputNameWnd()
    {
        return skillObj.activeSelf;
    }
    public static void CloseSkillPopWnd()
    {
        skillObj.SetActive(false);
        if (Main.stateMgr != null)
        {
            // The shared UI background box is closed only when the game is not in the UI state.
            if (Main.stateMgr.getCurrState() != GameStateManager.GameState.UI)
            {
                FightUIInterface.CloseUIBGBox();
            }
        }
    }
}
