/*
 * Slides the dg_damen_04 child door open when a player-controlled actor enters the trigger after
 * team CheckTeamID is dead, and slides it back when that actor leaves. The trigger callbacks only
 * set the doorDown and doorUp request flags. Update does the per-frame movement, running OpenDoor
 * while doorOpenComplete is false and CloseDoor while it is true.
 */
using UnityEngine;

public class HandleAutoDoor : MonoBehaviour {
	
	Transform tr;
	Transform door;
	float doorStartPos_Y;// 门初始y值（门开要运行到的坐标y值）
	float doorEndPos_Y;// 门结束y值（门关要运行到的坐标y值）
	
	bool doorOpenComplete = false;// 门开完
	bool doorDown = false;// 门落下
	bool doorUp = false;// 门升起
	
	public float DoorUpSpeed = 1;// 门开速度
	public float DoorDownSpeed = 2;// 门关速度
	public	int CheckTeamID = 0;// 要去队伍
	public	int DisplayTeamID = 0;// 门开后显示队伍
	public	AudioClip OpenDoorSound;// 门开的声音
	
	// Use this for initialization
	void Start () {
		tr = transform;
		door = tr.FindChild("dg_damen_04");
		doorStartPos_Y = door.localPosition.y;// 获取门初始y值
		// The open position is six units above the starting height, and closing returns the door
		// to the starting height.
		doorEndPos_Y = doorStartPos_Y + 6;// 门结束y值
	}
	
	// Update is called once per frame
	void Update () {
		if(!doorOpenComplete && doorDown)// 门没开完，门下
		{
			OpenDoor();
		}
		
		// A close request made while the door is still opening waits here until the opening
		// finishes.
		if(doorOpenComplete && doorUp)// 门开完，门还在
		{
			CloseDoor();
		}
	}
	
	// 打开门
	void OpenDoor()
	{
			if(door.localPosition.y <  doorEndPos_Y)
			{
				door.Translate(Vector3.forward*Time.deltaTime*DoorUpSpeed);
			}
			else if(door.localPosition.y >= doorEndPos_Y)
			{
				doorOpenComplete = true;
				doorDown = false;
			}
	}
	
	// 关闭门
	void CloseDoor()
	{
			if(door.localPosition.y >  doorStartPos_Y)
			{
				door.Translate(Vector3.back*Time.deltaTime*DoorDownSpeed);
			}
			else if(door.localPosition.y <= doorStartPos_Y)
			{
				doorOpenComplete = false;
				doorUp = false;
			}
	}
	
	// 碰撞
	void OnTriggerEnter(Collider obj)
	{
		if(obj.GetComponent<ActorComponent>() == null)
			return;
		
		if(obj.GetComponent<ActorComponent>().GetActor().IsBeControlled() == false)
		{
			return;
		}
        
		// If CheckTeamID is left at 0, this door never opens.
		if(CheckTeamID != 0)
		{
			if(Main.actorMgr.IsTeamDead(CheckTeamID))
			{
				if(OpenDoorSound != null)
                {
					audio.PlayOneShot(OpenDoorSound);
        		}
				
				doorDown = true;
			}
		}
		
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
        		
		// The sound plays on every such exit, even when the door never opened.
		if(OpenDoorSound != null)
        {
			audio.PlayOneShot(OpenDoorSound);
        }
		
		if(doorDown || doorOpenComplete)
		{
			doorUp = true;
		}
	}
}
