/*
 * Runs a scripted boat cutscene. Start swaps the main camera's NearCamera for a ShipControlCamera,
 * pins the two actors to marker children, collects named camera-position transforms and then calls
 * Init, which fills xihuDataLst with an ordered list of XiHuData nodes. Update drifts this object
 * forward, and each time the nodeTime countdown runs out it calls nextStory. nextStory executes
 * the next node (talk, camera move, camera animation, fade, turn, focus) and sets how long to wait
 * before the one after it. When the list is used up, the scene tears itself down through EndStory
 * after a short delay. The fade object's callbacks and the tween finish callback share isEndTalk
 * to decide whether a fade reapplies camera settings or ends the ship task.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
///游艇移动控制类
/// </summary>
public class ShipMoveManage : MonoBehaviour {
	private GameObject roleObj;					//主角
	private ShipControlCamera systemCamera;		//游艇专用摄像机
	private NearCamera oldCamera;				//老摄像机
	private CharacterController roleBox;		//主角的碰撞体
	/// <summary>
	/// Found with transform.Find, so it is a child of this object and moves with it; Update copies
	/// its position onto roleObj every frame.
	/// </summary>
	private Transform nullObj;					//主角的空移动对象
	/// <summary>
	/// Child marker for nvPeiJiao, found and used the same way as nullObj.
	/// </summary>
	private Transform nullNvObj;				//配角的空移动对象
	private GameObject nvPeiJiao;				//配角
	/// <summary>
	/// Captured in Start before the cutscene moves the actor, and written back by ResetData.
	/// </summary>
	private Vector3 oldPos;						//主角位置
	private TweenPosition tweenObj;				//主角的平移类
	private bool isPlay = false;				//是否开始寻路
	private Vector3 endPos ;					//主角的终点位置
	private float loseTime = 0f;				//平移所需要的时间
	private float timeCount = 0f;				//平移所用的时间
	private Vector3 startPoint = new Vector3(102.871f, 76.5f, 189.975f);	//开始位置
	private int moveCameraCount = 0;			//摄像机移动的路径个数
	private TweenPosition cameraTweenPos;		//摄像机平移组件
	private TweenRotation cameraTweenRot;		//摄像机旋转组件
	private CameraFadeInOrOut cameraFadeInOutObj;	//游艇剧情的黑白灰灰幕
	/// <summary>
	/// Set only by MoveCameraEnd and cleared by CameraInFunction. While it is false,
	/// CameraOutFunction and Next reapply camera values; while it is true, they clear the ship task
	/// instead.
	/// </summary>
	private bool isEndTalk = false;				//剧情是否结束了
	private Actor ZhuJiao;							//主角
	private Actor PeiJiao;							//配角
	private Transform YuanParentZhuJiao;			//主角父物体
	private Transform YuanParentPeiJiao;			//配角父物体
	/// <summary>
	/// Index of the next node in xihuDataLst. nextStory increments it after every node, including a
	/// null one, so each node runs exactly once.
	/// </summary>
	private int curNum = 0;							//剧情的当前执行的个数
	private XiHuData curData = null;				//当前一套数据，从中读取信息
	/// <summary>
	/// Countdown in seconds until the next node. nextStory seeds it from the node's time and may
	/// raise it to the length of the animation or sound being played; Update subtracts deltaTime
	/// from it.
	/// </summary>
	private float nodeTime = 0f;					//一个节点时间
	/// <summary>
	/// Maps a transform's name (for example "CamCube12") to that Transform. Start fills it; autoCam
	/// nodes look up their cubeName here. A name that was never added reads back as null from the
	/// Hashtable.
	/// </summary>
	private Hashtable CamPosTransformHs = new Hashtable();
	private List<XiHuData> xihuDataLst = new List<XiHuData>();	//游艇剧情的所有节点
	#region 游艇移动数据
	/// <summary>
	/// 游艇剧情导演使用的摄像机与哪个位置偏移量
	/// </summary>
	private float[] cameraDistance = new float[]{
	3f,//0
	5.8f,//1
	4.4f,//2
	0.86f,//3
	19.3f,//4
	2.67f,//5
	2.67f,//6
	3f,//7
	2.67f,//8
	3,//9
	2.67f,//10
	5.47f,//11
	4.4f,//12
	2.67f,//13
	2.67f,//14
	0f,//15
	0f,//16
	1.61f,//17
	2.17f,//18
	1.38f,//19
	2.17f,//20
	1.38f,//21
	0f,//22
	2.17f,//23
	1.38f,//24
	1.38f,//25
	2.17f,//26
	1.38f,//27
	2.19f,//28
	2.19f,//29
	};
	/// <summary>
	/// The four camera tables (cameraDistance, cameraRotation, cameraHeight, cameraPosList) are
	/// read together at one index by SetCameraValue, and each holds 30 entries, so a valid index
	/// runs from 0 to 29.
	/// </summary>
	Vector3[] cameraRotation = new Vector3[]{
	new Vector3(359.5f,322f,0f),//0
	new Vector3(5.7f,58.7f,0f),//1
	new Vector3(352f,336f,0f),//2
	new Vector3(0.8f,102.2f,0f),//3
	new Vector3(355.3f,60.9f,0f),//4
	new Vector3(0.8f,51.8f,0f),//5
	new Vector3(0.8f,51.8f,0f),//6
	new Vector3(7.3f,91.5f,0f),//7
	new Vector3(0.8f,51.8f,0f),//8
	new Vector3(7.3f,91.5f,0f),//9
	new Vector3(0.8f,51.8f,0f),//10
	new Vector3(359.3f,33.3f,0f),//11
	new Vector3(357.3f,205.8f,0f),//12
	new Vector3(0.8f,51.8f,0f),//13
	new Vector3(0.8f,51.8f,0f),//14
	new Vector3(0f,0f,0f),//15
	new Vector3(0f,0f,0f),//16
	new Vector3(5.8f,227.8f,0f),//17
	new Vector3(5.8f,227.8f,0f),//18
	new Vector3(354.8f,71.8f,0f),//19
	new Vector3(5.8f,227.8f,0f),//20
	new Vector3(354.8f,71.8f,0f),//21
	new Vector3(0f,0f,0f),//22
	new Vector3(5.8f,227.8f,0f),//23
	new Vector3(354.8f,71.8f,0f),//24
	new Vector3(354.8f,71.8f,0f),//25
	new Vector3(5.8f,227.8f,0f),//26
	new Vector3(354.8f,71.8f,0f),//27
	new Vector3(11f,69.5f,0f),//28
	new Vector3(11f,69.5f,0f),//29
	                                      
	};
	/// <summary>
	/// 游艇剧情的摄像机的高度偏移量
	/// </summary>
	float[] cameraHeight = new float[]{
	0f,
	1.4f,
	0.65f,
	0.53f,
	3.919f,
	1.32f,
	1.32f,
	1.33f,
	1.32f,
	1.33f,
	1.32f,
	1.97f,
	0.89f,
	1.32f,
	1.32f,
	0f,
	0f,
	1.32f,
	1.45f,
	1.45f,
	0.83f,
	1.45f,
	0.83f,
	0.83f,
	1.45f,
	1.45f,
	0.83f,
	1.45f,
	1.52f,
	1.52f,
	};
	/// <summary>
	/// 游艇剧情摄像机的弧线弧度相当于镜头的左右移动
	/// </summary>
	float[] cameraPosList = new float[]{
	77.32f,
	78.72f,
	77f,
	77f,
	81.2f,
	81.2f,
	77.97f,
	78.65f,
	77.97f,
	78.65f,
	77.97f,
	78.62f,
	78.2f,
	77.97f,
	77.97f,
	0f,
	0f,
	78.1f,
	78.7f,
	77.45f,
	78.7f,
	77.45f,
	0f,
	78.7f,
	77.45f,
	77.45f,
	78.7f,
	77.45f,
	78.84f,
	78.84f
	};
	#endregion
	/// <summary>
	/// Localized speaker names, filled in Start and copied into the npcName of talk nodes in Init,
	/// so they must be loaded before Init runs.
	/// </summary>
	private string yelvqin = string.Empty;
	private string nangongli = string.Empty;
	/// <summary>
	/// 游艇演出开始初始化工作
	/// </summary>
	void Start()
	{
		// Clears both collections before filling them, so each fill starts from an empty list and
		// table.
		xihuDataLst.Clear();
		CamPosTransformHs.Clear();

		// Registers this object and two method names as the fade object's callbacks. The fade
		// object later calls CameraInFunction and CameraOutFunction on this GameObject by name.
		cameraFadeInOutObj = FightUIInterface.AddCameraFadeInOrOut();
		cameraFadeInOutObj.eventObj = gameObject;
		cameraFadeInOutObj.cameraInFunName = "CameraInFunction";
		cameraFadeInOutObj.cameraOutFunName = "CameraOutFunction";
		yelvqin = Localization.Localize("UIActorList-YeLvQing");
		nangongli = Localization.Localize("UIActorList-YeLvLi");
		Transform camPos = transform.FindChild("AllCamCubePos");
		if (camPos != null)
		{
			// GetComponentsInChildren also returns the AllCamCubePos transform itself; its name
			// does not start with "CamCube", so the prefix filter skips it.
			Transform[] camPosLst = camPos.GetComponentsInChildren<Transform>();
			foreach (Transform cam in camPosLst)
			{
				// Takes the first seven characters when the name is long enough. "CamCube3" gives
				// "CamCube" and is kept; a name shorter than seven characters is compared whole
				// and can never match. Two children with the same name would make Hashtable.Add
				// throw.
				string tempFlag = cam.name.Length >= 7 ? cam.name.Substring(0, 7) : cam.name;
				if (tempFlag == "CamCube")
					CamPosTransformHs.Add(cam.name,cam);
			}
		}

		// Shows actor 10400 and then picks it out of the returned list by ID. Its
		// CharacterController is turned off because Update writes its position directly every
		// frame.
		Main.actorMgr.DisplayActor(10400);
		System.Collections.ArrayList actors = Main.actorMgr.GetActorsFromID(10400);
		foreach (Actor actor in actors)
		{
			if (actor.GetID() == 10400)//配角
			{
				PeiJiao = actor;
				nvPeiJiao = actor.GetObject();
				nvPeiJiao.GetComponent<CharacterController>().enabled = false;
				actor.aniCtrl.Play("zuochuan");
			}
		}
		Main.actorMgr.ClearNormalBuff();
		// The controlled actor becomes ZhuJiao. Its starting position is saved in oldPos so that
		// ResetData can restore it.
		ZhuJiao = Main.actorMgr.GetCurControlActor();
		ZhuJiao.aniCtrl.Play("daiji");
		roleObj = ZhuJiao.GetObject();
		oldPos = roleObj.transform.position;
		// The existing NearCamera is disabled rather than removed, and a ShipControlCamera is
		// added on the same GameObject. ResetData re-enables the NearCamera and destroys the added
		// component.
		oldCamera = Main.cameraMgr.GetMainCamera().gameObject.GetComponent<NearCamera>();
		oldCamera.enabled = false;
		systemCamera = oldCamera.gameObject.AddComponent<ShipControlCamera>();
		systemCamera.target = roleObj.transform;
		// Moves this object to the fixed start point. From here Update translates it forward each
		// frame.
		transform.position = startPoint;
		roleBox = roleObj.GetComponent<CharacterController>();
		roleBox.enabled = false;
		systemCamera.isRotation = true;
		//主界面设置为空
		Main.stateMgr.setCurrState(GameStateManager.GameState.Talking);
		FightUIInterface.SetMainWindow(false);

		//动作剧情初始化
		nullObj = transform.Find("NullObj");					//主角的空移动对象
		nullNvObj = transform.Find("NullNvObj");				//配角的空移动对象
		cameraFadeInOutObj.FadeIn();
		// Applies the camera table entry for moveCameraCount, which is 0 at this point.
		SetCameraValue(moveCameraCount);
		Main.talkMgr.talkSoundFinish += OneTalkOver;

		// Called last because the nodes it builds reference ZhuJiao, PeiJiao and the localized
		// names, all of which are set above.
		Init();
	}

	/// <summary>
	/// Registered in Start as the fade object's "in" callback. Once the ending tween has set
	/// isEndTalk, it clears the flag and removes the fade object.
	/// </summary>
	private void CameraInFunction()
	{
		if (isEndTalk)
		{
			isEndTalk = false;
			FightUIInterface.ClearCameraFadeInOut();
		}
	}

	/// <summary>
	/// Registered in Start as the fade object's "out" callback. It starts a fade back in, then
	/// either reapplies the current camera table entry or, after MoveCameraEnd, clears the ship
	/// task.
	/// </summary>
	private void CameraOutFunction()
	{
		cameraFadeInOutObj.FadeIn();
		if (!isEndTalk)
		{
			SetCameraValue(moveCameraCount);
		}
		if (isEndTalk)
		{
			FightUIInterface.ClearShipTask();
		}
	}
	/// <summary>
	/// Takes the same branch on isEndTalk as CameraOutFunction, but does not start a fade.
	/// </summary>
	private void Next()
	{
		if (isEndTalk)
		{
			FightUIInterface.ClearShipTask();
		}
		else
		{
			SetCameraValue(moveCameraCount);
		}
	}
	void Update()
	{
		// Moves this object along its forward axis at 0.37 units per second. At 60 fps deltaTime
		// is about 0.0167, which gives about 0.0062 units per frame.
		Vector3 dir = transform.forward * 0.37f * Time.deltaTime;
		transform.Translate(dir,Space.World);
		nodeTime -= Time.deltaTime;
		if (nodeTime <= 0f)
		{
			// True while curNum is still a valid index, that is, curNum < Count.
			if (curNum <= xihuDataLst.Count - 1)
			{
				nextStory();
			}
			else
			{
				// Clears any break type that is set, before the cutscene ends.
				if (Main.taskMgr.breakTaskCs.curBreakType != BreakTaskType.none)
					Main.taskMgr.breakTaskCs.SetBreakType(BreakTaskType.none);
				// Unsubscribes the handler added in Start, then schedules EndStory 0.6 seconds
				// later and clears the ship task.
				Main.talkMgr.talkSoundFinish -= OneTalkOver;
				Invoke("EndStory", 0.6f);
				FightUIInterface.ClearShipTask();
			}
		}
		// Runs after the translation above, so both actors follow their marker children at this
		// frame's position of this object.
		roleObj.transform.position = nullObj.position;
		nvPeiJiao.transform.position = nullNvObj.position;
	}

	void EndStory()
	{
		// Places PeiJiao at (999, -999, 999), then removes the fade object and the ship.
		PeiJiao.moveCtrl.SetPosition(new Vector3(999f, -999f, 999f));
		FightUIInterface.ClearCameraFadeInOut();
		FightUIInterface.DelShip();
	}

	/// <summary>
	/// Subscribed to talkSoundFinish in Start and removed in Update when the nodes run out. It
	/// takes no action, so node timing depends only on nodeTime.
	/// </summary>
	public void OneTalkOver()
	{
	}

	void nextStory()
	{
		curData = xihuDataLst[curNum];
		if (curData != null)
		{
			// Each node's own time is the minimum wait. The cases below can lengthen it to cover
			// the animation or voice being played.
			nodeTime = curData.time;
			switch (curData.type)
			{
				case DataType.talk:
					if (curData.actor != null && curData.aniName != string.Empty)
					{
						// Play returns the animation length. If that length is longer than the
						// node time, the wait becomes the length plus 0.5 s. For example, a node
						// time of 3 and an animation of 4 s give nodeTime 4.5.
						float talkTime = curData.actor.aniCtrl.Play(curData.aniName);
						if (talkTime > nodeTime)
						{
							nodeTime = talkTime + 0.5f;
						}
						if (curData.actor == PeiJiao && curData.aniName == "liaotian")
						{
							// Stops any earlier PeiJiaoAniTime timer so that an older line cannot
							// switch PeiJiao back to "zuochuan" while this newer animation plays.
							StopAllCoroutines();
							StartCoroutine(PeiJiaoAniTime(talkTime));
						}
					}
					if (curData.SoundName != string.Empty)
					{
						// PlayTalk returns the voice length. It replaces nodeTime only when it is
						// longer, with no padding. For example, nodeTime 4.5 and a 5 s voice give
						// 5; a 4 s voice leaves 4.5.
						float tempTime = Main.audioMgr.PlayTalk(curData.SoundName, true);
						if (tempTime > nodeTime)
						{
							nodeTime = tempTime;
						}
					}
					// The final nodeTime is passed as how long the message stays up, so the text
					// matches the wait before the next node.
					FightUIInterface.ShowXiHuTalkMsg(curData.talkMsg, curData.npcName, nodeTime);
					break;
				case DataType.autoCam:
					// Stops any running camera animation before moving the ShipControlCamera to
					// the named marker. If cubeName is not in CamPosTransformHs, the lookup passes
					// null.
					systemCamera.isAutoArrLengthMove = true;
					Main.cameraMgr.StopCameraAni();
					systemCamera.SetCamareNewPos((Transform)CamPosTransformHs[curData.cubeName]);
					break;
				case DataType.playAni:
					curData.actor.aniCtrl.Play(curData.aniName);
					break;
				case DataType.inOutScreen:
					cameraFadeInOutObj.FadeOut();
					break;
				case DataType.camAni:
					// Clears the ShipControlCamera's marker position before handing the camera to
					// the named camera animation.
					systemCamera.SetCamareNewPos(null);
					Main.cameraMgr.PlayCameraAni(curData.aniName,string.Empty);
					break;
				case DataType.zhuanShen:
					curData.actor.moveCtrl.Rotate(curData.angle);
					break;
				case DataType.jinShen:
					// When isOpen is true, turns on depth of field and focuses it on the node's
					// actor using that node's focal size, aperture and maximum blur distance. When
					// it is false, it only turns depth of field off.
					if (curData.isOpen)
					{
						Main.cameraMgr.startDepthView(true);
						Main.cameraMgr.setFocusObj(curData.actor.moveCtrl.GetTransform(), curData.focalSize, curData.aperture, curData.maxBlurDis);
					}
					else
					{
						Main.cameraMgr.startDepthView(false);
					}
					break;
			}
		}
		// Advances the index even when curData is null, so a null entry is skipped rather than
		// retried.
		curNum++;
	}

	/// <summary>
	/// Counts down the animation length once per frame and switches PeiJiao back to "zuochuan" on
	/// the frame the count reaches zero or below. If aniTime starts at zero or below, the loop
	/// never runs and no animation is played.
	/// </summary>
	IEnumerator PeiJiaoAniTime(float aniTime)
	{
		while (aniTime > 0)
		{
			aniTime -= Time.deltaTime;
			if (aniTime <= 0)
			{
				PeiJiao.aniCtrl.Play("zuochuan");
			}
			yield return 0;
		}
	}

	#region 摄像机的谈天弧线控制类
	/// <summary>
	/// 摄像机移动的
	/// </summary>
	void AddCameraTween()
	{
		// Adds position and rotation tweens to the camera object, both running from its current
		// local values to fixed targets.
		cameraTweenPos = systemCamera.gameObject.AddComponent<TweenPosition>();
		cameraTweenRot = systemCamera.gameObject.AddComponent<TweenRotation>();
		//摄像机的平移
		cameraTweenPos.from = systemCamera.transform.localPosition;
		cameraTweenPos.to = new Vector3(65.6f, 83.3f, 91.6f);
		//摄像机的旋转
		cameraTweenRot.from = systemCamera.transform.localEulerAngles;
		cameraTweenRot.to = new Vector3(11, 71.9f);
		cameraTweenPos.duration = 8;
		// Both tweens get the same 8 s duration, so the rotation tween's finish callback also
		// marks the end of the move.
		cameraTweenRot.duration = cameraTweenPos.duration;
		cameraTweenPos.Play(true);
		cameraTweenPos.Reset();
		cameraTweenRot.Play(true);
		cameraTweenRot.Reset();
		cameraTweenRot.eventReceiver = gameObject;
		// When the rotation tween finishes, MoveCameraEnd starts a fade out and sets isEndTalk.
		// That flag switches the fade callbacks over to their ending branches.
		cameraTweenRot.callWhenFinished = "MoveCameraEnd";
	}

	void MoveCameraEnd()
	{
		cameraFadeInOutObj.FadeOut();
		isEndTalk = true;
	}

	/// <summary>
	/// 摄像机的每一帧函数
	/// </summary>
	void TweenEnterFrame()
	{
		// Adds this frame's deltaTime to loseTime each time it is called.
		loseTime += Time.deltaTime;           //计算游戏所用的时间   
	}
	#endregion

	/// <summary>
	/// 恢复主角的坐标
	/// </summary>
	public void ResetData()
	{
		// Undoes what Start changed: it re-enables both CharacterControllers and the NearCamera,
		// and puts ZhuJiao back at oldPos.
		roleBox.enabled = true;
		oldCamera.enabled = true;
		nvPeiJiao.GetComponent <CharacterController> ().enabled = true;
		roleObj.transform.position = oldPos;
		
		// Destroys the added camera component and any tweens at once. The tween fields are nulled
		// so a later check sees them as gone.
		DestroyImmediate(systemCamera);
		if (cameraTweenRot != null)
		{
			DestroyImmediate(cameraTweenRot);
		}
		cameraTweenRot = null;
		if (cameraTweenPos!= null)
		{
			DestroyImmediate(cameraTweenPos);
		}
		cameraTweenPos = null;
	}

	/// <summary>
	/// 选择镜头的观察位置
	/// </summary>
	public void SetCameraLockTarget()
	{
		// Toggles the ShipControlCamera on or off on each call.
		if (systemCamera.enabled)
		{
			systemCamera.enabled = false;
		}
		else
		{
			systemCamera.enabled = true;
		}
	}

	/// <summary>
	/// 设置游艇摄像机的值
	/// </summary>
	/// <param name="index"></param>
	void SetCameraValue(int index)
	{
		// Writes all four table values at the same index. For index 0 that is rotation (359.5,
		// 322, 0), distance 3, height 0 and CameraPos 77.32.
		systemCamera.isAutoArrLengthMove = true;
		systemCamera.transform.eulerAngles = cameraRotation[index];
		systemCamera.distance = cameraDistance[index];
		systemCamera.height = cameraHeight[index];
		systemCamera.CameraPos = cameraPosList[index];
		// The target is chosen from moveCameraCount, not from index; every call in this class
		// passes moveCameraCount. Counts such as 3 or 6 aim at nullNvObj, counts such as 5 or 15
		// clear the target, and all others, including 0, aim at roleObj.
		if (moveCameraCount == 3 || moveCameraCount == 6 ||
			moveCameraCount == 8 || moveCameraCount == 10 ||
			moveCameraCount == 13 || moveCameraCount == 14 ||
			moveCameraCount == 17 || moveCameraCount == 19 ||
			moveCameraCount == 21 || moveCameraCount == 24 ||
			moveCameraCount == 25 || moveCameraCount == 27)
		{
			systemCamera.target = nullNvObj;
		}
		else if (moveCameraCount == 5 || moveCameraCount == 15 ||
			moveCameraCount == 16 || moveCameraCount == 22 ||
			moveCameraCount == 29)
		{
			systemCamera.target = null;
		}
		else
		{
			systemCamera.target = roleObj.transform;
		}
	}
	private void Init()
	{
		// Snaps both actors to their markers' position and rotation before the first frame, so
		// they do not jump when Update starts copying positions.
		roleObj.transform.position = nullObj.position;
		nvPeiJiao.transform.position = nullNvObj.position;
		roleObj.transform.eulerAngles = nullObj.eulerAngles;
		nvPeiJiao.transform.eulerAngles = nullNvObj.eulerAngles;
		#region 第一段剧情
		// Nodes play in the order they are added here, not in the order of the numbers in the
		// variable names. Most talk exchanges follow the same three steps: focus on an actor, move
		// the camera to a CamCube marker, then play the line.
		XiHuData tempData1 = new XiHuData();
		tempData1.type = DataType.camAni;
		tempData1.aniName = "106-11-302";
		tempData1.time = 13f;
		xihuDataLst.Add(tempData1);

		XiHuData tempData54 = new XiHuData();
		tempData54.type = DataType.inOutScreen;
		tempData54.time = 0.5f;
		xihuDataLst.Add(tempData54);

		XiHuData tempData2 = new XiHuData();
		tempData2.type = DataType.jinShen;
		tempData2.isOpen = true;
		tempData2.actor = ZhuJiao;
		tempData2.maxBlurDis = 1.5f;
		tempData2.aperture = 14f;
		tempData2.focalSize = 0.7f;
		xihuDataLst.Add(tempData2);

		XiHuData tempData3 = new XiHuData();
		tempData3.type = DataType.autoCam;
		tempData3.cubeName = "CamCube1";
		tempData3.time = 3f;
		xihuDataLst.Add(tempData3);

		XiHuData tempData555 = new XiHuData();
		tempData555.type = DataType.inOutScreen;
		tempData555.time = 0.5f;
		xihuDataLst.Add(tempData555);

		XiHuData tempData5 = new XiHuData();
		tempData5.type = DataType.jinShen;
		tempData5.isOpen = true;
		tempData5.actor = PeiJiao;
		tempData5.maxBlurDis = 1.5f;
		tempData5.aperture = 16.1f;
		tempData5.focalSize = 0.7f;
		xihuDataLst.Add(tempData5);

		XiHuData tempData33 = new XiHuData();
		tempData33.type = DataType.autoCam;
		tempData33.cubeName = "CamCube2";
		tempData33.time = 3f;
		xihuDataLst.Add(tempData33);

		XiHuData tempData5555 = new XiHuData();
		tempData5555.type = DataType.inOutScreen;
		tempData5555.time = 0.5f;
		xihuDataLst.Add(tempData5555);

		// Turns depth of field off before the next camera animation. This node sets no time of its
		// own.
		XiHuData tempData6 = new XiHuData();
		tempData6.type = DataType.jinShen;
		tempData6.isOpen = false;
		xihuDataLst.Add(tempData6);

		XiHuData tempData13 = new XiHuData();
		tempData13.type = DataType.camAni;
		tempData13.aniName = "106-11-303";
		tempData13.time = 5f;
		xihuDataLst.Add(tempData13);

		XiHuData tempData553 = new XiHuData();
		tempData553.type = DataType.inOutScreen;
		tempData553.time = 0.5f;
		xihuDataLst.Add(tempData553);

		XiHuData tempData7 = new XiHuData();
		tempData7.type = DataType.jinShen;
		tempData7.isOpen = true;
		tempData7.actor = PeiJiao;
		tempData7.maxBlurDis = 1.5f;
		tempData7.aperture = 16.1f;
		tempData7.focalSize = 0.7f;
		xihuDataLst.Add(tempData7);

		XiHuData tempData21 = new XiHuData();
		tempData21.type = DataType.autoCam;
		tempData21.cubeName = "CamCube3";
		tempData21.time = 1f;
		xihuDataLst.Add(tempData21);

		XiHuData tempData8 = new XiHuData();
		tempData8.type = DataType.talk;
		tempData8.npcName = yelvqin;
		tempData8.talkMsg = Localization.Localize("qin-1");
		tempData8.time = 3f;
		xihuDataLst.Add(tempData8);

		XiHuData tempData9 = new XiHuData();
		tempData9.type = DataType.jinShen;
		tempData9.isOpen = true;
		tempData9.actor = ZhuJiao;
		tempData9.maxBlurDis = 1.5f;
		tempData9.aperture = 14.1f;
		tempData9.focalSize = 0.7f;
		xihuDataLst.Add(tempData9);

		XiHuData tempData10 = new XiHuData();
		tempData10.type = DataType.autoCam;
		tempData10.cubeName = "CamCube4";
		tempData10.time = 0.2f;
		xihuDataLst.Add(tempData10);

		// A talk node that has actor, aniName and SoundName set waits for the longest of time,
		// animation length plus 0.5 and voice length.
		XiHuData tempData11 = new XiHuData();
		tempData11.type = DataType.talk;
		tempData11.SoundName = "20_60";
		tempData11.npcName = nangongli;
		tempData11.talkMsg = Localization.Localize("li-2");
		tempData11.aniName = "jiaotan1";
		tempData11.actor = ZhuJiao;
		tempData11.time = 3.2f;
		xihuDataLst.Add(tempData11);

		XiHuData tempData12 = new XiHuData();
		tempData12.type = DataType.jinShen;
		tempData12.isOpen = true;
		tempData12.actor = PeiJiao;
		tempData12.maxBlurDis = 1.5f;
		tempData12.aperture = 16.1f;
		tempData12.focalSize = 0.7f;
		xihuDataLst.Add(tempData12);

		XiHuData tempData15 = new XiHuData();
		tempData15.type = DataType.autoCam;
		tempData15.cubeName = "CamCube18";
		tempData15.time = 0.2f;
		xihuDataLst.Add(tempData15);

		// Because PeiJiao plays "liaotian" here, nextStory also starts the timer that returns
		// PeiJiao to "zuochuan" once the animation ends.
		XiHuData tempData16 = new XiHuData();
		tempData16.type = DataType.talk;
		tempData16.aniName = "liaotian";
		tempData16.actor = PeiJiao;
		tempData16.SoundName = "20_61";
		tempData16.npcName = yelvqin;
		tempData16.talkMsg = Localization.Localize("qin-3");
		tempData16.time = 3.5f; 
		xihuDataLst.Add(tempData16);

		XiHuData tempData17 = new XiHuData();
		tempData17.type = DataType.jinShen;
		tempData17.isOpen = true;
		tempData17.actor = ZhuJiao;
		tempData17.maxBlurDis = 1.5f;
		tempData17.aperture = 10f;
		tempData17.focalSize = 0.7f;
		xihuDataLst.Add(tempData17);

		XiHuData tempData18 = new XiHuData();
		tempData18.type = DataType.autoCam;
		tempData18.cubeName = "CamCube5";
		tempData18.time = 0.2f;
		xihuDataLst.Add(tempData18);

		XiHuData tempData19 = new XiHuData();
		tempData19.type = DataType.talk;
		tempData19.aniName = "jiaotan3";
		tempData19.SoundName = "20_62";
		tempData19.actor = ZhuJiao;
		tempData19.npcName = nangongli;
		tempData19.talkMsg = Localization.Localize("li-4");
		tempData19.time = 5f;
		xihuDataLst.Add(tempData19);

		XiHuData tempData20 = new XiHuData();
		tempData20.type = DataType.jinShen;
		tempData20.isOpen = true;
		tempData20.actor = PeiJiao;
		tempData20.maxBlurDis = 1.5f;
		tempData20.aperture = 13.7f;
		tempData20.focalSize = 0.6f;
		xihuDataLst.Add(tempData20);

		XiHuData tempData22 = new XiHuData();
		tempData22.type = DataType.autoCam;
		tempData22.cubeName = "CamCube6";
		tempData22.time = 0.3f;
		xihuDataLst.Add(tempData22);

		XiHuData tempData23 = new XiHuData();
		tempData23.type = DataType.talk;
		tempData23.SoundName = "20_63";
		tempData23.aniName = "liaotian";
		tempData23.actor = PeiJiao;
		tempData23.npcName = yelvqin;
		tempData23.talkMsg = Localization.Localize("qin-5");
		tempData23.time = 3f;
		xihuDataLst.Add(tempData23);

		XiHuData tempData24 = new XiHuData();
		tempData24.type = DataType.jinShen;
		tempData24.isOpen = true;
		tempData24.actor = ZhuJiao;
		tempData24.maxBlurDis = 1.5f;
		tempData24.aperture = 14f;
		tempData24.focalSize = 0.7f;
		xihuDataLst.Add(tempData24);

		XiHuData tempData25 = new XiHuData();
		tempData25.time = 0.2f;
		tempData25.aniName = "106-11-304";
		tempData25.type = DataType.camAni;
		xihuDataLst.Add(tempData25);

		XiHuData tempData26 = new XiHuData();
		tempData26.type = DataType.talk;
		tempData26.SoundName = "20_64";
		tempData26.aniName = "wuliao";
		tempData26.npcName = nangongli;
		tempData26.talkMsg = Localization.Localize("li-6");
		tempData26.actor = ZhuJiao;
		tempData26.time = 3f;
		xihuDataLst.Add(tempData26);

		// Rotates ZhuJiao using angle (0, 0, 0) through moveCtrl.Rotate, holding 0.3 s before the
		// next node.
		XiHuData huanxinggData = new XiHuData();
		huanxinggData.type = DataType.zhuanShen;
		huanxinggData.time = 0.3f;
		huanxinggData.actor = ZhuJiao;
		huanxinggData.angle = new Vector3(0f, 0f, 0f);
		xihuDataLst.Add(huanxinggData);

		XiHuData tempData27 = new XiHuData();
		tempData27.type = DataType.jinShen;
		tempData27.isOpen = true;
		tempData27.actor = ZhuJiao;
		tempData27.maxBlurDis = 1.5f;
		tempData27.aperture = 12f;
		tempData27.focalSize = 0.8f;
		xihuDataLst.Add(tempData27);

		XiHuData tempData28 = new XiHuData();
		tempData28.type = DataType.autoCam;
		tempData28.cubeName = "CamCube8";
		tempData28.time = 0.5f;
		xihuDataLst.Add(tempData28);

		XiHuData tempData29 = new XiHuData();
		tempData29.type = DataType.talk;
		tempData29.SoundName = "20_65";
		tempData29.aniName = "jiaotan3";
		tempData29.npcName = nangongli;
		tempData29.talkMsg = Localization.Localize("li-7");
		tempData29.actor = ZhuJiao;
		tempData29.time = 4.5f;
		xihuDataLst.Add(tempData29);

		XiHuData tempData30 = new XiHuData();
		tempData30.type = DataType.jinShen;
		tempData30.isOpen = true;
		tempData30.actor = PeiJiao;
		tempData30.maxBlurDis = 1.5f;
		tempData30.aperture = 13f;
		tempData30.focalSize = 0.7f;
		xihuDataLst.Add(tempData30);

		XiHuData tempData31 = new XiHuData();
		tempData31.type = DataType.autoCam;
		tempData31.cubeName = "CamCube9";
		tempData31.time = 0.03f;
		xihuDataLst.Add(tempData31);

		XiHuData tempData32 = new XiHuData();
		tempData32.type = DataType.talk;
		tempData32.SoundName = "20_66";
		tempData32.aniName = "liaotian";
		tempData32.actor = PeiJiao;
		tempData32.npcName = yelvqin;
		tempData32.talkMsg = Localization.Localize("qin-8");
		tempData32.time = 3f;
		xihuDataLst.Add(tempData32);

		XiHuData tempD = new XiHuData();
		tempD.type = DataType.talk;
		tempD.SoundName = "20_67";
		tempD.npcName = yelvqin;
		tempD.talkMsg = Localization.Localize("qin-9");
		tempD.actor = PeiJiao;
		tempD.aniName = "liaotian";
		tempD.time = 4f;
		xihuDataLst.Add(tempD);

		XiHuData tempD2 = new XiHuData();
		tempD2.type = DataType.inOutScreen;
		tempD2.time = 0.5f;
		xihuDataLst.Add(tempD2);

		XiHuData tempD3 = new XiHuData();
		tempD3.type = DataType.jinShen;
		tempD3.isOpen = false;
		xihuDataLst.Add(tempD3);

		XiHuData tempD4 = new XiHuData();
		tempD4.type = DataType.camAni;
		tempD4.aniName = "106-11-300";
		tempD4.time = 1f;
		xihuDataLst.Add(tempD4);

		// This talk node has no actor or aniName, so its wait comes only from its time and the
		// voice length.
		XiHuData tempD5 = new XiHuData();
		tempD5.type = DataType.talk;
		tempD5.SoundName = "20_671";
		tempD5.npcName = yelvqin;
		tempD5.talkMsg = Localization.Localize("qin-10");
		tempD5.time = 4f;
		xihuDataLst.Add(tempD5);

		XiHuData tempD6 = new XiHuData();
		tempD6.type = DataType.inOutScreen;
		tempD6.time = 0.5f;
		xihuDataLst.Add(tempD6);

		XiHuData tempD7 = new XiHuData();
		tempD7.type = DataType.camAni;
		tempD7.aniName = "106-11-301";
		tempD7.time = 0.5f;
		xihuDataLst.Add(tempD7);

		XiHuData tempD8 = new XiHuData();
		tempD8.type = DataType.talk;
		tempD8.SoundName = "20_68";
		tempD8.npcName = yelvqin;
		tempD8.talkMsg = Localization.Localize("qin-11");
		tempD8.time = 3f;
		xihuDataLst.Add(tempD8);

		XiHuData tempD9 = new XiHuData();
		tempD9.type = DataType.talk;
		tempD9.SoundName = "20_681";
		tempD9.npcName = yelvqin;
		tempD9.talkMsg = Localization.Localize("qin-12");
		tempD9.time = 3f;
		xihuDataLst.Add(tempD9);

		XiHuData tempD10 = new XiHuData();
		tempD10.type = DataType.inOutScreen;
		tempD10.time = 0.5f;
		xihuDataLst.Add(tempD10);

		XiHuData tempD11 = new XiHuData();
		tempD11.type = DataType.jinShen;
		tempD11.isOpen = true;
		tempD11.actor = ZhuJiao;
		tempD11.maxBlurDis = 1.5f;
		tempD11.aperture = 14f;
		tempD11.focalSize = 0.8f;
		xihuDataLst.Add(tempD11);

		XiHuData tempD12 = new XiHuData();
		tempD12.type = DataType.autoCam;
		tempD12.cubeName = "CamCube10";
		tempD12.time = 0.5f;
		xihuDataLst.Add(tempD12);

		XiHuData tempD13 = new XiHuData();
		tempD13.type = DataType.talk;
		tempD13.SoundName = "20_69";
		tempD13.aniName = "jiaotan";
		tempD13.npcName = nangongli;
		tempD13.talkMsg = Localization.Localize("li-13");
		tempD13.actor = ZhuJiao;
		tempD13.time = 3f;
		xihuDataLst.Add(tempD13);

		XiHuData tempD14 = new XiHuData();
		tempD14.type = DataType.jinShen;
		tempD14.isOpen = true;
		tempD14.actor = PeiJiao;
		tempD14.maxBlurDis = 1.5f;
		tempD14.aperture = 13f;
		tempD14.focalSize = 0.6f;
		xihuDataLst.Add(tempD14);

		XiHuData tempD15 = new XiHuData();
		tempD15.type = DataType.autoCam;
		tempD15.cubeName = "CamCube11";
		tempD15.time = 0.5f;
		xihuDataLst.Add(tempD15);

		XiHuData tempD17 = new XiHuData();
		tempD17.type = DataType.talk;
		tempD17.SoundName = "20_70";
		tempD17.aniName = "liaotian";
		tempD17.actor = PeiJiao;
		tempD17.npcName = yelvqin;
		tempD17.talkMsg = Localization.Localize("qin-14");
		tempD17.time = 3f;
		xihuDataLst.Add(tempD17);

		XiHuData tempD43 = new XiHuData();
		tempD43.type = DataType.jinShen;
		tempD43.isOpen = false;
		xihuDataLst.Add(tempD43);

		XiHuData tempD16 = new XiHuData();
		tempD16.type = DataType.autoCam;
		tempD16.cubeName = "CamCube12";
		tempD16.time = 0.2f;
		xihuDataLst.Add(tempD16);

		XiHuData tempD18 = new XiHuData();
		tempD18.type = DataType.talk;
		tempD18.SoundName = "20_71";
		tempD18.aniName = "jiaotan3";
		tempD18.npcName = nangongli;
		tempD18.talkMsg = Localization.Localize("li-15");
		tempD18.actor = ZhuJiao;
		tempD18.time = 3f;
		xihuDataLst.Add(tempD18);

		XiHuData tempD19 = new XiHuData();
		tempD19.type = DataType.jinShen;
		tempD19.isOpen = true;
		tempD19.actor = PeiJiao;
		tempD19.maxBlurDis = 1.5f;
		tempD19.aperture = 20f;
		tempD19.focalSize = 1.33f;
		xihuDataLst.Add(tempD19);

		XiHuData tempD20 = new XiHuData();
		tempD20.type = DataType.playAni;
		tempD20.time = 1f;
		tempD20.actor = PeiJiao;
		tempD20.aniName = "liaotian2";
		xihuDataLst.Add(tempD20);

		// "CamCube28" must match a child of AllCamCubePos; otherwise the autoCam case passes null
		// to the camera.
		XiHuData tempD21 = new XiHuData();
		tempD21.type = DataType.autoCam;
		tempD21.cubeName = "CamCube28";
		tempD21.time = 0.1f;
		xihuDataLst.Add(tempD21);

		XiHuData tempD22 = new XiHuData();
		tempD22.type = DataType.playAni;
		tempD22.time = 0.1f;
		tempD22.actor = PeiJiao;
		tempD22.aniName = "liaotian3";
		xihuDataLst.Add(tempD22);

		XiHuData tempD23 = new XiHuData();
		tempD23.type = DataType.talk;
		tempD23.npcName = yelvqin;
		tempD23.talkMsg = Localization.Localize("qin-16");
		tempD23.time = 4f;
		xihuDataLst.Add(tempD23);

		XiHuData tempD27 = new XiHuData();
		tempD27.type = DataType.jinShen;
		tempD27.isOpen = false;
		xihuDataLst.Add(tempD27);

		XiHuData tempD24 = new XiHuData();
		tempD24.type = DataType.camAni;
		tempD24.aniName = "106-11-305";
		tempD24.time = 3f;
		xihuDataLst.Add(tempD24);

		// Runs right after the camera animation above and holds for 4 s.
		XiHuData tempD26 = new XiHuData();
		tempD26.type = DataType.autoCam;
		tempD26.cubeName = "CamCube88";
		tempD26.time = 4f;
		xihuDataLst.Add(tempD26);

		XiHuData tempD25 = new XiHuData();
		tempD25.type = DataType.jinShen;
		tempD25.isOpen = true;
		tempD25.actor = ZhuJiao;
		tempD25.maxBlurDis = 1.5f;
		tempD25.aperture = 7f;
		tempD25.focalSize = 0.6f;
		xihuDataLst.Add(tempD25);
		
		XiHuData tempD28 = new XiHuData();
		tempD28.type = DataType.autoCam;
		tempD28.cubeName = "CamCube14";
		tempD28.time = 0.3f;
		xihuDataLst.Add(tempD28);

		XiHuData tempD29 = new XiHuData();
		tempD29.type = DataType.talk;
		tempD29.SoundName = "20_72";
		tempD29.aniName = "wuliao";
		tempD29.npcName = nangongli;
		tempD29.talkMsg = Localization.Localize("li-17");
		tempD29.actor = ZhuJiao;
		tempD29.time = 4f;
		xihuDataLst.Add(tempD29);

		XiHuData tempD30 = new XiHuData();
		tempD30.type = DataType.jinShen;
		tempD30.isOpen = true;
		tempD30.actor = PeiJiao;
		tempD30.maxBlurDis = 1.5f;
		tempD30.aperture = 13f;
		tempD30.focalSize = 0.6f;
		xihuDataLst.Add(tempD30);
		
		XiHuData tempD31 = new XiHuData();
		tempD31.type = DataType.autoCam;
		tempD31.cubeName = "CamCube15";
		tempD31.time = 0.3f;
		xihuDataLst.Add(tempD31);

		XiHuData tempD32 = new XiHuData();
		tempD32.type = DataType.talk;
		tempD32.SoundName = "20_73";
		tempD32.actor = PeiJiao;
		tempD32.aniName = "liaotian3";
		tempD32.npcName = yelvqin;
		tempD32.talkMsg = Localization.Localize("qin-18");
		tempD32.time = 4.5f;
		xihuDataLst.Add(tempD32);

		XiHuData tempD33 = new XiHuData();
		tempD33.type = DataType.jinShen;
		tempD33.isOpen = true;
		tempD33.actor = PeiJiao;
		tempD33.maxBlurDis = 1.5f;
		tempD33.aperture = 12f;
		tempD33.focalSize = 1.5f;
		xihuDataLst.Add(tempD33);
		
		XiHuData tempD34 = new XiHuData();
		tempD34.type = DataType.autoCam;
		tempD34.cubeName = "CamCube17";
		tempD34.time = 0.3f;
		xihuDataLst.Add(tempD34);

		XiHuData tempD35 = new XiHuData();
		tempD35.type = DataType.talk;
		tempD35.SoundName = "20_74";
		tempD35.npcName = yelvqin;
		tempD35.talkMsg = Localization.Localize("qin-20");
		tempD35.time = 3f;
		xihuDataLst.Add(tempD35);

		XiHuData tempD36 = new XiHuData();
		tempD36.type = DataType.inOutScreen;
		tempD36.time = 0.5f;
		xihuDataLst.Add(tempD36);

		XiHuData tempD37 = new XiHuData();
		tempD37.type = DataType.jinShen;
		tempD37.isOpen = false;
		xihuDataLst.Add(tempD37);

		// The 18 s camera animation is the longest node. The two playAni nodes that follow switch
		// PeiJiao's animation 0.1 s apart, and then the list runs out and Update starts the
		// ending.
		XiHuData tempD38 = new XiHuData();
		tempD38.type = DataType.camAni;
		tempD38.aniName = "106-11-307";
		tempD38.time = 18f;
		xihuDataLst.Add(tempD38);

		XiHuData tempD39 = new XiHuData();
		tempD39.type = DataType.playAni;
		tempD39.aniName = "jiaotan";
		tempD39.actor = PeiJiao;
		tempD39.time = 0.1f;
		xihuDataLst.Add(tempD39);

		XiHuData tempD40 = new XiHuData();
		tempD40.type = DataType.playAni;
		tempD40.aniName = "daiji";
		tempD40.actor = PeiJiao;
		tempD40.time = 0.1f;
		xihuDataLst.Add(tempD40);
		#endregion
	}
}
