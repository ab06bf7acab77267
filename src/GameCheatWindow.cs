/*
 * Test panel that applies debug changes to the running game. InitAwake caches the child widgets,
 * initializes the favorability, skill, item and task sub-panels, and ends with Close, so the
 * window starts hidden with its inputs cleared. Open shows the panel and selects the loaded scene
 * in the scene list. StartApplication then applies each filled-in setting in a fixed order, and
 * Close resets the inputs. Scene names map between the popup list and the SceneName enum by
 * position, offset by one.
 */
using UnityEngine;
using System.Collections;

//测试用界面
public class GameCheatWindow : MonoBehaviour 
{
	/// <summary>
	/// Background collider, resized to the screen size in Open.
	/// </summary>
	private BoxCollider bgBox;
	//金钱
	private UIInput goldInputObj;                //获取金钱
	//场景
	private UIPopupList sceneListObj;  			 //获取场景 
	//状态
	private UICheckbox wudiCheckBox;           //无敌
	private UICheckbox miaoguaiBox;				//秒怪
	private UICheckbox normalBox;					//恢复
	
	//好感设置
	private CheatHaoGanSetManage haoganObj;
	
	//技能 道具设置
	private CheatItemAndSkillSetManage itemObj;
	private CheatItemAndSkillSetManage skillObj;
	private CheatTask startTaskObj;
	private CheatTask endTaskObj;
	
	//主动角色出现显示
	private UIInput showDuiYou;
	private UIInput showNPC;
	
	/// <summary>
	/// Scene that StartApplication loads. Open sets it to the loaded level, so no switch happens
	/// unless another scene is selected.
	/// </summary>
	private string saveChangeSceneName = string.Empty;
	//-------------------------------------------------------------------
#region 1.0 初始化
	public void InitAwake( )
	{
		//1.0 显示
		transform.localPosition = new Vector3(0, 128, 0);
		//2.0 如果是选中窗口就可以
		bgBox = transform.Find("BGBoxSprite").GetComponent<BoxCollider>();
		
		//3.0 金钱
		goldInputObj = transform.Find("GoldInput").GetComponent<UIInput>();
		// Every input change goes through OnInputChick, which keeps the gold field numeric.
		UIEventListener listener = UIEventListener.Get(goldInputObj.gameObject);
		listener.onInput += this.OnInputChick;                                   
		
		//4.0 场景
		sceneListObj = transform.Find("Scene List").GetComponent<UIPopupList>();
		sceneListObj.onSelectionChange += SelectedSceneFun;
		ShowSceneName();
		
		//5.0 状态
		wudiCheckBox = transform.Find("CheckBoxUI/WuDi").GetComponent<UICheckbox>();
		miaoguaiBox = transform.Find("CheckBoxUI/MiaoGuai").GetComponent<UICheckbox>();
		normalBox = transform.Find("CheckBoxUI/HuiFuNormal").GetComponent<UICheckbox>();
		
		//6.0 好感设置
		haoganObj = transform.Find("HaoGanDuUI").GetComponent<CheatHaoGanSetManage>();
		haoganObj.InitAwake();
		
		//7.0 默认获取技能 道具编号
		skillObj = transform.Find("SkillUI").GetComponent<CheatItemAndSkillSetManage>();
		skillObj.InitAwake();
		itemObj = transform.Find("ItemUI").GetComponent<CheatItemAndSkillSetManage>();
		itemObj.InitAwake();
		
		//many任务
		startTaskObj = transform.Find("TaskUI/StartTask").GetComponent<CheatTask>();
		startTaskObj.InitAwake();
		endTaskObj = transform.Find("TaskUI/FinishTask").GetComponent<CheatTask>();
		endTaskObj.InitAwake();
		//主动角色 npc出现
		showDuiYou = transform.Find("ShowDuiYouInput").GetComponent<UIInput>();
		showNPC = transform.Find("ShowNPCInput").GetComponent<UIInput>();
		
		// Close resets all fields and hides the window, so it must come after every widget above
		// has been found.
		Close();
	}
	
	private void Start()
	{
		// Empty default texts keep placeholder text out of fields that are later compared with
		// string.Empty.
		goldInputObj.defaultText = string.Empty;
		showDuiYou.defaultText =  string.Empty;
		showNPC.defaultText = string.Empty;
	}
	
	/// <summary>
	/// Fills the list with the non-empty names from MiniMapConfig.chinaSceneName and selects the
	/// first one, which needs at least one non-empty name.
	/// </summary>
	private void ShowSceneName()                 //显示中文名
	{	
		sceneListObj.items.Clear();
		for(int i = 0; i < MiniMapConfig.chinaSceneName.Length; i++)
			{
				string str = MiniMapConfig.chinaSceneName[i];
				if(str != string.Empty)
				{
					sceneListObj.items.Add(str);	
				}
			}
			sceneListObj.selection = sceneListObj.items[0];
	}
	private void SelectedSceneFun(string item)          //select时设置场景
	{
		// Item k in the list maps to SceneName value k+1; selecting the first item picks the
		// second enum value.
		int index = 1;
		foreach(string str in sceneListObj.items)
		{
			if(item == str)
			{
				System.Array levelArray = System.Enum.GetValues(typeof(SceneName));
				this.saveChangeSceneName = levelArray.GetValue(index).ToString();
				break;
			}
			index++;	
		}
	}
	/// <summary>
	/// Inverse of SelectedSceneFun: enum position i maps to list item i-1. Returns an empty string
	/// when no enum value matches.
	/// </summary>
	public string GetChinaSceneName(string engName)     //通过英文转为中文
	{
		System.Array levelArray = System.Enum.GetValues(typeof(SceneName));
		for(int i = 0; i < levelArray.Length; i++)
		{
			string sceneEngName = levelArray.GetValue(i).ToString();
			if(engName == sceneEngName)
			{
				return sceneListObj.items[i-1];
			}
		}
		return string.Empty;	
	}
	
	/// <summary>
	/// While Backspace is held the check is skipped, so deleting does not trim further characters.
	/// </summary>
	private void OnInputChick(GameObject go, string text)  //检测输入不是数字返回
	{
		//删除的话就不用了
		if(Input.GetKey(KeyCode.Backspace))
		{
			return;
		}
		
		string StrInput = Input.inputString;   //一次放一个字
		// For each non-digit typed this frame, the last character is dropped; typing "a" after
		// "12" leaves "12".
		for(int i = 0; i < StrInput.Length; i++)
		{
			char str = StrInput[i];
			//不是数字
			if(! char.IsNumber(str))
			{
				string oneText =  goldInputObj.text;
				if(oneText.Length > 0)
				{
					goldInputObj.text = oneText.Substring(0, oneText.Length - 1);//删除不是数字的文本
				}
				else
				{
					goldInputObj.text = string.Empty;
				}
			}	
		}
	}
#endregion
	
	
#region 2.0 主调函数
	public void Open()                       //打开，显示 当前场景
	{
		this.gameObject.SetActive(true);
		saveChangeSceneName = Application.loadedLevelName;
		
		this.endTaskObj.InitStart();
		this.startTaskObj.InitStart();
		
		//盒子大小
		bgBox.size = new Vector3(Screen.width, Screen.height, 1);
		
		// On the GameStart scene the list selection is left unchanged.
		if(Application.loadedLevelName != SceneName.GameStart.ToString())//当此场景不是menu时
		{
			sceneListObj.selection = GetChinaSceneName(Application.loadedLevelName);
		}
	}
	public void Close()
	{
		this.haoganObj.InitData();               //个性开始值变1为0
		this.endTaskObj.InitData();
		this.startTaskObj.InitData();
		
		InitData();
		
		this.gameObject.SetActive(false);
	}
	
	public bool isThisWindow()
	{
		return this.gameObject.activeSelf;	
	}
	
	/// <summary>
	/// Applies the settings without closing the window. The order matters: the scene load in step 5
	/// sets up the choice in step 10 between queuing actors for the pending scene and showing them
	/// at once.
	/// </summary>
	public void StartApplication()           //确定时
	{
		//1.0人物好度
		if(haoganObj.GetRoleHaoGan().Count > 0)
		{
			foreach(DictionaryEntry item in haoganObj.GetRoleHaoGan())
			{
				// Keys are positions in FavorabilityType's values; key 2 selects the third value.
				int keyID = (int)item.Key;
				int valueID = (int)item.Value;
				System.Array R_Type =  System.Enum.GetValues(typeof(FavorabilityType));
				Main.actorMgr.Test_SetFavorability((FavorabilityType)(int)R_Type.GetValue(keyID), valueID);
			}
		}
		
		//2.0无敌
		if(wudiCheckBox.isChecked)
		{
			Main.actorMgr.Test_WuDi();
		}
		//3.0秒怪
		if(miaoguaiBox.isChecked)
		{
			//进入游戏前就装备一个可以秒怪的装备
			if(Application.loadedLevelName != SceneName.GameStart.ToString())//当此场景不是menu时
			{
				Main.itemMgr.ObtainItem(11100,1);
				Main.actorMgr.UseItem(Main.actorMgr.GetCurControlActor().GetID(), 11100);
			}
			
			Main.actorMgr.Test_MiaoGuai();           //11100童子仗坤
		}
		//4.0恢复正常
		if(normalBox.isChecked)
		{
			Main.actorMgr.Test_ToNormal();
		}
		//5.0切换场景
		if(Application.loadedLevelName != saveChangeSceneName)
		{
			
			// SwitchScene runs first only when leaving a scene other than GameStart.
			if(Main.sceneMgr.currSceneName != SceneName.GameStart.ToString())//当此场景不是menu时
			{
				Main.actorMgr.SwitchScene();
			}
			Main.sceneMgr.LoadScene(saveChangeSceneName, string.Empty, true, false);//这样写的话场景有可能还是默认加载所以我调用切换场景的话就直接加载其他的场景
			
		}
		//6.0金钱
		if((goldInputObj.text != string.Empty) && (this.isIntNum(goldInputObj.text)))     //匹配整数数字
		{	
			Main.itemMgr.ChangeMoney(int.Parse(goldInputObj.text));
		}
		//7.0技能
		if(this.skillObj.GetItemID() > 0)
		{
			Main.actorMgr.Test_LearnSkill(this.skillObj.GetItemID(), this.skillObj.GetItemNum());	
		}
		//8.0道具
		if(this.itemObj.GetItemID() > 0)
		{
			Main.itemMgr.ObtainItem(this.itemObj.GetItemID(), this.itemObj.GetItemNum());
		}	
		//9.0任务
		this.startTaskObj.StartAddTask(0);
		this.endTaskObj.StartAddTask(1);
		
		//10.0主动角色出现
		if(showDuiYou.text != string.Empty && this.isIntNum(showDuiYou.text))
		{
			// If another scene is pending, the actor id is queued for that scene through
			// ChangeSceneData; otherwise the actor is shown immediately.
			if(this.saveChangeSceneName != Application.loadedLevelName)
			{
				System.Collections.Generic.List<int> actorID = new System.Collections.Generic.List<int>();
				actorID.Add(int.Parse(showDuiYou.text));
				Main.sceneMgr.ChangeSceneData(saveChangeSceneName, actorID,  true);
			}
			else
			{
				Main.actorMgr.DisplayActor(int.Parse(showDuiYou.text));
			}
		}
		if(showNPC.text != string.Empty && this.isIntNum(showNPC.text))
		{
			if(this.saveChangeSceneName != Application.loadedLevelName)
			{
				System.Collections.Generic.List<int> actorID = new System.Collections.Generic.List<int>();
				actorID.Add(int.Parse(showNPC.text));
				Main.sceneMgr.ChangeSceneData(saveChangeSceneName, actorID, true);
			}
			else
			{
				Main.actorMgr.DisplayActor(int.Parse(showNPC.text));
			}
		}
	}
	/// <summary>
	/// Returns false for an empty string or any non-digit character; "123" passes, while "-5" and
	/// "1.5" fail.
	/// </summary>
	private bool isIntNum(string _string)                  //判断字符是否是数字成功返回true
	{
		foreach(char num in _string)
		{
			if(! char.IsDigit(num))
		    {
				return false;
			}
				
		}
		if(_string == string.Empty)
		{
			return false;
		}
		return true;
	}
	
#endregion
	
	
#region 3.0调用函数
	
	/// <summary>
	/// Clears the checkboxes, the text fields and the skill and item pickers. The task and
	/// favorability panels are reset separately in Close.
	/// </summary>
	public void InitData()                                  //初始化数据
	{
		normalBox.isChecked = false;
		wudiCheckBox.isChecked = false;
		miaoguaiBox.isChecked = false;
		goldInputObj.text = string.Empty;
		showDuiYou.text = string.Empty;
		showNPC.text = string.Empty;
		skillObj.InitData();
		itemObj.InitData();
	}
#endregion
	
}
