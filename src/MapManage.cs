/*
 * Drives the full-screen map panel, which switches between a world map of area buttons and an area
 * map for one scene. InitAwake must run first: it moves fixed children into place, caches panels,
 * labels and buttons by child name, and wires click and hover handlers onto each MapGrid button.
 * OpenWorldMap shows only unlocked scenes plus the current one, which it highlights through
 * currMapBtn. Clicking a button, or calling OpenAreaMap, goes through OnClickMapBtn, which checks
 * that the scene map is valid and hands the scene to MiniMapManage. ExitMap hides every panel and
 * restores the banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManage : MonoBehaviour 
{	
    GameObject worldmap;
    GameObject areamap;
    GameObject mapUI;
    UILabel currAreaMapName;
    GameObject openCurrBtn;
    GameObject roleArrow;
    UIImageButton currMapBtn;
    
    /// <summary>
    /// Banner title buttons keyed by the integer parsed from each child's name. SetGameTitleState
    /// reads keys 0 to Count-1, so the keys need to run contiguously from 0.
    /// </summary>
    Hashtable imgBtnList = new Hashtable();
    /// <summary>
    /// MapGrid buttons keyed by their child position, which OpenWorldMap walks from 0 to Count-1.
    /// </summary>
    Hashtable areaMapList = new Hashtable();
   
    public void InitAwake()
    {
		transform.localPosition = new Vector3(0.0f,0.0f,0.0f); 
        Transform m_Label = transform.Find("AreaMapTexture/MapNameBGSprite");
        m_Label.localPosition = new Vector3(-366.5f,166,-18);
        m_Label = transform.Find("WorldObject/MapNameBGSprite");
        m_Label.localPosition = new Vector3(-371.5f,188,-18);
        
        // This overload returns only active descendants, so the named children have to be active
        // when InitAwake runs.
        Transform[] m_children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in m_children)
        {            
            if (child.name == "AreaMapTexture") 
                areamap = child.gameObject;
            else if(child.name == "WorldObject")
            {
                worldmap = child.gameObject;  
                child.localPosition = new Vector3(5,-22,0);
            }	
            else if (child.name == "AreaMapName")
                currAreaMapName = child.GetComponent<UILabel>();
            else if(child.name == "WorldMapName")
                child.localPosition = new Vector3(-380.6f,290.2f,-34.5f);
            else if (child.name == "WorldMapPanel")
                mapUI = child.gameObject;
            else if (child.name == "BGTexture")
                child.localPosition = new Vector3(-4.34f,4,0);
            else if (child.name == "MapGrid")
            {
            	for (int i=0;i<child.childCount;i++)
            	{
            		GameObject mapBtn = child.GetChild(i).gameObject;
            		if (mapBtn.name == "LinAn")
            			mapBtn.transform.localPosition = new Vector3(544.6f,-172.8f,0);
            		areaMapList.Add(i,mapBtn);
            		// Each button's highlight target starts hidden. OnHoverMapBtn toggles it, and
            		// SetRoleLabelPosition keeps it on for the current scene.
            		mapBtn.GetComponent<UIImageButton>().target.enabled = false;
            		UIEventListener a = UIEventListener.Get(mapBtn);
            		a.onClick += OnClickMapBtn;	
            		a.onHover += OnHoverMapBtn;		
            	}
            }
            else if (child.name == "ArrowSprite")
            {
            	roleArrow = child.gameObject;
            	roleArrow.SetActive(false);
            }
               
            else if (child.name == "OpenWorldMap")
            {
            	openCurrBtn = child.gameObject;
            	child.localPosition = new Vector3(388f,205f,-10);
        	}
            
        }
       
		// mapUI is only set by the loop above, so a WorldMapPanel child must exist before the
		// panel can be hidden here.
		mapUI.SetActive(false);
    
		//banner菜单		
		Transform tmp = transform.Find("PublicBG/UITitleAnchor/UITitle").GetComponent<Transform>();
		for (int i=0;i<tmp.childCount;i++)
		{
			Transform o = tmp.GetChild(i);
			// Skips the first five characters and parses the rest, e.g. a child named Title3 gives
			// key 3; a non-numeric suffix makes int.Parse throw.
			int s = int.Parse(o.name.Substring(5,o.name.Length-5));
			imgBtnList.Add(s,o.Find("Image Button").GetComponent<UIImageButton>());
		}
		
    }
    
    //地图事件
    void OnHoverMapBtn(GameObject go, bool state)
    {
    	//未开启者或者当前地址,则不传入任何操作
    	if (currMapBtn != null && currMapBtn == go.GetComponent<UIImageButton>())
    		return;
    	// For every button except the current one, the highlight target simply follows the hover
    	// state.
    	if (state)
    	{
    		go.GetComponent<UIImageButton>().target.enabled = true;
    	}
    	else
    	{
    		go.GetComponent<UIImageButton>().target.enabled = false;
		}
    }
    
    void OnClickMapBtn(GameObject go)
    {
    	//必须先加载了地图才可打开List
    	if (MiniMapManage.staticMiniMap.GetMiniMapObject() == null)	
			return;
		//判断当前地图
   		string currSceneName = go == null ? Application.loadedLevelName : go.name;
    	// The OpenWorldMap button stands for the scene currently loaded.
    	if (currSceneName == "OpenWorldMap")
    		currSceneName = Application.loadedLevelName;
			
    	// A scene without a valid map shows a prompt and leaves the panel unchanged.
    	if (!Main.itemMgr.SceneMapIsValid(currSceneName))
    	{
    		FightUIInterface.ShowPromptText(Localization.Localize("MapManage-openAreaMap"), 2, 2.0f);
    		return;
    	}
    		
    	
    	Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
    	mapUI.SetActive(true);
    	areamap.SetActive(true);
    	worldmap.SetActive(false);
    
    	//区域地图
		MiniMapManage.staticMiniMap.OpenAreaMap(currSceneName);
		// currSceneIndex is read after OpenAreaMap has switched the minimap, so the label shows
		// the newly opened scene's name.
		currAreaMapName.text = MiniMapConfig.chinaSceneName[MiniMapManage.currSceneIndex];
	  	// While the map is open, banner entry 3 is shown pressed.
	  	SetGameTitleState(true);
	  	// The sound is optional; a missing asset just skips playback.
	  	AudioClip ac =(AudioClip)(object)Main.assetMgr.queryConstAsset("renwuditu_S",ABdataType.Sound);
		if (ac != null)
        	NGUITools.PlaySound(ac, Main.audioMgr.getEffectVolume());
    }

    /// <summary>
    /// Moves the highlight to go's button. The previous current button gets its normal sprite and
    /// is hidden, and the new one shows its hover sprite. Disabling the UIImageButton stops its own
    /// hover handling from changing these sprites, and passing the already-current button does
    /// nothing.
    /// </summary>
    void SetRoleLabelPosition(GameObject go)
    {
    	if (currMapBtn != null)
    	{
    		if (currMapBtn == go.GetComponent<UIImageButton>())
    			return;
    		
    		currMapBtn.enabled = false;
    		currMapBtn.target.spriteName = currMapBtn.normalSprite;
			currMapBtn.target.enabled = false;
    	}
    	
    	currMapBtn = go.GetComponent<UIImageButton>();
    	currMapBtn.enabled = false;
    	currMapBtn.target.spriteName = currMapBtn.hoverSprite;
		currMapBtn.target.enabled = true;
    }
   
    /// <summary>
    /// Only key 3 changes state: true shows it pressed and non-interactive, and false restores its
    /// normal sprite and interactivity. Every entry is then resized with MakePixelPerfect.
    /// </summary>
    void SetGameTitleState(bool flg)
    {
    	//改变banner标题
		for (int i=0;i<imgBtnList.Count;i++)
		{
			UIImageButton b = (UIImageButton)imgBtnList[i];
			if (i == 3)
			{
				if (flg)
				{
					b.enabled = false;
					b.target.spriteName = b.pressedSprite;	
				}
				else
				{
					b.enabled = true;
					b.target.spriteName = b.normalSprite;	
				}  			
			}
			b.target.MakePixelPerfect();
		}

    }
    public void OpenWorldMap()
    {
    	if (MiniMapManage.staticMiniMap.GetMiniMapObject() == null)	
    	{
			// The prompt does not stop the world map from opening; with no minimap, only the
			// OpenWorldMap button is hidden.
			FightUIInterface.ShowPromptText(Localization.Localize("MiniMapManage-noMiniMap"),2, 3.0f);
      	}
      	openCurrBtn.SetActive(MiniMapManage.staticMiniMap.GetMiniMapObject() != null);
      		    	
    	mapUI.SetActive(true);
		SetGameTitleState(true);
   
   		//切换小地图为世界地图
    	worldmap.SetActive(true);
    	areamap.SetActive(false);
    	// The area map path sets Normal, while the world map puts the game in UI state.
    	Main.stateMgr.setCurrState(GameStateManager.GameState.UI);
   
    	MiniMapManage.staticMiniMap.CloseFullMap(false);
    	
     	//看看哪些场景解锁了卷轴
    	List<OneSceneState> info = Main.SceneOpenMgr.GetOpenScenes();
    	
    	//判断当前场景是否id
    	bool isCurrScene = false;
    	
    	// A button is shown only if its scene is in the open list and is not the loaded level, or
    	// if it is the loaded level, which becomes the highlighted current button; all others are
    	// hidden.
    	for (int i = 0; i < areaMapList.Count; i++)
    	{
    		GameObject mapGO = (GameObject)areaMapList[i];
    		if (mapGO == null)
    			continue;
    		
    		bool flg = false;
    		foreach (OneSceneState info1 in info)
    		{
    			if (mapGO.name == info1.sceneName && mapGO.name != Application.loadedLevelName)
    			{
    				flg = true;
					//设置激活状态
					UIImageButton a = mapGO.GetComponent<UIImageButton>();
					a.enabled = false;
    				a.target.spriteName = a.normalSprite;
					a.target.enabled = false;
    			}
    		}
  
    		
    		if (mapGO != null && mapGO.name == Application.loadedLevelName)
    		{
    			SetRoleLabelPosition(mapGO);
    			isCurrScene = true;
    			flg = true;	
    		}
    		mapGO.SetActive(flg);
    	}
    	//无当前按钮
    	if (!isCurrScene && currMapBtn != null)
    	{
    		// When the loaded level has no button, the last current button is reset to normal.
    		// currMapBtn still points at it, so hover keeps ignoring it.
    		currMapBtn.enabled = false;
    		currMapBtn.target.spriteName = currMapBtn.normalSprite;
			currMapBtn.target.enabled = false;
    	}
    	
    	
    }
  
    public void OpenAreaMap(GameObject go)
    {
   		string currSceneName = go == null ? Application.loadedLevelName : go.name;
    	// If the invalid name comes from the OpenWorldMap button, it falls back to the loaded
    	// level. Any other invalid scene prompts and returns to the world map instead.
    	if (!Main.itemMgr.SceneMapIsValid(currSceneName))
    	{
    		if (currSceneName == "OpenWorldMap")
    		{
    			currSceneName = Application.loadedLevelName;
    			if (!Main.itemMgr.SceneMapIsValid(currSceneName))
    				FightUIInterface.ShowPromptText(Localization.Localize("MapManage-openAreaMap"),2, 2.0f);
    		}
    		else
    		{
    			FightUIInterface.ShowPromptText(Localization.Localize("MapManage-openAreaMap"),2, 2.0f);
    			OpenWorldMap();
    			return;
    		}
    	}
       	// OnClickMapBtn resolves the scene from go again and repeats the validity check itself.
       	OnClickMapBtn(go);
    }
    
    public void ExitMap()
    {
    	// The minimap is reset to the loaded level only while this object is active.
    	if (gameObject.activeSelf)
    		MiniMapManage.staticMiniMap.OpenAreaMap(Application.loadedLevelName);
		
		SetGameTitleState(false);
		
    	worldmap.SetActive(false);
    	areamap.SetActive(false);
    	mapUI.SetActive(false);
    }
    
    public bool GetAreaMapActive()
    {
    	// activeSelf reports the area map's own flag, not whether its parents are active.
    	return areamap.activeSelf;
    }
}
