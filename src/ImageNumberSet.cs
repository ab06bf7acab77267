/*
 * Shows whole numbers as digit sprites on child objects named "ImgNum0", "ImgNum1" and so on.
 * InitAwake fills one of two tables, keyed by the number in each child's name: the countdown table
 * when this object is named "DaoJiShiUI", the normal table otherwise. It then hides every digit.
 * SetShowNumber draws into the normal table and SetDaoJiShi into the countdown table, and each
 * first shows only as many slots as the number has digits.
 */
using UnityEngine;
using System.Collections;

public class ImageNumberSet : MonoBehaviour 
{
	Hashtable numUIs = new Hashtable();
	Hashtable daojishiUI = new Hashtable();
	/// <summary>
	/// Sprite names indexed by digit value, so numNameList[3] is the sprite for the digit 3.
	/// </summary>
	string[] numNameList = {"zd_65","zd_56","zd_57","zd_58","zd_59","zd_60","zd_61","zd_62","zd_63",
		"zd_64"};//0-9

	/// <summary>
	/// Fixed local positions for countdown digits, one array per digit count, chosen in
	/// InitDaoJiShiUI.
	/// </summary>
	Vector3[] threePosList = {new Vector3(5.5f,-20,-110), new Vector3(12.5f,-20,-110),
		new Vector3(19.5f,-20,-110)};
	
	Vector3[] twoPosList = {new Vector3(7.5f,-20,-110), new Vector3(14.5f,-20,-110)};

	Vector3[] onePosList = {new Vector3(11.5f,-20,-110)};

	public void InitAwake(bool isSetPos = false)
	{
		if (transform.name == "DaoJiShiUI")
		{
			//更新UI需要的个数
			for (int i = 0; i < transform.childCount; i++)
			{
				// Children must be named ImgNum0 up to ImgNum(n-1) to be found by this lookup.
				Transform trans = transform.Find("ImgNum" + i);
				// The text after the 6-character "ImgNum" prefix becomes the key, so "ImgNum2"
				// gives 2.
				int num = int.Parse(trans.name.Substring(6, trans.name.Length - 6));
				daojishiUI.Add(num, trans.GetComponent<UISprite>());
				
				// Forces z to -110, the same depth as the fixed countdown positions.
				if (isSetPos)
					trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -110);
			}
			//初始化数量
			InitDaoJiShiUI(0);
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform trans = transform.Find("ImgNum" + i);
				int num = int.Parse(trans.name.Substring(6, trans.name.Length - 6));
				numUIs.Add(num, trans.GetComponent<UISprite>());
				
				if (isSetPos)
					trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -110);
			}
			//初始化数量
			InitNumUI(0);
		}
	}

	/// <summary>
	/// 设置显示数字
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetShowNumber(int index)
	{
		//只有一个数字的时候，直接显示，不需要逆置
		if (index <= 1)
		{
			// Values of 1 and below show no digits at all.
			InitNumUI(0);
			return;
		}

		//数字转换成字符串
		string str = index + string.Empty;
		InitNumUI(str.Length);
		int j = 0;
		// Slot order is reversed: for 123, the first character "1" goes to slot 2 and "3" goes to
		// slot 0, so slot 0 holds the last digit.
		for (int i = str.Length - 1; i >= 0 ; i--)
		{
			 int num = int.Parse(str[j].ToString());
			// Assumes the number has no more digits than there are slots.
			UISprite sp = (UISprite)numUIs[i];
			sp.spriteName = numNameList[num];
			sp.MakePixelPerfect();
			j++;
		}
	}

	/// <summary>
	/// 初始化UI，显示隐藏
	/// </summary>
	/// <param name="index">Index.</param>
	public void InitNumUI(int index)
	{
		//可能出现多个复活点 多个世界BOSS UI没清掉的情况
		for (int i = 0; i < numUIs.Count; i++)
		{
			UISprite sp = (UISprite)numUIs[i];
			if (i < index)
				sp.gameObject.SetActive(true);
			else
				sp.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 设置倒计时显示数字
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetDaoJiShi(int index)
	{
		if (index <= 0)
		{
			// Zero or below hides every countdown digit.
			InitDaoJiShiUI(0);
			return;
		}

		string str = index + string.Empty;
		InitDaoJiShiUI(str.Length);
		// Unlike SetShowNumber, slots follow reading order: for 45, slot 0 shows 4 and slot 1
		// shows 5.
		for (int i = 0; i < str.Length; i++)
		{
			int num = int.Parse(str[i].ToString());
			UISprite sp = (UISprite)daojishiUI[i];
			sp.spriteName = numNameList[num];
			sp.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 初始化倒计时UI
	/// </summary>
	/// <param name="index">Index.</param>
	public void InitDaoJiShiUI(int index)
	{
		//坐标赋值.
		Vector3[] vector3 = new Vector3[0];
		
		// Only counts 1 to 3 have positions; any other count keeps the empty array.
		if (index == 1)
			vector3 = onePosList;
		else if (index == 2)
			vector3 = twoPosList;
		else if (index == 3)
			vector3 = threePosList;

		//可能出现多个复活点 多个世界BOSS UI没清掉的情况
		for (int i = 0; i < daojishiUI.Count; i++)
		{
			UISprite sp = (UISprite)daojishiUI[i];

			if (i < index)
			{
				sp.transform.localPosition = vector3[i];
				sp.gameObject.SetActive(true);
			}
			else
				sp.gameObject.SetActive(false);
		}
	}
}
