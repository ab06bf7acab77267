/*
 * Manages a grid of buff slots. InitAwake initializes each child OneBuffData and keys it by the
 * number in its name. ShowBuffUIList fills slots in order from a list of BuffStatus, skipping
 * buffs with no icon and stopping when the slots run out. It then shows the filled slots and hides
 * the rest.
 */
using UnityEngine;
using System.Collections;

public class UIBuffManage : MonoBehaviour 
{
	//存储Buff的队列.
	Hashtable buffUIList = new Hashtable();
	
	public void InitAwake()
	{
		//初始化Buff格子
		for (int i = 0; i < transform.childCount; i++)
		{
			OneBuffData buffData = transform.GetChild(i).GetComponent<OneBuffData>();
			buffData.InitAwake();
			//格子序号存入hash
			int index = int.Parse(buffData.name.Substring(9, buffData.name.Length - 9));
			buffUIList.Add(index, buffData);
		}

		InitBuffUI(0);
	}

	/// <summary>
	/// 初始化Buff数据 0可能是换地图 需要重置.
	/// </summary>
	/// <param name="index">Index.</param>
	private void InitBuffUI(int index)
	{
		//可能出现多个复活点 多个世界BOSS UI没清掉的情况
		for (int i = 0; i < buffUIList.Count; i++)
		{
			OneBuffData data = (OneBuffData)buffUIList[i];
			
			if (i < index)
				data.gameObject.SetActive(true);
			else
			{
				//因为释放的物体可能是复活或者BOSS 鼠标摸着的时候就释放，所以会出现关闭不了的现象
				if (data.GetBuffData().isShowTip && Main.stateMgr.getCurrState() != GameStateManager.GameState.UI)
				{
					BuffTipManage.OnHoverShowTip(false, null);
					data.GetBuffData().isShowTip = false;
				}
				
				data.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 加载Buff图标List
	/// </summary>
	public void ShowBuffUIList(System.Collections.ArrayList arrBuff)
	{
		// null leaves the current slots unchanged, while an empty list hides them all.
		if (arrBuff == null)
			return;
		
		//最多放5个Buff
		int currCount = 0;
		
		for (int i = 0; i < arrBuff.Count; i++)
		{
			//Buff格子已满
			if (currCount >= buffUIList.Count)
				break;

			//获取一个Buff
			BuffStatus oneBuff = (BuffStatus)arrBuff[i];
			
			BuffInfo info = Main.dataMgr.buffData.GetBuffInfo(oneBuff.nBuffID);
			//如果Buff的图标为空 就不显示
			if (info.szIcon == string.Empty)
				continue;
			
			//每个UI添加
			OneBuffData buffObj = (OneBuffData)buffUIList[currCount];
			buffObj.AddDataToUI(oneBuff);
			
			//增加Buff格子UI
			currCount++;
		}
		
		//设染格子数量
		InitBuffUI(currCount);
	}
}
