/*
 * Parses a task code typed as three digits, a dash and four digits, then passes both parts to
 * Main.taskMgr as either a finished task or an active one and shows a prompt. InitAwake must run
 * first to find the input, and InitData clears it.
 */
using UnityEngine;

public class CheatTask : MonoBehaviour
{
	private UIInput taskInput;
	
	public void InitAwake()
	{
		taskInput = transform.Find("TaskInput").GetComponent<UIInput>();
	}
	
	public void InitStart()
	{
		taskInput.defaultText = string.Empty;
	}

	/// <summary>
	/// 添加作弊任务
	/// </summary>
	public void StartAddTask(int index = 0)
	{
		// Empty input fails the check silently, while other malformed text shows an error prompt.
		if (TaskIdCheck(taskInput.text))
		{
			//分割数据
			string[] aryTask = taskInput.text.Split('-');
			string tips = string.Empty;

			// index 1 adds the task as already finished; any other value, including the default 0,
			// adds it as a new task.
			if (index == 1)
			{
				//传递进作弊任务
				Main.taskMgr.AddTestFinishTask(aryTask[0], aryTask[1]);
				tips = "添加已完成任务成功!";
			}
			else
			{
				//传递进作弊任务
				Main.taskMgr.AddTestTask(aryTask[0], aryTask[1]);
				tips = "添加任务成功!";
			}

			FightUIInterface.ShowPromptText(tips, (int)PromptTextType.Normal, 2.0f);
		}
		else if (taskInput.text != string.Empty)
			FightUIInterface.ShowPromptText("编辑任务ID错误", (int)PromptTextType.Normal, 2.0f);
	}

	public void InitData()
	{
		taskInput.text = string.Empty;
		InitStart();
	}
	
	/// <summary>
	/// 任务ID检测
	/// </summary>
	/// <returns><c>true</c>, if id check was taskd, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	private bool TaskIdCheck(string id)
	{
		// "101-0001" splits into "101" and "0001" and passes; "101-0001-9" also passes, because
		// only the first two parts are checked; "1011-0001" fails.
		string[] aryTemp = id.Split('-');
		
		//数组内容不能少于2个
		if (aryTemp.Length < 2)
			return false;

		//任务ID为3位数字
		if (aryTemp[0].Length != 3 || !isIntNum(aryTemp[0]))
		{
			return false;
		}

		string fenduanStr = aryTemp[1];

		//分段ID为4位数字
		if (fenduanStr.Length != 4 || !isIntNum(fenduanStr))
		{
			return false;
		}
		
		if (id == string.Empty)
			return false;
		
		return true;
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
