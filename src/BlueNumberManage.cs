/*
 * Shows an integer as a row of digit sprites under TargetParent. Awake creates TotalNumber sprites
 * once, and CreateNumSprite reuses them: it hides the unused tail and asks the parent's UIGrid to
 * lay out the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlueNumberManage : MonoBehaviour {
	//只支持8位数字！
	public const int TotalNumber = 8;
	//目标父物体
	public GameObject TargetParent;

	UIGrid MyGrid;

	List<UISprite> spList = new List<UISprite>();
 
	/// <summary>
	/// Indexed by digit value, so digit d is drawn with ImgName[d].
	/// </summary>
	string []ImgName = new string[]{ "zd_43", "zd_34", "zd_35", "zd_36", "zd_37", "zd_38", "zd_39", "zd_40","zd_41","zd_42"};

  
		 
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
 

	void Awake()
	{
		for (int i = 0; i < TotalNumber; i++)
		{ 
			//创建图片
            UIAtlas ua = Resources.Load("UIResource/FightAtlas/FightImages", typeof(UIAtlas)) as UIAtlas;
			UISprite go = NGUITools.AddSprite(TargetParent, ua, ImgName[i]);
			go.name = i + "s";
			//自动大小
			go.MakePixelPerfect();
			//深度 ，以便能遮住那个绷着的网。
			go.depth = i + 60;
			spList.Add(go);
		} 
	}

	//创造数字图片
	public void CreateNumSprite(int index)
	{ 
		//数字转换成字符串。
		string indexString = index.ToString();

		//先清除现有图片。
		ClearNumSprite(indexString.Length);

		// Example: 305 fills sprites 0–2 with ImgName[3], ImgName[0] and ImgName[5], and the other
		// five stay hidden. The number must be non-negative and have at most TotalNumber digits.
		for (int i = 0; i < indexString.Length; i++)
		{ 
			//截取字符串对应索引下的字符串。
			string substring = indexString[i].ToString();
			//转换成数字
			int substringIndex = int.Parse(substring);
			// 找到对应的图片sprite，选择图片
			UISprite sp = spList[i];
			sp.spriteName = ImgName[substringIndex];
			sp.MakePixelPerfect();
			sp.enabled = true;
		}
		//设置UIGrid排序
		TargetParent.GetComponent<UIGrid>().repositionNow = true;

	}

	//清除图片（效率会高点）
	void ClearNumSprite(int index)
	{
		int num = 1;
		foreach (UISprite item in spList)
		{
			if (num > index)
			{
				item.enabled = false;
			}  
			num++;
		}
	}

}
