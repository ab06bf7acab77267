/*
 * Runs a fishing round through one toggle button whose label switches between a cast text and a
 * reel text. Casting plays animations and, after a short coroutine delay, starts the fishing,
 * while Update grows max and redraws bvalue from a gaiLvRang range whenever move is set. Reeling
 * rolls 0–99 for the item and arms yanTime so Update reports the catch half a second later.
 * InitAwake must run first, because the other methods use the label and buttons it finds.
 */
using UnityEngine;
using System.Collections;

public class DiaoYuUIControl : MonoBehaviour
{

	public float tweenTime = 1f;
	CustomOneToZeroTween tween;
	UILabel dy;
	UILabel ts;
	UISprite uisp;
	Transform diaoyuBtn;
	Transform shouganBtn;
	Color Ccolor;
	public float rangMax = 0.2f;
	public float rangMin;
	public float rangMaxSpeed = 0.5f;
	public float rangMinSpeed = 0.5f;
	public float max = 0.2f;
	float bvalue = 0.5f;
	bool stop = true;
	bool move;
	bool yitishi;

	float time;
	float shanggouGailvMin = 8.5f;

	Vector3 cscale;
	float yanTime;

	float playDiaoyuAniTime = 0.24f;

	string kaisichuidiaoTxt = string.Empty;
	string shouganTxt = string.Empty;

	ItemInfo curFishData;



	public void InitAwake ()
	{
		dy = transform.parent.Find ("DiaoYu/Label").GetComponent<UILabel> ();
		kaisichuidiaoTxt = Localization.Localize ("GameTip-chuidiao");
		shouganTxt = Localization.Localize ("GameTip-shougan");
		dy.text = kaisichuidiaoTxt;
		diaoyuBtn = transform.parent.Find ("DiaoYu");
		shouganBtn = transform.parent.Find ("ShouGan");
		shouganBtn.gameObject.SetActive (false);
	}
	
	
	public void PlayTween (float num)
	{
		tween.from = tween.uiSpObj.fillAmount;
		tween.to = num;
		tween.duration = tweenTime;
		tween.Play (true);
		tween.Reset ();
	}

	void finish ()
	{
		if (tween.currTweenNum > 0.82f) {
			stop = true;
			Debug.Log ("YuErMeiLiao");
		}

		if (!stop) {
			move = true;
		}
	}

	void framenum ()
	{
	}

	public void TestPlay ()
	{
	}

	public void DyClick ()
	{
		if (dy.text == shouganTxt) {
			dy.text = kaisichuidiaoTxt;
			int result = Main.fishMgr.GetFishResult ();
			// A -1 result still waits 0.5 s, but curFishData stays null from the cast, so
			// DiaoYuJieGuo reports no catch.
			if (result == -1) {
				yanTime = 0.5f;
			} else {
				yanTime = 0.5f;
				int dyvalue = UnityEngine.Random.Range (0, 100);
				int id = Main.fishMgr.GetFishData (dyvalue);
				curFishData = Main.dataMgr.itemData.GetItemInfo (id);

				if (curFishData == null) {
					Debug.LogError ("not have this Item Id:" + id);
				}
			}

			Main.fishMgr.PlayAni ("shougan");
		} else {
			curFishData = null;
			dy.text = shouganTxt;
			MReSet ();
			move = true;
			stop = false;
			Main.fishMgr.PlayAni ("huigan");
			playDiaoyuAniTime = 0.33f;

			StartCoroutine (PlayDiaoyu());
		}
		if (diaoyuBtn.gameObject.activeSelf) {
			diaoyuBtn.gameObject.SetActive (false);
			shouganBtn.gameObject.SetActive (true);
		} else {
			diaoyuBtn.gameObject.SetActive (true);
			shouganBtn.gameObject.SetActive (false);
		}
	}

	IEnumerator PlayDiaoyu ()
	{
		while (playDiaoyuAniTime >= 0) {
			playDiaoyuAniTime -= Time.deltaTime;
			if (playDiaoyuAniTime <= 0) {
				Main.fishMgr.PlayAni ("diaoyu");
				Main.fishMgr.StartFish ();
			}
			yield return 0;
		}
	}

	public void DiaoYuJieGuo ()
	{
		if (curFishData != null) {
			Main.itemMgr.ObtainItem (curFishData.nID, 1);
			string itemName = GameData.GetItemName (curFishData.szName);
			SendFishTishi (Localization.Localize ("GameTip-diaodao") + " [00ffff]" + itemName + "[-]");
		} else {
			SendFishTishi (Localization.Localize ("GameTip-notdiaodao"));
		}
	}

	public void LiKai ()
	{
		MReSet ();
		dy.text = kaisichuidiaoTxt;
		Main.fishMgr.FinishFish ();
		diaoyuBtn.gameObject.SetActive (true);
		shouganBtn.gameObject.SetActive (false);
	}

	void Update ()
	{
		// DiaoYuJieGuo fires on the frame yanTime drops below zero, and after that the check no
		// longer passes.
		if (yanTime > 0) {
			yanTime -= Time.deltaTime;
			if (yanTime < 0) {
				DiaoYuJieGuo ();
			}
		}


		if (!stop) {
			time += Time.deltaTime;


			// Growth is per frame: with rangMaxSpeed 0.5, max rises 0.000625 a frame up to 0.23,
			// then 0.01 a frame, and is reset to 1 once it passes 1.
			if (max > 1) {
				max = 1;
			} else if (max > 0.23f) {
				max += rangMaxSpeed / 50;
				if (!yitishi) {
					yitishi = true;
				}
			} else {
				max += rangMaxSpeed / 800;
			}
		}

		if (move) {
			gaiLvRang ();
			bvalue = UnityEngine.Random.Range (rangMin, rangMax);
			// Values in (0.7, 0.82] are lifted by 0.2, so 0.75 becomes 0.95 and no drawn value
			// stays just under the 0.82 threshold that finish checks.
			if (bvalue > 0.7f && bvalue <= 0.82f) {
				bvalue += 0.2f;
			}

			move = false;
		}
	}

	public void SendFishTishi (string str)
	{
		// The handler unsubscribes itself when TiShi raises it, so each prompt attaches one
		// one-shot listener.
		Main.uiMgr.TiShi += ShouGanTiShi;
		FightUIInterface.OpenSureSkipStory (str);
		PopUpWindowManage.popObj.OpenStoryPrompt (str);
	}

	public void ShouGanTiShi (bool res)
	{
		Main.uiMgr.TiShi -= ShouGanTiShi;

	}


	void gaiLvRang ()
	{
		// randValue lies in [0, 10), so about 6% of draws give 0.1–0.25, 14% give 0.25–0.35, 5%
		// give 0.6–0.7, and the rest give 0.7001–1.
		float randValue = UnityEngine.Random.value * 10;
		if (randValue > 0 && randValue < 0.6f) {
			rangMax = 0.25f;
			rangMin = 0.1f;
		} else if (randValue >= 0.6f && randValue < 2) {
			rangMax = 0.35f;
			rangMin = 0.25f;
		} else if (randValue >= 2 && randValue < 2.5f) {
			rangMax = 0.7f;
			rangMin = 0.6f;
		} else {
			rangMax = 1;
			rangMin = 0.7001f;
		}

		if (rangMax > max) {
			rangMax = max;
			rangMin = 0;
		}
		// After 30 s, each call lowers the threshold by 0.08 and can override the max cap. On the
		// first such call, a randValue above 8.42 forces the top range.
		if (time > 30) {
			shanggouGailvMin -= 0.08f;
			if (randValue > shanggouGailvMin) {
				rangMax = 1;
				rangMin = 0.7001f;
			}
		}

	}

	void MReSet ()
	{

	}
	
}
