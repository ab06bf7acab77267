/*
 * Shows one row per teammate: InitAwake registers each child row under the digit that ends its
 * name and hides them all, and Display fills rows 0 to count-1 from the minor status list and
 * hides the rest.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIMinorInfo : MonoBehaviour
{
	private Hashtable teammateList = new Hashtable();

	public void InitAwake()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			// Only the last character is parsed, so a name ending in "2" gets key 2 and keys range
			// from 0 to 9.
			int key = int.Parse(child.name.Substring(child.name.Length - 1, child.name.Length - (child.name.Length - 1)));
			OneTeammateData component = child.GetComponent<OneTeammateData>();
			component.InitAwake();
			this.teammateList.Add(key, component);
		}
		this.ClearData(0);
	}

	public void Display()
	{
		ArrayList minorStatus = Main.actorMgr.GetMinorStatus();
		if (minorStatus == null)
		{
			return;
		}
		this.ClearData(minorStatus.Count);
		for (int i = 0; i < minorStatus.Count; i++)
		{
			RoleStatus i_rs = minorStatus[i] as RoleStatus;
			// Rows must exist for keys 0 to count-1, or a missing row is null and this throws.
			OneTeammateData oneTeammateData = (OneTeammateData)this.teammateList[i];
			oneTeammateData.AddDataToList(i_rs);
		}
	}

	/// <summary>
	/// Shows rows whose key is below index and hides the others; 0 hides every row.
	/// </summary>
	private void ClearData(int index)
	{
		for (int i = 0; i < this.teammateList.Count; i++)
		{
			OneTeammateData oneTeammateData = (OneTeammateData)this.teammateList[i];
			oneTeammateData.gameObject.SetActive(i < index);
		}
	}
}
