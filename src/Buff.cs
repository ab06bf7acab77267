/*
 * Represents one active effect on an actor and converts it to and from the serializable BuffStatus
 * record. CreateArchive stores the remaining duration and the remaining wait until the next tick
 * as offsets from Time.time. LoadArchive rebuilds absolute start times from those offsets against
 * the current clock, so time spent while saved does not count. BuffArchive groups the records for
 * saving.
 */
using UnityEngine;
using System.Collections;

//Buff
public class Buff
{
	public BuffInfo buffInfo;
	public ArrayList	arrBuffObj;
	public int nValue = 0;
	public float fCreateTime = 0;
	public float fExecTime = 0;
	public Actor srcActor = null;
	
	//----------------
	//接口
	//----------------
	public bool CreateArchive( BuffStatus i_buffStatus )
	{
		if( buffInfo == null ) return false;
		
		i_buffStatus.nBuffID = buffInfo.nID;
		i_buffStatus.nValue = nValue;
		i_buffStatus.fLeftTime = buffInfo.fTime - ( Time.time - fCreateTime );
		i_buffStatus.fLeftExecTime = buffInfo.nInterval - ( Time.time - fExecTime );
		if( srcActor != null )
		{
			i_buffStatus.nSrcActorID = srcActor.GetID();
			i_buffStatus.strActorName = srcActor.GetName();
		}
		
		return true;
	}
	
	public bool LoadArchive( BuffStatus i_buffStatus )
	{
		buffInfo = Main.dataMgr.buffData.GetBuffInfo( i_buffStatus.nBuffID );
		if( buffInfo == null ) return false;
		
		nValue = i_buffStatus.nValue;
		// Example: fTime 10 and fLeftTime 7, loaded at Time.time 20, give fCreateTime 17, so the
		// buff expires at 27.
		fCreateTime = Time.time - ( buffInfo.fTime - i_buffStatus.fLeftTime );
		fExecTime = Time.time - ( buffInfo.nInterval - i_buffStatus.fLeftExecTime );
		srcActor = Main.actorMgr.GetActor( i_buffStatus.nSrcActorID, i_buffStatus.strActorName );
		
		return true;
	}
}


[System.Serializable]
public class BuffStatus
{
	public int	nBuffID;
	
	public int	nValue;
	
	public float fLeftTime;
	
	public float fLeftExecTime;
	
	public int	nSrcActorID;
	public string strActorName = string.Empty;
}

[System.Serializable]
public class BuffArchive
{
	public System.Collections.Generic.List< BuffStatus > buffList = new System.Collections.Generic.List<BuffStatus>();
}
