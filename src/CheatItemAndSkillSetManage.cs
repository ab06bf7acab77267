/*
 * Reads an item ID and a count from two text inputs for a debug panel. InitAwake finds the inputs
 * and resets them, and each getter turns its text into a number, returning 0 when the text is
 * empty or holds any non-digit.
 */
using UnityEngine;

public class CheatItemAndSkillSetManage : MonoBehaviour 
{
	UIInput idInput;
	UIInput numInput;
	
	public void InitAwake()
	{
		idInput = transform.Find("SkillInput").GetComponent<UIInput>();
		numInput = transform.Find("SkillNumInput").GetComponent<UIInput>();
		InitData();
	}
	
	void Start()
	{
		idInput.defaultText = string.Empty;
		numInput.defaultText = string.Empty;
	}
	
	public void InitData()
	{
		idInput.text = string.Empty;
		// The count defaults to 1, so an ID can be used without typing a count.
		numInput.text = "1";
	}
	
	/// <summary>
	/// 获取物品ID
	/// </summary>
	public int GetItemID()
	{
		int id = 0;
		// Non-numeric text such as "12a" yields 0 instead of throwing.
		if (isIntNum(idInput.text))
			id = int.Parse(idInput.text);

		return id;
	}
	
	/// <summary>
	/// 获取物品数量
	/// </summary>
	/// <returns>The item number.</returns>
	public int GetItemNum()
	{
		int num = 0;
		if (isIntNum(numInput.text))
			num = int.Parse(numInput.text);

		return num;
	}

	/// <summary>
	/// 判断文本框输入的是否是数字
	/// </summary>
	/// <returns><c>true</c>, if int nump was ised, <c>false</c> otherwise.</returns>
	/// <param name="_string">String.</param>
	bool isIntNum(string _string)
	{
		char _char;
		for (int i = 0; i < _string.Length; i++)
		{
			_char = _string[i];
			if (!char.IsDigit(_char))//不是数字
				return false;
        }
        if (_string == string.Empty)
            return false;

        return true;
    }
}
