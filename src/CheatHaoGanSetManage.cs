/*
 * Keeps a pending table of affection values, keyed by role ID, for a debug panel. InitAwake fills
 * the popup with the names in TaskConfigure.zjname and hooks selection changes. SetHaoGanFunction
 * maps the chosen name to the ID at the same index in TaskConfigure.zjid and shows any stored
 * value, and AddHaoGan stores the typed number for that ID. Nothing is applied here: callers read
 * the table through GetRoleHaoGan, and InitData resets the panel and empties the table. InitAwake
 * must run before Start or InitData, since both use the components it looks up.
 */
using UnityEngine;
using System.Collections;

public class CheatHaoGanSetManage : MonoBehaviour 
{
	UIPopupList haoganduListObj;
	UIInput haoganInput;
	UILabel haoganTiShiLa;
	/// <summary>
	/// Maps a role ID (int) to its pending affection value (int), with one entry per role.
	/// </summary>
	Hashtable saveHaoGan = new Hashtable();

	/// <summary>
	/// -1 means no role is selected, and AddHaoGan stores nothing while it stays -1.
	/// </summary>
	int currSelectID = -1;

	public void InitAwake()
	{
		haoganInput = transform.Find("HaoGanInput").GetComponent<UIInput>();
		haoganduListObj = transform.Find("HaoGanRoleName List").GetComponent<UIPopupList>();
		haoganTiShiLa = transform.Find("HaoGanPromptLabel").GetComponent<UILabel>();
		
		//添加角色Item
		ShowRoleNameList();
		
		//添加选择切换事件
		haoganduListObj.onSelectionChange += SetHaoGanFunction;
	}

	void Start()
	{
		haoganInput.defaultText = string.Empty;
	}

	/// <summary>
	/// 添加角色下拉列表Item
	/// </summary>
	private void ShowRoleNameList()
	{
		haoganduListObj.items.Clear();
		
		//添加记录角色名字
		for (int i = 0; i < TaskConfigure.zjname.Length; i++)
		{
			haoganduListObj.items.Add(TaskConfigure.zjname[i]);
		}
	}

	/// <summary>
	/// 设置好感物品相关属性
	/// </summary>
	/// <param name="item">Item.</param>
	void SetHaoGanFunction(string item)
	{
		// Resets first, so a name with no match leaves no role selected and an empty box.
		currSelectID = -1;
		haoganInput.text = string.Empty;

		if (item == string.Empty)
			return;

		int count = 0;
		foreach (string str in TaskConfigure.zjname)
		{
			if (item == str)
			{
				// zjname and zjid are read as parallel arrays: the name at index 2 maps to
				// zjid[2].
				currSelectID = TaskConfigure.zjid[count];
				if (saveHaoGan.ContainsKey(currSelectID))
				{
					// Refills the box with the pending value, so reselecting a role shows what was
					// stored for it.
					haoganInput.text = (int)saveHaoGan[currSelectID] + string.Empty;
				}
				break;
			}
			count++;
		}
	}
	
	/// <summary>
	/// 添加好感度作弊属性（先进行存放，点确认时才添加好感）
	/// </summary>
	public void AddHaoGan()
	{
		//更改对应的角色属性
		if (haoganInput.text != string.Empty && currSelectID >= 0 && isIntNum(haoganInput.text))
		{
			// isIntNum accepts only digits, so a minus sign is rejected; a digit string beyond int
			// range makes int.Parse throw.
			int haogan = int.Parse(haoganInput.text);
			//传参数类型和ID
			if (currSelectID != -1)
			{
				bool isAlterHash = false;

				//再添加前看列表中是否有相同的角色
				for (int i = 0; i < saveHaoGan.Count; i++)
				{
					// An existing entry for the role is overwritten; otherwise the value is added
					// as a new entry below.
					if (saveHaoGan.ContainsKey(currSelectID))
					{
						isAlterHash = true;
						saveHaoGan[currSelectID] = haogan;
						break;
					}
				}
				
				if (!isAlterHash)
					saveHaoGan.Add(currSelectID, haogan);
			}
		}
	}

	/// <summary>
	/// 确认后获取要添加的角色好感数据
	/// </summary>
	/// <returns>The role affection data.</returns>
	public Hashtable GetRoleHaoGan()
	{
		return saveHaoGan;
	}

	/// <summary>
	/// 判断文本框输入的是否是数字
	/// </summary>
	/// <returns><c>true</c>, if int nump was ised, <c>false</c> otherwise.</returns>
	/// <param name="_string">String.</param>
	bool isIntNum(string _string)
	{
		char _char;
		// Returns false at the first non-digit character; char.IsDigit also accepts Unicode
		// decimal digits outside 0-9.
		for (int i = 0; i < _string.Length; i++)
		{
			_char = _string[i];
			if (!char.IsDigit(_char))//不是数字
				return false;
        }
        // Empty input passes the loop untouched, so it is rejected here: "" gives false and "25"
        // gives true.
        if (_string == string.Empty)
            return false;

        return true;
    }

    public void InitData()
    {
        haoganTiShiLa.text = string.Empty;
        // Assumes the popup holds at least one name, since items[0] is read directly.
        haoganduListObj.selection = haoganduListObj.items[0];
        haoganInput.text = string.Empty;
        saveHaoGan.Clear();
    }
}
