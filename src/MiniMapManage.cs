/*
 * Drives a minimap and a full-screen area map built on KGFMapSystem. Init records the static
 * instance, loads the icon and art-font textures, and subscribes LoadAssetDone to the asset
 * manager's load-finish event. On scene entry, LoadScreenMap picks the scene's index and requests
 * its minimap asset. When that asset arrives, LoadAssetDone clones the map prefab and attaches the
 * photo, hero arrow, viewport camera, actor, door and task icons. OpenAreaMap and SetShowFullMap
 * switch to the full map, CloseFullMap switches back, and ClearMiniMap tears everything down.
 * State shared by static and instance methods includes staticMiniMap, mapNameList, currSceneIndex
 * (the scene being shown) and currInIndex (the scene the player is in).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its static methods go through staticMiniMap, so only one instance is expected to be active.
/// </summary>
public class MiniMapManage : MonoBehaviour {
    //显示地图UI
    private KGFMapSystem mapsystem;

    /// <summary>
    /// Backing field for IsDragMiniMapBG, whose setter also copies the value into both map
    /// appearances of mapsystem.
    /// </summary>
    bool _IsDragMiniMapBG;

    //小地图
    public GameObject mapPrefabObj;
    //小地图上Actor
    public GameObject friendPrefab;
    /// <summary>
    /// Photo prefab instance parented under mapsystem; AddPhotoToMiniMap and ClearMiniMap destroy
    /// it before it is replaced or dropped.
    /// </summary>
    GameObject currPhotoMap;

    /// <summary>
    /// Overwritten by SetShowFullMap with the scene's configured camera zoom, then used for every
    /// zoom limit at once.
    /// </summary>
    public int mapSize = 150;
    public GameObject arrowLabelObj;
    /// <summary>
    /// Static, so the arrow survives between instances until ClearMiniMap destroys it.
    /// </summary>
    static GameObject heroArrow;
    /// <summary>
    /// Clone of mapPrefabObj built in LoadAssetDone; while it is null no map exists for the scene,
    /// and most public methods return early.
    /// </summary>
    GameObject mapUIObj;
    /// <summary>
    /// Index into mapNameList of the scene whose map is displayed; it differs from currInIndex
    /// while another scene's full map is open.
    /// </summary>
    public static int currSceneIndex;

    GameObject miniMapPanel;
    GameObject viewportCamera;
    GameObject mainCamera;
    /// <summary>
    /// Icon objects parented to actors, rebuilt by AddSceneAllPerson and destroyed by
    /// ClearSceneAllPeron.
    /// </summary>
    ArrayList sceneAllPerson = new ArrayList();
    /// <summary>
    /// Last seen screen size; Update compares against it to rebuild the full map when the window is
    /// resized.
    /// </summary>
    Vector2 sceneSize = Vector2.zero;
    ArrayList taskIcons = new ArrayList();
    /// <summary>
    /// Keys are positions in iconNames, so mapIcons[4] is the texture whose name is iconNames[4]; a
    /// texture that is not found leaves its key absent and the Hashtable indexer yields null.
    /// </summary>
    Hashtable mapIcons = new Hashtable();
    Camera mapCamera;
    /// <summary>
    /// Index of the scene the player is actually in, set by LoadScreenMap and restored into
    /// currSceneIndex by CloseFullMap.
    /// </summary>
    int currInIndex;
    /// <summary>
    /// Set when OpenAreaMap asks for a scene whose asset is not loaded yet; LoadAssetDone clears it
    /// and shows that full map.
    /// </summary>
    bool isOtherFullMap;
    public Vector3 npcSize = new Vector3(9.5f, 22f, 10f);
    public Vector3 roleSize = new Vector3(6.5f, 2f, 7f);
    public Vector3 mapEnterFontPos = new Vector3(5.6f, 0f, 0f);
    /// <summary>
    /// The order is load-bearing: AddSceneAllPerson, AddSceneInOutGameObject and MakeTaskIcon fetch
    /// icons by these positions.
    /// </summary>
    string[] iconNames = new string[] { "red", "yellow", "green", "jqcf", "cjqh", "fzsr", "wqsr", "zhsr", "yd", "ss" };
    ArrayList doorList = new ArrayList();
    ArrayList mapNameTextures = new ArrayList();
    /// <summary>
    /// KGFMapIcon label components whose local positions Update rewrites every frame.
    /// </summary>
    ArrayList doorFontList = new ArrayList();
    //艺术地图名字缩小比例
    public Vector3 artFontScale = new Vector3(0.3f, 0.3f, 0.3f);
    public float rolePosY = 33f;
    public int posY = 26;
    /// <summary>
    /// Scene-specific local offsets for door label icons; Update applies them by scene name and
    /// texture name.
    /// </summary>
    Vector3 NanJiang01_WuDuJiao = new Vector3(2.23f, 0, 1.44f);
    Vector3 NanJiang01_XiNanGuanDao = new Vector3(-1.35f, 0, 2.96f);
    Vector3 WuLingZhen_HuaBeiGuanDao = new Vector3(-4.26f, 0, 0);
    Vector3 XiNanGuanDao_SongShanShanDao = new Vector3(0, 12.61f, 0);
    Vector3 BaiYaoMen_XiNanGuanDao = new Vector3(0.69f, 0, 0);
    bool _saveChangeMapStates;

    public bool SaveChangeMapState
    {
        get
        {
            return _saveChangeMapStates;
        }
        set
        {
            _saveChangeMapStates = value;
        }
    }

    /// <summary>
    /// Filled from the SceneName enum names in Init, so a scene's index equals its position among
    /// the enum's names.
    /// </summary>
    public static string[] mapNameList;

    /// <summary>
    /// Assigned in Init rather than Awake, so Init must run before any static method here is
    /// called.
    /// </summary>
    public static MiniMapManage staticMiniMap = null;
    // Use this for initialization
    void Awake()
    {
        // GameObject.Find only finds active objects, so the panel must be active at Awake; it is
        // looked up first and only then hidden.
        miniMapPanel = GameObject.Find("MiniMapPanel");
        screenNameLa = miniMapPanel.transform.Find("Label").GetComponent<UILabel>();
        // The frame sprite is reached through a path relative to this object's parent.
        kuanObj = transform.parent.Find("Map2DUI/Camera/Anchor/MiniMapPanel/SlicedSprite (minimap_256)").gameObject;
        miniMapPanel.SetActive(false);
    }

    /// <summary>
    /// Runs for every finished asset, but acts only on a minimap asset whose name matches the
    /// current scene's mapped asset name.
    /// </summary>
    private void LoadAssetDone(string name, ABdataType type)
    {
        //加载对应的prefab
        if (type == ABdataType.MiniMap && name.CompareTo(GetAssetName(mapNameList[currSceneIndex])) == 0)
        {
            // The asset is only checked here; AddPhotoToMiniMap queries it again to instantiate
            // it.
            GameObject mapsys = (GameObject)Main.assetMgr.queryNormalAsset(GetAssetName(mapNameList[currSceneIndex]), ABdataType.MiniMap);

            if (mapsys == null)
            {
                return;
            }

            //保存来自太极殿会客的另场景大地图显示
            if (isOtherFullMap)
            {
                // The flag is cleared before ShowOtherFullMap runs, so a later load of the same
                // asset builds the normal minimap instead.
                isOtherFullMap = false;
                ShowOtherFullMap();
                return;
            }

            // Order matters: CloneMiniMapSystem sets mapsystem, and AddPhotoToMiniMap sets
            // mapCamera, which SetCameraClearFlags then uses.
            CloneMiniMapSystem();
            AddPhotoToMiniMap(currSceneIndex);
            SetLookAtTarget(Main.actorMgr.GetMajor().GetObject());
            AddViewPortCamera();
            SetCameraClearFlags(false);
            mapsystem.ChangeScreenTakePhoto();
            AddSceneAllPerson();
            AddSceneInOutGameObject();
            miniMapPanel.SetActive(true);
            kuanObj.gameObject.SetActive(true);
            // Unity appends "(Clone)" to instantiated names, so this path depends on mapPrefabObj
            // being named KGFMapObj.
            biankuangRoot = transform.Find("KGFMapObj(Clone)/BianKuangRoot").gameObject;
            biankuangRoot.SetActive(false);
            SaveChangeMapState = true;
            // SetShowFullMap and CloseFullMap toggle this object, so they depend on it being found
            // here.
            nguiMain = mapUIObj.transform.Find("KGFMapSystemNGUI").gameObject;
            AutoScaleBG.ShowText(MiniMapConfig.chinaSceneName[currSceneIndex]);
            screenNameLa.text = MiniMapConfig.GetChinaSceneName(mapNameList[currSceneIndex]);
            #region 更改伸缩图片精灵图
            // imgObj is only captured by VisibleMiniMap; once it is, the toggle button is reset to
            // the "b_sq" sprite set because the map is now visible.
            if (imgObj != null)
            {
                imgObj.normalSprite = "b_sq_0";
                imgObj.hoverSprite = "b_sq_1";
                imgObj.pressedSprite = "b_sq_2";
                imgObj.target.spriteName = "b_sq_0";
            }
            #endregion

            // Replays the task list stored by ShowTaskPrompt while no map existed.
            ShowTaskPrompt(taskNodeList);
        }
    }

    /// <summary>
    /// Several scenes share one minimap asset; for example "YeWai004" and "YeWai005" both load
    /// "YeWai001", and any unlisted name maps to itself.
    /// </summary>
    string GetAssetName(string sceneName)
    {
        switch(sceneName)
        {
            case "YW_TianRenJiaoZongTan":
                return "TianRenJiaoZongTan";

            case "TianRenJiaoZongTan_FB":
                return "TianRenJiaoZongTan";

            case "TianRenJiaoHouYuan_FB":
                return "TianRenJiaoHouYuan";

            case "YW_TianRenJiaoHouYuan":
                return "TianRenJiaoHouYuan";
            case "YeWai003":
                return "YeWai002";
            case "YeWai004":
                return "YeWai001";
            case "YeWai005":
                return "YeWai001";
            default:
                return sceneName;
        }
    }

    public void Init()
    {
        staticMiniMap = this;
        // Seeds sceneSize so Update does not count the first frame as a resize.
        sceneSize = new Vector2(Screen.width, Screen.height);
        mapNameList = Enum.GetNames(typeof(SceneName));
        // Textures whose names match no entry in iconNames are ignored; the break stops at the
        // first matching name.
        UnityEngine.Object[] mapIconAllArrs = Resources.LoadAll("UIResource/MapNPCIcon", typeof(Texture2D));
        foreach (Texture2D tex in mapIconAllArrs)
        {
            for (int i = 0; i < iconNames.Length; i++)
            {
                if (tex.name == iconNames[i])
                {
                    mapIcons.Add(i, tex);
                    break;
                }
            }
        }
        UnityEngine.Object[] sceneNameTexs = Resources.LoadAll("UIResource/ArtFontSceneName", typeof(Texture2D));
        foreach (Texture2D tex in sceneNameTexs)
        {
            mapNameTextures.Add(tex);
        }
        // The minimap is built only when this event fires, not by LoadScreenMap directly.
        Main.assetMgr.AssetLoadFinish += LoadAssetDone;
    }


    /// <summary>
    /// Each frame it rebuilds the full map after a window resize and repositions the door name
    /// labels.
    /// </summary>
    void Update()
    {
        if (mapUIObj != null)
        {
                if (mapsystem != null && mapsystem.GetFullscreen())
                {
                    Vector2 v2 = new Vector2(Screen.width, Screen.height);
                    // For example, going from 1280x720 to 1920x1080 with the full map open calls
                    // SetShowFullMap once; sceneSize is then updated so later frames skip it.
                    if (sceneSize != v2)
                    {
                        SetShowFullMap();
                        sceneSize = v2;
                    }
                }
                if (doorFontList.Count > 0)
                {
                    foreach (KGFMapIcon doorfont in doorFontList)
                    {
                        if (doorfont != null)
                        {
                            //调整传送石碑位置显示（南疆-五毒教、南疆-西南官道）
                            if (Application.loadedLevelName == "NanJiang01")
                            {
                                if (doorfont.itsDataMapIcon.itsTextureIcon.name == "WuDuJiao")
                                {
                                    doorfont.transform.localPosition = NanJiang01_WuDuJiao;
                                }
                                else if (doorfont.itsDataMapIcon.itsTextureIcon.name == "XiNanGuanDao")
                                {
                                    doorfont.transform.localPosition = NanJiang01_XiNanGuanDao;
                                }
                                else
                                {
                                    doorfont.transform.localPosition = mapEnterFontPos;
                                }
                            }
                            else if (Application.loadedLevelName == "WuLingZhen")
                            {
                                if (doorfont.itsDataMapIcon.itsTextureIcon.name == "HuaBeiGuanDao")
                                {
                                    doorfont.transform.localPosition = WuLingZhen_HuaBeiGuanDao;
                                }
                                else
                                {
                                    doorfont.transform.localPosition = mapEnterFontPos;
                                }
                            }
                            else if (Application.loadedLevelName == "XiNanGuanDao")
                            {
                                if (doorfont.itsDataMapIcon.itsTextureIcon.name == "SongShanShanDao")
                                {
                                    doorfont.transform.localPosition = XiNanGuanDao_SongShanShanDao;
                                }
                                else
                                {
                                    doorfont.transform.localPosition = mapEnterFontPos;
                                }
                            }
                            else if (Application.loadedLevelName == "BaiYaoMen")
                            {
                                if (doorfont.itsDataMapIcon.itsTextureIcon.name == "XiNanGuanDao")
                                {
                                    doorfont.transform.localPosition = BaiYaoMen_XiNanGuanDao;
                                }
                                else
                                {
                                    doorfont.transform.localPosition = mapEnterFontPos;
                                }
                            }
                            else
                            {
                                doorfont.transform.localPosition = mapEnterFontPos;
                            }
                        }
                    }
                }
        }
    }

    public static void SetDoorFontSizeAndPos()
    {
    }

    /// <summary>
    /// The flag is inverted: true hides the panel, frame and map and opens the background window;
    /// false shows them.
    /// </summary>
    public static void SetMimiMapVisible(bool flg)
    {
        if (staticMiniMap.mapUIObj != null)
        {
            staticMiniMap.miniMapPanel.SetActive(!flg);
            staticMiniMap.kuanObj.SetActive(!flg);
            staticMiniMap.mapUIObj.SetActive(!flg);
        }
        //设置可跳过的时候，不关闭电影遮黑条
        if (flg)
        {
            // With false, the background window stays open while UIBGWindow.isNotCloseBG is set.
            FightUIInterface.bgWindow.Open(true);
        }
        else if (!UIBGWindow.isNotCloseBG)
        {
            FightUIInterface.bgWindow.Close();
        }

    }
    public bool IsFullMiniMap()
    {
        if (mapsystem != null)
        {
            return mapsystem.GetFullscreen();
        }
        return false;
    }

    /// <summary>
    /// Looks for AllBlocks under Obstacles, falls back to LevelFunc, and gives every child block an
    /// enabled MeshRenderer using tempMate.
    /// </summary>
    void SetCurrentSceneMaterial()
    {
        Transform allBlocks = null;
        if (GameObject.Find("06_Level/Obstacles/AllBlocks") == null)
        {
            allBlocks = GameObject.Find("06_Level/LevelFunc/AllBlocks").transform;
        }
        else
        {
            allBlocks = GameObject.Find("06_Level/Obstacles/AllBlocks").transform;
        }
        for (int i = 0; i < allBlocks.childCount; i++)
        {
            GameObject gObj = allBlocks.GetChild(i).gameObject;
            gObj.GetComponent<MeshRenderer>().enabled = true;
            gObj.GetComponent<MeshRenderer>().material = tempMate;
        }
    }

    /// <summary>
    /// Linear search by exact name; returns -1 when the name is not a SceneName enum name.
    /// </summary>
    int GetMapPosition(string name)
    {
        for (int i = 0; i < mapNameList.Length; i++)
        {
            if (name == mapNameList[i])
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 任务用到
    /// </summary>
    /// <param name="sceneName"></param>
    public static void LoadScreenMap(string sceneName)
    {
        // The panel, scene label and name tween run for every scene, including "YueXiangLou",
        // which returns before any map is requested.
        staticMiniMap.miniMapPanel.SetActive(true);
        staticMiniMap.screenNameLa.text = MiniMapConfig.GetChinaSceneName(sceneName);
        staticMiniMap.kuanObj.gameObject.SetActive(false);
        FightUIInterface.PlaySceneNameTween(sceneName);

        if (sceneName == "YueXiangLou")
            return;
        //地图序列
        currSceneIndex = staticMiniMap.GetMapPosition(sceneName);
        // Only scenes that are found and that MiniMapConfig lists as having a minimap request an
        // asset; other scenes keep the panel but build no map.
        if (currSceneIndex != -1 && currSceneIndex < mapNameList.Length && mapNameList[currSceneIndex] != null && MiniMapConfig.IsHaveMiniMap(mapNameList[currSceneIndex]))
        {
            // Records the scene the player is in so CloseFullMap can return to it after browsing
            // another scene.
            staticMiniMap.currInIndex = currSceneIndex;
            Main.assetMgr.queryNormalAsset(staticMiniMap.GetAssetName(mapNameList[currSceneIndex]), ABdataType.MiniMap);
        }
    }

    /// <summary>
    /// Each door gets a marker icon and, when an art-font texture matches the door's English scene
    /// name, a second label icon parented to the same door.
    /// </summary>
    void AddSceneInOutGameObject()
    {
        ArrayList doors = Main.sceneMgr.GetSceneDoors();
        #region doors
        foreach (SceneDoorInfo doorElement in doors)
        {
            GameObject friendObj = (GameObject)Instantiate(friendPrefab);
            friendObj.layer = doorElement.obj.layer;
            friendObj.transform.parent = doorElement.obj.transform;

            friendObj.transform.localPosition = Vector3.zero;
            friendObj.transform.localEulerAngles = Vector3.zero;
            KGFMapIcon map_icon = friendObj.GetComponent<KGFMapIcon>();
            if (map_icon == null)
                continue;
            // Every door marker uses mapIcons[4] at scale 0.15.
            map_icon.SetTextureIcon((Texture2D)mapIcons[4]);
            map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            doorList.Add(friendObj);
            foreach (Texture2D font in mapNameTextures)
            {
                // The break after the first match keeps it to at most one label per door.
                if (font.name == MiniMapConfig.GetEnglishSceneName(doorElement.strDisplayName))
                {
                    //创建地图icon上的地名艺术字
                    GameObject fontObj = (GameObject)Instantiate(friendPrefab);
                    fontObj.layer = doorElement.obj.layer;
                    fontObj.transform.parent = doorElement.obj.transform;
                    fontObj.transform.localPosition = new Vector3(5.8f, 0f, 0.08f);
                    fontObj.transform.localEulerAngles = Vector3.zero;
                    KGFMapIcon doorfont_icon = fontObj.GetComponent<KGFMapIcon>();
                    if (doorfont_icon == null)
                        break;
                    doorfont_icon.SetTextureIcon(font);
                    // The label starts at scale 0; Update moves it each frame through
                    // doorFontList.
                    doorfont_icon.itsDataMapIcon.itsIconScale = 0;
                    doorFontList.Add(doorfont_icon);
                    break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Copies the main camera's clip planes, position, scale and field of view so the viewport
    /// camera's frustum matches what the player sees.
    /// </summary>
    void AddViewPortCamera()
    {
        mapsystem.mainCamera = Main.cameraMgr.GetMainCamera().gameObject;
        mainCamera = mapsystem.mainCamera;
        mapsystem.SetViewportEnabled(true);
        viewportCamera = mapsystem.itsDataModuleMinimap.itsViewport.itsCamera.gameObject;
        viewportCamera.camera.farClipPlane = mainCamera.camera.farClipPlane;
        viewportCamera.camera.nearClipPlane = mainCamera.camera.nearClipPlane;
        viewportCamera.transform.position = mainCamera.transform.position;
        viewportCamera.transform.localScale = mainCamera.transform.localScale;
        viewportCamera.camera.fieldOfView = mainCamera.camera.fieldOfView;
        // Renders only layer 25 (1 << 25 sets bit 25).
        viewportCamera.camera.cullingMask = 1 << 25;
    }

    /// <summary>
    /// Rebuilds all actor icons. When arr is given it replaces the actor manager's full list.
    /// </summary>
    public void AddSceneAllPerson(ArrayList arr = null)
    {
        if (mapUIObj == null)
        {
            return;
        }
        ClearSceneAllPeron();

        ArrayList actor = (arr == null) ? Main.actorMgr.GetAllActorStatus() : arr;

        // With no major character, or no object for it, nothing is built; the old icons have
        // already been cleared above.
        if (Main.actorMgr.GetMajor() == null || Main.actorMgr.GetMajor().GetObject() == null || actor == null)
        {
            return;
        }
        GameObject role = Main.actorMgr.GetMajor().GetObject();
        int actorNum = 0;
        foreach (RoleStatus obj in actor)
        {
            GameObject actorObj = obj.obj;

            //不需要添加自己
            if (actorObj == role)
            {
                continue;
            }

            if (!actorObj.activeInHierarchy)
            {
                continue;
            }

            if (obj.eTeamFlag == TeamFlag.PassiveFight)
            {
                continue;
            }

            GameObject friendObj = (GameObject)Instantiate(friendPrefab);
            friendObj.layer = actorObj.layer;
            friendObj.transform.parent = actorObj.transform;

            friendObj.transform.localPosition = Vector3.zero;
            friendObj.transform.localEulerAngles = Vector3.zero;
            KGFMapIcon map_icon = friendObj.GetComponent<KGFMapIcon>();
            if (map_icon == null)
                continue;
            // NPC type is checked before team flag, so a Friend whose type is YaoDian gets
            // mapIcons[8], not mapIcons[1]. An actor matching no branch keeps the prefab's default
            // texture.
            if (obj.eNpcType == NPCType.ShouShi)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[9]);
                map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            }
            else if (obj.eNpcType == NPCType.YaoDian)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[8]);
                map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            }
            else if (obj.eNpcType == NPCType.ZaHuo)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[7]);
                map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            }
            else if (obj.eNpcType == NPCType.TieJiang)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[6]);
                map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            }
            else if (obj.eNpcType == NPCType.CaiFeng)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[5]);
                map_icon.itsDataMapIcon.itsIconScale = 0.15f;
            }
            else if (obj.eTeamFlag == TeamFlag.Friend)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[1]);
            }
            else if (obj.eTeamFlag == TeamFlag.Enemy1 || obj.eTeamFlag == TeamFlag.Enemy2 || obj.eTeamFlag == TeamFlag.Enemy3 || obj.eTeamFlag == TeamFlag.Enemy4)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[0]);
            }
            else if (obj.eTeamFlag == TeamFlag.Player)
            {
                map_icon.SetTextureIcon((Texture2D)mapIcons[2]);
            }

            // actorNum counts only icons added, so names run fight type plus 0, 1, 2 in the order
            // they are added.
            friendObj.name = obj.eFightType.ToString() + actorNum;
            sceneAllPerson.Add(friendObj);
            actorNum++;
        }
    }

    /// <summary>
    /// 清除传送节点信息
    /// </summary>
    /// <param name="obj">传送节点对象</param>
    public void ClearOnePointPrompt(GameObject obj)
    {
        // Hides, but does not destroy, the first icon whose parent is obj. It stays in
        // sceneAllPerson until ClearSceneAllPeron runs.
        foreach (GameObject item in sceneAllPerson)
        {
            if (null == item)
            {
                continue;
            }
            if (obj == item.transform.parent.gameObject)
            {
                KGFMapIcon map_icon = item.GetComponent<KGFMapIcon>();

                if (map_icon == null)
                    continue;

                map_icon.SetVisibility(false);
                break;
            }
        }
    }
    public static void ClearMiniMap()
    {
        #region 2011-09-19 - 切换场景没有清除地图，修改之
        // Unity's Destroy takes effect at the end of the frame, so the references are nulled at
        // once to stop them being reused.
        if (null != staticMiniMap.currPhotoMap)
        {
            Destroy(staticMiniMap.currPhotoMap);
            staticMiniMap.currPhotoMap = null;
        }
        #endregion
        if (heroArrow != null)
        {
            Destroy(heroArrow);
            heroArrow = null;
        }

        staticMiniMap.miniMapPanel.SetActive(false);
        staticMiniMap.ClearSceneAllPeron();
        foreach (GameObject door in staticMiniMap.doorList)
        {
            if (door != null)
            {
                // Door markers without a KGFMapIcon are skipped, yet the list is still cleared
                // below.
                KGFMapIcon map_icon = door.GetComponent<KGFMapIcon>();
                if (map_icon == null)
                    continue;
                map_icon.SetVisibility(false);
                GameObject.Destroy(door);
            }
        }
        foreach (KGFMapIcon doorfont in staticMiniMap.doorFontList)
        {
            if (doorfont != null)
            {
                doorfont.SetVisibility(false);
                GameObject.Destroy(doorfont.gameObject);
            }
        }
        staticMiniMap.doorFontList.Clear();
        staticMiniMap.doorList.Clear();

        // Destroying the clone also removes the KGF map system and the photo parented under it.
        if (staticMiniMap.mapUIObj != null)
        {
            staticMiniMap.viewportCamera = null;
            GameObject.Destroy(staticMiniMap.mapUIObj);
            staticMiniMap.mapUIObj = null;
          

        }

        FightUIInterface.uiInterface.CloseWindows(false);

        staticMiniMap.kuanObj.SetActive(false);
    }
    /// <summary>
    /// Only entries that carry a KGFMapIcon are hidden and destroyed; the list is emptied in every
    /// case.
    /// </summary>
    void ClearSceneAllPeron()
    {
        foreach (GameObject actorObj in sceneAllPerson)
        {
            if (null == actorObj)
            {
                continue;
            }
            KGFMapIcon map_icon = actorObj.GetComponent<KGFMapIcon>();

            if (map_icon == null)
                continue;

            map_icon.SetVisibility(false);

            GameObject.Destroy(actorObj);
        }
        sceneAllPerson.Clear();
    }

    GameObject nguiMain;
    void CloneMiniMapSystem()
    {
        mapUIObj = (GameObject)Instantiate(mapPrefabObj);
        mapUIObj.transform.parent = transform;
        mapUIObj.transform.localScale = Vector3.one;
        mapUIObj.transform.localPosition = Vector3.zero;
        // Searches every child of this object; if more than one is named "KGFMapSystem", the last
        // one found wins.
        Transform[] trans_chid = GetComponentsInChildren<Transform>();
        foreach (Transform trans in trans_chid)
        {
            if (trans.name == "KGFMapSystem")
            {
                mapsystem = trans.GetComponent<KGFMapSystem>();
            }
        }
        // Assigning the property writes into mapsystem, so it has to follow the lookup above.
        IsDragMiniMapBG = false;
    }
    /// <summary>
    /// The arrow is parented to the target at zero local offset, so it follows the hero; mapsystem
    /// is then told to centre on that target.
    /// </summary>
    public void SetLookAtTarget(GameObject target)
    {
        #region 添加箭头并显示出来
        GameObject arrowLabelInstance = (GameObject)Instantiate(arrowLabelObj);
        heroArrow = arrowLabelInstance;
        heroArrow.transform.parent = target.transform;
        heroArrow.transform.localScale = Vector3.one;
        heroArrow.transform.localPosition = Vector3.zero;
        heroArrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
        heroArrow.layer = target.layer;
        mapsystem.SetTarget(target);
        #endregion
    }

    /// <summary>
    /// The fog module is switched on before InitFogOfWar so that the initialisation sees it as
    /// active.
    /// </summary>
    public void ReadFogOfWar()
    {
        mapsystem.itsDataModuleMinimap.itsFogOfWar.itsActive = true;
        mapsystem.InitFogOfWar();
    }

    public void SaveFogOfWar()
    {
        mapsystem.SaveFogOfWar();
    }
    public bool IsDragMiniMapBG{
        get{
            return _IsDragMiniMapBG;
        }
        set{
            _IsDragMiniMapBG = value;
            mapsystem.itsDataModuleMinimap.itsAppearanceMiniMap.itsIsDragMap = value;
            mapsystem.itsDataModuleMinimap.itsAppearanceMap.itsIsDragMap = value;
        }
    }
    /// <summary>
    /// It instantiates the asset for currSceneIndex, so callers set that index first. If the asset
    /// is not loaded, the old photo is still removed and no new one is created.
    /// </summary>
    public void AddPhotoToMiniMap(int index)
    {
        if (null != currPhotoMap)
        {
            Destroy(currPhotoMap);
            currPhotoMap = null;
        }

        GameObject load_mapPrefabObj = (GameObject)Main.assetMgr.queryNormalAsset(GetAssetName(mapNameList[currSceneIndex]), ABdataType.MiniMap);
        if (load_mapPrefabObj == null){
            return;
        }
        currPhotoMap = (GameObject)Instantiate(load_mapPrefabObj);
        currPhotoMap.transform.parent = mapsystem.transform;
        currPhotoMap.name = "photo";
        currPhotoMap.transform.localScale = Vector3.one;
        currPhotoMap.transform.localPosition = Vector3.zero;
        currPhotoMap.transform.localEulerAngles = Vector3.zero;
        // The minimap camera is looked up by name under mapsystem; SetCameraClearFlags uses it.
        mapCamera = mapsystem.transform.Find("minimapcamera").GetComponent<Camera>();
    }

    public void StartGetMapPhoto()
    {
        // Sets the photo flag before StartTakePhoto so the map system takes a new photo.
        mapsystem.itsDataModuleMinimap.itsPhoto.itsTakePhoto = true;
        mapsystem.StartTakePhoto();
    }

    public void SetShowFullMap()
    {        
        if (mapUIObj == null)
        {
            return;
        }
        // A negative configured zoom means the scene has no full map, and nothing changes.
        if (MiniMapConfig.GetCameraZoom(currSceneIndex) < 0)
        {
            return;
        }
        mapUIObj.SetActive(true);
        // All four zoom values take the same number; for example 150 fixes the zoom at 150 with no
        // room to change it.
        mapSize = MiniMapConfig.GetCameraZoom(currSceneIndex);
        mapsystem.itsDataModuleMinimap.itsZoomMap.itsZoomMax = mapSize;
        mapsystem.itsDataModuleMinimap.itsZoomMap.itsZoomChangeValue = mapSize;
        mapsystem.itsDataModuleMinimap.itsZoomMap.itsZoomMin = mapSize;
        mapsystem.itsDataModuleMinimap.itsZoomMap.itsZoomStartValue = mapSize;
        mapsystem.SetFullMapRect = MiniMapConfig.GetMapBounds(currSceneIndex);
        // Map icons are shown only when the displayed scene is the one the player is in.
        if (currInIndex != currSceneIndex)
        {
            mapsystem.SetMapIconActive(false);
        }
        else
        {
            mapsystem.SetMapIconActive(true);
        }
        mapsystem.SetCameraPos = MiniMapConfig.GetCameraLookPoint(currSceneIndex);

        nguiMain.SetActive(false);
        miniMapPanel.SetActive(false);
        kuanObj.SetActive(false);
        
        // Switches to Depth clearing and turns the viewport off, the full-map mode of
        // SetCameraClearFlags.
        SetCameraClearFlags(true);
    }

    /// <summary>
    /// false gives minimap mode (SolidColor clear, viewport on); true gives full-map mode (Depth
    /// clear, viewport off).
    /// </summary>
    void SetCameraClearFlags(bool state)
    {
        if (!state)
        {
            mapCamera.clearFlags = CameraClearFlags.SolidColor;
        }
        else
        {
            mapCamera.clearFlags = CameraClearFlags.Depth;
        }
        mapsystem.itsDataModuleMinimap.itsViewport.itsActive = !state;
    }

    /// <summary>
    /// 从太极殿会客唤出的另场景大地图显示
    /// </summary>
    void ShowOtherFullMap()
    {
        // The viewport and role label are shown only when the displayed scene is the loaded level;
        // SetShowFullMap then lays out the full map.
        AddPhotoToMiniMap(currSceneIndex);
        #region 此处判断是任务还是切换城镇 切换场景时会调用 作用于景点角色显示与隐藏
        if (mapsystem == null || mapsystem.itsDataModuleMinimap == null || mapsystem.itsDataModuleMinimap.itsViewport == null)
        {
            return;
        }
        if (mapNameList[currSceneIndex] == Application.loadedLevelName)
        {
            mapsystem.itsDataModuleMinimap.itsViewport.itsActive = true;
            if (mapsystem.GetRoleLabel()!=null) {
                mapsystem.GetRoleLabel().SetActive(true);
            }
        }
        else
        {
            mapsystem.itsDataModuleMinimap.itsViewport.itsActive = false;
            if (mapsystem.GetRoleLabel() != null) {
                mapsystem.GetRoleLabel().SetActive(false);
            }
        }
        #endregion
        SetShowFullMap();
    }

    /// <summary>
    /// 大地图入口
    /// </summary>
    public void OpenAreaMap(string name)
    {
        // Opens the full map of another scene by name.
        if (mapUIObj == null)
        {
            return;
        }
        // The zoom guard reads currSceneIndex before it is replaced by the requested scene's
        // index.
        if (MiniMapConfig.GetCameraZoom(currSceneIndex) < 0)
        {
            return;
        }
        int index = GetMapPosition(name);
        currSceneIndex = index;
        GameObject mapsys = (GameObject)Main.assetMgr.queryNormalAsset(GetAssetName(mapNameList[index]), ABdataType.MiniMap);
        if (mapsys != null)
        {
            AddPhotoToMiniMap(currSceneIndex);
            ShowOtherFullMap();
        }
        else
        {
            // LoadAssetDone compares against the asset name for the new currSceneIndex, so the
            // deferred display finishes when that scene's asset loads.
            isOtherFullMap = true;
        }
        mapsys = null;
    }

    #region 大地图关闭
    /// <summary>
    /// 关闭大地图
    /// </summary>
    public void CloseFullMap(bool flg)
    {
        // Leaves full-screen mode and restores the minimap NGUI object.
        if (mapUIObj == null)
        {
            return;
        }
        nguiMain.gameObject.SetActive(true);
        mapsystem.SetFullscreen(false);
        biankuangRoot.SetActive(false);
        // If another scene was being browsed, the index returns to the player's scene, and that
        // scene's photo and icons are restored.
        if (currSceneIndex != currInIndex)
        {
            currSceneIndex = currInIndex;
            AddPhotoToMiniMap(currSceneIndex);
            mapsystem.SetMapIconActive(true);
        }

        // flg decides whether the minimap stays visible after closing; the viewport is re-enabled
        // either way.
        mapUIObj.SetActive(flg);
        SetCameraClearFlags(false);
    }
    #endregion

    static public bool isMiniMapObj()
    {
        // Reports whether the map clone is active, or false when none exists.
        if (staticMiniMap.mapUIObj != null)
        {
            return staticMiniMap.mapUIObj.activeSelf;
        }
        return false;
    }

    #region GUI控制
    /// <summary>
    /// Material applied to scene blocks by SetCurrentSceneMaterial.
    /// </summary>
    public Material tempMate;

    /// <summary>
    /// Captured by VisibleMiniMap; LoadAssetDone only updates its sprites once it is set.
    /// </summary>
    UIImageButton imgObj;
    UILabel screenNameLa;
    GameObject kuanObj;
    /// <summary>
    /// Toggles the map clone; the frame and SaveChangeMapState follow the new state.
    /// </summary>
    public void VisibleMiniMap(GameObject go)
    {
        imgObj = go.GetComponent<UIImageButton>();
        if (mapUIObj != null)
        {
            mapUIObj.SetActive(!mapUIObj.activeSelf);
            kuanObj.gameObject.SetActive(mapUIObj.activeSelf);
            SaveChangeMapState = mapUIObj.activeSelf;
            // Hidden maps use the "b_xl" sprite set; shown maps use "b_sq" and play the pop-up
            // sound if it is loaded.
            if (!mapUIObj.activeSelf)
            {
                imgObj.normalSprite = "b_xl_0";
                imgObj.hoverSprite = "b_xl_1";
                imgObj.pressedSprite = "b_xl_2";
                imgObj.target.spriteName = "b_xl_0";
            }
            else
            {
                imgObj.target.spriteName = "b_sq_0";
                imgObj.normalSprite = "b_sq_0";
                imgObj.hoverSprite = "b_sq_1";
                imgObj.pressedSprite = "b_sq_2";
                AudioClip clip = (AudioClip)Main.assetMgr.queryConstAsset("tanchuerjikuang_S", ABdataType.Sound);
                if (null != clip)
                {
                    NGUITools.PlaySound(clip, Main.audioMgr.getEffectVolume());
                }
            }
        }
    }

    #region 任务提示（小地图）
    /// <summary>
    /// 任务提示
    /// </summary>
    List<MiniMapTaskPos> taskNodeList;
    /// <summary>
    /// 创建当前场景任务提示节点（小地图）
    /// </summary>
    /// <param name="taskList">任务列表</param>
    public void ShowTaskPrompt(List<MiniMapTaskPos> taskList)
    {
        // If no map exists yet, the list is kept for LoadAssetDone to replay; otherwise the old
        // task icons are replaced.
        if (mapUIObj == null)
        {
            taskNodeList = taskList;
            return;
        }
        ClearTaskPrompt();
        foreach (MiniMapTaskPos item in taskList)
        {
            int id = item.TaskId;
            // Both ranges are inclusive, and the main range is tested first; an id in neither
            // range gets no icon.
            if (id >= TaskConfigure.zhuTaskIdMin && id <= TaskConfigure.zhuTaskIdMax)
            {
                MakeTaskIcon(item.Pos, "zhuxian");
            }
            else if (id >= TaskConfigure.zhiTaskIdMin && id <= TaskConfigure.zhiTaskIdMax)
            {
                MakeTaskIcon(item.Pos, "zhixian");
            }
        }
    }
    /// <summary>
    /// 创建任务节点图标
    /// </summary>
    /// <param name="pos">任务位置</param>
    /// <param name="taskType">任务类型</param>
    void MakeTaskIcon(Vector3 pos, string taskType)
    {
        // Main tasks get a white, blinking icon using mapIcons[3] at scale 0.2. Side tasks stay
        // green at scale 0.15 with the default texture.
        KGFMapIcon taskIcon = mapsystem.AddSceneTaskIcon(pos);
        if (taskType == "zhuxian")
        {
            taskIcon.SetColor(new Color(1, 1, 1, 1f));
            taskIcon.SetShowToolTip(true);
            taskIcon.SetTextureIcon((Texture2D)mapIcons[3]);
            taskIcon.itsDataMapIcon.itsIconScale = 0.2f;
            taskIcon.SetToolTipText(Localization.Localize("MiniMapManage-ZhuXian"));
            taskIcon.SetIsBlinking(true);
        }
        else if (taskType == "zhixian")
        {
            taskIcon.SetColor(new Color(0, 1, 0, 1));
            taskIcon.SetShowToolTip(true);
            taskIcon.itsDataMapIcon.itsIconScale = 0.15f;
            taskIcon.SetToolTipText(Localization.Localize("MiniMapManage-ZhiXian"));
        }
        // Every icon is tracked, even for an unknown type, so ClearTaskPrompt can destroy it.
        taskIcons.Add(taskIcon);
    }
    /// <summary>
    /// 清除任务提示节点
    /// </summary>
    public void ClearTaskPrompt()
    {
        // Destroys the icon objects still alive, then empties the list.
        foreach (KGFMapIcon item in taskIcons)
        {
            if (item != null)
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        taskIcons.Clear();
    }
    #endregion 任务提示（小地图）

    #endregion

    /// <summary>
    /// 返回小地图object,用户控制小地图隐藏显示
    /// </summary>
    /// <returns></returns>
    public GameObject GetMiniMapObject()
    {
        // Null when no map has been built for the current scene.
        return mapUIObj;
    }
    /// <summary>
    /// 设置小地图状态
    /// </summary>
    /// <param name="isShow"></param>
    public void SetMiniMapStates(bool isShow)
    {
        // The panel and the map clone follow isShow together; the frame is not changed.
        if (mapUIObj != null)
        {
            SetBtnControlMiniMap(isShow);
            mapUIObj.SetActive(isShow);
        }
    }
    GameObject biankuangRoot;
    /// <summary>
    /// 设置小地图边框
    /// </summary>
    /// <param name="state"></param>
    public void SetMapBianKuang(bool state)
    {
        // Hides the frame whatever state is passed.
        kuanObj.SetActive(false);
    }

    /// <summary>
    /// Toggles only the panel, not the map clone.
    /// </summary>
    public void SetBtnControlMiniMap(bool isShow)
    {
        miniMapPanel.SetActive(isShow);
    }
}
