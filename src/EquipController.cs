/*
 * Keeps track of which item an actor wears in each body part and turns that into what the model
 * shows. A costume is shown by switching between prebuilt body and head meshes or by swapping the
 * body texture, and a weapon by spawning a prefab under hand mount points. The constructor finds
 * those meshes and mounts by object name and then puts on the NPC's default items, so the lookups
 * must finish before any model is loaded. Putting items on and off goes through _LoadEquip and
 * _UnloadEquip, which keep buffs, the inventory and htEquip in step. After htEquip is changed in
 * bulk, the _Refresh methods rebuild the visuals from it alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipController
{

    private Actor actor = null;//指向角色

    private GameObject defaultBodyObj = null;//衣服
    private GameObject xizhuangBodyObj1 = null;//西装1
    private GameObject xizhuangBodyObj2 = null;//西装2
    private GameObject baiZhuangBodyObj = null;//白童装

    /// <summary>
    /// This is the renderer of the default costume object, and costumes that are not special meshes
    /// are shown by replacing the main texture of its shared material. Because the material is
    /// shared, any other renderer using that same material changes too.
    /// </summary>
    private SkinnedMeshRenderer bodyRender = null;//《衣服的renderer

    private GameObject defaultHeadObj = null;//头
    private GameObject duanfaHeadObj = null;//短发

    private Transform weaponTf_R = null;//右手武器挂点
    private Transform weaponTf_L = null;//左手武器挂点
    /// <summary>
    /// Holds only the right-hand copy of the current weapon model, and is null whenever no weapon
    /// model is spawned.
    /// </summary>
    private GameObject weaponObj_t = null;//武器
    /// <summary>
    /// These names are compared with GameObject names in _InitBodyRender to find each mesh object.
    /// </summary>
    public static string strDefaultShiZhuangObj = "A001_body02";//时装对象
    public static string strXiZhuangObj1 = "A001_body03";//西装1对象
    public static string strXiZhuangObj2 = "A001_body04";//西装2对象
    public static string strBaiZhuangObj = "A001_body01";//白童装对象

    /// <summary>
    /// This is the texture asset name that _LoadDefaultShiZhuang puts on bodyRender when no costume
    /// item is worn.
    /// </summary>
    public static string strDefaultShiZhuang = "A001_body01";//换上时装的材质名称
    public static string strDefaultHead = "A001_head01";//默认头的名字
    public static string strDuanFaHead = "A001_head02";//短发头
    /// <summary>
    /// _LoadEquipModel compares a costume's item ID with these three IDs to show a whole mesh
    /// instead of swapping the texture.
    /// </summary>
    public static int s_nXiZhuangID1 = 8006;//西装1身上的衣服id
    public static int s_nXiZhuangID2 = 8007;//西装2的衣服id
    public static int s_nBaiZhuangID = 8008; //白童装的id


    /// <summary>
    /// Set from the NPC data in _InitDefaultEquip and left at 0 if the actor has no NPC entry; used
    /// whenever neither weapon slot holds an item.
    /// </summary>
    private int nDefaultWeaponID = 0;//默认的武器
    /// <summary>
    /// Trail components found on the spawned right and left weapon copies, including inactive ones;
    /// null when no weapon model exists.
    /// </summary>
    private NcTrailTexture[] aWeaponTrail_R = null;
    private NcTrailTexture[] aWeaponTrail_L = null;
    /// <summary>
    /// Maps BodyPart to the ItemInfo worn there, so each part holds at most one item, and
    /// Hashtable.Add throws if the part is already taken.
    /// </summary>
    private Hashtable htEquip = new Hashtable();
    /// <summary>
    /// bDisplayTral says a trail is showing, and fEndTrailTime is the Time.time at which Update
    /// hides it.
    /// </summary>
    private bool bDisplayTral = false;
    private float fEndTrailTime = 0;
    
    //构造器
    public EquipController(Actor i_actor)
    {
        // The renderer and mount lookups run before _InitDefaultEquip because loading any model
        // reads the fields they fill.
        actor = i_actor;

        _InitBodyRender();

        _InitWeaponTF();

        _InitDefaultEquip();
    }

    //遍历身上的装备，判断是否穿着商城道具，如果穿在身上的不是自己商城道具了，就脱下来
    public void CheckMailItem()
    {
        // Matching body parts are collected first and removed after the loop, since removing from
        // a Hashtable while enumerating it throws.
        ArrayList arrUnload = new ArrayList();
        foreach (DictionaryEntry de in htEquip)
        {
            ItemInfo itemInfo = (ItemInfo)de.Value;
            // Only items with a mall price are checked, and one is dropped when its ID is no
            // longer in the player's mall item list.
            if (itemInfo.nMallPrice > 0 &&
                !Main.itemMgr.slMailItem.ContainsKey(itemInfo.nID))
            {
                arrUnload.Add(itemInfo.eBodyPart);
            }
        }
        if (arrUnload.Count > 0)
        {
            foreach (BodyPart eBodyPart in arrUnload)
            {
                htEquip.Remove(eBodyPart);
            }
            //如果变了就刷新一下武器跟表装
            _RefreshWeaponModel();
            _RefreshShiZhuang();
        }
    }
    //判断是否已经装备这个道具
    public bool HaveEquip(int i_nID)
    {
        //判断是否已经装备这个道具
        foreach (DictionaryEntry de in htEquip)
        {
            // A linear scan over the worn items, which matches on item ID rather than body part.
            ItemInfo itemInfo = (ItemInfo)de.Value;
            if (itemInfo.nID == i_nID)
            {
                return true;
            }
        }
        return false;
    }
    public GameObject GetWeaponObj()
    {
        return weaponObj_t;
    }
    public void Update()
    {
        //武器拖尾时间到了就隐藏
        if (bDisplayTral == true && 
            Time.time > fEndTrailTime)
        {
            // Reached only after DisplayTrail found a matching trail, once its action time has
            // passed.
            HideTrail();
        }
    }

    /// <summary>
    /// 当前装备信息写入EquipArchive
    /// </summary>
    /// <param name="i_equipArchive">Equip archive.</param>
    public void CreateArchive(EquipArchive i_equipArchive)
    {
        // The list is rebuilt from scratch with one ID per worn item, in the Hashtable's
        // enumeration order.
        i_equipArchive.arrEquipList.Clear();
        foreach (DictionaryEntry de in htEquip)
        {
            ItemInfo itemInfo = (ItemInfo)de.Value;
            i_equipArchive.arrEquipList.Add(itemInfo.nID);
        }
    }

    //从装备存盘中加载装备
    public void LoadArchive(EquipArchive i_equipArchive)
    {
        // The archive's items are put straight into the table without going through _LoadEquip,
        // and the two refreshes afterwards rebuild the weapon and costume models from it.
        htEquip.Clear();

        foreach (int nID in i_equipArchive.arrEquipList)
        {
            ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(nID);
            if (itemInfo != null)
            {
                // Unknown IDs are skipped, but two saved items for the same body part make Add
                // throw.
                htEquip.Add(itemInfo.eBodyPart, itemInfo);
            }
        }

        _RefreshWeaponModel();
        _RefreshShiZhuang();
    }

    //得到角色的状态
    public void GetRoleStatus(RoleStatus i_roleStatus)
    {
        ItemInfo itemInfo = null;

        //武器
        if (htEquip.Contains(BodyPart.WuQi))
        {
            itemInfo = (ItemInfo)htEquip[BodyPart.WuQi];
            i_roleStatus.szDisplayWeapon = itemInfo.szResource;
        }
        else if (htEquip.Contains(BodyPart.DoubleHandWuQi))
        {
            itemInfo = (ItemInfo)htEquip[BodyPart.DoubleHandWuQi];
            i_roleStatus.szDisplayWeapon = itemInfo.szResource;
        }
        else
        {
            itemInfo = Main.dataMgr.itemData.GetItemInfo(nDefaultWeaponID);
            if (itemInfo != null)
            {
                i_roleStatus.szDisplayWeapon = itemInfo.szResource;
            }
            else
            {
                i_roleStatus.szDisplayWeapon = string.Empty;
            }

            
        }
    }

    //得到装备信息
    public Hashtable GetEquip()
    {
        return htEquip;
    }

    //穿上装备
    public bool UseEquip(ItemInfo i_itemInfo)
    {
        // The target slot is emptied first, which returns its old item to the inventory, so the
        // Add inside _LoadEquip does not meet a taken key.
        _UnloadEquip(i_itemInfo.eBodyPart);

        //注意要特殊处理双手武器和单手武器的，双手武器和单手武器
        if (i_itemInfo.eBodyPart == BodyPart.WuQi)
        {
            // One-handed and two-handed weapons exclude each other, so putting on either one first
            // takes off the other.
            if (htEquip.Contains(BodyPart.DoubleHandWuQi))
            {
                _UnloadEquip(BodyPart.DoubleHandWuQi);
            }
        }
        else if (i_itemInfo.eBodyPart == BodyPart.DoubleHandWuQi)
        {
            if (htEquip.Contains(BodyPart.WuQi))
            {
                _UnloadEquip(BodyPart.WuQi);
            }
        }

        // The result is true in every case, even when the model itself could not be loaded.
        _LoadEquip(i_itemInfo);
        return true;
    }

    //脱下装备
    public bool UnloadEquip(BodyPart i_eBodyPart)
    {
        // Removes the item and, for weapon parts, every spawned weapon model; other parts lose
        // only their buffs and table entry.
        _UnloadEquip(i_eBodyPart);

        //判断是否是时装或武器，如果是时装或武器就加载上缺省的
        if (i_eBodyPart == BodyPart.ShiZhuang)
        {
            // Shows the default body, head and texture again because the costume slot is now
            // empty.
            _LoadDefaultShiZhuang();
        }
        else if (i_eBodyPart == BodyPart.WuQi ||
            i_eBodyPart == BodyPart.DoubleHandWuQi)
        {
            // Spawns the default weapon only if neither weapon slot still holds an item.
            _LoadDefaultWeaponModel();
        }
        return true;
    }

    /// <summary>
    /// Shows the trail objects named after the action on both hands and hides all the others. For
    /// example, action "Attack1" with time 0.5 at Time.time 10 activates objects named
    /// "Attack1_Trail" until Update hides them after 10.5. If no name matches, bDisplayTral stays
    /// false and every trail is hidden.
    /// </summary>
    public void DisplayTrail(string i_strAction, float i_fActionTime)
    {
        bDisplayTral = false;

        //先找到右手武器的拖尾
        string strTrailName = i_strAction + "_Trail";
        if (aWeaponTrail_R != null)
        {
            foreach (NcTrailTexture trail in aWeaponTrail_R)
            {
                if (trail.gameObject.name.CompareTo(strTrailName) == 0)
                {
                    trail.gameObject.SetActive(true);
                    bDisplayTral = true;
                }
                else
                {
                    trail.gameObject.SetActive(false);
                }
            }
        }

        if (aWeaponTrail_L != null)
        {
            foreach (NcTrailTexture trail in aWeaponTrail_L)
            {
                if (trail.gameObject.name.CompareTo(strTrailName) == 0)
                {
                    trail.gameObject.SetActive(true);
                    bDisplayTral = true;
                }
                else
                {
                    trail.gameObject.SetActive(false);
                }
            }
        }

        // The end time is set even when nothing matched, but Update ignores it because
        // bDisplayTral is false.
        fEndTrailTime = Time.time + i_fActionTime;
    }

    public void HideTrail()
    {
        if (aWeaponTrail_R != null)
        {
            foreach (NcTrailTexture trail in aWeaponTrail_R)
            {
                trail.gameObject.SetActive(false);
            }
        }

        if (aWeaponTrail_L != null)
        {
            foreach (NcTrailTexture trail in aWeaponTrail_L)
            {
                trail.gameObject.SetActive(false);
            }
        }

    	// Clearing the flag stops Update from calling this again each frame.
    	bDisplayTral = false;
    }

    public string GetAttributeInfo(BodyPart i_eBodyPart)
    {
        // Returns an empty string both when the part is not worn and when its stored value is
        // null.
        if(!htEquip.Contains(i_eBodyPart))
        {
            return string.Empty;
        }
        ItemInfo itemInfo = (ItemInfo)htEquip[i_eBodyPart];
        if(itemInfo == null)
        {
            return string.Empty;
        }
        return itemInfo.GetEquipAttributeInfo();
    }
    private void _InitBodyRender()
    {
        //先找到身体上的所有SkinMeshRender
        SkinnedMeshRenderer[] renders = actor.GetObject().GetComponentsInChildren<SkinnedMeshRenderer>();
        // GetComponentsInChildren without an argument skips inactive objects, so a mesh that
        // starts disabled is never found and its field stays null.
        foreach (SkinnedMeshRenderer render in renders)
        {
            //如果时装
            if (render.gameObject.name.CompareTo(strDefaultShiZhuangObj)==0)
            {
                defaultBodyObj = render.gameObject;
                bodyRender = render;
            }
            else if(render.gameObject.name.CompareTo(strXiZhuangObj1) == 0)
            {
                xizhuangBodyObj1 = render.gameObject;
            }
            //西装2
            else if(render.gameObject.name.CompareTo(strXiZhuangObj2) == 0)
            {
                xizhuangBodyObj2 = render.gameObject;
            }
            //白童装
            else if (render.gameObject.name.CompareTo(strBaiZhuangObj) == 0)
            {
                baiZhuangBodyObj = render.gameObject;
            }
            else if (render.gameObject.name.CompareTo(strDefaultHead) == 0)
            {
                defaultHeadObj = render.gameObject;
            }
            else if (render.gameObject.name.CompareTo(strDuanFaHead) == 0)
            {
                duanfaHeadObj = render.gameObject;
            }
            //如果全部找到了
            if (_BodyObjValid())
            {
                // Stops scanning once all seven references are set; any later object with the same
                // name is ignored.
                break;
            }
        }
    }

    //所有部位检测
    bool _BodyObjValid()
    {
        // bodyRender is set together with defaultBodyObj, so it is checked alongside it.
        return defaultBodyObj != null && bodyRender != null && xizhuangBodyObj1 != null && xizhuangBodyObj2 != null && baiZhuangBodyObj != null
            && defaultHeadObj != null && duanfaHeadObj != null;
    }

    //初始化的挂点
    private void _InitWeaponTF()
    {
        Transform[] points = actor.GetObject().GetComponentsInChildren<Transform>();
        // The scan skips inactive transforms. A later object with a matching name replaces an
        // earlier one until both mounts have been found.
        foreach (Transform point in points)
        {
            if (point.gameObject.name.CompareTo("weaponPoint_R") == 0)
            {
                weaponTf_R = point;
            }
            else if (point.gameObject.name.CompareTo("weaponPoint_L") == 0)
            {
                weaponTf_L = point;
            }
            // Stops as soon as both the left and right mounts are known.
            if (weaponTf_L != null && weaponTf_R != null)
            {
                break;
            }
        }
    }

    //初始化默认的装备
    private void _InitDefaultEquip()
    {
        // The actor's ID is used to look up its NPC entry, which lists the items it starts with.
        NPCInfo info = Main.dataMgr.npcData.GetNPCInfo(actor.GetID());

        if(info != null)
        {
            for (int i = 0; i < info.arrDefaultEquipID.Length;i++)
            {
                // A zero entry means an empty slot in the default list. Each remaining item must
                // use a different body part, or the Add in _LoadEquip throws.
                if(info.arrDefaultEquipID[i] == 0)
                {
                    continue;
                }
                ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(info.arrDefaultEquipID[i]);
                if(itemInfo != null)
                {
                    _LoadEquip(itemInfo);
                }
            }

            // Stored so that later code can fall back to this weapon when nothing is equipped.
            nDefaultWeaponID = info.nDefaultWeapon;
        }

        // These two run after the default items, so they only fill in a costume or weapon that
        // those items left empty.
        _LoadDefaultShiZhuang();
        _LoadDefaultWeaponModel();

        //更新hpmp
        actor.attrCtrl.HPMPToFull();
    }

    //加载默认的时装
    private void _LoadDefaultShiZhuang()
    {
        // Does nothing when a costume is worn. Otherwise it hides the suit, white outfit and short
        // hair meshes and shows the default head and body.
        if(!htEquip.Contains(BodyPart.ShiZhuang))
        {
            if(xizhuangBodyObj1 != null)
            {
                xizhuangBodyObj1.SetActive(false);
            }
            if(xizhuangBodyObj2 != null)
            {
                xizhuangBodyObj2.SetActive(false);
            }
            if(baiZhuangBodyObj != null)
            {
                baiZhuangBodyObj.SetActive(false);
            }
            if (duanfaHeadObj != null)
            {
                duanfaHeadObj.SetActive(false);
            }
            if (defaultHeadObj != null)
            {
                defaultHeadObj.SetActive(true);
            }
            if (defaultBodyObj != null)
            {
                defaultBodyObj.SetActive(true);
            }
           


            if (bodyRender != null)
            {
                // If the texture asset is not found, the body keeps whatever texture it had.
                UnityEngine.Object res = Main.assetMgr.queryConstAsset(strDefaultShiZhuang, ABdataType.RoleTexture);
                if (res != null)
                {
                    bodyRender.sharedMaterial.mainTexture = (Texture)res;
                }
            }
        }
    }

    //加载默认的武器，当身上没有武器的时候使用
    private void _LoadDefaultWeaponModel()
    {
        // The model is spawned without clearing the mounts, so callers must make sure no weapon
        // model is still attached.
        if (!htEquip.Contains(BodyPart.WuQi) &&
            !htEquip.Contains(BodyPart.DoubleHandWuQi))
        {
            ItemInfo item = Main.dataMgr.itemData.GetItemInfo(nDefaultWeaponID);
            if(item != null)
            {
                _LoadEquipModel(item);
            } 
        }
    }

    //刷新武器模型
    private void _RefreshWeaponModel()
    {
        // Clears the mounts first because _LoadEquipModel only adds new copies.
        _UnloadEquipModel(BodyPart.WuQi);

        ItemInfo itemInfo = null;

        //武器
        if (htEquip.Contains(BodyPart.WuQi))
        {
            itemInfo = (ItemInfo)htEquip[BodyPart.WuQi];
        }
        else if (htEquip.Contains(BodyPart.DoubleHandWuQi))
        {
            itemInfo = (ItemInfo)htEquip[BodyPart.DoubleHandWuQi];
        }
        else
        {
            itemInfo = Main.dataMgr.itemData.GetItemInfo(nDefaultWeaponID);
        }
        // If no item or default resolves, the hands are left empty.
        if (itemInfo != null)
        {
            _LoadEquipModel(itemInfo);
        }
    }

    //刷新时装
    private void _RefreshShiZhuang()
    {
        // Without the body renderer the costume is not refreshed at all, not even the mesh
        // switching.
        if (bodyRender == null)
        {
            return;
        }
        ItemInfo itemInfo = null;
        if (htEquip.Contains(BodyPart.ShiZhuang))
        {
            itemInfo = (ItemInfo)htEquip[BodyPart.ShiZhuang];
            _LoadEquipModel(itemInfo);
        }
        else
        {
            _LoadDefaultShiZhuang();
        }
    }

    //载入装备
    private void _LoadEquip(ItemInfo i_itemInfo)
    {
        //更新角色BUFF
        foreach (int nBuffID in i_itemInfo.arrBuffID)
        {
            // Buffs are added before the item enters htEquip, and _UnloadEquip removes the same
            // buff IDs when the item comes off.
            actor.buffCtrl.AddBuff(nBuffID, actor, 100, true);
        }

        //放入装备中
        htEquip.Add(i_itemInfo.eBodyPart, i_itemInfo);

        //装备上这件装备的特效等
        _LoadEquipModel(i_itemInfo);
    }

    //脱下装备
    private bool _UnloadEquip(BodyPart i_eBodyPart)
    {
        //检测装备里是否存在这件装备
        if (htEquip.Contains(i_eBodyPart))
        {
            // Takes the item's buffs off, returns one copy of it to the inventory and clears the
            // slot.
            ItemInfo itemInfo = (ItemInfo)htEquip[i_eBodyPart];

            //去掉BUFF
            foreach (int nBuffID in itemInfo.arrBuffID)
            {
                actor.buffCtrl.RemoveBuff(nBuffID, true);
            }

            //将这个装备从装备栏目中移除
            Main.itemMgr.ObtainItem(itemInfo.nID, 1);
            htEquip.Remove(i_eBodyPart);
        }
        // This runs even when the slot was empty, so unloading a weapon part also destroys the
        // default weapon model.
        _UnloadEquipModel(i_eBodyPart);
        return true;
    }

    //装备上这件装备的模型
    private bool _LoadEquipModel(ItemInfo i_itemInfo)
    {
        //装备武器
        if (i_itemInfo.eBodyPart == BodyPart.WuQi ||
            i_itemInfo.eBodyPart == BodyPart.DoubleHandWuQi)
        {
            // A weapon with no resource name, or whose asset is missing, returns false before the
            // current weapon model is touched.
            if (i_itemInfo.szResource == null ||
                i_itemInfo.szResource.CompareTo(string.Empty) == 0)
            {
                return false;
            }

            UnityEngine.Object resource = Main.assetMgr.queryConstAsset(i_itemInfo.szResource, ABdataType.Weapon);

            if (resource == null)
            {
                return false;
            }
            //设置穿在右手的武器
            aWeaponTrail_R = null;
            aWeaponTrail_L = null;
            if (weaponTf_R != null)
            {
                // The right mount gets a copy of every weapon, placed at the mount's origin with
                // no extra rotation.
                GameObject obj = Object.Instantiate(resource) as GameObject;
                obj.transform.parent = weaponTf_R;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                weaponObj_t = obj;
                //寻找武器上面所有拖尾
                aWeaponTrail_R = obj.GetComponentsInChildren<NcTrailTexture>(true);
            }
            //设置穿在左手的武器
            if (i_itemInfo.eBodyPart == BodyPart.DoubleHandWuQi && weaponTf_L != null)
            {
                GameObject obj = Object.Instantiate(resource) as GameObject;
                obj.transform.parent = weaponTf_L;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                // A two-handed weapon also gets a second copy on the left mount. After both copies
                // are placed, all their trails are hidden until DisplayTrail turns one on.
                aWeaponTrail_L = obj.GetComponentsInChildren<NcTrailTexture>(true);
            }
            //将武器上的拖尾都隐藏
            HideTrail();
        }
        //时装
        else if (i_itemInfo.eBodyPart == BodyPart.ShiZhuang)
        {
            // All six body and head objects are hidden first, so only the ones chosen below end up
            // visible.
            if (defaultBodyObj != null)
            {
                defaultBodyObj.SetActive(false);
            }
            if(baiZhuangBodyObj != null)
            {
                baiZhuangBodyObj.SetActive(false);
            }
            if (xizhuangBodyObj2 != null)
            {
                xizhuangBodyObj2.SetActive(false);
            }
            if(xizhuangBodyObj1 != null)
            {
                xizhuangBodyObj1.SetActive(false);
            }
            if (defaultHeadObj != null)
            {
                defaultHeadObj.SetActive(false);
            }
            if (duanfaHeadObj != null)
            {
                duanfaHeadObj.SetActive(false);
            }
            //如果是西装1
            if (i_itemInfo.nID == s_nXiZhuangID1)
            {
                // Either suit is paired with the short hair head, while the white outfit keeps the
                // default head.
                if(xizhuangBodyObj1 != null)
                {
                    xizhuangBodyObj1.SetActive(true);
                }
                if(duanfaHeadObj != null)
                {
                    duanfaHeadObj.SetActive(true);
                }
   
            }
            //如果是西装2
            else if (i_itemInfo.nID == s_nXiZhuangID2)
            {
                if (xizhuangBodyObj2 != null)
                {
                    xizhuangBodyObj2.SetActive(true);
                }
                if (duanfaHeadObj != null)
                {
                    duanfaHeadObj.SetActive(true);
                }
            }
            else if(i_itemInfo.nID == s_nBaiZhuangID)
            {
                if (baiZhuangBodyObj != null)
                {
                    baiZhuangBodyObj.SetActive(true);
                }
                if(defaultHeadObj != null)
                {
                    defaultHeadObj.SetActive(true);
                }
            }
            //换上这套时装
            else
            {
                // Any other costume reuses the default body mesh and head and changes only the
                // texture to the item's own resource.
                if (defaultHeadObj != null)
                {
                    defaultHeadObj.SetActive(true);
                }
                if(defaultBodyObj != null)
                {
                    defaultBodyObj.SetActive(true);
                }
                if (bodyRender != null)
                {
                    UnityEngine.Object res = Main.assetMgr.queryConstAsset(i_itemInfo.szResource, ABdataType.RoleTexture);
                    // A missing texture returns false after the default meshes have already been
                    // shown, so the previous texture stays on them.
                    if (res == null)
                    {
                        return false;
                    }
                    bodyRender.sharedMaterial.mainTexture = (Texture)res;
                }
            }

        }
        // Body parts other than weapons and costumes have no model, so they reach here with
        // nothing changed.
        return true;
    }

    //从身上脱下这件装备的模型
    private bool _UnloadEquipModel(BodyPart i_eBodyPart)
    {
        //判断是否是装备的武器
        if (i_eBodyPart == BodyPart.WuQi ||
            i_eBodyPart == BodyPart.DoubleHandWuQi)
        {
            if (weaponTf_L != null)
            {
                while (weaponTf_L.childCount > 0)
                {
                    // DestroyImmediate removes the child at once, which lowers childCount and lets
                    // the loop end; a deferred Destroy would leave the count unchanged.
                    GameObject.DestroyImmediate(weaponTf_L.GetChild(0).gameObject);
                }
            }
            if (weaponTf_R != null)
            {
                while (weaponTf_R.childCount > 0)
                {
                    GameObject.DestroyImmediate(weaponTf_R.GetChild(0).gameObject);
                }
            }
            // Any weapon-part unload clears both hands and the trail references, whichever weapon
            // kind was worn.
            aWeaponTrail_R = null;
            aWeaponTrail_L = null;
            weaponObj_t = null;
        }
        return true;
    }
}
