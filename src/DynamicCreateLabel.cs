/*
 * Shows up to four dialogue choices for an NPC conversation and reports which one the player
 * clicked. InitAwake must run first: it indexes the option children by the number in their names,
 * hides them and hooks hover and click handlers to their background sprites. Each
 * CreateLabelObject call fills and reveals the next slot, and the first call also sets the NPC
 * portrait, name and closing line. A click reaches CurrentClickObj, which hides everything, closes
 * the talk window and passes the option number to the talk manager.
 */
using UnityEngine;
using System.Collections;

public class DynamicCreateLabel : MonoBehaviour {
	
	#region Parameter
	
	public TalkWindow talkWindow;
	
	private UIGrid myGrid;
	
	public UISprite NPCHead;
	public UILabel npcname;

	private int TalkIndex = 0;
	private GameObject backgroundObj;
	private UILabel preTalkLa;

	/// <summary>
	/// Counts down in Update, and clicks are ignored while it is above zero. Resetting it to 0.3 s
	/// on the first option keeps a click from choosing an option the moment the list appears.
	/// </summary>
	private float delayTime = 0.3f;

	/// <summary>
	/// 对话选项列表
	/// </summary>
	private Hashtable talkList = new Hashtable();

	#endregion
	
	#region Functions
	
	public void InitAwake () {
		myGrid = this.transform.GetComponent<UIGrid>();
		backgroundObj = this.transform.parent.Find("PreTalkUI").gameObject;
		preTalkLa = backgroundObj.transform.Find("Label").GetComponent<UILabel>();
		backgroundObj.SetActive(false);
		for(int i = 0;i < this.transform.childCount;i++)
		{
			Transform child = this.transform.GetChild(i);
			TalkChooseTable table = new TalkChooseTable();
			// Takes every character after the seventh as the option number, so child names need a
			// seven-character prefix followed by the index.
			int index = int.Parse(child.name.Substring(7,child.name.Length - 7));
			table.bgSp = child.Find("NormalBG").GetComponent<UISprite>();
			table.bgSp.enabled = false;
			table.talkLa = child.Find("MyTalkLabel").GetComponent<UILabel>();
			table.talkUIObj = child.gameObject;
			UIEventListener listener = UIEventListener.Get(table.bgSp.gameObject);
			listener.onClick += new UIEventListener.VoidDelegate(OnClickBG);
			listener.onHover += new UIEventListener.BoolDelegate(OnHoverBG);
			talkList.Add(index,table);
			table.talkUIObj.SetActive(false);
		}
	}

	private void OnHoverBG(GameObject go,bool state){
		go.GetComponent<UISprite>().enabled = state;
	}

	private void OnClickBG(GameObject go){
		go.GetComponent<UISprite>().enabled = false;
		CurrentClickObj(go.transform.parent.name);
	}
		
	void Update () {
		if(delayTime >= 0){
			delayTime -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// 显示下一个对话选项
	/// </summary>
	public void CreateLabelObject(string ShowMsg,string npcid,string name)
	{
		TalkChooseTable currTable =null;
		// TalkIndex picks the slot: calls 0 to 3 fill slots 0 to 3. Any further call returns with
		// no change until a click resets it.
		switch(TalkIndex){
		case 0:
			currTable = (TalkChooseTable)talkList[0];
			delayTime = 0.3f;
			NPCHead.spriteName = npcid;
			npcname.text = name;
			NPCHead.MakePixelPerfect();
			preTalkLa.text = Main.talkMgr.GetEndTalkMsg();
			break;
		case 1:
			currTable = (TalkChooseTable)talkList[1];
			break;
		case 2:
			currTable = (TalkChooseTable)talkList[2];
			break;
		case 3:
			currTable = (TalkChooseTable)talkList[3];
			break;
		default:
			return;
		}
		currTable.talkLa.text = ShowMsg;
		currTable.talkUIObj.SetActive(true);
		backgroundObj.SetActive(true);
		TalkIndex++;
		myGrid.repositionNow = true;
	}
	
	public void CurrentClickObj(string ClickMeName)
	{
		if(delayTime > 0)return;
		TalkIndex = 0;
		SetTalkLabelActive(false);
		this.gameObject.SetActive(false);
		
		if(talkWindow != null)
			talkWindow.Close();
		
		// Reads only the last character of the option's name, so option numbers 0 to 9 can be told
		// apart.
		int num = int.Parse(ClickMeName.Substring(ClickMeName.Length - 1,1));
		Main.talkMgr.SetOptionFriendly(num);
	}
	
	/// <summary>
	/// 设置对话状态是否显示
	/// </summary>
	/// <param name="isShow">
	/// A <see cref="System.Boolean"/>
	/// </param>
	private void SetTalkLabelActive(bool isShow)
	{
	    // Looks up keys 0 through Count-1, so the indices parsed in InitAwake must be exactly that
	    // run.
	    for(int i = 0;i < talkList.Count;i++)
		{
			TalkChooseTable table = (TalkChooseTable)talkList[i];
			table.talkUIObj.SetActive(isShow);
		}
		backgroundObj.SetActive(isShow);
	}

	/// <summary>
	/// 得到输入的字符串的长度
	/// </summary>
	private int GetStringLength(string str)
	{
		// Counts each character above code 255 as two and every other character as one; for
		// example "ab" plus one CJK character gives 4.
		int sum = 0;
		for(int i = 0;i < str.Length;i++){
			if (str.ToCharArray()[i] > 255)
			{
				sum += 2;
			}
			else
			{
				sum ++;
			}
		}
		return sum;
	}
	
	#endregion
}
