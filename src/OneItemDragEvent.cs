/*
 * Manages one drag-and-drop icon slot in an NGUI interface. The component answers NGUI's touch
 * callbacks: OnDrag, OnPress, OnDrop, OnHover, OnClick and OnDoubleClick. The static mDraggedItem
 * holds the sprite being carried and is shared by every slot, so the slot that starts a drag and
 * the slot that receives it work on the same value. UpdateCursor turns that value into cursor,
 * background-box, sound and mouseState changes, and Update turns mouseState into a cursor shape.
 * Results go out as SendMessage calls whose method names are stored in GameUIItemDate. InitAwake
 * must run before any other member is used.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

//UI拖拽状态
public enum UIDragMouseState
{
    MouseDefault,
    MouseRollOut,
    MouseUp,
    MouseDrag,
    MouseRollOver,
}


public class OneItemDragEvent : MonoBehaviour
{
    /// <summary>
    /// Marks this slot as a special kind of slot that OnDrop checks on both the origin and the
    /// target. A target with this flag raises itemAcceptUpEvent when it takes an icon, and an
    /// origin with it raises itemDiscardEvent in the non-public branch.
    /// </summary>
    public bool isKJL;
    /// <summary>
    /// The sprite being dragged, or null when no drag is active. It is set in OnDrag and cleared by
    /// whichever release path handles the drop.
    /// </summary>
    static UISprite mDraggedItem;
    /// <summary>
    /// True after the pointer has left this slot. OnPress(false) reads it to tell a release over
    /// the origin slot apart from a release somewhere else.
    /// </summary>
    bool isHoverFalse = false;
    /// <summary>
    /// The dragged icon's sprite name, copied in UpdateCursor when a drag starts. OnDrop uses it to
    /// give the dragged icon to the target when two icons swap.
    /// </summary>
    static string saveDragIcon;
    UISprite itemSprite;
    GameUIItemDate itemDatas;
    public bool isCanDrag = true;
    public bool isPublicDrag = true;
    public BodyPart chooseItemType;

    /// <summary>
    /// Shared by all slots; set and cleared by UpdateCursor and also cleared at the end of every
    /// release in OnPress.
    /// </summary>
    public static bool isDraging;//判断是否在拖拽

    /// <summary>
    /// Shared by all slots; Update reads this value to choose the cursor.
    /// </summary>
    public static UIDragMouseState mouseState = UIDragMouseState.MouseDefault;//记录当前的拖拽鼠标状态
    /// <summary>
    /// The last slot that ran InitAwake. The static UpDragItem needs an instance to call
    /// UpdateCursor, so it fails if no slot has been initialised.
    /// </summary>
    public static OneItemDragEvent currDragItemData;
    /// <summary>
    /// Set the first time the drag sound plays and reset on release, so repeated OnDrag calls play
    /// the sound only once.
    /// </summary>
    bool isUpDragSound;

    /// <summary>
    /// A given sprite is used as the icon; otherwise the child "ItemSprite" is looked up. The icon
    /// starts hidden and this slot becomes currDragItemData.
    /// </summary>
    public void InitAwake(UISprite sp = null)
    {
        itemDatas = new GameUIItemDate();
        itemSprite = sp == null ? transform.Find("ItemSprite").GetComponent<UISprite>() : sp;
        itemDatas.iconSp = itemSprite;
        itemSprite.enabled = false;
        itemDatas.itemdragObj = this;
        currDragItemData = this;
    }
    /// <summary>
    /// Reactivates the slot and resets the item fields to empty. The icon is shown only for a
    /// non-empty name; this method does not change spriteName.
    /// </summary>
    public void AddItemDataToList(string icon)
    {
        transform.gameObject.SetActive(true);
        itemDatas.itemIcon = icon;
        itemDatas.itemMsg = string.Empty;
        itemDatas.itemName = string.Empty;
        itemDatas.itemType = string.Empty;
        itemDatas.itemID = 0;
        itemDatas.bCanUse = false;
        if (itemDatas.itemIcon != string.Empty)
        {
            itemSprite.enabled = true;
        }
    }

    /// <summary>
    /// Hides the icon and deactivates the whole slot object.
    /// </summary>
    public void InitItemData()
    {
        itemSprite.enabled = false;
        this.transform.gameObject.SetActive(false);
    }

    public GameUIItemDate GetItemData()
    {
        return itemDatas;
    }

    /// <summary>
    /// Calls funName on eventObj with this component as the argument. DontRequireReceiver means a
    /// missing handler is ignored, and a null object or empty name skips the call.
    /// </summary>
    void SendEvent(GameObject eventObj,string funName)
    {
        if (eventObj != null && !string.IsNullOrEmpty(funName))
        {
            eventObj.SendMessage(funName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        if (itemSprite != null && itemSprite.enabled == true)
        {
            //记录是那个鼠标按键
            GameUIItemDate itemData = GetItemData();
            // The touch ID is stored before the event goes out, so the handler can read which
            // mouse button clicked.
            itemData.buttonIndex = UICamera.currentTouchID;
            SendEvent(itemDatas.eventObj, itemDatas.onClickName);
        }
    }

    void OnDoubleClick()
    {
        if (itemSprite != null && itemSprite.enabled == true)
        {
            SendEvent(itemDatas.eventObj, itemDatas.onDoubleClickName);
        }
    }

    /// <summary>
    /// Only the release (isPress false) is handled. A press does nothing here, because OnDrag
    /// starts the drag.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (!isPress)
        {
            // Still hovering this slot means the icon came back to where it started: it is shown
            // again and itemUpHomeEvent fires.
            if (!isHoverFalse && mDraggedItem != null)
            {
                mDraggedItem.enabled = true;
                SendEvent(itemDatas.eventObj, itemDatas.itemUpHomeEvent);
                mDraggedItem = null;
                UpdateCursor();
                SendEvent(itemDatas.eventObj, itemDatas.onPressFalseClickName);

            }
            else if (mDraggedItem != null && UICamera.lastHit.collider != null)
            {
                // The release landed on another collider. Each item kind decides whether the drop
                // counts as a discard, an unequip, or a return. If the collider has its own
                // OneItemDragEvent and no branch matches, mDraggedItem is left for that slot's
                // OnDrop.
                if ((Main.itemMgr.CanMoveToShortcutItem(itemDatas.bgType) || itemDatas.itemType == "skill"))
                {
                    // Releasing over a collider whose name contains "OneDaoJuLanItem" does nothing
                    // here. Any other collider hands the item to FightUIInterface.OnDicscardItem.
                    if (!UICamera.lastHit.collider.name.Contains("OneDaoJuLanItem"))
                    {
                        FightUIInterface.OnDicscardItem(this);
                        mDraggedItem = null;
                        UpdateCursor();
                        SendEvent(itemDatas.eventObj, itemDatas.onPressFalseClickName);
                    }
                }
                else if (itemDatas.bgType == ItemType.Equip)
                {
                    // An equip dragged out of a parent named with "OnlyArm" onto a non-"OnlyArm"
                    // collider raises itemUpEquit. An equip from any other parent dropped on a
                    // non-"OnlyArm" collider just reappears.
                    if (!UICamera.lastHit.collider.name.Contains("OnlyArm") && mDraggedItem.transform.parent.name.Contains("OnlyArm"))
                    {
                        mDraggedItem = null;
                        UpdateCursor();
                        SendEvent(itemDatas.eventObj, itemDatas.itemUpEquit);
                    }
                    else if (!UICamera.lastHit.collider.name.Contains("OnlyArm"))
                    {
                        mDraggedItem.enabled = true;
                        mDraggedItem = null;
                        UpdateCursor();
                    }


                }
                else if (itemDatas.bgType == ItemType.AttackItem)
                {
                    mDraggedItem = null;
                    UpdateCursor();
                    SendEvent(itemDatas.eventObj, itemDatas.onPressFalseClickName);
                }
                else if (itemDatas.itemUIType == "buy" || itemDatas.itemUIType == "sell" || itemDatas.itemUIType == "netShopBuy" || itemDatas.itemUIType == "netShopSell")
                {
                    mDraggedItem = null;
                    UpdateCursor();
                    SendEvent(itemDatas.eventObj, itemDatas.itemDiscardEvent);
                }
                else if (UICamera.lastHit.collider.GetComponents<OneItemDragEvent>().Length == 0)
                {
                    mDraggedItem.enabled = true;
                    mDraggedItem = null;
                    UpdateCursor();
                }
            }
            else if (mDraggedItem != null)
            {
                mDraggedItem.enabled = true;
                mDraggedItem = null;
                UpdateCursor();
            }
            // Cleared on every release, whichever branch ran.
            isDraging = false;
        }
    }

    /// <summary>
    /// Shows the icon again after the given delay in seconds.
    /// </summary>
    IEnumerator DelayAddItem(float time)
    {
        yield return new WaitForSeconds(time);
        itemSprite.enabled = true;
    }

    /// <summary>
    /// Runs on the slot under the pointer when an icon is released. go is not read; the source is
    /// found from mDraggedItem's parent, which must carry a OneItemDragEvent.
    /// </summary>
    void OnDrop(GameObject go)
    {
        if (mDraggedItem != null && isCanDrag)
        {
            itemDatas.oldItemDragObj = mDraggedItem.transform.parent.GetComponent<OneItemDragEvent>();            
            // A non-public slot only accepts its own icon back (matching sprite name). Any other
            // icon returns to its origin.
            if (!isPublicDrag)
            {
                if (mDraggedItem.spriteName == itemSprite.spriteName)
                {                    
                    itemSprite.enabled = false;

                    if (itemDatas.oldItemDragObj.isKJL)
                    {
                        SendEvent(itemDatas.eventObj, itemDatas.itemDiscardEvent);
                    }
                    mDraggedItem = null;
                    UpdateCursor();
                    itemSprite.enabled = true;
                }
               //如果是其他UI 直接丢弃 而且不能与主界面拖拉道具交换

                else
                {
                    mDraggedItem.enabled = true;

                    mDraggedItem = null;
                    UpdateCursor();
                }

            }
            else if(chooseItemType != BodyPart.None)
            {
                OneItemDragEvent oldDragObj = itemDatas.oldItemDragObj;                

                if (chooseItemType.ToString() == oldDragObj.itemDatas.itemType
                     && chooseItemType.ToString() != "None")
                {
                    itemSprite.enabled = false;
                    SendEvent(itemDatas.eventObj, itemDatas.itemUpRoleBody);

                    itemSprite.enabled = true;
                }

                else if (chooseItemType.ToString() != oldDragObj.itemDatas.itemType)
                {
                        oldDragObj.itemSprite.enabled = true;
                }
             }
            else if (!itemSprite.enabled)
            {
                itemSprite.spriteName = mDraggedItem.spriteName;
                itemSprite.enabled = true;
                if (isKJL)//触发快捷栏中获得道具的事件
                {
                    SendEvent(itemDatas.eventObj, itemDatas.itemAcceptUpEvent);
                }
            }
            else if (isKJL || mDraggedItem.transform.parent.GetComponent<OneItemDragEvent>().isKJL)//与ICON交换
            {
                // Dropping an icon onto a visible icon with the same name hides the target for
                // 0.05 s, then DelayAddItem shows it again.
                if (itemSprite.spriteName == mDraggedItem.spriteName && itemSprite.enabled)
                {
                    StartCoroutine(DelayAddItem(0.05f));
                    itemSprite.enabled = false;
                }

                itemSprite.spriteName = mDraggedItem.spriteName;
                mDraggedItem = null;
                UpdateCursor();
                if (itemSprite != null && itemSprite.enabled == true)
                {
                    SendEvent(itemDatas.eventObj, itemDatas.itemAcceptUpEvent);
                }
            }
            else//显示原来拖拽的图标
            {
                // Public-to-public drop onto an occupied slot. A different name swaps the icons:
                // the origin takes the target's name, and the target takes saveDragIcon, which is
                // the name recorded at drag start.
                if (!mDraggedItem.transform.parent.GetComponent<OneItemDragEvent>().isPublicDrag)
                {
                    mDraggedItem = null;
                    UpdateCursor();
                }
                else if (mDraggedItem.spriteName != itemSprite.spriteName)
                {
                    mDraggedItem.spriteName = itemSprite.spriteName;
                    mDraggedItem.enabled = true;
                    itemSprite.spriteName = saveDragIcon;
                    itemSprite.enabled = true;
                    saveDragIcon = string.Empty;
                }
                else
                {
                    mDraggedItem.enabled = true;
                }

            }
            // Ends the drag on every path through the branches above, even ones that already
            // cleared it.
            mDraggedItem = null;
            UpdateCursor();
        }
        else if (mDraggedItem != null && !isCanDrag)
        {
            mDraggedItem.enabled = true;
            mDraggedItem = null;
            UpdateCursor();
        }
    }

    void OnDrag(Vector2 v2)
    {
        // Guards against callbacks that arrive before InitAwake.
        if (itemDatas == null)
        {
            return;
        }

        // itemStartDragEvent fires even on an empty slot. itemDragHaveItemEvent and the drag
        // itself need a visible icon and isCanDrag.
        SendEvent(itemDatas.eventObj, itemDatas.itemStartDragEvent);
        if (!itemSprite.enabled || !isCanDrag)
        {
            return;
        }

        SendEvent(itemDatas.eventObj, itemDatas.itemDragHaveItemEvent);

        // OnDrag repeats while the pointer moves, so this assignment and UpdateCursor run many
        // times per drag.
        mDraggedItem = itemSprite;
        UpdateCursor();
	
    }

    //记录鼠标是否进入
    void OnHover(bool isHover)
    {
        isHoverFalse = !isHover;

        // Hover events and mouseState change only while the icon is visible. isHoverFalse is
        // updated regardless.
        if (itemSprite != null && itemSprite.enabled == true)
        {
            if (isHover)
            {
                SendEvent(itemDatas.eventObj, itemDatas.onHoverTrueEvent);
            }
            else
            {
                SendEvent(itemDatas.eventObj, itemDatas.onHoverFalseEvent);
            }
            //检测状态
            if (isHover && isCanDrag)
            {
                mouseState = UIDragMouseState.MouseRollOver;
            }
            else
            {
                mouseState = UIDragMouseState.MouseRollOut;
            }
        }
        

    }

    /// <summary>
    /// Non-null mDraggedItem puts the dragged icon on the cursor, records saveDragIcon, hides the
    /// origin sprite when isPublicDrag, opens the background box if it is closed, and sets
    /// MouseDrag. Null clears all of this and sets MouseUp.
    /// </summary>
    void UpdateCursor()
    {
        string SoundName = "";

        if (mDraggedItem != null)
        {
            UICursor.Set(mDraggedItem.atlas, mDraggedItem.spriteName);
            saveDragIcon = mDraggedItem.spriteName;
            if (isPublicDrag)
            {
                mDraggedItem.enabled = false;
            }
            if (!FightUIInterface.bgWindow.gameObject.activeSelf)
            {
                FightUIInterface.OpenUIBGBox(false);
            }
                
            isDraging = true;
            SoundName = "shubiaonianlian_S";

            mouseState = UIDragMouseState.MouseDrag;
        }
        else
        {
            UICursor.Clear();
            if (MiniMapManage.isMiniMapObj())
            {
                FightUIInterface.CloseUIBGBox();
            }
                
            isDraging = false;
            isUpDragSound = false;

            SoundName = "shubiaofangzhi_S";

            mouseState = UIDragMouseState.MouseUp;
        }

        // The drag sound plays once per drag. Example: three OnDrag calls play it on the first
        // call only; the release resets isUpDragSound and plays the drop sound.
        if (isUpDragSound == true && SoundName == "shubiaonianlian_S")
        {
            return;
        }
        if (SoundName == "shubiaonianlian_S")
        {
            isUpDragSound = true;
        }
        //音效
		UnityEngine.Object _sound = Main.assetMgr.queryConstAsset(SoundName, ABdataType.Sound);
		if(_sound != null)
		{
			NGUITools.PlaySound((AudioClip)_sound, Main.audioMgr.getEffectVolume());
		}

       
    }
    //静态方法 强行结束拖拽
    public static void UpDragItem()
    {
        if (mDraggedItem != null)
        {
            mDraggedItem = null;
            currDragItemData.UpdateCursor();
            mouseState = UIDragMouseState.MouseUp;
        }
          
    }
    //按下鼠标时的状态 状态切换
    void Update()
    {
        if (!isCanDrag)
        {
            return;
        }

        if (mouseState == UIDragMouseState.MouseDefault)
        {
            return;
        }
        else if (mouseState == UIDragMouseState.MouseRollOut || mouseState == UIDragMouseState.MouseUp)
        {
            Main.MouseSet.ChangeMousesor(MouseType.Default);
            mouseState = UIDragMouseState.MouseDefault;
        }
        else if (mouseState == UIDragMouseState.MouseDrag)
        {
            Main.MouseSet.ChangeMousesor(MouseType.TuoDongZhong);
        }
        else if(mouseState == UIDragMouseState.MouseRollOver)
        {
            Main.MouseSet.ChangeMousesor(MouseType.TuoDong);
        }
    }
}

//道具的结构体
public class GameUIItemDate
{
    public string itemName;
    public string itemIcon;//icon 的图片名
    public int itemNum;
    public int itemID;
    public UISprite iconSp;//ICON图片
    public UILabel iconLa;
    public string itemMsg;//详细描述
    public ItemType bgType;//道具详细类型分类
    public GameObject eventObj;
    public string onClickName;
    public string onDoubleClickName;
    public string itemAcceptUpEvent; //接受物品直接上输送带
    public string itemDiscardEvent; //丢弃物品
    public string itemUpHomeEvent;//放回原来的输送带
    public string itemUpRoleBody;//上人物身上
    public string itemStartDragEvent;//开始拖拽事件;
    public string itemDragHaveItemEvent;//有图标的情况下开始拖拽";
    public string itemUpEquit;//卸载装备
    public string onHoverTrueEvent;
    public string onHoverFalseEvent;
    public string onPressFalseClickName;
    public bool bCanUse;//是否可以使用
    /// <summary>
    /// Compared against BodyPart enum names in OnDrop and against "skill" in OnPress.
    /// </summary>
    public string itemType = string.Empty;
    public string itemEquip;
    public bool isHaveItem; //是否有物品
    public float fCDTime; //冷却时间
    public float fCanUseTime; //使用时间间隔
    public bool isItem;//判断是否是道具;
    public OneItemDragEvent itemdragObj;
    /// <summary>
    /// Set in OnDrop to the slot the dragged icon came from.
    /// </summary>
    public OneItemDragEvent oldItemDragObj;
    public int kjlPos;//表示在那个位置
    public BodyPart chooseItemType;
    public BodyPart mBodyPart;
    public int itemPrice; //道具价格
    public int nActorID;  //使用道具人物对象的ID
    public int haveItemNum;//拥有数目
    public ImageNumberSet imgNumObj; // 图片数字物件
    public int needLevel; //需要等级
    public int roleLevel;//人物等级
    public string equipAttributMsg;//具体的装备信息
    public TweenPosition posTween;//道具栏位移动动画
    /// <summary>
    /// Filled from UICamera.currentTouchID in OnClick.
    /// </summary>
    public int buttonIndex = 0;//记录道具的鼠标按键
    public bool isLockSkill;
    public SkillType skillType;//记录技能类型
    public bool isActiveSkill;//技能主动还是被动     
    public float lossMP;
    public NeiGongType ngType; //心法类型技能
    public float attMaxDistance;//技能的最大距离
    public bool isChooseTarget;    
    public float tipCDTime;
    /// <summary>
    /// OnPress compares this with "buy", "sell", "netShopBuy" and "netShopSell".
    /// </summary>
    public string itemUIType;
    public string doubleTipViewOrder;
    public SexType eSexType;
	public UISprite effectSp;
    public CustomOneToZeroTween customTween;
    /// <summary>
    /// Set to true for slots built by PickUpItemWindow.
    /// </summary>
    public bool isPickUPWnd = false;
}
