/*
 * Drives a character attribute panel: InitAwake finds child widgets by name and wires hover and
 * click handlers, then Open, FlushAttributeActorData and Display read the selected hero's
 * RoleStatus from Main.actorMgr and write HP, MP, experience, level, name sprite and colored
 * attribute text into labels. The hero comes from the static UIRoleHeadList.currHeroID, which the
 * head list changes before calling back FlushAttributeActorData. Left and right attribute labels,
 * their tooltip data and the title buttons are held in Hashtables keyed by integers parsed from
 * child object names. InitAwake must run before any other method, since every widget field stays
 * null until it does.
 */
using System.Collections;
using UnityEngine;

public class AttributeWindow : MonoBehaviour
{
    private UIRoleHeadList actorList;//右侧人物头像选择列表
    private UIProgressNum hp;//生命
    private UIProgressNum mp;//内力
    private UIProgressNum zy;//当前等级修为度
    private UILabel neigongMsgLa;//当前心法信息
    private Hashtable imgBtnList = new Hashtable();//上面侠客、物品、技能、功能按钮

    // 左右属性显示  
    private Hashtable leftUIList = new Hashtable();
    private Hashtable rightUIList = new Hashtable();

    //属性
    private NGUIModelInfo modelInfo;//3D人物
    private UISprite roleNameSp;//人物名字
    private UILabel roleLevelLa;//人物等级

    private NewNeiGongWindow neigongWnd;//当前心法
    private UINeiGongMessage currNGData;//当前心法数据结构
    private Transform ngParent;

    private UILabel ngLa;


    /// <summary>
    /// Appends the attribute name, the base value, a colored signed extra and a newline to the
    /// caller's string. For example, base 120 with extra -15 appends "120[ff0000]-15[-]", and extra
    /// 8 appends "120[00ff00]+8[-]". An extra of zero appends the base alone. The cast throws if
    /// htAttr holds a different type, and a missing key gives null.
    /// </summary>
    public static void MakeAttributeText(ref string i_szAttributeText, string i_szAttributeName, AttributeType i_eType, RoleStatus i_roleStatus)
    {
        Attribute attribute = (Attribute)i_roleStatus.htAttr[i_eType];
        int nbase = attribute.GetBaseValue();
        int nextra = attribute.GetExtraValue();
        i_szAttributeText += i_szAttributeName;
        i_szAttributeText += System.Convert.ToString(nbase);
        if (nextra != 0)
        {
            if (nextra < 0)
                i_szAttributeText +=
                    "[ff0000]-" + System.Convert.ToString(Mathf.Abs(nextra)) + "[-]";
            else
                i_szAttributeText +=
                    "[00ff00]+" + System.Convert.ToString(nextra) + "[-]";
        }
        i_szAttributeText += "\n";
    }

    /// <summary>
    /// Builds the same colored text as MakeAttributeText, but without a name prefix, and returns it
    /// as a new string. It reads the nBaseValue and nExtraValue fields directly rather than calling
    /// the getter methods.
    /// </summary>
    public static string CreateAttributeText(AttributeType i_eType, RoleStatus i_roleStatus)
    {
        string text = string.Empty;
        Attribute attribute = (Attribute)i_roleStatus.htAttr[i_eType];
        int nbase = attribute.nBaseValue;
        int nextra = attribute.nExtraValue;

        text += System.Convert.ToString(nbase);
        if (nextra != 0)
        {
            if (nextra < 0)
                text += "[ff0000]-" + System.Convert.ToString(Mathf.Abs(nextra)) + "[-]";
            else
                text += "[00ff00]+" + System.Convert.ToString(nextra) + "[-]";
        }
        text += "\n";
        return text;
    }

    public void InitAwake()
    {
        this.transform.localPosition = new Vector3(0, 0, 0);
        currNGData = new UINeiGongMessage();
        Transform[] tf = this.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes this object itself and inactive children are skipped. A
        // widget whose child is renamed is never assigned, so later calls on it throw.
        foreach (Transform child in tf)
        {
            if (child.name == "ActorList")
            {
                actorList = child.gameObject.GetComponent<UIRoleHeadList>();
                actorList.InitAwake();
                actorList.eventReceiver = this.gameObject;
                // The head list calls this method by its string name when a hero is picked.
                // Renaming FlushAttributeActorData silently breaks the refresh.
                actorList.callWhenFinished = "FlushAttributeActorData";
            }
            else if (child.name == "HP")
                hp = child.GetComponent<UIProgressNum>();
            else if (child.name == "MP")
                mp = child.GetComponent<UIProgressNum>();
            else if (child.name == "Class2Attribute")
            {
                neigongMsgLa = child.GetComponent<UILabel>();
                neigongMsgLa.text = string.Empty;
            }
            else if (child.name == "ZY")
                zy = child.GetComponent<UIProgressNum>();
            else if (child.name == "3DRoleModel")
                modelInfo = child.GetComponent<NGUIModelInfo>();
            else if (child.name == "FontRoleNameSprite")
                roleNameSp = child.GetComponent<UISprite>();
            else if (child.name == "RoleLevelLabel")
            {
                roleLevelLa = child.GetComponent<UILabel>();
                roleLevelLa.text = string.Empty;
            }
            else if (child.name == "AttributeUIList")
                leftUIList = GetUILabelList(child);
            else if (child.name == "RightAttributeUIList")
            {
                rightUIList = GetUILabelList(child);

                // These sprite overrides run after GetUILabelList has keyed the labels. Only the
                // five named rows get new caption sprites.
                for (int i = 0; i < child.childCount; i++)
                {
                    Transform trans = child.GetChild(i);
                    if (trans.name == "Attribute11")
                        trans.Find("FontSprite").GetComponent<UISprite>().spriteName = "t_sxnlfy";
                    else if (trans.name == "Attribute04")
                        trans.Find("FontSprite").GetComponent<UISprite>().spriteName = "shuzhi_text_yxgj";
                    else if (trans.name == "Attribute05")
                        trans.Find("FontSprite").GetComponent<UISprite>().spriteName = "shuzhi_text_gxgj";
                    else if (trans.name == "Attribute06")
                        trans.Find("FontSprite").GetComponent<UISprite>().spriteName = "shuzhi_text_dxgj";
                    else if (trans.name == "Attribute07")
                        trans.Find("FontSprite").GetComponent<UISprite>().spriteName = "t_sxnlgj";
                }
            }
            else if (child.name == "NeiGongButton")
            {
                ngParent = child;
                UIEventListener opbtn = UIEventListener.Get(ngParent.gameObject);
                opbtn.onHover += this.OnHoverNG;
            }
            else if (child.name == "NeiGongWindow")
            {
                neigongWnd = child.GetComponent<NewNeiGongWindow>();
                neigongWnd.IninAwake();
            }
            else if (child.name == "NeiLabel")
            {
                ngLa = child.GetComponent<UILabel>();
                ngLa.text = string.Empty;
            }
        }



        // Every child under this title path must have a name of at least five characters followed
        // by digits. The number after the fifth character becomes the key, and a duplicate number
        // makes Hashtable.Add throw.
        Transform namesParent = base.transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
        for (int i = 0; i < namesParent.childCount; i++)
        {
            Transform child = namesParent.GetChild(i);
            int ID = int.Parse(child.name.Substring(5, child.name.Length - 5));
            imgBtnList.Add(ID, child.Find("Image Button").GetComponent<UIImageButton>());
        }
    }

    /// <summary>
    /// Maps each child row to its AttributeLabel, keyed by the number after the first nine
    /// characters of its name. For example, "Attribute11" gives 11 and "Attribute04" gives 4. It
    /// also prepares the row's localized tooltip data. The parent's name picks the left or right
    /// handlers and tooltip table.
    /// </summary>
    private Hashtable GetUILabelList(Transform child)
    {
        Hashtable childList = new Hashtable();
        for (int i = 0; i < child.childCount; i++)
        {
            Transform attrTrans = child.GetChild(i);
            int ID = int.Parse(attrTrans.name.Substring(9, attrTrans.name.Length - 9));
            UILabel text = attrTrans.Find("AttributeLabel").GetComponent<UILabel>();
            text.text = string.Empty;
            childList.Add(ID, text);

            UISprite spr = attrTrans.Find("BGSprite").GetComponent<UISprite>();

            // A BoxCollider is added so the background sprite can receive hover and click events.
            // Calling this twice on the same rows would add a second collider and register the
            // handlers again.
            spr.gameObject.AddComponent<BoxCollider>();
            UIEventListener event_listen_hover = UIEventListener.Get(spr.gameObject);
            UIBuffData buffData = new UIBuffData();
            if (child.name == "AttributeUIList")
            {
                event_listen_hover.onHover += OnHoverLeftAttribute;
                event_listen_hover.onClick += OnClickLeftAttribute;
                buffData.buffName = Localization.Localize("AttributeWindow-leftName" + ID);
                buffData.buffMsg = Localization.Localize("AttributeWindow-leftTip" + ID);
                // leftBuffList and rightBuffList are set by field initializers, so they exist
                // before InitAwake reaches this point.
                leftBuffList.Add(ID, buffData);
            }
            else
            {
                event_listen_hover.onHover += OnHoverRightAttribute;
                event_listen_hover.onClick += OnClickRightAttribute;
                buffData.buffName = Localization.Localize("AttributeWindow-rightName" + ID);
                buffData.buffMsg = Localization.Localize("AttributeWindow-rightTip" + ID);
                rightBuffList.Add(ID, buffData);
            }
        }
        return childList;
    }

    void OnClickRightAttribute(GameObject go)
    {
        BuffTipManage.OnHoverShowTip(false, null);
    }

    /// <summary>
    /// go is the BGSprite, so its parent's name carries the row number. The row number is parsed
    /// the same way as in GetUILabelList to find the tooltip data.
    /// </summary>
    void OnHoverRightAttribute(GameObject go, bool state)
    {
        string name = go.transform.parent.name;
        int ID = int.Parse(name.Substring(9, name.Length - 9));
        UIBuffData data = (UIBuffData)rightBuffList[ID];
        BuffTipManage.OnHoverShowTip(state, data);
    }

    /// <summary>
    /// A click hides any tooltip shown by hovering.
    /// </summary>
    void OnClickLeftAttribute(GameObject go)
    {
        BuffTipManage.OnHoverShowTip(false, null);
    }

    /// <summary>
    /// 左侧属性
    /// </summary>
    void OnHoverLeftAttribute(GameObject go, bool state)
    {
        string name = go.transform.parent.name;
        int ID = int.Parse(name.Substring(9, name.Length - 9));
        UIBuffData data = (UIBuffData)leftBuffList[ID];
        BuffTipManage.OnHoverShowTip(state, data);
    }

    Hashtable leftBuffList = new Hashtable();
    Hashtable rightBuffList = new Hashtable();

    public void OpenSelectedRoleNeiGong(int id)
    {
        actorList.OpenSelectedRole(id);
    }

    /// <summary>
    /// Indexes imgBtnList with 0 to Count-1, so the title numbers are expected to run from 0 with
    /// no gaps. Only button 0 is switched: when the panel is open it is disabled and shown pressed.
    /// Every button is resized to its sprite.
    /// </summary>
    void SetGameTitleState(bool flg)
    {
        for (int i = 0; i < imgBtnList.Count; i++)
        {
            UIImageButton cur_obj = (UIImageButton)imgBtnList[i];
            if (i == 0)
            {
                if (flg)
                {
                    cur_obj.enabled = false;
                    cur_obj.target.spriteName = cur_obj.pressedSprite;
                }
                else
                {
                    cur_obj.enabled = true;
                    cur_obj.target.spriteName = cur_obj.normalSprite;
                }
            }
            cur_obj.target.MakePixelPerfect();
        }
    }

    public void OpenNeiGongWnd()
    {
        neigongWnd.Open();
        // Passing false hides the inner-skill tooltip that may still be showing from hovering the
        // button.
        NeiGongTipManage.OnHoverShowTip(false, currNGData);
    }

    /// <summary>
    /// Activates the panel before refreshing so the widgets are live. It then shows the head list
    /// and fills all data for the current hero.
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
        SetGameTitleState(true);
        actorList.Display();
        FlushAttributeActorData();
    }

    public void OnChangeRole()
    {
        modelInfo.ShowModelToUI(UIRoleHeadList.currHeroID);
    }

    public void Close()
    {
        // The static selection index is reset so the next open starts from the first hero.
        UIRoleHeadList.chooseRoleIndex = 0;
        modelInfo.ClearModel();
        this.gameObject.SetActive(false);
        SetGameTitleState(false);
        neigongWnd.Close();
    }

    public void FlushUIData()
    {
        Display(true);
    }

    public void FlushAttributeActorData()
    {
        modelInfo.ShowModelToUI(UIRoleHeadList.currHeroID);
        Display(true);
        MaskShowNeiGong();
    }

    /// <summary>
    /// If the tips contain "$", only the text after the last "$" is shown. For example, "a$b$c"
    /// displays "c". The skill name is shown in cyan and the tip text in orange below it.
    /// </summary>
    public void SetCurrentNeiGongMsg(UINeiGongMessage neiGong)
    {
        string neiGongName = "[00ffff]" + neiGong.neigongName + "[-]";
        string ngData = neiGong.neigongTips;
        if (neiGong.neigongTips.IndexOf("$") != -1)
        {
            string ngAttr = neiGong.neigongTips.Substring(0, neiGong.neigongTips.LastIndexOf("$"));
            ngData = neiGong.neigongTips.Substring(neiGong.neigongTips.LastIndexOf("$") + 1, neiGong.neigongTips.Length - (neiGong.neigongTips.LastIndexOf("$") + 1));
            while (ngAttr.IndexOf("$") != -1)
            {
                ngAttr = ngAttr.Replace("$", "\n");
            }
        }


        neigongMsgLa.text = neiGongName + "\n[ff9900]" + ngData + "[-]";
    }

    private void OnHoverNG(GameObject go, bool state)
    {
        NeiGongTipManage.OnHoverShowTip(state, currNGData);
    }

    // 加载心法
    public void MaskShowNeiGong()
    {
        NeiGong neigonData = Main.actorMgr.GetCurNeiGong(UIRoleHeadList.currHeroID);
        if (currNGData != null && currNGData.neigongEffectObj != null)
            Destroy(currNGData.neigongEffectObj);
        FightUIInterface.ShowNeiGongEffect(ngParent, currNGData, neigonData, 0.2f);
        ngLa.text = neigonData.neiGongInfo.szName;
    }

    // 自定义加载心法
    public void CustomMakeNeiGongEffect(Transform mParent, UINeiGongMessage ngMsgObj, NeiGong ngData, float startSize = 0.14f)
    {
        FightUIInterface.ShowNeiGongEffect(mParent, ngMsgObj, ngData, startSize);
    }

    /// <summary>
    /// Turns a localized hero name into the sprite name of its caption image. A name that matches
    /// none of the six keys gives an empty sprite name.
    /// </summary>
    private string GetRoleName(string name)
    {
        string roleName = string.Empty;

        if (name == Localization.Localize("UIActorList-NanGongLi"))
        {
            roleName = "10100_0";
        }
        else if (name == Localization.Localize("UIActorList-YeLvLi"))
        {
            roleName = "10100_1";
        }
        else if (name == Localization.Localize("UIActorList-YeLvQing"))
        {
            roleName = "10400";
        }
        else if (name == Localization.Localize("UIActorList-ZhaoHeXian"))
        {
            roleName = "10200";
        }
        else if (name == Localization.Localize("UIActorList-WenSiJiu"))
        {
            roleName = "10500";
        }
        else if (name == Localization.Localize("UIActorList-YangBuFan"))
        {
            roleName = "10300";
        }
        return roleName;
    }

    /// <summary>
    /// When isFlush is true, the head list is not redrawn, which suits refreshes started by the
    /// list itself. Left keys 0 to 8 and right keys 0 to 11 must exist as parsed row numbers, or
    /// the cast gives null and setting its text throws.
    /// </summary>
    public void Display(bool isFlush = false)
    {
        if (!isFlush)
            actorList.Display();

        RoleStatus roleStatus = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
        // 显示人物属性
        hp.SetValue(roleStatus.nHP, roleStatus.nMaxHP);
        mp.SetLockMP(roleStatus);
        zy.SetValue(roleStatus.nExp, roleStatus.nUpgradeExp);
        roleLevelLa.text = "lv" + roleStatus.nLevel;
        roleNameSp.spriteName = GetRoleName(roleStatus.szName);
        roleNameSp.MakePixelPerfect();

        (leftUIList[0] as UILabel).text = CreateAttributeText(AttributeType.TiZhi, roleStatus);//体质
        (leftUIList[1] as UILabel).text = CreateAttributeText(AttributeType.LiDao, roleStatus);//力道
        (leftUIList[2] as UILabel).text = CreateAttributeText(AttributeType.GenGu, roleStatus);//根骨
        (leftUIList[3] as UILabel).text = CreateAttributeText(AttributeType.ShenFa, roleStatus);//身法
        (leftUIList[4] as UILabel).text = CreateAttributeText(AttributeType.YuanQi, roleStatus);//元气
        (leftUIList[5] as UILabel).text = CreateAttributeText(AttributeType.WuLiGongJi, roleStatus);//物理攻击
        (leftUIList[6] as UILabel).text = CreateAttributeText(AttributeType.WuLiFangYu, roleStatus);//物理防御
        (leftUIList[7] as UILabel).text = CreateAttributeText(AttributeType.HuiXin, roleStatus);//回心
        (leftUIList[8] as UILabel).text = CreateAttributeText(AttributeType.BiSha, roleStatus);//必杀

        (rightUIList[0] as UILabel).text = CreateAttributeText(AttributeType.ZuiDaYiDongSuDu, roleStatus);//最大移动速度
        (rightUIList[1] as UILabel).text = CreateAttributeText(AttributeType.ShanBi, roleStatus);//闪避
        (rightUIList[2] as UILabel).text = CreateAttributeText(AttributeType.JianShang, roleStatus);//减伤
        (rightUIList[3] as UILabel).text = CreateAttributeText(AttributeType.QiangGong, roleStatus);//强攻
        (rightUIList[4] as UILabel).text = CreateAttributeText(AttributeType.YinXingNeiGongShangHai, roleStatus);//阴性内功伤害
        (rightUIList[5] as UILabel).text = CreateAttributeText(AttributeType.YangXingNeiGongShangHai, roleStatus);//阳性内功伤害
        (rightUIList[6] as UILabel).text = CreateAttributeText(AttributeType.DuXingNeiGongShangHai, roleStatus);//毒性内功伤害
        (rightUIList[7] as UILabel).text = CreateAttributeText(AttributeType.HunYuanNeiGongShangHai, roleStatus);//混元内功伤害
        (rightUIList[8] as UILabel).text = CreateAttributeText(AttributeType.YinXingNeiGongFangYu, roleStatus);//阴性内功抗性
        (rightUIList[9] as UILabel).text = CreateAttributeText(AttributeType.YangXingNeiGongFangYu, roleStatus);//阳性内功抗性
        (rightUIList[10] as UILabel).text = CreateAttributeText(AttributeType.DuXingNeiGongFangYu, roleStatus);//毒性内功抗性
        (rightUIList[11] as UILabel).text = CreateAttributeText(AttributeType.HunYuanNeiGongFangYu, roleStatus);//混元内功抗性
    }
}
