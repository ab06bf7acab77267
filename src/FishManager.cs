/*
 * Runs the fishing sequence for the player actor. EnterScene indexes the scene's triggers and
 * floats by FishingId and snapshots water settings. A FishShield trigger calls SetPosDir and
 * SendFish, and a yes answer reaches FishReceive, which places the player, obtains and uses item
 * 100 and raises the cut camera. Update, which the owner must call each frame, finishes the
 * approach. StartFish, GetFishResult and FinishFish then drive the float, report the catch and
 * undo the setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishManager
{
    public Vector3 curPos;
    public Vector3 curAngle;
    enum DiaoyuState
    {
        none,
        move,
        rotate
    }
    DiaoyuState movestate;
    /// <summary>
    /// Maps FishingId to the 'Fishing' trigger transform, and FuPiaoHs maps FishingId to the
    /// 'FuPiao' float transform. EnterScene rebuilds both, and a repeated FishingId there makes
    /// Hashtable.Add throw.
    /// </summary>
    public Hashtable FishingHs = new Hashtable();
    public Hashtable FuPiaoHs = new Hashtable();
    /// <summary>
    /// Filled once by InitFishData. GetFishData reads the row keyed by curPosId, so each spot's
    /// FishingId needs a matching fish data id.
    /// </summary>
    Hashtable fishDataHs = new Hashtable();
    bool fishState = false;
    public bool FishState
    {
        get { return fishState; }
        set { fishState = value; }
    }
    Actor zhujiao;
    int curPosId;
    List<WaterProparty> waterLst = new List<WaterProparty>();
    Object CutCameraObj;
    GameObject CloneCutCamera;
    Object AFish;
    GameObject CloneFish;
    /// <summary>
    /// Hooks FishReceive to the confirmation before opening it. It then sets Talking, which makes
    /// FishShield ignore triggers until the answer, and stops the player.
    /// </summary>
    public void SendFish()
    {
        Main.uiMgr.TiShi += FishReceive;
        FightUIInterface.OpenSureSkipStory(Localization.Localize("GameTip-diaoyuma"));
        AudioClip clip = (AudioClip)Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
        if (clip != null)
        {
            NGUITools.PlaySound(clip, Main.audioMgr.getEffectVolume());          
        }
        Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);
        zhujiao.moveCtrl.StopMoving();
    }
    public void FishReceive(bool rs)
    {
        // Unsubscribes first so this handler runs once per prompt.
        Main.uiMgr.TiShi -= FishReceive;
        if (rs)
        {
            NearCamera.isfish = true;
            // The player is placed on the pose stored by SetPosDir, and Update then waits for
            // IsOnTarget before turning.
            movestate = DiaoyuState.move;
            zhujiao.moveCtrl.SetPosition(curPos);
            zhujiao.moveCtrl.SetAngle(curAngle);
            NearCamera.ResetViewAngle(2);
            FishState = true;
            Main.itemMgr.ObtainItem(100, 1);
            if (zhujiao != null)
            {
                // Remembers the weapon equipped before item 100 is used, so FinishFish can put it
                // back.
                Hashtable EquipHs = zhujiao.equipCtrl.GetEquip();
                curWuQiItem = (ItemInfo)EquipHs[BodyPart.WuQi];
                Main.itemMgr.UseItem(zhujiao, 100, false);
                ModificationWater();
            }

            // At most one cut-camera clone exists, and FinishFish destroys it. The camera is
            // initialised only when the float lookup succeeds.
            if (CloneCutCamera == null && CutCameraObj != null)
            {
                CloneCutCamera = Object.Instantiate(CutCameraObj) as GameObject;
                CutCamare tmp = CloneCutCamera.GetComponent<CutCamare>();

                if (SetFishPos())
                {
                    tmp.Init(curFuPiaoTr, curFuPiaoCs.CameraHeight, curFuPiaoCs.CameraDistance);
                }
            }
            
        }
        else
        {
            Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
        }
    }
    /// <summary>
    /// Must run before any GetFishData, and a duplicate id throws from Hashtable.Add. Both prefabs
    /// are loaded once here and cloned later.
    /// </summary>
    public void InitFishData(FishItemData data)
    {
        foreach (OneFishItemData oneData in data.AllFishData)
        {
            fishDataHs.Add(oneData.id, oneData);
        }

        CutCameraObj = Resources.Load("Prefabs/GameScene/CutCamera");
        AFish = Resources.Load("Prefabs/Yu/AFish");
    }
    /// <summary>
    /// Clears all three collections, then scans every transform under AllFishPos, root included,
    /// for the exact names 'Fishing' and 'FuPiao'. Floats stay hidden until StartFish, and water is
    /// scanned only when AllFishPos exists.
    /// </summary>
    public void EnterScene()
    {
        zhujiao = Main.actorMgr.GetMajor();
        GameObject FishingPos = GameObject.Find("10_DesignLevel/LevelFunc/AllFishPos");
        GameObject Water = GameObject.Find("08_Water");
        FishingHs.Clear();
        FuPiaoHs.Clear();
        waterLst.Clear();
        if (FishingPos != null)
        {
            Transform tr = FishingPos.transform;
            Transform[] trs = tr.GetComponentsInChildren<Transform>();
            foreach (Transform oneTr in trs)
            {
                if (oneTr.name == "Fishing")
                {
                    FishShield tmp = oneTr.GetComponent<FishShield>();
                    if (tmp != null)
                    {
                        FishingHs.Add(tmp.FishingId, oneTr);
                    }
                }
                else if (oneTr.name == "FuPiao")
                {
                    FishFuPiao tmp = oneTr.GetComponent<FishFuPiao>();
                    if (tmp != null)
                    {
                        FuPiaoHs.Add(tmp.FishingId, oneTr);
                    }


                    oneTr.gameObject.SetActive(false);
                }
            }

            if (Water != null)
            {
                Transform[] waterTr = Water.GetComponentsInChildren<Transform>();
                foreach (Transform oneTr in waterTr)
                {
                    WaterBase tmp = oneTr.GetComponent<WaterBase>();
                    if (tmp != null)
                    {
                        WaterProparty data = new WaterProparty();
                        // Keeps the original vector so RestoreWaterProparty can put it back.
                        // Editing sharedMaterial changes every renderer that uses it.
                        data.CaiZhi = tmp.sharedMaterial;
                        data.fading = tmp.sharedMaterial.GetVector(data.propartyName);
                        waterLst.Add(data);
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("not found the 'FishPos' GameObject ...");
        }
    }
    void RestoreWaterProparty()
    {
        foreach (WaterProparty waterData in waterLst)
        {
            waterData.CaiZhi.SetVector(waterData.propartyName, waterData.fading);
        }
    }
    /// <summary>
    /// Overwrites only x and y and keeps z and w from the snapshot, so RestoreWaterProparty undoes
    /// the change exactly.
    /// </summary>
    void ModificationWater()
    {
        foreach (WaterProparty waterData in waterLst)
        {
            Vector4 propaty = new Vector4(2.7f, 1.3f, waterData.fading.z, waterData.fading.w);

            waterData.CaiZhi.SetVector(waterData.propartyName, propaty);
        }
    }
    /// <summary>
    /// Maps a roll to an item id using the current spot's bands, which are [min, max). Example:
    /// bands 0-30 and 30-100, roll 30 falls in the second band. Returns 0 when no band contains the
    /// roll.
    /// </summary>
    public int GetFishData(int randnum)
    {
        // An unknown curPosId gives null here and a NullReferenceException on the next line.
        OneFishItemData Data = (OneFishItemData)fishDataHs[curPosId];
        List<FishItemList> tmpLst = Data.fishGaiLvItemList;
        foreach (FishItemList obj in tmpLst)
        {
            if (randnum >= obj.minProbability && randnum < obj.maxProbability)
            {
                int num = obj.itemIdLst.Count;
                int randIndex = Random.Range(0, num);
                return obj.itemIdLst[randIndex];
            }
        }
        return 0;
    }
    /// <summary>
    /// Records the spot for later steps: curPosId for the float and fish data lookups, curPos and
    /// curAngle for the player's pose.
    /// </summary>
    public void SetPosDir(Transform trs,int id)
    {
        curPosId = id;
        curPos = trs.position;
        curAngle = trs.eulerAngles;
    }
    public void Update()
    {
        // When the move ends, the position is snapped and the turn starts. When the turn ends, the
        // angle is snapped, the window is shown and the state becomes none, so this runs only
        // once.
        if (DiaoyuState.move == movestate)
        {
            if (zhujiao.moveCtrl.IsOnTarget())
            {
                movestate = DiaoyuState.rotate;
                zhujiao.moveCtrl.SetPosition(curPos);
                zhujiao.moveCtrl.Rotate(curAngle);
            }
        }
        else if (DiaoyuState.rotate == movestate)
        {
            if (!zhujiao.moveCtrl.IsRotating())
            {
                movestate = DiaoyuState.none;
                zhujiao.moveCtrl.SetAngle(curAngle);
                FightUIInterface.SetDiaoYuWndVisible(true);
            }
        }
    }
    public void PlayAni(string ani)
    {
        zhujiao.aniCtrl.Play(ani);
    }
    Transform curFuPiaoTr;
    FishFuPiao curFuPiaoCs;
    Transform curFuPiaoChildTr;
    RandPos2 curFuPiaoChildCs;

    ItemInfo curWuQiItem;
    /// <summary>
    /// Does nothing when no float is registered for curPosId. Otherwise it shows the float and
    /// starts RandPos2 on its child.
    /// </summary>
    public void StartFish()
    {
        bool rs = SetFishPos();
        if (!rs)
        {
            return;
        }
        curFuPiaoTr.gameObject.SetActive(true);
        curFuPiaoChildCs = curFuPiaoChildTr.GetComponent<RandPos2>();
        curFuPiaoChildCs.StartFish();
    }
    /// <summary>
    /// Looks up the float only while none is cached, and FinishFish clears that cache. A missing
    /// key reads as null from the Hashtable and is reported.
    /// </summary>
    bool SetFishPos()
    {
        if (curFuPiaoTr == null)
        {
            curFuPiaoTr = (Transform)FuPiaoHs[curPosId];
            if (curFuPiaoTr == null)
            {
                Debug.LogError("not fount fishPosID" + curPosId);
                return false;
            }
        }
        curFuPiaoCs = curFuPiaoTr.GetComponent<FishFuPiao>();
        curFuPiaoChildTr = curFuPiaoTr.FindChild("FishFuPiao");
        return true;
    }
    /// <summary>
    /// Returns 0 on a catch and spawns the fish prefab 0.3 units below the float. Returns -1 when
    /// fishing never started or nothing was caught, and the float is hidden in both cases.
    /// </summary>
    public int GetFishResult()
    {
        if (curFuPiaoChildCs == null)
        {
            return -1;
        }

        bool rs = curFuPiaoChildCs.GetResult();
        if (curFuPiaoTr != null) { curFuPiaoTr.gameObject.SetActive(false); }

        if (rs)
        {
            CloneFish = Object.Instantiate(AFish) as GameObject;
            CloneFish.transform.position = curFuPiaoTr.position + new Vector3(0, -0.3f, 0);
            return 0;
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Undoes what FishReceive and StartFish set up, then drops item 100 and re-uses the saved
    /// weapon. Clearing curFuPiaoTr makes the next session look up its own float.
    /// </summary>
    public void FinishFish()
    {
        RestoreWaterProparty();
        Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
        FightUIInterface.SetDiaoYuWndVisible(false);
        FishState = false;
        NearCamera.isfish = false;
        if (curFuPiaoChildCs != null)
        {
            curFuPiaoChildCs.FinishFish();
        }
        if (curFuPiaoTr != null && curFuPiaoTr.gameObject.activeSelf)
        {
            curFuPiaoTr.gameObject.SetActive(false);
        }
        if (CutCameraObj != null)
        {
           
            Object.Destroy(CloneCutCamera);
        }  
        curFuPiaoTr = null;
        if (zhujiao != null)
        {
            zhujiao.equipCtrl.UnloadEquip(BodyPart.WuQi);
            Main.itemMgr.DropItem(100, 1);
            if (curWuQiItem != null) { Main.itemMgr.UseItem(zhujiao, curWuQiItem.nID, false); }
            zhujiao.aniCtrl.Stand();
        }

    }
}
