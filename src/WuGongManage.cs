/*
 * Lists the current hero's WuGong entries as rows and passes the chosen entry's skill list to
 * SkillManage. InitAwake indexes row children by the number after the first nine characters of
 * their names, places rows 0 to 5 at fixed heights and initialises SkillManage. Display fetches
 * the list from Main.actorMgr, fills the rows and selects one through OnChooseWuGong, and
 * FlushWuGongList redisplays while keeping the selection. The isFirstOpen and isNewLearnSkill
 * flags force OnChooseWuGong to redraw a row that is already selected.
 */
using UnityEngine;
using System.Collections;

public class WuGongManage : MonoBehaviour {

    [HideInInspector]
    public WuGongUIData currWgData;

    private SkillManage skillManage;
    private UILabel wgNameLa;
    private bool isFirstOpen;
    /// <summary>
    /// Public flag that makes OnChooseWuGong redraw the already selected row; OnChooseWuGong clears
    /// it.
    /// </summary>
    public static bool isNewLearnSkill;

    private Hashtable wgList = new Hashtable();
    private WuGongWindows wgWndObj;
    private bool isLevelOrLearn;


    public void InitAwake(WuGongWindows wgObj) {
        wgWndObj = wgObj;
        // Disables the UIGrid so the fixed positions set below are not rearranged.
        GetComponent<UIGrid>().enabled =false;
        for (int i=0;i< transform.childCount;i++) {
            Transform tempObj = transform.GetChild(i);
            int index = int.Parse(tempObj.name.Substring(9, tempObj.name.Length - 9));
            WuGongUIData wgData = new WuGongUIData();
            wgList.Add(index, wgData);
            wgData.wgNameSp = tempObj.Find("FontSprite").GetComponent<UISprite>();
            wgData.obj = tempObj.gameObject;

            UIImageButton[] temp = tempObj.GetComponentsInChildren<UIImageButton>();
            foreach (UIImageButton timageBtn in temp) {
                if (timageBtn.target.name == "FontSprite") {
                    wgData.wgNameImg = timageBtn;
                } else if(timageBtn.target.name == "Background") {
                    wgData.wgBGImg = timageBtn;
                }
            }
            // Sets fixed heights for rows 0 to 5, about 45 units apart; rows with other indices
            // keep their position.
            switch(index){
                case 0:
                    tempObj.localPosition = new Vector3(0,0.7f,0);
                break;
                case 1:
                    tempObj.localPosition = new Vector3(0,-44.3f,0);
                break;
                case 2:
                    tempObj.localPosition = new Vector3(0,-89.4f,0);
                break;
                case 3:
                    tempObj.localPosition = new Vector3(0,-134.4f,0);
                break;
                case 4:
                    tempObj.localPosition = new Vector3(0,-180.4f,0);
                break;
                case 5:
                    tempObj.localPosition = new Vector3(0,-225.3f,0);
                break;
            }
        }
        wgNameLa = transform.parent.Find("WuGongNameLabel").GetComponent<UILabel>();
        wgNameLa.text = string.Empty;

        skillManage = transform.parent.Find("SkillGrid").GetComponent<SkillManage>();
        // SkillManage receives this instance for GetPlayID and refreshes. InitWuGongData(0) then
        // hides every row until Display runs.
        skillManage.InitAwake(this);
        //默认初始化
        InitWuGongData(0);

    }

    /// <summary>
    /// Does nothing when the hero has no WuGong. With isSave false, the old selection loses its
    /// highlight and is cleared, so the first row gets chosen. With isSave true, the same row is
    /// reselected, and isFirstOpen lets OnChooseWuGong redraw it.
    /// </summary>
    public void Display(bool isSave = false) {
        ArrayList wgData = Main.actorMgr.GetWuGong(UIRoleHeadList.currHeroID);
        if (wgData == null || wgData.Count < 1) {
            return;
        }
        InitWuGongData(wgData.Count);
        FightUIInterface.SetDaoJuLanActive(UIRoleHeadList.currHeroID == 10100 ? true : false);
        wgWndObj.SetSkillActive(UIRoleHeadList.currHeroID == 10100 ? true : false);
        for (int i=0;i<wgData.Count;i++) {
            WuGongUIData uiWgData = (WuGongUIData)wgList[i];
            WuGong wg = (WuGong)wgData[i];
            uiWgData.wgMsg = wg.wuGongInfo.szTips;
            uiWgData.wgName = wg.wuGongInfo.szName;
            uiWgData.wgID = wg.wuGongInfo.nID;
            uiWgData.skillList = wg.arrFightSkill;
            // Name sprites are built from the ID: 10200 gives "10200_0" for normal and pressed and
            // "10200_3" for hover.
            uiWgData.wgNameImg.normalSprite = uiWgData.wgID + "_0";
            uiWgData.wgNameImg.pressedSprite = uiWgData.wgNameImg.normalSprite;
            uiWgData.wgNameImg.hoverSprite = uiWgData.wgID + "_3";
            uiWgData.wgNameImg.target.spriteName = uiWgData.wgNameImg.normalSprite;
            uiWgData.wgNameImg.target.MakePixelPerfect();
            if (isSave && currWgData != null && currWgData.obj == uiWgData.obj) {
                currWgData = uiWgData;
            }
        }
        
        if (!isSave) {
            if (currWgData != null) {
                SetWuGongBtnState(currWgData, true);
            } 
            currWgData = null;
        }
        if(currWgData == null){
            if (wgData != null && wgData.Count > 0) {
                WuGongUIData uiWgData = (WuGongUIData)wgList[0];
                OnChooseWuGong(uiWgData.obj);
                currWgData = uiWgData;
            }
        }else {
            // Without this flag, OnChooseWuGong would return early because the row is already
            // current.
            isFirstOpen = true;
            OnChooseWuGong(currWgData.obj);
        }
    }

    public void FlushWuGongList() {
        Display(true);
        wgWndObj.FlushSkillPoint();
        
        
    }

    /// <summary>
    /// Returns early when the row is already selected and neither flag is set. Otherwise it
    /// restores the old row's look, highlights the new row and sends its skills to
    /// SkillManage.Display.
    /// </summary>
    public void OnChooseWuGong(GameObject obj) {
        int index = int.Parse(obj.name.Substring(9, obj.name.Length - 9));

        if (currWgData != null) {
            if (currWgData.obj == obj && !isFirstOpen && !isNewLearnSkill) {
                return;
            }
            SetWuGongBtnState(currWgData, true);
        }
        isFirstOpen = false;
        isNewLearnSkill = false;
        WuGongUIData wgData = (WuGongUIData)wgList[index];
        currWgData = wgData;
        SetWuGongBtnState(currWgData, false);

        skillManage.Display(wgData.skillList);
        wgNameLa.text = wgData.wgName;
    }




    /// <summary>
    /// state true gives the normal look with both UIImageButton components enabled. false shows the
    /// hover sprites as the selection mark and disables both components.
    /// </summary>
    private void SetWuGongBtnState(WuGongUIData wgData, bool state) {
        if (state) {
            wgData.wgNameImg.target.spriteName = wgData.wgNameImg.normalSprite;
            wgData.wgBGImg.target.spriteName = wgData.wgBGImg.normalSprite;
        } else {
            wgData.wgNameImg.target.spriteName = wgData.wgNameImg.hoverSprite;
            wgData.wgBGImg.target.spriteName = wgData.wgBGImg.hoverSprite;
        }
        wgData.wgNameImg.target.MakePixelPerfect();
        wgData.wgBGImg.target.MakePixelPerfect();
        wgData.wgNameImg.enabled = state;
        wgData.wgBGImg.enabled = state;
    }

    /// <summary>
    /// Shows the first index rows and hides the rest; an index of 0 hides them all.
    /// </summary>
    private void InitWuGongData(int index) {
        for (int i=0;i<wgList.Count;i++) {
            WuGongUIData wgData = (WuGongUIData)wgList[i];
            if (i < index) {
                wgData.obj.SetActive(true);
            } else {
                wgData.obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears SkillManage's center panel and the WuGong title label.
    /// </summary>
    public void ClearSkillData() {
        skillManage.InitData();
        wgNameLa.text = string.Empty;
    }
}

/// <summary>
/// Holds one row's widgets and the WuGong data that Display copies in; skillList is what gets
/// passed to SkillManage.Display.
/// </summary>
public class WuGongUIData {
    public UIImageButton wgNameImg;
    public UIImageButton wgBGImg;
    public UISprite wgNameSp;

    public GameObject obj;

    public string wgName;
    public int wgID;
    public ArrayList skillList;
    public string wgMsg;
}
