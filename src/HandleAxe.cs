/*
 * Runs a blade trap: a player-controlled actor entering the trigger plays AxeHurtSound and drops
 * the dg_zhadao child, and leaving the trigger raises it again. The callbacks only set axeDown and
 * axeUp, and FixedUpdate moves the blade, with downComplete recording that the drop has finished.
 * HandleAxeHurt.canHurt is cleared when a drop ends and set again once the blade is back up, so
 * the blade cannot kill while rising.
 */
using UnityEngine;

public class HandleAxe : MonoBehaviour {
	Transform tr;
	Transform axe;//斧头
	float axeStartPos_Y;// 斧头起始坐标
	float axeEndPos_Y;// 斧头结束坐标
	
	bool downComplete = false;// 落下完成
	bool axeDown = false;// 斧头下砍
	bool axeUp = false;// 斧头抬起

	public float AxeDownSpeed = 50;// 斧头下砍速度
	public float AxeUpSpeed = 10;// 斧头抬起速度
	public AudioClip AxeHurtSound;// 斧头伤害声音
	HandleAxeHurt axHurt;// 伤害脚本

	// Use this for initialization
	void Start () {
		tr = transform;
		axe = tr.FindChild("dg_zhadao");
		axeStartPos_Y = axe.localPosition.y;
		// The blade drops 8.8 units below its resting height.
		axeEndPos_Y =  axeStartPos_Y - 8.8f;
		axHurt = axe.GetComponent<HandleAxeHurt>();// 获取斧头伤害脚本
	}

	// Update is called once per frame
	void FixedUpdate () {
		if(axeDown)
		{
			DownAxe();
		}
		
		if(axeUp)
		{
			UpAxe();
		}
	}
	
	void DownAxe()
	{
		// 落下
		if(axe.localPosition.y >= axeEndPos_Y && !downComplete)
		{
			axe.Translate(Vector3.back*Time.deltaTime*AxeDownSpeed);
		}
		else
		{
			downComplete = true;
			axeDown = false;
			axHurt.canHurt = false;
		}
	}
	
	void UpAxe()
	{
		// 抬起
		if(axe.localPosition.y <= axeStartPos_Y && downComplete)
		{
			axe.Translate(Vector3.forward*Time.deltaTime*AxeUpSpeed);
		}
		else
		{
			// Reached once the blade is back above its start, or at once if the drop has not
			// finished, which discards that raise request.
			downComplete = false;
			axeUp = false;
			axHurt.canHurt = true;
		}
	}
	
	// 碰撞
	void OnTriggerEnter(Collider obj)
	{
		if(obj.GetComponent<ActorComponent>() == null)
		{
			return;
		}
		
		if(obj.GetComponent<ActorComponent>().GetActor() == null)
		{
			return;
		}
        
		if(obj.GetComponent<ActorComponent>().GetActor().IsBeControlled() == false)
		{
			return;
		}
        
		if(AxeHurtSound != null)
        {
			audio.PlayOneShot(AxeHurtSound);
        }
        
        axeDown = true;
	}
	
	// 碰撞
	void OnTriggerExit(Collider obj)
	{
		if(obj.GetComponent<ActorComponent>() == null)
		{
			return;
		}
		
		if(obj.GetComponent<ActorComponent>().GetActor() == null)
		{
			return;
		}
		
		if(obj.GetComponent<ActorComponent>().GetActor().IsBeControlled() == false)
		{
			return;
		}
		
		axeUp = true;
	}
}
