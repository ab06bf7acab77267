/*
 * Plain field holder with no behaviour. Its string fields default to empty rather than null, and
 * the blur, focal and aperture fields start with preset values.
 */
using UnityEngine;

public class XiHuData 
{	
	public DataType type;	
	public float distance;
	public Vector3 angle;
	public float time;//触发时间
	public Actor actor;
	public bool isOpen;	// 是否启用
	public string aniName = string.Empty;// 动作
	public string npcName = string.Empty;// npc名称
	public string talkMsg = string.Empty;//浮动对话文字
	public string SoundName = string.Empty;// 声音
	public string cubeName = string.Empty;//设置歼灭区域的名称
	public float maxBlurDis = 1.5f;
	public float focalSize = 0.85f;// 焦距范围
	public float aperture = 10.0f;// 光圈大小
}
