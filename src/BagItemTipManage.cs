/*
 * Builds item tooltips from child panels whose names are a six-character prefix followed by an
 * index. Panels 0 and 1 show equipment: the hovered item and an optional second item, side by
 * side. Panel 2 shows every other item type. Awake stores the one instance in a static field and
 * hides everything, so the static OnHoverItem works only after Awake has run. OnHoverItem fills
 * panels through SetMsgToUI or SetOtherMsgToUI, makes the two equipment backgrounds equal in
 * height, then places the root near the mouse or at a given point and shows or hides it. Text
 * colour uses NGUI [rrggbb]...[-] tags, with red marking an unmet level or hero restriction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the references for one panel, gathered in Awake. tipObj is the panel root. autoScaleTipObj
/// is filled only for panels other than index 2, so it stays null for panel 2.
/// </summary>
public class BagTipUIData 
{
    // itemNameLa表示物品名字 haveItemLa表示是否已装备标签 hurtAttributeLa伤害加成属性 itemMsgLa物品介绍
    // armTypeLa武器类型 levelLa物品等级需求标签
    public UILabel itemNameLa, haveItemLa, hurtAttributeLa, itemMsgLa, armTypeLa, levelLa;  
    public GameObject tipObj;
    public UISprite itemSp;
    public Vector2 tooltipWH;

    // 是否自动调整位置数据
    public bool isAutoScale;
    public ScaleTipManage autoScaleTipObj;
    
}

public class BagItemTipManage:MonoBehaviour
{
    /// <summary>
    /// Maps the number parsed from each child's name to its BagTipUIData. Keys are boxed ints, so
    /// tipList[2] finds the entry added for index 2.
    /// </summary>
    Hashtable tipList = new Hashtable();
    /// <summary>
    /// Set in Awake, and the static methods reach all instance state through it. Any OnHoverItem
    /// call, even a hide, dereferences it, so calling before Awake throws.
    /// </summary>
    static BagItemTipManage thisTipObj;
    /// <summary>
    /// tooltipWH is the size of the tip currently shown and is recomputed on each hover. tooltipWH2
    /// is the fixed size of panel 2, computed once in Awake.
    /// </summary>
    static Vector2 tooltipWH, tooltipWH2;
    /// <summary>
    /// Prefab local positions of OneTip0 and OneTip1, kept so the two panels can be swapped and
    /// later restored.
    /// </summary>
    static Vector3 oneTipV3, twoTipV3;
    static Transform oneTipUI, twoTipUI;
    
    void Awake()
    {
        thisTipObj = this;
        // These are read before anything moves the panels, so they hold the prefab layout that the
        // panel swaps return to.
        oneTipV3 = this.transform.Find("OneTip0").localPosition;
        twoTipV3 = this.transform.Find("OneTip1").localPosition;
        oneTipUI = this.transform.Find("OneTip0");
        twoTipUI = this.transform.Find("OneTip1");
        UIFont font = (UIFont)Resources.Load("SimFont/HeiTi",typeof(UIFont));
        Transform tempTra = transform.Find("OneTip2/BGSprite");
        // Width doubles the background's x scale and height adds 25. For example, a scale of (150,
        // 120) gives 300 by 145. Equipment sizes in OnHoverItem use the same doubling without the
        // 25.
        tooltipWH2 = new Vector2(tempTra.localScale.x * 2, tempTra.localScale.y + 25);
        
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform keys = transform.GetChild(i);
            // Takes everything after the first six characters, so OneTip1 yields 1. A child name
            // shorter than six characters or ending in non-digits makes Awake throw. Two children
            // with the same number make Hashtable.Add throw.
            int index = int.Parse(keys.name.Substring(6, keys.name.Length - 6));

            BagTipUIData tipData = new BagTipUIData();

            tipList.Add(index, tipData);
            tipData.itemNameLa = keys.Find("MoveUI/ItemNameUI").GetComponent<UILabel>();
            tipData.haveItemLa = keys.Find("MoveUI/YiZhuangBeiLabel").GetComponent<UILabel>();
            tipData.hurtAttributeLa = keys.Find("HurtAttributeLabel").GetComponent<UILabel>();
            tipData.levelLa = keys.Find("NeedLevelLabel").GetComponent<UILabel>();
            tipData.armTypeLa = keys.Find("MoveUI/JianTypeLabel").GetComponent<UILabel>();
            tipData.itemMsgLa = keys.Find("ItemMessageLabel").GetComponent<UILabel>();
            tipData.itemSp = keys.Find("MoveUI/ItemUI/ItemSprite").GetComponent<UISprite>();
            tipData.tipObj = keys.gameObject;
            // All six labels are cleared only here. SetMsgToUI leaves armTypeLa unwritten when no
            // type matches, so that label can still show an earlier item's type.
            tipData.levelLa.text = string.Empty;
            tipData.armTypeLa.text = string.Empty;
            tipData.itemMsgLa.text = string.Empty;
            tipData.itemNameLa.text = string.Empty;
            tipData.haveItemLa.text = string.Empty;
            tipData.hurtAttributeLa.text = string.Empty;

            tipData.levelLa.font = font;
            tipData.armTypeLa.font = font;
            tipData.itemNameLa.font = font;
            tipData.haveItemLa.font = font;
            tipData.itemMsgLa.font = font;
            tipData.hurtAttributeLa.font = font;

            // Only panels 0 and 1 get a ScaleTipManage, and its message label is set to levelLa.
            // SetMsgToUI hands its composed requirement and description text to this component.
            if ( index != 2)
            {
                tipData.isAutoScale = true;
                tipData.autoScaleTipObj = keys.GetComponent<ScaleTipManage>();

                tipData.autoScaleTipObj.bgSpriteTrans = keys.Find("BGSprite");
                tipData.autoScaleTipObj.tipMtrans = this.transform;
                tipData.autoScaleTipObj.messageLabel = tipData.levelLa;
                tipData.autoScaleTipObj.moveTransUI = keys.Find("MoveUI");
            }else
            {
                tipData.isAutoScale = false;
            }
            // Every panel, then the root, starts hidden. The inactive root is what lets the first
            // OnHoverItem call get past its early return.
            keys.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);

    }



    // 显示物品Tip
    public static void OnHoverItem(bool flg, OneItemDragEvent itemDrag, OneItemDragEvent itemDrag2 = null, float x = 0, float y = 0, float z = 0,bool isFlush = false)
    {

        // With flg false nothing but the final SetActive runs, so itemDrag may be null. A non-zero
        // (x, y, z) pins the tip at that point, and isFlush redraws a tip that is already open.
        if (flg)
        {
            // Without isFlush an open tip is left as it is. A new item shows only after the tip
            // has been hidden.
            if (isFlush == false && thisTipObj.gameObject.activeSelf)
                return;

            bool isShowDouble = false;
            GameUIItemDate itemData = itemDrag.GetItemData();

            if (itemData.bgType == ItemType.Equip || itemData.bgType == ItemType.Clothing)
            {
                // 设置直接鼠标上边的tip
                ((BagTipUIData)thisTipObj.tipList[2]).tipObj.SetActive(false);
                // The third argument marks panel 0 as already equipped when there is a second
                // item. Passing a null itemDrag2 makes SetMsgToUI hide panel 1.
                thisTipObj.SetMsgToUI(itemDrag, 0, itemDrag2==null?false:true);
                thisTipObj.SetMsgToUI(itemDrag2, 1,false);

                BagTipUIData tip0 = (BagTipUIData)thisTipObj.tipList[0];
                BagTipUIData tip1 = (BagTipUIData)thisTipObj.tipList[1];
                
                 // 如果两个都显示
                 if (tip0.tipObj.activeSelf && tip1.tipObj.activeSelf)
                {
                    // Both SetMsgToUI calls have already handed their text to the scaling
                    // components before these background scales are read. The shorter panel copies
                    // the taller one's background scale, position and inner offsets so both stand
                    // equally tall. A tie takes the else branch and copies panel 1 onto panel 0.
                    if (tip0.autoScaleTipObj.bgSpriteTrans.localScale.y > tip1.autoScaleTipObj.bgSpriteTrans.localScale.y)
                    {
                        tip1.autoScaleTipObj.bgSpriteTrans.localScale = tip0.autoScaleTipObj.bgSpriteTrans.localScale;
                        tip1.autoScaleTipObj.bgSpriteTrans.localPosition = tip0.autoScaleTipObj.bgSpriteTrans.localPosition;
                        tip1.autoScaleTipObj.moveTransUI.localPosition = tip0.autoScaleTipObj.moveTransUI.localPosition;
                        tip1.levelLa.transform.localPosition = tip0.levelLa.transform.localPosition;

                        // Width is twice the background x scale, which covers both panels. The
                        // mouse placement below halves it when there is no second item.
                        tooltipWH = new Vector2(tip0.autoScaleTipObj.bgSpriteTrans.localScale.x * 2, tip0.autoScaleTipObj.bgSpriteTrans.localScale.y);
                    }
                    else
                    {
                        tip0.autoScaleTipObj.moveTransUI.localPosition = tip1.autoScaleTipObj.moveTransUI.localPosition;
                        tip0.levelLa.transform.localPosition = tip1.levelLa.transform.localPosition;
                        tip0.autoScaleTipObj.bgSpriteTrans.localScale = tip1.autoScaleTipObj.bgSpriteTrans.localScale;
                        tip0.autoScaleTipObj.bgSpriteTrans.localPosition = tip1.autoScaleTipObj.bgSpriteTrans.localPosition;

                        tooltipWH = new Vector2(tip1.autoScaleTipObj.bgSpriteTrans.localScale.x * 2, tip1.autoScaleTipObj.bgSpriteTrans.localScale.y);
                        
                    }

                 
                }else if (tip0.tipObj.activeSelf) 
                {
                     tooltipWH = new Vector2(tip0.autoScaleTipObj.bgSpriteTrans.localScale.x * 2, tip0.autoScaleTipObj.bgSpriteTrans.localScale.y);
                }else
                {
                   
                    tooltipWH = new Vector2(tip1.autoScaleTipObj.bgSpriteTrans.localScale.x * 2, tip1.autoScaleTipObj.bgSpriteTrans.localScale.y);
                }

                // Panel order follows the second item's doubleTipViewOrder. "bag", "shop" and
                // "netshop" swap the OneTip0 and OneTip1 positions, and any other value restores
                // the prefab layout. This overrides the swap SetMsgToUI made from the first item's
                // order.
                if (itemDrag2 != null)
                {
                    GameUIItemDate secondData = itemDrag2.GetItemData();
                    switch (secondData.doubleTipViewOrder)
                    {
                        case "bag":
                            oneTipUI.localPosition = twoTipV3;
                            twoTipUI.localPosition = oneTipV3;
                            break;
                        case "shop":
                            oneTipUI.localPosition = twoTipV3;
                            twoTipUI.localPosition = oneTipV3;
                            break;
                        case "netshop":
                            oneTipUI.localPosition = twoTipV3;
                            twoTipUI.localPosition = oneTipV3;
                            break;
                        default:
                            oneTipUI.localPosition = oneTipV3;
                            twoTipUI.localPosition = twoTipV3;
                            break;
                    }
                }
                else
                {
                    oneTipUI.localPosition = oneTipV3;
                    twoTipUI.localPosition = twoTipV3;
                }
                // Marks the equipment layout even when only one panel is shown. This selects the
                // placement branch that subtracts half the tip height.
                isShowDouble = true;
            }else
            {
                // 设置tip mesage显示
                ((BagTipUIData)thisTipObj.tipList[0]).tipObj.SetActive(false);
                ((BagTipUIData)thisTipObj.tipList[1]).tipObj.SetActive(false);
                thisTipObj.SetOtherMsgToUI(itemDrag);
                tooltipWH = tooltipWH2;
            }



            // 设置位置坐标
            Vector3 v3 = new Vector3(x, y, z);
            // A zero vector means no point was given. Any non-zero coordinate places the root
            // exactly there, with no screen clamping.
            if (v3 != Vector3.zero)
            {
                thisTipObj.transform.localPosition = v3;
            }
            else if (isShowDouble)
            {
                float tipWidth = ((itemDrag2 == null) ? (tooltipWH.x / 2) : (tooltipWH.x));   // 这里决定单展示还是双面板展示
                // Mouse coordinates start at the screen's bottom-left while the root's local
                // position is centred, so half the screen size is subtracted. The +15 shifts the
                // tip right of the cursor. Example: at 1280 wide, mouse x 1200 and panel width
                // 200, x is 1200-640+15 = 575; since 575+200 > 640, x clamps to 440.
                float mouseDeltaX = Input.mousePosition.x - Screen.width / 2+15;
                float mouseDeltaY = Input.mousePosition.y - Screen.height / 2;
                if (mouseDeltaX + tipWidth > Screen.width/2)
                    mouseDeltaX = Screen.width/2 - tipWidth;
                // When the mouse is closer to the bottom than the tip's height, y is reset to that
                // height minus half the screen height. Example: height 300 on a 720-high screen
                // gives -60, and the final y is -60-150 = -210.
                if (Input.mousePosition.y - tooltipWH.y < 0)
                    mouseDeltaY = tooltipWH.y - Screen.height / 2;
                thisTipObj.transform.localPosition = new Vector3(mouseDeltaX, mouseDeltaY - tooltipWH.y / 2, -1.0f);
            }
            else
            {
                float tipWidth = ((itemDrag2 == null) ? (tooltipWH.x / 2) : (tooltipWH.x));   // 这里决定单展示还是双面板展示
                float mouseDeltaX = Input.mousePosition.x - Screen.width / 2 + 15;
                // oneUp adds 25 to the bottom-edge check and its correction only when a second
                // item is passed.
                float oneUp = ((itemDrag2 == null) ? 0 : 25);
                float mouseDeltaY = Input.mousePosition.y - Screen.height / 2;
                if (mouseDeltaX + tipWidth > Screen.width / 2)
                    mouseDeltaX = Screen.width / 2 - tipWidth;

                // 武器双面展示时 需要装点差距
                float dragInterval = 0;
                if (itemData.bgType == ItemType.Equip || itemData.bgType == ItemType.Clothing)
                {
                    if (itemDrag2 == null)
                    {
                        dragInterval = 25.0f;
                    }
                }


                // Example with both offsets at 0: panel height 145, a 720-high screen and mouse y
                // 100 give 100-145 < 0, so y becomes 145-360 = -215.
                if (Input.mousePosition.y - tooltipWH.y - oneUp < 0)
                    mouseDeltaY = tooltipWH.y - Screen.height / 2 + oneUp + dragInterval;


                thisTipObj.transform.localPosition = new Vector3(mouseDeltaX, mouseDeltaY, -1.0f);
            }
        }
        // Runs for both values of flg. A hide call skips all the work above and only deactivates
        // the root.
        thisTipObj.gameObject.SetActive(flg);
    }

    /// <summary>
    /// Fills panel 2 for non-equipment items. Skill books get a coloured line naming their hero,
    /// white when that is the current hero or the pick-up window is open and red otherwise. That
    /// line also gets a cooldown suffix when fCDTime is positive, and the message label moves down
    /// to make room.
    /// </summary>
    void SetOtherMsgToUI( OneItemDragEvent itemDrag )
    {
        BagTipUIData nowTipData = (BagTipUIData)tipList[2];
        GameUIItemDate itemData = itemDrag.GetItemData();
        string levelStr = string.Empty;
        string needWeaponTypestr = string.Empty;

        // 技能书的话 修改itemMsgLa的高度
        if (itemData.bgType == ItemType.SkillBook)
        {
            // Actor IDs outside the five listed leave the name empty, but the line is still built
            // with its colour tags.
            switch (itemData.nActorID)
            {
                case 10100:
                    levelStr = Localization.Localize("UIActorList-YeLvLi");
                    break;
                case 10200:
                    levelStr = Localization.Localize("UIActorList-ZhaoHeXian");
                    break;
                case 10300:
                    levelStr = Localization.Localize("UIActorList-YangBuFan");
                    break;
                case 10400:
                    levelStr = Localization.Localize("UIActorList-YeLvQing");
                    break;
                case 10500:
                    levelStr = Localization.Localize("UIActorList-WenSiJiu");
                    break;
                default:
                    break;
            }

            if (itemData.nActorID == UIRoleHeadList.currHeroID || itemData.isPickUPWnd)
            {
                needWeaponTypestr = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + levelStr + "[-]\n";
            }else
            {
                needWeaponTypestr = "[ff0000]" + Localization.Localize("BagItemTipManage-only") + levelStr + "[-]\n";
            }
            nowTipData.itemMsgLa.transform.localPosition = new Vector3(-92.5f, -17.4f, -15);
        }else
        {
            nowTipData.itemMsgLa.transform.localPosition = new Vector3(-92.5f, -1.9f, -15);
        }
        nowTipData.itemNameLa.text = GameData.GetItemName(itemData.itemName);
        nowTipData.itemMsgLa.text = itemData.itemMsg;

        // For skill books the string always contains colour tags, so this branch is taken. Other
        // items clear levelLa and move the message to y 24, overriding the position set above.
        // Example: an fCDTime of 3 appends the localised time text and "3S".
        if (needWeaponTypestr != string.Empty)
        {
            nowTipData.levelLa.text = needWeaponTypestr + (itemData.fCDTime <= 0 ? string.Empty : Localization.Localize("BagItemTipManage-time") + itemData.fCDTime + "S");
        }else
        {
            nowTipData.levelLa.text = string.Empty;
            nowTipData.itemMsgLa.transform.localPosition = new Vector3(nowTipData.itemMsgLa.transform.localPosition.x, 24, nowTipData.itemMsgLa.transform.localPosition.z);
        }

        // 显示相关控件
        nowTipData.tipObj.SetActive(true);
        nowTipData.itemSp.spriteName = itemData.iconSp.spriteName;
    }

    /// <summary>
    /// Fills equipment panel 0 or 1, whose autoScaleTipObj must exist. A null itemDrag only hides
    /// the panel. isShowDouble shows the equipped label and orders the panels by this item's
    /// doubleTipViewOrder.
    /// </summary>
    void SetMsgToUI(OneItemDragEvent itemDrag, int index, bool isShowDouble = false)
    {
        BagTipUIData nowTipData = (BagTipUIData)tipList[index];
        if (itemDrag == null)
        {
            nowTipData.tipObj.SetActive(false);
            return;
        }
        nowTipData.tipObj.SetActive(true);

        GameUIItemDate itemData = itemDrag.GetItemData();

        nowTipData.itemSp.spriteName = itemData.iconSp.spriteName;   // 图片Icon
        

        if (isShowDouble)
        {
            nowTipData.haveItemLa.text = Localization.Localize("BagItemTipManage-yiZB");
            switch (itemData.doubleTipViewOrder)
            {
                case "bag":
                    oneTipUI.localPosition = twoTipV3;
                    twoTipUI.localPosition = oneTipV3;
                    break;
                case "shop":
                    oneTipUI.localPosition = twoTipV3;
                    twoTipUI.localPosition = oneTipV3;
                    break;
                case "netshop":
                    oneTipUI.localPosition = twoTipV3;
                    twoTipUI.localPosition = oneTipV3;
                    break;
                default:
                    oneTipUI.localPosition = oneTipV3;
                    twoTipUI.localPosition = twoTipV3;
                    break;
                }
        }else
        {
            nowTipData.haveItemLa.text = string.Empty;
        }
        nowTipData.itemNameLa.text = GameData.GetItemName(itemData.itemName);  // 装备名字

        // 装备类型
        if (itemData.mBodyPart == BodyPart.DoubleHandWuQi || itemData.mBodyPart == BodyPart.WuQi)
        {
            switch (itemData.nActorID)
            {
                case 10100:
                    nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-danshouJian");
                    break;
                case 10200:
                    nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-dao");
                    break;
                case 10300:
                    nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-dajian");
                    break;
                case 10400:
                    nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-shuangdao");
                    break;
                case 10500:
                    nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-anqi"); 
                    break;
                default:
                    break;
            }
        }
        else if (itemData.itemType == "GuaZhui")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-xiangliang"); 
        }
        else if (itemData.itemType == "HuJia")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-yizhuang"); 
        }
        else if (itemData.itemType == "XieZi")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-xielv"); 
        }
        else if (itemData.itemType == "YaoDai")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-yaodai"); 
        }
        else if (itemData.itemType == "ZhiHuan")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-jiezhi"); 
        }
        else if (itemData.itemType == "ShiZhuang")
        {
            nowTipData.armTypeLa.text = Localization.Localize("BagItemTipManage-shizhuang");
        }



        // 等级需求
        string needLevelStr = Localization.Localize("BagItemTipManage-xuyao") + itemData.needLevel + Localization.Localize("BagItemTipManage-ji") + string.Empty;
        string needWeaponTypestr = string.Empty;
        string needWeaponTypestr2 = string.Empty;

        // 判断这件装备是角色专属还是性别专属
        if (itemData.mBodyPart == BodyPart.WuQi || itemData.mBodyPart == BodyPart.DoubleHandWuQi)
        {
            switch (itemData.nActorID)
            {
                case 10100:
                    needWeaponTypestr = Localization.Localize("UIActorList-YeLvLi");
                    break;
                case 10200:
                    needWeaponTypestr = Localization.Localize("UIActorList-ZhaoHeXian");
                    break;
                case 10300:
                    needWeaponTypestr = Localization.Localize("UIActorList-YangBuFan");
                    break;
                case 10400:
                    needWeaponTypestr = Localization.Localize("UIActorList-YeLvQing");
                    break;
                case 10500:
                    needWeaponTypestr = Localization.Localize("UIActorList-WenSiJiu");
                    break;
                default:
                    break;
            }

            if (itemData.nActorID == UIRoleHeadList.currHeroID || itemData.isPickUPWnd)
            {
                needWeaponTypestr2 = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
            }else
            {
                needWeaponTypestr2 = "[ff0000]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
            }
        }else
        {
            if (itemData.eSexType == SexType.Female)
            {
                needWeaponTypestr = Localization.Localize("BagItemTipManage-nv");
                if (UIRoleHeadList.currHeroID == 10100 || UIRoleHeadList.currHeroID == 10200 || UIRoleHeadList.currHeroID == 10300)
                {
                    if (itemData.isPickUPWnd == false)
                    {
                        needWeaponTypestr2 = "[ff0000]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                    }else
                    {
                        needWeaponTypestr2 = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                    }
                }else
                {
                    needWeaponTypestr2 = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                }
                
            }else if (itemData.eSexType == SexType.Male)
            {
                needWeaponTypestr = Localization.Localize("BagItemTipManage-nan");
                if (UIRoleHeadList.currHeroID == 10400 || UIRoleHeadList.currHeroID == 10500)
                {
                    if (itemData.isPickUPWnd == false)
                    {
                        needWeaponTypestr2 = "[ff0000]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                    }
                    else
                    {
                        needWeaponTypestr2 = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                    }
                }
                else
                {
                    needWeaponTypestr2 = "[ffffff]" + Localization.Localize("BagItemTipManage-only") + needWeaponTypestr + "[-]";
                }
            }
        }

        // The level line is red only when needLevel exceeds roleLevel outside the pick-up window.
        // For example, need 30 with roleLevel 25 is red, while need 25 with 25 is white.
        if (itemData.needLevel > itemData.roleLevel && itemData.isPickUPWnd == false)
        {
            needLevelStr = "[ff0000]" + needLevelStr + "[-]";
        }
        else
        {
            needLevelStr = "[ffffff]" + needLevelStr + "[-]";
        }
        // These two labels stay empty on equipment panels, because all text goes through the
        // scaling component.
        nowTipData.itemMsgLa.text = string.Empty;
        nowTipData.hurtAttributeLa.text = string.Empty;


        // The composed text runs in this order: the level line, the restriction line if any, the
        // attribute block in green (or a lone newline when empty), then the description in D2B4A0.
        // With no restriction and no attributes, that is the level, two newlines, then the
        // description.
        string needWeaponRet = (needWeaponTypestr2 == string.Empty) ? string.Empty : needWeaponTypestr2 + "\n";
        string equipAttr = (itemData.equipAttributMsg == string.Empty) ? "\n" : ("\n[00ff00]" + itemData.equipAttributMsg + "[-]\n");
        nowTipData.autoScaleTipObj.OnHoverShowTipPosition(needLevelStr + "\n" + needWeaponRet + equipAttr + "[D2B4A0]" + itemData.itemMsg + "[-]");
    }


}
