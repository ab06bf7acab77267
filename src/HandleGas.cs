/*
 * Shows and hides the E_DiGongpendu child on a timer, playing GasSound each time it is shown.
 */
using UnityEngine;
using System.Collections;

public class HandleGas : MonoBehaviour {
	Transform tr;
	Transform gas;
	Vector3 gasPos;// 毒雾位置
	float i = 1;
	public bool WaitTime = false;// 等待时间
	public int OpenTime = 5;// 开毒时间
	public AudioClip GasSound;// 毒雾声音
	
	// Use this for initialization
	void Start () {
		tr = transform;
		gas = tr.FindChild("E_DiGongpendu");
		gasPos = gas.localPosition;
		gas.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		// An exact match works because i is only ever reset to the literal 1. With OpenTime 5, i
		// climbs from 1 to 5 in about 4 seconds, so the gas flips about every 4 seconds.
		if(i == 1)
		{
			StartCoroutine(OpenOrCloseGas());
		}
		
		if(i < OpenTime)
		{
			i += Time.deltaTime;
		}
		else
		{
			i = 1;
		}
	}
	
	IEnumerator OpenOrCloseGas()
	{
		if(WaitTime == true)
		{
			// With WaitTime set, each flip lands OpenTime - 1 seconds later, which is one counting
			// cycle.
			yield return new WaitForSeconds(OpenTime - 1);
		}
		
		yield return null;
		
		if(gas.gameObject.activeSelf)
		{
			gas.gameObject.SetActive(false);
		}
		else
		{
			if(GasSound != null)
			{
				audio.PlayOneShot(GasSound);
			}
			gas.gameObject.SetActive(true);
		}
	}
}
