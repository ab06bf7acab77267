/*
 * Patrols between t1 and t2 on top of AIPath. On reaching a point it idles for five seconds, then
 * walks to the other point. Outside code can halt or resume it with stopPath and startPath.
 */
using UnityEngine;
using System.Collections;

public class FBPatrol : AIPath
{	
	public Transform t1;
	public Transform t2;
	private Vector3 lastPos; 
	private Animation animations;
	public float sleepVelocity = 0.4f;
	public float AnimationSpeed = 1f;
	
	public void Start () {
		tr = transform;
		target = t2;
		animations = gameObject.animation;
		HandleAnimation("xingzou", true);
		
		// These seed AIPath's point fields with the current position before base Start and Update
		// run.
		finalPoint = tr.position; 
		finalFlag = true;
		calcPoint = tr.position; 
		
		base.Start();
		base.Update();
	}
	
	public override void OnTargetReached () {
		// Only a real arrival within endReachedDistance pauses the patrol. The target switches to
		// t2 when its name is exactly T1, otherwise to t1.
		if (Vector3.Distance(target.position, tr.position) < endReachedDistance) {
			StartCoroutine("HandleOnTarget");
			canMove = false;
			canSearch = false;
			if (target.name == "T1") {
				target = t2;
			} else {
				target = t1;
			}
		}
	}
	
	/// <summary>
	/// The wait re-enables moving and searching, even if stopPath was called during it.
	/// </summary>
	public IEnumerator HandleOnTarget() {
		HandleAnimation("wuliao", true);
		yield return new WaitForSeconds(5f);
		canMove = true;
		canSearch = true;
		HandleAnimation("xingzou", true);
	}
	
	public void HandleAnimation(string ani, bool isLoop = false) {
		// The clip speed is set on each play. Without isLoop, the previous wrap mode is kept.
		animation[ani].speed = AnimationSpeed;
		animations.Play(ani);
		if (isLoop) animations.wrapMode = WrapMode.Loop;
	}
	
	public void stopPath() {
		canMove = false;
		canSearch = false;
		animations.Play("jingjie");
		animations.wrapMode = WrapMode.ClampForever;
	}
	
	public void startPath() {
		canMove = true;
		canSearch = true;
		HandleAnimation("xingzou", true);
	}
}
