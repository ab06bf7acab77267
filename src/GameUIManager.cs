/*
 * Owns the UI objects that persist across scenes: the player head HUD, the change-scene loading
 * overlay and the minimap. Init finds them by name and marks them DontDestroyOnLoad. The overlay
 * has two modes. AddBGFunction shows a plain full-screen background for main-menu loads and sets
 * isLoadMainMune, which makes SetChangeSceneBGSize do nothing until ShowEnterUI clears the flag.
 * Otherwise SetChangeSceneBGSize shows a photo for the destination scene, and
 * ClearChangeScenePhoto hides the overlay and unloads that photo.
 */
using UnityEngine;

public class GameUIManager {

    public GameObject headUI;
    public GameObject changeScene;
    public GameObject miniMapObj;
    public FightUIInterface uiInterface;
    public MovieTexture startCG;
	private Transform heiseBG;
    private UITexture scenePhoto;
    private Object[] scenePhotos;
    private Texture2D curScenePhoto;

    public void EnterGame() {
    }

    private UISprite uiBGSp;
    private GameObject uibgObj;


    private GameObject panelLoadObj;


	/// <summary>
	/// Every object is looked up by name, so each must exist in the scene active when Init runs.
	/// </summary>
	public void Init() {
        windowpanel = GameObject.Find("3DWindowPanel");
        uiBGSp = GameObject.Find("UIBoxColliderPanel/Sprite").GetComponent<UISprite>();
		headUI = GameObject.Find("PlayerHead");
        uiInterface = headUI.GetComponent<FightUIInterface>();
        uiInterface.InitAwake();
        Object.DontDestroyOnLoad(headUI);

        changeScene = GameObject.Find("ChangeScene");
        panelLoadObj = changeScene.transform.Find("Camera/Anchor/Panels").gameObject;
        Object.DontDestroyOnLoad(changeScene);
		heiseBG = changeScene.transform.Find("Camera/Anchor/Panel/HeiSeSprite");
        scenePhoto = changeScene.transform.Find("Camera/Anchor/Panel/Texture").GetComponent<UITexture>();
        // Clones the atlas sprite of the UIBoxColliderPanel sprite under the overlay panel; it
        // stays hidden until AddBGFunction shows it for main-menu loads.
        uibgObj = NGUITools.AddSprite(heiseBG.parent.gameObject, uiBGSp.atlas, uiBGSp.spriteName).gameObject;

        uibgObj.name = "UIBGSprite";
        uibgObj.transform.localPosition = Vector3.zero;
        uibgObj.transform.localEulerAngles = Vector3.zero;
        uibgObj.transform.localScale = Vector3.one;
        uibgObj.SetActive(false);

        // The overlay stays hidden until a scene change shows it.
        changeScene.SetActive(false);

        miniMapObj = GameObject.Find("MiniMapObj");
        Object.DontDestroyOnLoad(miniMapObj);
    }

    public void BackToMenu() {
	}

    public void ShowEnterUI()
    {
		headUI.gameObject.SetActive(true);
        changeScene.SetActive(false);

        isLoadMainMune = false;
    }

    public void EnterScene() {
        startCG = null;

        headUI.gameObject.SetActive(true);
            //进场景更新UI
            FightUIInterface.ClearSceneXueTiao();
            FightUIInterface.SetMainWindow(true);
			FightUIInterface.isOneUI = false;
			FightUIInterface.UpdataPlayMsg (UIUpdateDataType.All, 0);
    }

    /// <summary>
    /// 工程首次运行，黑色背景相关处理
    /// </summary>
    public void AddBGFunction()
    {
        isLoadMainMune = true;

        //美术提出要出场景loading
        panelLoadObj.SetActive(false);

        scenePhoto.enabled = false;
        if (heiseBG != null)
        {
            // The 300-unit margin makes the black sprite overhang every screen edge.
            heiseBG.localScale = new Vector3(Screen.width + 300, Screen.height + 300, 1);
        }

		if (uibgObj != null) {
			uibgObj.SetActive(true);
            uibgObj.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
            scenePhoto.enabled = false;
		}
        changeScene.SetActive(true);
    }

    public void CloseBGWindow()
    {
        changeScene.SetActive(false);
    }
	/// <summary>
	/// 偿试这里解决场景UI载入不完全问题
	/// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void SetChangeSceneBGSize(string sceneName)
    {
        // A main-menu load already shows the plain background, so the scene photo is skipped.
        if (isLoadMainMune)
        {
            return;
        }
        //美术想要先出sceneloading
		panelLoadObj.SetActive(true);

        if (heiseBG != null)
        {
            heiseBG.localScale = new Vector3(Screen.width + 300, Screen.height + 300, 1);
        }

        if (uibgObj != null)
        {
            uibgObj.SetActive(false);
            scenePhoto.enabled = true;
        }

        // The name "SetBG" skips the photo; the other names listed below share the photo of a
        // related scene.
        if (scenePhoto != null && sceneName != "SetBG")
        {
            switch (sceneName)
            {
                case "TianRenJiaoShiNei":
                    sceneName = "TianRenJiaoHouYuan";
                    break;
                case "XiJianZhuangLaoFang":
                    sceneName = "XiJianZhuang";
                    break;
                case "KuJing":
                    sceneName = "GuanYinTangCun";
                    break;
                case "TianRenJiaoHouYuan_FB":
                    sceneName = "TianRenJiaoHouYuan";
                    break;
                case "TianRenJiaoZongTan_FB":
                    sceneName = "TianRenJiaoZongTan";
                    break;
                case "BaiYaoMenKeFang":
                    sceneName = "BaiYaoMen";
                    break;
                case "NanJiang02":
                    sceneName = "NanJiang01";
                    break;
                case "YW_TianRenJiaoZongTan":
                    sceneName = "TianRenJiaoZongTan";
                    break;
                case "YW_TianRenJiaoHouYuan":
                    sceneName = "TianRenJiaoHouYuan";
                    break;
                case "TianRenJiaoLaoFang":
                    sceneName = "TianRenJiaoZongTan";
                    break;
                case "YeWai001":
                case "YeWai004":
                case "YeWai005":
                    sceneName = "YeWai001";
                    break;
                case "YeWai002":
                case "YeWai003":
                    sceneName = "YeWai002";
                    break;
            }
            curScenePhoto = (Texture2D)Resources.Load("UIResource/ScreenTextures/" + sceneName, typeof(Texture2D));
            if (curScenePhoto == null)
            {
                // Scenes without their own texture fall back to this photo.
                curScenePhoto = (Texture2D)Resources.Load("UIResource/ScreenTextures/TianRenJiaoZongTan", typeof(Texture2D));
            }
            scenePhoto.mainTexture = curScenePhoto;
            scenePhoto.MakePixelPerfect();
            // Below 1920 wide the photo is fitted to the screen width at 16:9, using integer math:
            // a 1366 wide screen gives 1366 * 1080 / 1920 = 768.
            if (Screen.width < 1920)
            {
                scenePhoto.transform.localScale = new Vector3 
                { 
                    x = Screen.width, 
                    y = Screen.width * 1080 / 1920, 
                    z = scenePhoto.transform.localScale.z 
                };
            }
            else { scenePhoto.MakePixelPerfect(); }
        }
    }

    public void ClearChangeScenePhoto()
    {
        changeScene.SetActive(false);
        if (scenePhoto != null)
        {
            scenePhoto.mainTexture = null;
        }
        if (curScenePhoto != null)
        {
            // Frees the texture loaded through Resources.Load, so it does not stay in memory after
            // the load.
            Resources.UnloadAsset(curScenePhoto);
            curScenePhoto = null;
        }
    }

    public delegate void TiShiEvent(bool value);
    public TiShiEvent TiShi;

    public void ShowMainMenu() {

	}

    public void HideUI() {
		headUI.gameObject.SetActive(false);
    }

    public bool getUIHitted()
    {
        // True while the pointer is over any NGUI object.
        if (UICamera.hoveredObject != null)
            return true;
        return false;
    }

    public GameObject windowpanel;

    public bool isLoadMainMune;
}
