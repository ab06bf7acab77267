/*
 * Drives a panel of skill slots for the selected WuGong entry. InitAwake builds a SkillUIData for
 * each slot child, keyed by the number in its name, and wires click, hover, press and drag
 * handlers. WuGongManage calls Display with a list of FightSkillStatus, which fills the slots in
 * order, chooses learn, upgrade or realize buttons, sets drag permission and starts cooldown
 * tweens. Clicking a slot shows its title and a movie, chosen from three parallel tables, in the
 * center panel. Learning, upgrading or using a passive skill goes through Main.actorMgr and then
 * refreshes through WuGongManage.FlushWuGongList, which calls Display again; isUseSkill and
 * currFlushSkillID carry state across that refresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillManage : MonoBehaviour {

    /// <summary>
    /// Holds the instance that last ran InitAwake. The static FlushSkillMian goes through it, so it
    /// stays null until InitAwake has run.
    /// </summary>
    private static SkillManage thisObj;
    private NewPlaySkillWindow playWnd;
    private WuGongManage wgUIObj;

    /// <summary>
    /// Maps a slot index, the number after the first seven characters of a slot child's name, to
    /// its SkillUIData. InitUI and Display read keys 0 up to Count-1, so slot names are expected to
    /// be numbered from 0 with no gaps.
    /// </summary>
    private Hashtable zsList = new Hashtable();

    /// <summary>
    /// Works in parallel with moviePosList and playID: for WuGong wugongIDs[i], the slot at 1-based
    /// position moviePosList[i] plays movie playID[i]. All three arrays hold 26 entries and must
    /// keep the same length and order, because GetPlayID indexes them together.
    /// </summary>
    private int[] wugongIDs = new int[] {
        10100, 10100, 10101, 10101, 10102, 10102, 10103, 10103, 10104, 10104, // 主角剑系
        10200, 10200, 10200, 10200, 10300,10300, 10300, 10300,  // 主角刀系
        10400, 10400, 10400,10400,10500, 10500, 10500, 10500, // 主角棍系
    };
    private int[] playID = new int[] {
        110, 140, 220, 240, 310, 340, 410, 440, 520, 530, 
        10200, 10201, 10202, 10205, 10300, 10301, 10302, 10303, 
        10400, 10401, 10402, 10403, 10500, 10501, 10502, 10503,
    }; 

    private int[] moviePosList = new int[] {
        1, 4, 2, 4, 1, 4, 1, 3, 1, 3,
        1, 2, 3, 5, 1, 2, 3, 5,
        1, 2, 4, 6,1, 2, 3, 6,
    };

    /// <summary>
    /// Holds the slot last chosen through OnClickZhaoShi or OnClickLingWu. OnClickSureLingWuSkill
    /// reads its zsID, and InitUI clears it unless the refresh follows a skill use.
    /// </summary>
    public static SkillUIData currSkill;
    /// <summary>
    /// Holds the result of the last RealizeSkill call; 0 means the call failed.
    /// </summary>
    public static int newSkillID;
    private UILabel currSkillLa;
    [HideInInspector]
    public LingWuBagManage lingwuBagObj;

    private GameObject centerObj;

    
    /// <summary>
    /// Set after a passive skill is used or FlushSkillMian is called, so the next InitUI keeps the
    /// center panel and current skill open. InitUI clears it after one use.
    /// </summary>
    private bool isUseSkill;

    /// <summary>
    /// Must run before any other method here, because it sets thisObj and wgUIObj. Paths are
    /// resolved from three levels above this transform, so the hierarchy around the slot grid has
    /// to keep that shape.
    /// </summary>
    public void InitAwake(WuGongManage wgObj) {
        thisObj = this;
        wgUIObj = wgObj;
        Transform tempObj = transform.parent.parent.parent;
        playWnd = tempObj.Find("Center/CenterObj").GetComponent<NewPlaySkillWindow>();
        playWnd.InitAwake();

        centerObj = tempObj.Find("Center/CenterObj").gameObject;
        currSkillLa = tempObj.Find("Center/CenterObj/SkillTitle").GetComponent<UILabel>();
        currSkillLa.text = string.Empty;

        lingwuBagObj = transform.parent.parent.parent.Find("Right/ItemUIList/ItemList").GetComponent<LingWuBagManage>();
        lingwuBagObj.InitAwake();

        // Each child is one slot. int.Parse throws if the text after the first seven characters is
        // not a number, and Hashtable.Add throws on a duplicate index.
        for (int i=0;i<transform.childCount;i++) {
            Transform childObj = transform.GetChild(i);

            int index = int.Parse(childObj.name.Substring(7, childObj.name.Length - 7));
            SkillUIData zsStruct = new SkillUIData();
            zsList.Add(index, zsStruct);
            zsStruct.itemDragObj = childObj.GetComponent<OneItemDragEvent>();
            zsStruct.itemDragObj.InitAwake(null);
            zsStruct.zsNameBottomLa = childObj.Find("NameLabel1").GetComponent<UILabel>();
            zsStruct.zsNameTopLa = childObj.Find("NameLabel0").GetComponent<UILabel>();
            zsStruct.zsIconSp = childObj.Find("ItemSprite").GetComponent<UISprite>();
            zsStruct.boxCol = zsStruct.zsIconSp.GetComponent<BoxCollider>();

            UIEventListener listener = UIEventListener.Get(zsStruct.zsIconSp.gameObject);
            // These handlers sit on the icon sprite and are separate from the slot handlers added
            // at the end of the loop. The icon handlers recover the slot key from the parent's
            // name.
            listener.onClick += OnClickBeiDongSkill;
            listener.onHover += OnHoverBeiDongSkill;
            listener.onPress += OnPressBeiDongSkill;
            zsStruct.otherItemDrag = zsStruct.zsIconSp.gameObject.GetComponent<OneItemDragEvent>();
            zsStruct.otherItemDrag.InitAwake(zsStruct.zsIconSp);

            zsStruct.zsStateLa = childObj.Find("SkillStateLabel").GetComponent<UILabel>();

            zsStruct.zsData = zsStruct.itemDragObj.GetItemData();
            zsStruct.bgBox = childObj.GetComponent<BoxCollider>();

            // The drag component calls back into this object by method name, so OnDragItemEvent
            // and OnDragUpItemEvent must keep these exact names.
            zsStruct.zsData.itemDragHaveItemEvent = string.Empty;
            zsStruct.zsData.eventObj = gameObject;
            zsStruct.zsData.onPressFalseClickName = "OnDragUpItemEvent";
            zsStruct.zsData.itemDragHaveItemEvent = "OnDragItemEvent";

            //子控件初始化
            zsStruct.lingwuBtn = childObj.Find("LingWuImgBtn").gameObject;
            zsStruct.levelBtn = childObj.Find("LevelImgBtn").gameObject;
            zsStruct.learnBtn = childObj.Find("LearnImgBtn").gameObject;
            zsStruct.childObj = childObj.gameObject;
            zsStruct.waiKuang = childObj.Find("WuGongSprite").GetComponent<UISprite>();

            // Each slot gets its own instance of the looping effect prefab, placed under
            // WuGongSprite on this object's layer and hidden. Display shows it while the skill is
            // active.
            zsStruct.ngEffectObj = (GameObject)Instantiate(Resources.Load("UIResource/Prefabs/Prefabss/UIxunhuanguang_E", typeof(GameObject)));
            zsStruct.ngEffectObj.transform.parent = childObj.Find("WuGongSprite");
            zsStruct.ngEffectObj.layer = gameObject.layer;
            zsStruct.ngEffectObj.transform.localScale = Vector3.one;
            zsStruct.ngEffectObj.transform.localEulerAngles = Vector3.zero;
            zsStruct.ngEffectObj.transform.localPosition = new Vector3(0, 0, -90);
            zsStruct.ngEffectObj.SetActive(false);

            // The cover sprite tween is parked at 1 to 1 and hidden. PlayMove later drives it down
            // to 0 for cooldowns, and it calls TweenOver by name when it finishes.
            zsStruct.moveObj = childObj.Find("NotActiveSprite").GetComponent<CustomOneToZeroTween>();
            zsStruct.moveObj.eventReceiver = gameObject;
            zsStruct.moveObj.itemData = zsStruct;
            zsStruct.moveObj.uiSpObj = childObj.Find("NotActiveSprite").GetComponent<UISprite>();
            zsStruct.moveObj.from = 1.0f;
            zsStruct.moveObj.to = 1.0f;
            zsStruct.moveObj.callWhenFinished = "TweenOver";
            zsStruct.moveObj.gameObject.SetActive(false);

            UIEventListener skLisenter = UIEventListener.Get(childObj.gameObject);
            skLisenter.onClick += OnClickSkill;
            skLisenter.onHover += OnHoverSkill;
        }

        // The center panel stays hidden until a slot is clicked or a refresh reselects one.
        centerObj.SetActive(false);
    }
    /// <summary>
    /// Disables the icon collider while it is held down and re-enables it on release: press gives
    /// enabled false, release gives true.
    /// </summary>
    private void OnPressBeiDongSkill(GameObject go, bool state) {
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        zsData.boxCol.enabled = !state;
        WuGongTipManage.OnHoverShowTip(false, null);
    }
    /// <summary>
    /// Besides the tip, sets the static OneItemDragEvent.mouseState to roll-over or roll-out to
    /// match the hover state.
    /// </summary>
    private void OnHoverBeiDongSkill(GameObject go, bool state) {
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        WuGongTipManage.OnHoverShowTip(state, zsData.zsData);
        if (state) {
            OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOver;
        } else {
            OneItemDragEvent.mouseState = UIDragMouseState.MouseRollOut;
        }
    }

    /// <summary>
    /// First selects the slot like a normal click. Only passive skills are then cast, and a
    /// successful cast schedules a list refresh after 0.5 seconds, with isUseSkill set so that
    /// refresh keeps the center panel open.
    /// </summary>
    private void OnClickBeiDongSkill(GameObject go) {
        WuGongTipManage.OnHoverShowTip(false, null);
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        OnClickZhaoShi(go.transform.parent.gameObject);
        if (zsData.zsData.skillType == SkillType.Passive) {
            bool isSucc = Main.actorMgr.UseSkill(zsData.zsData.itemID);
            if (isSucc) {
                isUseSkill = true;
                Invoke("FlushWuGongMian", 0.5f);
            }
        }
    }

    /// <summary>
    /// Holds the skill ID the next Display should reselect; -1 means none, and Display resets it to
    /// -1 every time.
    /// </summary>
    private int currFlushSkillID = -1;
    /// <summary>
    /// Static entry point that relies on thisObj, so InitAwake must have run. The delayed refresh
    /// reselects skillID if it is still listed; otherwise Display hides the center panel.
    /// </summary>
    public static void FlushSkillMian(int skillID) {
        thisObj.isUseSkill = true;
        thisObj.currFlushSkillID = skillID;
        thisObj.Invoke("FlushWuGongMian", 0.5f);
    }
    /// <summary>
    /// Invoked by name. It cancels any other pending FlushWuGongMian calls, so several requests
    /// within the delay produce one refresh, which runs back into Display through WuGongManage.
    /// </summary>
    private void FlushWuGongMian() {
        CancelInvoke("FlushWuGongMian");
        wgUIObj.FlushWuGongList();
    }
    /// <summary>
    /// Named in callWhenFinished; clears the flag that PlayMove set on the slot.
    /// </summary>
    private void TweenOver(CustomOneToZeroTween mytween) {
        mytween.itemData.isPlaying = false;
    }
    public void SetEffectActive(SkillUIData skillData, bool state) {
        skillData.ngEffectObj.SetActive(state);
    }
    /// <summary>
    /// Marks the slot as playing until TweenOver runs, then sets the range and duration, starts and
    /// resets the tween, and shows its object last.
    /// </summary>
    private void PlayMove(SkillUIData skillData, float startNum, float endNum, float time = 0.2f) {
        skillData.moveObj.itemData.isPlaying = true;
        skillData.moveObj.from = startNum;
        skillData.moveObj.to = endNum;
        skillData.moveObj.duration = time;
        skillData.moveObj.Play(true);
        skillData.moveObj.Reset();
        skillData.moveObj.gameObject.SetActive(true);
    }
    /// <summary>
    /// Slot-level hover takes the key from the slot's own name, unlike the icon handlers, which
    /// read the parent's name.
    /// </summary>
    private void OnHoverSkill(GameObject go, bool state) {
        int key = int.Parse(go.name.Substring(7, go.name.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        WuGongTipManage.OnHoverShowTip(state, zsData.zsData);
    }

    private void OnClickSkill(GameObject go) {
        WuGongTipManage.OnHoverShowTip(false, null);
    }

    /// <summary>
    /// Called by name by the drag component when a drag starts; shows the item bar children and
    /// hides the tip.
    /// </summary>
    private void OnDragItemEvent(OneItemDragEvent itemDrag) {
        FightUIInterface.SetDaoJuLanChildrenVisible(true);
        WuGongTipManage.OnHoverShowTip(false, null);
    }
    private void OnDragUpItemEvent(OneItemDragEvent itemDrag) {
        FightUIInterface.SetDaoJuLanChildrenVisible(false);
    }

    /// <summary>
    /// Splits a name over two labels. Example: a six-character name puts its first four characters
    /// on the top label, raised to y 7, and its last two on the bottom label. A name of four or
    /// fewer characters sits whole on the top label at y -2, with the bottom label empty. zsName
    /// must not be null.
    /// </summary>
    private void SetSkillName(SkillUIData zsData) {
        if (zsData.zsName.Length > 4) {
            zsData.zsNameTopLa.transform.localPosition = new Vector3(0.5f, 7, -13);
            zsData.zsNameTopLa.text = zsData.zsName.Substring(0, 4);
            zsData.zsNameBottomLa.text = zsData.zsName.Substring(4, zsData.zsName.Length - 4);
        } else {
            zsData.zsNameTopLa.transform.localPosition = new Vector3(0.5f, -2, -13);
            zsData.zsNameTopLa.text = zsData.zsName;
            zsData.zsNameBottomLa.text = string.Empty;
        }
    }

    /// <summary>
    /// Shows the first index slots and hides the rest. Every icon collider is disabled here, and
    /// Display turns it back on only for passive skills. Unless isUseSkill is set, it also hides
    /// the center panel, drops currSkill, stops the movie and clears the title.
    /// </summary>
    private void InitUI(int index) {
        CloseLingWuWindow();
        for (int i=0;i<zsList.Count;i++) {
            SkillUIData zsStruct = (SkillUIData)zsList[i];
            zsStruct.boxCol.enabled = false;
            if (i < index) {
                SetUIVisible(zsStruct, true);
            } else {
                SetUIVisible(zsStruct, false);
            }
        }
        // After a skill use, the refresh keeps the selected skill and its panel. The flag is
        // consumed so the next ordinary refresh resets normally.
        if (isUseSkill) {
            isUseSkill = false;
            return;
        }
        centerObj.SetActive(false);
        if (currSkill != null) {
            currSkill = null;
            playWnd.StopAndHideMovie();
        }
        currSkillLa.text = string.Empty;
    }

    /// <summary>
    /// Resets a slot to blank: buttons go off and labels are cleared whatever flg is. flg decides
    /// only visibility and the background collider, and Display then turns on the buttons it needs.
    /// </summary>
    private void SetUIVisible(SkillUIData zsStruct, bool flg) {
        zsStruct.zsData.iconSp.enabled = flg;
        zsStruct.learnBtn.SetActive(false);
        zsStruct.levelBtn.SetActive(false);
        zsStruct.lingwuBtn.SetActive(false);
        zsStruct.zsNameBottomLa.text = string.Empty;
        zsStruct.zsNameTopLa.text = string.Empty;
        zsStruct.zsStateLa.text = string.Empty;
        zsStruct.bgBox.enabled = flg;
        zsStruct.childObj.SetActive(flg);
    }

    /// <summary>
    /// Levels 1 to 4 map to their own text. Any other value, including 0 or a negative, gives the
    /// WeiXue text, which Display also uses to block dragging.
    /// </summary>
    private string GetSkillState(int nLevel) {
        string zsStateStr = string.Empty;
        switch(nLevel){
          case 1:
              zsStateStr = Localization.Localize("NewZhaoShiUI-ChuXi");
              break;
          case 2:
              zsStateStr = Localization.Localize("NewZhaoShiUI-LveDong");
              break;
          case 3:
              zsStateStr = Localization.Localize("NewZhaoShiUI-ShouLian");
              break;
          case 4:
              zsStateStr = Localization.Localize("NewZhaoShiUI-JingTong");
              break;
          default:
              zsStateStr = Localization.Localize("NewZhaoShiUI-WeiXue");
              break;
        }
        return zsStateStr;
    }

    /// <summary>
    /// go must be a slot object whose name ends in its index. It closes the realize bag, records
    /// the slot as currSkill and shows the center panel with the movie chosen by GetPlayID. When no
    /// movie matches, the current one is stopped first and -1 is still passed to Display.
    /// </summary>
    public void OnClickZhaoShi(GameObject go) {
        WuGongTipManage.OnHoverShowTip(false, null);
        int key = int.Parse(go.name.Substring(7, go.name.Length - 7));
        SkillUIData zsData =(SkillUIData)zsList[key];
        //播放动画
        CloseLingWuWindow();
        currSkillLa.text = zsData.zsName;
        currSkill = zsData;
        int playID = GetPlayID(key);
        if (playID == -1) {
            playWnd.StopAndHideMovie();
        }
        //设置播放动作

        centerObj.SetActive(true);

        playWnd.Display(zsData, playID);
    }

    /// <summary>
    /// Returns playID for the first table entry whose WuGong ID matches the selected WuGong and
    /// whose 1-based position equals pos plus one, or -1 if none does. Example: with 10200 selected
    /// and pos 1, entry 11 matches at position 2 and gives 10201; with 10100 and pos 0, entry 0
    /// gives 110.
    /// </summary>
    private int GetPlayID(int pos) {
        for (int i=0;i<wugongIDs.Length;i++) {
            int playPos = moviePosList[i];
            if (wugongIDs[i] == wgUIObj.currWgData.wgID && playPos == pos + 1) {
                return playID[i];
            }
        }
        return -1;
    }

    /// <summary>
    /// go is a button inside a slot, so the key comes from its parent's name. On success the list
    /// is refreshed before the slot is reselected, so the reselect sees fresh data. The first-learn
    /// guide prompt shows only on success.
    /// </summary>
    public void OnClickLearnSkill(GameObject go) {
        CloseLingWuWindow();
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData =(SkillUIData)zsList[key];
        bool isSucc = Main.actorMgr.UpgradeSkill(UIRoleHeadList.currHeroID, zsData.zsID);
        if (isSucc) {
            FightUIInterface.ShowPromptText(Localization.Localize("NewZhaoShiUI-SkillSuccess"), 1, 3.0f);
            wgUIObj.FlushWuGongList();
            //xinshoudonghu
            if (XinShouPromptWindow.isFirstLearnZhaoShi)
                Main.xinshouMgr.ShowPromptWindow("learnZhaoShi");
        } else {
            FightUIInterface.ShowPromptText(Localization.Localize("NewZhaoShiUI-SkillShiBai"), 2, 3.0f);
        }
        OnClickZhaoShi(go.transform.parent.gameObject);
    }
    /// <summary>
    /// Follows the same flow as OnClickLearnSkill, with upgrade messages and no guide prompt; both
    /// call UpgradeSkill.
    /// </summary>
    public void OnClickUpgrade(GameObject go) {
        CloseLingWuWindow();
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        bool isSucc = Main.actorMgr.UpgradeSkill(UIRoleHeadList.currHeroID, zsData.zsID);
        if (isSucc) {
            FightUIInterface.ShowPromptText(Localization.Localize("NewZhaoShiUI-LevelUpSkillSuccess"), 1, 3.0f);
            wgUIObj.FlushWuGongList();
        } else {
            FightUIInterface.ShowPromptText(Localization.Localize("NewZhaoShiUI-LevelUpSkillShiBai"), 2, 3.0f); ;
        }
        OnClickZhaoShi(go.transform.parent.gameObject);
    }

    /// <summary>
    /// Needs currSkill set by OnClickLingWu and an item chosen in the bag. A result of 0 means
    /// failure; any other ID opens the skill input window. The confirm pop-up closes either way.
    /// </summary>
    public void OnClickSureLingWuSkill() {
        newSkillID = Main.actorMgr.RealizeSkill(UIRoleHeadList.currHeroID, currSkill.zsID, LingWuBagManage.currItemID);
        if (newSkillID == 0) {
            FightUIInterface.ShowPromptText(Localization.Localize("NewZhaoShiUI-LingWuShiBai"), 2, 3.0f);
        } else {
            SkillInputManage.OpenSkillInputWnd();
        }
        CloseLingWuPopWnd();
    }

    /// <summary>
    /// Opens the realize bag for this slot's skill and hides the movie window while the bag is
    /// open; CloseLingWuWindow shows it again.
    /// </summary>
    public void OnClickLingWu(GameObject go) {
        string nameStr = go.transform.parent.name;
        int key = int.Parse(nameStr.Substring(7, nameStr.Length - 7));
        SkillUIData zsData = (SkillUIData)zsList[key];
        currSkill = zsData;
        lingwuBagObj.Open(zsData.zsID);

        if (playWnd.gameObject.activeSelf) {
            playWnd.gameObject.gameObject.SetActive(false);
        }
    }
    // 确定悟道前关闭提示窗口
    public void CloseLingWuPopWnd() {
        LingWuSureWindow.CloseSkillPopWnd();
    }
    // 打开心法窗口时关闭心法悟道窗口
    private void CloseLingWuWindow() {
        // Closes the bag only if its parent is shown, and always makes the movie window visible
        // again.
        if (lingwuBagObj.transform.parent.gameObject.activeSelf) {
            lingwuBagObj.Close();
        }
        if (!playWnd.gameObject.activeSelf) {
            playWnd.gameObject.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the slots in list order, so entry n goes to slot n. The list must not hold more
    /// entries than there are slots, because zsList[n] is cast and used.
    /// </summary>
    public void Display(ArrayList zsDataList) {
        InitUI(zsDataList.Count);
        //赋值
        int zsIndex = 0;
        bool isFlush = false;
        foreach (FightSkillStatus zsData in zsDataList) {
            SkillUIData uiZsData = (SkillUIData)zsList[zsIndex];
            uiZsData.zsIcon = zsData.fightSkillInfo.szIcon;
            uiZsData.zsID = zsData.fightSkillInfo.nID;
            uiZsData.zsName = zsData.strName;
            uiZsData.zsTip = zsData.fightSkillInfo.szTips;
            uiZsData.zsLevel = zsData.nLevel;
            uiZsData.waiKuang.spriteName = zsData.fightSkillInfo.eType == SkillType.Initiative ? "zhudong" : "beidong";
            SetSkillName(uiZsData);

            // The first matching branch sets the state text. At top level the state is JingTong,
            // with the realize button shown only when a matching item exists and the hero is
            // 10100. Otherwise hero 10100 gets a learn or upgrade button, a skill that cannot be
            // studied gets BuNengXue, and anything else shows its level text.
            if (zsData.IsUpgradeToTop()) {
                //悟道
                uiZsData.zsState = Localization.Localize("NewZhaoShiUI-JingTong");
                if (IsHaveLingWuItem(uiZsData) && UIRoleHeadList.currHeroID == 10100) {
                    uiZsData.lingwuBtn.SetActive(true);
                } else {
                    uiZsData.lingwuBtn.SetActive(false);
                }

            }else if (zsData.CanStudy() && UIRoleHeadList.currHeroID == 10100) {
                //学习
                uiZsData.zsState = GetSkillState(zsData.nLevel);
                uiZsData.learnBtn.SetActive(true);
            } else if (zsData.CanUpgrade() && UIRoleHeadList.currHeroID == 10100) {
                //升级
                uiZsData.zsState = GetSkillState(zsData.nLevel);
                uiZsData.levelBtn.SetActive(true);
            } else if (!zsData.CanStudy()) {
                //需要等级
                uiZsData.zsState = Localization.Localize("NewZhaoShiUI-BuNengXue");
            } else {
                uiZsData.zsState = GetSkillState(zsData.nLevel);
            }
            // Dragging is off for unlearned skills and for any hero other than 10100. The
            // BuNengXue check below turns it off again and replaces the text with the needed level
            // in red; all other states show in green.
            if (uiZsData.zsState == Localization.Localize("NewZhaoShiUI-WeiXue") || UIRoleHeadList.currHeroID != 10100) {
                uiZsData.itemDragObj.isCanDrag = false;
                uiZsData.otherItemDrag.isCanDrag = false;
            } else {
                uiZsData.itemDragObj.isCanDrag = true;
                uiZsData.otherItemDrag.isCanDrag = true;
            }
            if (uiZsData.zsState == Localization.Localize("NewZhaoShiUI-BuNengXue")) {
                uiZsData.zsStateLa.color = new Color(1, 0, 0, 1);
                uiZsData.itemDragObj.isCanDrag = false;
                uiZsData.otherItemDrag.isCanDrag = false;
                uiZsData.zsState = Localization.Localize("NewZhaoShiUI-xuyao") + zsData.fightSkillInfo.nNeedLevel + Localization.Localize("NewZhaoShiUI-ji");
            } else {
                uiZsData.zsStateLa.color = new Color(0, 1, 0, 1);
            }
            uiZsData.zsStateLa.text = uiZsData.zsState;

            // Both drag components get the same copied data, so the slot and its icon show the
            // same tip and cooldown.
            AddDateToList(uiZsData.zsData, zsData);
            AddDateToList(uiZsData.otherItemDrag.GetItemData(), zsData);
            // While a cooldown is still running, the cover tween goes from its current value to 0
            // over the remaining time, starting from 1 if it was at 0. Example: fCanUseTime 12 at
            // Time.time 10 gives a 2-second tween from 1 to 0; a tween already at 0.4 continues
            // from 0.4.
            if ((uiZsData.zsData.fCanUseTime - Time.time) >= 0) {
                float waitTime = Mathf.Abs(uiZsData.zsData.fCanUseTime - Time.time);
                if ((uiZsData.zsData.fCanUseTime - Time.time) >= 0 && uiZsData.moveObj.currTweenNum == 0) {
                    uiZsData.moveObj.currTweenNum = 1.0f;
                }
                PlayMove(uiZsData, uiZsData.moveObj.currTweenNum, 0.0f, waitTime);
                uiZsData.moveObj.gameObject.SetActive(true);
            } else {
                uiZsData.moveObj.gameObject.SetActive(false);
            }
            // Inactive skills hide their effect and clear the matching effect in the fight UI;
            // active skills show it.
            if (!zsData.bActive) {
                SetEffectActive(uiZsData, false);
                FightUIInterface.ClearEffectObj(zsData.fightSkillInfo.nID);
            }
            if (zsData.bActive) {
                SetEffectActive(uiZsData, true);
            }
            uiZsData.zsData.isActiveSkill = zsData.bActive;

            // Passive skill icons get their collider back so they can be clicked to cast, since
            // InitUI disabled them all.
            if (zsData.fightSkillInfo.eType == SkillType.Passive) {
                uiZsData.boxCol.enabled = true;
            }

            // Reselects the skill requested by FlushSkillMian. If it is not found, the center
            // panel is hidden after the loop.
            if (currFlushSkillID == uiZsData.zsID) {
                OnClickZhaoShi(uiZsData.childObj);
                isFlush = true;
            }
            zsIndex++;
        }
        if (!isFlush && currFlushSkillID != -1) {
            centerObj.SetActive(false);
        }
        currFlushSkillID = -1;
    }

    /// <summary>
    /// Copies the status into drag item data: fCDTime takes fLeftTimeToUse, tipCDTime takes
    /// GetCDTime, and itemType is set to "skill".
    /// </summary>
    private void AddDateToList(GameUIItemDate item,FightSkillStatus status) {
        item.iconSp.spriteName = status.fightSkillInfo.szIcon;
        item.iconSp.enabled = true;
        item.fCanUseTime = status.fCanUseTime;
        item.fCDTime = status.fLeftTimeToUse;
        item.isItem = false;
        item.itemIcon = status.fightSkillInfo.szIcon;
        item.itemID = status.fightSkillInfo.nID;
        item.itemType = "skill";
        item.itemName = status.strName;
        item.itemMsg = status.fightSkillInfo.szTips;
        item.needLevel = status.fightSkillInfo.nNeedLevel;
        item.tipCDTime = status.GetCDTime();
        item.skillType = status.fightSkillInfo.eType;
        item.attMaxDistance = status.fightSkillInfo.fCastDistance;
        item.lossMP = status.fightSkillInfo.nCostMP;
        item.isChooseTarget = status.fightSkillInfo.bSelectTarget;
        item.ngType = status.fightSkillInfo.eNeiGongType;
    }

    /// <summary>
    /// Clears the center panel, title and movie without touching the slots.
    /// </summary>
    public void InitData() {
        playWnd.StopAndHideMovie();
        currSkillLa.text = string.Empty;
        centerObj.SetActive(false);
    }

    //是否有对应的悟道道具
    private bool IsHaveLingWuItem(SkillUIData zsData) {
        SortedList<int, Item> itemList = Main.itemMgr.GetAllItems();
        foreach (KeyValuePair<int, Item> item in itemList) {
            Item ditem = item.Value;
            if (ditem.eType == ItemType.RealizeSkill && Main.actorMgr.GetRealizeSkillInfo(UIRoleHeadList.currHeroID, zsData.zsID, ditem.nID) != null) {
                return true;
            }
        }
        return false;
    }

}

/// <summary>
/// Holds the widgets and copied data of one skill slot. itemDragObj sits on the slot and
/// otherItemDrag on its icon, zsData is itemDragObj's item data, and isPlaying stays true from
/// PlayMove until TweenOver.
/// </summary>
public class SkillUIData {

    public OneItemDragEvent itemDragObj;
    public GameObject learnBtn;
    public GameObject levelBtn;
    public GameObject lingwuBtn;
    public UILabel zsNameTopLa;
    public UILabel zsNameBottomLa;
    public UILabel zsStateLa;
    public GameUIItemDate zsData;
    public string zsName;
    public string zsIcon;
    public string zsState;
    public int zsID;
    public string zsTip;
    public int zsLevel;
    public UISprite zsIconSp;
    public BoxCollider bgBox;
    public GameObject childObj;
    public UISprite waiKuang;
    public GameObject ngEffectObj;
    public CustomOneToZeroTween moveObj;
    public SkillType skillType;
    public BoxCollider boxCol;
    public OneItemDragEvent otherItemDrag;
    public OneItemDragEvent otheritemDragObj;
    public bool isPlaying = false;
}
