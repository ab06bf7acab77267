/*
 * Loads buff definitions from a DataTable and indexes them by ID. ReadData appends one BuffInfo
 * per row to allBuffers and skips zero IDs. Init must run afterwards to fill the private table,
 * because GetBuffInfo consults only that table and returns null before Init or for an unknown ID.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data;
using UnityEngine;

/// <summary>
/// Pairs an attribute type with a percentage.
/// </summary>
[System.Serializable]
public class BuffEffectSrc
{
	public AttributeType eType;
	public int nPercent;
}

[System.Serializable]
public class BuffInfo
{
	public int nID;
	public string szName;
	public string szIcon;
	public string szTips;
	public string szAction;
	public string szParticle;
	public ParticleSite eParticleSite;
	public BuffType1 eType1;
	public BuffType2 eType2;
	public BuffType3 eType3;
	public float fTime;
	public int nInterval;
	public AttributeType eAttributeType;
	public BuffActionType eActionType;
	public int nConstantValue;
	public BuffEffectSrcObjectType eSrcObjectType;
    public AttributeType eSrcAttributeType;
    public int nSrcAttributePercent;
	public RadianceTargetType eRadianceTarget;
	public int nRadianceRadius;
	public int nRadianceBuffID;
	public int nRadianceRate;

	/// <summary>
	/// Consumes the row's first 22 columns in this fixed order. Text fields are taken with ToString
	/// and numeric ones through GameData readers, so the column order must match the table exactly.
	/// </summary>
	public void getData(object[] data)
	{
		int i = 0;
		nID = GameData.ReadInt(data[i++]);
		szName = data[i++].ToString();
		szIcon = data[i++].ToString();
		szTips = data[i++].ToString();
		szAction = data[i++].ToString();
		szParticle = data[i++].ToString();
		eParticleSite = (ParticleSite)GameData.ReadInt(data[i++]);
		eType1 = (BuffType1)GameData.ReadInt(data[i++]);
		eType2 = (BuffType2)GameData.ReadInt(data[i++]);
		eType3 = (BuffType3)GameData.ReadInt(data[i++]);
		fTime = GameData.ReadFloat(data[i++]);
		nInterval = GameData.ReadInt( data[i++]);
		eAttributeType = (AttributeType)(GameData.ReadInt(data[i++]));
		eActionType = (BuffActionType)(GameData.ReadInt(data[i++]));
		nConstantValue = GameData.ReadInt(data[i++]);
		eSrcObjectType = (BuffEffectSrcObjectType)(GameData.ReadInt(data[i++]));
		eSrcAttributeType = (AttributeType)(GameData.ReadInt(data[i++]));
		nSrcAttributePercent = GameData.ReadInt(data[i++]);
		eRadianceTarget = (RadianceTargetType)GameData.ReadInt(data[i++]);
		nRadianceRadius = GameData.ReadInt(data[i++]);
		nRadianceBuffID = GameData.ReadInt(data[i++]);
		nRadianceRate = GameData.ReadInt(data[i++]);
	}
}

[System.Serializable]		//Buff类
public class BuffData : ScriptableObject
{
	public List<BuffInfo> allBuffers = new List<BuffInfo>();
	/// <summary>
	/// Maps nID to BuffInfo and is filled only by Init.
	/// </summary>
	private Hashtable htBuff = new Hashtable();

	public void ReadData(DataTable i_dtData)
	{
		for (int i = 0; i < i_dtData.Rows.Count; ++i)		//按行遍历
		{
			DataRow dr = i_dtData.Rows[i];
			BuffInfo info = new BuffInfo();
			info.getData(dr.ItemArray);
			if (info.nID == 0)
			{
				continue;
			}
			allBuffers.Add(info);
		}
	}

	public void Init()
	{
		foreach(BuffInfo info in allBuffers)
		{
			
			if (info.nID == 0)
			{
				continue;
			}
			// Unlike AIData, this keeps one entry per ID: a repeated nID makes Hashtable.Add
			// throw, and a second Init call throws on the first ID.
			htBuff.Add(info.nID, info);
		}
	}

	public BuffInfo GetBuffInfo( int nID )		//从buffData读出此序列BuffInfo
	{
		if (!htBuff.Contains(nID))
		{
			return null;
		}
		BuffInfo info = (BuffInfo)htBuff[nID];
		return info;
	}

}
