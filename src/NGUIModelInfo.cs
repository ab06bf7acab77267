/*
 * Displays a rotatable 3D preview of the selected hero in the UI, with its equipped weapon and,
 * for the first hero, its outfit. ShowModelToUI clears the previous model and loads the prefab for
 * the ID, then scales and parents it. It then collects weapon mounts and outfit meshes, adds drag
 * rotation and colliders, and applies weapon and outfit from the hero's current equipment. Weapon
 * mounts, outfit renderers and head objects live in static fields shared by all instances. This
 * lets the static FlushRoleShiZhuang and ChangeCurrModelArm refresh the preview after an equipment
 * change, and ClearModel empties those fields.
 */
using UnityEngine;
using System.Collections;

public class NGUIModelInfo : MonoBehaviour {

	#region Parameter
	
	private GameObject modeParentObj;
	
	private GameObject currModel;
	
	/// <summary>
	/// Parent scale per hero, indexed like modelIDs; for example ID 10200 is index 1 and gives
	/// scale 193.
	/// </summary>
	private int[] roleScaleList = new int[]{198,193,198,198,198};
	
	/// <summary>
	/// 武器存储键值 R:右手 L:左手
	/// </summary>
	private static Hashtable armObjs = new Hashtable();
		
	private GameObject rightArm;
	private GameObject leftArm;
	
	/// <summary>
	/// 地板
	/// </summary>
	private MouseDragModelRotation floorObj;
	
	/// <summary>
	/// 模型名
	/// </summary>
	private string[] modelNames = {"A001UI","A002UI","A003UI","A004UI","A005UI"};
	
	/// <summary>
	/// 角色模型Id
	/// </summary>
	private int[] modelIDs = {10100,10200,10300,10400,10500};

	/// <summary>
	/// 士兵时装模型名
	/// </summary>
	private string[] roleBodyName = { "A001_body01","A001_body02","A001_body03","A001_body04"};

	/// <summary>
	/// 角色所有子节点装载 
	/// </summary>
	private static ArrayList shiZhuangObjs = new ArrayList();

	/// <summary>
	/// 头换成小点的，使他与帽子不出现穿插BUG
	/// </summary>
	private static GameObject head0;
	private static GameObject head1;
	
	public int screenWidth;
	public int screenHeight;
	
	#endregion
	
	#region Function
	
	void Awake(){
		// Uses an OrcModel child directly under this object if there is one, otherwise the one
		// under ModelAnchor.
		if(this.transform.Find("OrcModel") == null)
		{
			modeParentObj = this.transform.Find("ModelAnchor/OrcModel").gameObject;
		}
		else
		{
			modeParentObj = this.transform.Find("OrcModel").gameObject;
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		floorObj = modeParentObj.transform.Find("UIjiaodiquan_E").GetComponent<MouseDragModelRotation>();
		// The floor ring moves out of the model parent into a new FloorModel object, so the
		// scaling and rotation of the model parent in ShowModelToUI leave the floor's placement
		// alone.
		GameObject floorParentObj = new GameObject();
		floorParentObj.transform.parent = this.transform;
		floorParentObj.name = "FloorModel";
		floorParentObj.transform.localPosition = new Vector3(0,99.49f,0);
		floorParentObj.transform.localEulerAngles = new Vector3(354,0,359.6f);
		floorParentObj.transform.localScale = Vector3.one;
		floorObj.transform.parent = floorParentObj.transform;
		floorObj.transform.localEulerAngles = Vector3.zero;
	}
	
	void OnHoverModel(GameObject go,bool state){
		if(state){
			Main.MouseSet.ChangeMousesor(MouseType.XuanZhuan);
		}else{
			Main.MouseSet.ChangeMousesor(MouseType.Default);
		}
	}
		
	void OnPressModel(GameObject go,bool state){
		if(state){
			Main.MouseSet.ChangeMousesor(MouseType.XuanZhuanZhong);
		}else{
			Main.MouseSet.ChangeMousesor(MouseType.Default);
		}
	}
	
	void Update(){
		
	}
	
	/// <summary>
	/// 根据选人界面选取ID查找需要显示的模型并实例化
	/// </summary>
	/// <param name="id">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void ShowModelToUI(int id){
		ClearModel();
		FightUIInterface.modelCamera.enabled = true;
		//查找模型
		GameObject flashModel = null;
		// index is the position of the matched ID and also selects from modelNames and
		// roleScaleList. With no match, flashModel stays null and the method returns before index
		// is used.
		int index = 0;
		foreach(int ID in modelIDs){
			if(ID == id){
				string modelItemName = modelNames[index];
				// When the RunEnv preference is "Asset" the prefab comes from the asset manager,
				// otherwise from Resources. Either way the shown object is the child named by the
				// first four characters of the model name, for example A001 inside A001UI.
				if(PlayerPrefs.GetString("RunEnv") == "Asset")
				{
					Object modelAsset = Main.assetMgr.queryConstAsset(modelNames[index], ABdataType.Character);
					if(modelAsset != null)
					{
						flashModel = (modelAsset as GameObject).transform.Find(modelItemName.Substring(0,4)).gameObject;
					}
				}
				else
				{
					flashModel = Resources.Load("UIResource/" + modelNames[index], typeof(GameObject)) as GameObject;
					flashModel = flashModel.transform.Find(modelItemName.Substring(0,4)).gameObject;
				}
				break;
			}
			index++;
		}
		if(flashModel == null)return;
		
		/// 更换选人界面模型大小
		modeParentObj.transform.localScale = new Vector3(roleScaleList[index],roleScaleList[index],roleScaleList[index]);
		
		// The instance keeps unit local scale, so the per-hero size comes only from the parent.
		// The parent is then turned 180 degrees about Y and the floor's rotation is reset.
		currModel = (GameObject)GameObject.Instantiate(flashModel);
		currModel.transform.parent = modeParentObj.transform;
		currModel.name = "NGUIRole";
		currModel.transform.localScale = Vector3.one;
		currModel.transform.localPosition = Vector3.zero;
		currModel.transform.eulerAngles = Vector3.zero;
		modeParentObj.transform.eulerAngles = new Vector3(0,180,0);
		floorObj.transform.localEulerAngles = Vector3.zero;
		// Every child takes the model parent's layer. For the first hero, body renderers and the
		// two head variants are also recorded. Renderers are recorded in hierarchy order, and the
		// slot numbers used by FlushRoleShiZhuang rely on that order.
		Transform[] childs = currModel.GetComponentsInChildren<Transform>();
		foreach(Transform t in childs){
			t.gameObject.layer = modeParentObj.layer;
			 
			//时装 
			//目前只有第一个模型（战士)有时装，若以后路人角色有多带时装须修改此处
			if (id == modelIDs[0])
			{
				//存储角色模型时装列表
				for (int i = 0; i < roleBodyName.Length; i++)
				{
					if (t.name == roleBodyName[i])
						shiZhuangObjs.Add(t.GetComponent<SkinnedMeshRenderer>());
					if (t.name == "A001_head01")
						head0 = t.gameObject;
					else if (t.name == "A001_head02")
						head1 = t.gameObject;
				}
			}
		}
		//播放动画:ID为10500的角色播放胜利动画，其余播放待机动画
		currModel.GetComponent<Animation>().animation.Play(id == 10500 ? "zhanli" : "daiji");
		currModel.animation.wrapMode = WrapMode.Loop;
		//获得模型武器
		GetRoleArmObjct();
		//设置模型左右旋转
		SetModelRotation();
		//刷新时装
		FlushRoleShiZhuang();
	}

	/// <summary>
	/// 设置角色当前时装 
	/// </summary>
	/// <param name="bodyObj">
	/// A <see cref="SkinnedMeshRenderer"/>
	/// </param>
	private static void SetRoleCurrShiZhuang(SkinnedMeshRenderer bodyObj)
	{
		// Activates only the renderer passed in and deactivates every other recorded outfit.
		for (int i = 0; i < shiZhuangObjs.Count; i++)
		{
			SkinnedMeshRenderer cloneBodyObj = shiZhuangObjs[i] as SkinnedMeshRenderer;
			cloneBodyObj.gameObject.SetActive( (bodyObj == cloneBodyObj) ? true : false);
		}
		//带帽子则显示小头
		if (head0 != null && head1 != null)
		{
		    if (bodyObj.gameObject.name == "A001_body03" || bodyObj.gameObject.name == "A001_body04")
			{
				head0.SetActive(false);
		    	head1.SetActive(true);
			}
		    else
			{
				head0.SetActive(true);
		   		head1.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 刷新角色时装显示
	/// </summary>
	public static void FlushRoleShiZhuang()
	{
		//没有时装过直接跳出
		if (shiZhuangObjs.Count <= 0)
			return;
		
		// Only the first outfit item in the equipment counts, because both branches break. Slot 1
		// is the body whose texture can be swapped: an unknown outfit ID shows it with that
		// outfit's texture. If that texture is missing, or no outfit is equipped, slot 1 is shown
		// with the default texture instead.
		ItemInfo item;
		Hashtable equipList = Main.actorMgr.GetEquip(UIRoleHeadList.currHeroID);
		bool isHave = false;
		foreach (DictionaryEntry entry in equipList) 
        {
		   item = entry.Value as ItemInfo;
           if (item.eBodyPart == BodyPart.ShiZhuang)
		   {
				int index = -1;
				// The two suits and the white outfit map straight to outfit slots; any other
				// outfit uses slot 1 and swaps its texture.
				if (item.nID == EquipController.s_nXiZhuangID1)
					index = 2;
				else if (item.nID == EquipController.s_nXiZhuangID2)
					index = 3;
				else if (item.nID == EquipController.s_nBaiZhuangID)
					index = 0;

				if (index > -1)
				{
					SetRoleCurrShiZhuang(shiZhuangObjs[index] as SkinnedMeshRenderer);
					isHave = true;
					break;
				}
				else
				{
					SetRoleCurrShiZhuang(shiZhuangObjs[1] as SkinnedMeshRenderer);
					Object tex = Main.assetMgr.queryConstAsset(item.szResource, ABdataType.RoleTexture);
					if (tex != null)
					{
						isHave = true;
						(shiZhuangObjs[1] as SkinnedMeshRenderer).sharedMaterial.mainTexture = tex as Texture;
					}
					break;
				}
			}
		}
		//没有时装则显示默认时装
		if (!isHave)
		{
			// The texture goes onto the shared material, so every renderer using that material
			// shows the change.
			Object tex = Main.assetMgr.queryConstAsset(EquipController.strDefaultShiZhuang, ABdataType.RoleTexture);
			if (tex != null)
				(shiZhuangObjs[1] as SkinnedMeshRenderer).sharedMaterial.mainTexture = tex as Texture;
			SetRoleCurrShiZhuang(shiZhuangObjs[1] as SkinnedMeshRenderer);
		}
	}
	
	/// <summary>
	/// 设置模型左右旋转
	/// </summary>
	private void SetModelRotation(){
		// Each skinned mesh gets several additions: a MeshCollider built from its mesh so pointer
		// events can hit it, and a drag-rotation component that turns its parent together with the
		// floor. It also gets cursor-change handlers and a hover sound.
		Transform[] childs = currModel.GetComponentsInChildren<Transform>();
		foreach(Transform t in childs){
			SkinnedMeshRenderer meshRender = t.GetComponent<SkinnedMeshRenderer>();
			if(meshRender)
			{
				//增加模型碰撞盒
				MeshCollider mc = t.gameObject.AddComponent<MeshCollider>();
				mc.sharedMesh = meshRender.sharedMesh;
				
				//给模型增加旋转脚本，并关联地板
				MouseDragModelRotation mdr = t.gameObject.AddComponent<MouseDragModelRotation>();
				mdr.target = t.parent;
				mdr.target2 = floorObj.transform;
				//绑定事件
				UIEventListener UIListener = UIEventListener.Get(mdr.gameObject);
				UIListener.onHover += new UIEventListener.BoolDelegate(OnHoverModel);
				UIListener.onPress += new UIEventListener.BoolDelegate(OnPressModel);
				//绑定音效
				GameUISoundManage gs = meshRender.gameObject.AddComponent<GameUISoundManage>();
				gs.trigger = GameUISoundManage.Trigger.OnMouseOver;
				gs.volume = Main.audioMgr.getEffectVolume();
				gs.soundName = "shubiaoxiangying_S";
			}
		}
		// Dragging the floor turns the model in return, and the floor gets the same cursor
		// handlers.
		floorObj.target2 = currModel.transform;
		
		UIEventListener floorListener = UIEventListener.Get(floorObj.gameObject);
		floorListener.onHover += new UIEventListener.BoolDelegate(OnHoverModel);
		floorListener.onPress += new UIEventListener.BoolDelegate(OnPressModel);
	}
	
	/// <summary>
	/// 查找角色摸下的武器挂接点
	/// </summary>
	private void GetRoleArmObjct(){
		//有些地方会调用此函数，比如更换装备，每次这样调用不用清除上次记录的挂接点，会发生覆盖，
		//因为已经销毁，会发生错误！
		armObjs.Clear();
		
		// Hashtable.Add throws on a duplicate key, so the model may carry at most one
		// weaponPoint_R and one weaponPoint_L.
		Transform[] childs = currModel.GetComponentsInChildren<Transform>();
		foreach(Transform t in childs){
			if(t.name == "weaponPoint_R")
				armObjs.Add("R",t);
			else if(t.name == "weaponPoint_L")
				armObjs.Add("L",t);
		}
		ChangeCurrModelArm();
	}
	
	/// <summary>
	/// 清除模型
	/// </summary>
	public void ClearModel(){
		// Acts only when a model exists. It resets the parent rotation, destroys the model,
		// empties the shared weapon and outfit fields and sets the model camera's viewport back to
		// the full screen.
		if(currModel != null){
			//还原模型角度
			modeParentObj.transform.eulerAngles = Vector3.zero;
			Destroy(currModel);
			currModel = null;
			armObjs.Clear();
			
			FightUIInterface.modelCamera.rect = new Rect(0,0,1,1);
			shiZhuangObjs.Clear();
			head0 = null;
			head1 = null;
		}
	}

	/// <summary>
	/// 清除当前模型挂点的武器
	/// </summary>
	public static void DeleteCurrModelArm()
	{
		// Destroy takes effect at the end of the frame, so childCount stays fixed while the loop
		// walks the children by index.
		foreach(DictionaryEntry entry in armObjs)
		{
			Transform aotherObj = entry.Value as Transform;
			if(aotherObj .name == "weaponPoint_R")
			{
				for(int i=0;i<aotherObj.childCount;i++){
					Destroy(aotherObj.GetChild(i).gameObject);
				}
			}
			else if(aotherObj .name == "weaponPoint_L")
			{
				for(int i=0;i<aotherObj.childCount;i++){
					Destroy(aotherObj.GetChild(i).gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// 改变模型武器
	/// </summary>
	public static void ChangeCurrModelArm(){
		// Shows the first equipped one- or two-handed weapon; with none equipped, it uses the
		// display weapon from the hero's status.
		ItemInfo item;
		Hashtable equipList = Main.actorMgr.GetEquip(UIRoleHeadList.currHeroID);
		bool isHave = false;
		foreach (DictionaryEntry entry in equipList) 
        {
		   item = entry.Value as ItemInfo;
           if (item.eBodyPart == BodyPart.WuQi || item.eBodyPart == BodyPart.DoubleHandWuQi) 
		   {
                SetCurrentArm(item.szResource);
				isHave = true;
				break;
			}
		}
		if(!isHave)
		{
			RoleStatus curro = Main.actorMgr.GetMajorMinorStatus(UIRoleHeadList.currHeroID);
			SetCurrentArm(curro.szDisplayWeapon);
		}
	}

	/// <summary>
	/// 设置模型当前武器 
	/// </summary>
	/// <param name="armName">
	/// A <see cref="System.String"/>
	/// </param>
	private static void SetCurrentArm(string armName)
	{
		// If the asset is not found nothing changes and any current weapons stay. Otherwise each
		// recorded mount has its old children destroyed and gets its own instance of the same
		// weapon prefab.
		Object model = Main.assetMgr.queryConstAsset(armName,ABdataType.Weapon);
		if(model != null){
			//清除武器
			foreach(DictionaryEntry entry in armObjs){
				Transform aotherObj = entry.Value as Transform;
				
				if(aotherObj .name == "weaponPoint_R"){
					for(int i=0;i<aotherObj.childCount;i++){
						Destroy(aotherObj.GetChild(i).gameObject);
					}
					AddArmToUI((GameObject)model,aotherObj);
				}else if(aotherObj .name == "weaponPoint_L"){
					for(int i=0;i<aotherObj.childCount;i++){
						Destroy(aotherObj.GetChild(i).gameObject);
					}
					AddArmToUI((GameObject)model,aotherObj);
				}
			}
		}
	}

	/// <summary>
	/// 将模型挂接到角色
	/// </summary>
	private static void AddArmToUI(GameObject cloneObj,Transform mTrans){
		// The clone is zeroed in its mount's local space and every descendant takes the mount's
		// layer. This puts the weapon exactly on the point and on the model's layer.
		GameObject model = (GameObject)GameObject.Instantiate(cloneObj);
		model.transform.parent = mTrans;
		model.layer = mTrans.gameObject.layer;
		model.transform.localScale = Vector3.one;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		Transform[] childs = model.transform.GetComponentsInChildren<Transform>();
		foreach(Transform t in childs){
			t.gameObject.layer = mTrans.gameObject.layer;
		}
	}

	#endregion
}
