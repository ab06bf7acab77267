/*
 * Scrolls a credits panel upward with two position tweens. In normal mode the two panels take
 * turns: each moves from 0 to 3723 over 50 seconds, and when one passes 3500, Update starts the
 * other, so the roll keeps going until Close. In game-end mode only the first tween runs, over 225
 * seconds, with a sound, while Update holds the game in the Talking state. When that tween
 * finishes, GameOver closes the window five seconds later.
 */
using UnityEngine;
using LuaInterface;

public class ZhiZuoQunWindow : MonoBehaviour {

	private TweenPosition myTween;
	private TweenPosition myTween2;
	private bool isgameEnd;
	private bool isMoveOne;
	private bool isMoveTwo;
	//设置游戏结束的音乐, 使得点击窗口的时候可以取消播放
	private AudioSource audioData; 
		
	public void InitAwake () {
		transform.localPosition = Vector3.zero;
		transform.Find("TweenAnchor").localPosition = new Vector3(0f , -384f , 0f);
		myTween = transform.Find("TweenAnchor/MovePanel/TweenMoveUI0").GetComponent<TweenPosition>();
		myTween2 = transform.Find("TweenAnchor/MovePanel/TweenMoveUI2").GetComponent<TweenPosition>();
		myTween.eventReceiver = gameObject;
		myTween2.eventReceiver = gameObject;
		myTween2.callWhenFinished = "TwoMoveEnd";

		UILabel nameLabel = myTween.transform.Find("NameLabel0").GetComponent<UILabel>();
		// Removes the localized zhizuoqun-del text from both name labels.
		nameLabel.text = DeleteZhiZuoRen(nameLabel.text);

		UILabel nameLabel2 = myTween2.transform.Find("NameLabel0").GetComponent<UILabel>();
		nameLabel2.text = DeleteZhiZuoRen(nameLabel2.text);
	}

	private string DeleteZhiZuoRen (string mText) {
		return mText.Replace (Localization.Localize("zhizuoqun-del"), string.Empty);
	}

	public void Open(bool isGameEnd) {
		isgameEnd = isGameEnd;
		gameObject.SetActive (true);
		myTween.from = new Vector3(0f, 0f, 0f);
		myTween.to = new Vector3(0f, 3723f, 0f);
		// 3723 units over 50 seconds is about 74 per second; over 225 seconds it is about 17.
		myTween.duration = isgameEnd ? 225f : 50f;
		myTween.Play (true);
		myTween.Reset ();
		//设置回调
		myTween.callWhenFinished = isGameEnd ? "GameOver" : "OneMoveEnd";
		if (!isGameEnd) {
			isMoveOne  = true;
			isMoveTwo = false;
		}
		if (isGameEnd) {
			UnityEngine.Object june = Main.assetMgr.queryConstAsset ("yzhg0618", ABdataType.Sound);
			if (june != null) {
				audioData = NGUITools.PlaySound((AudioClip)june, Main.audioMgr.getAmvienceVolume());
				// Clears the audio manager after the end sound starts; the source is kept so Close
				// or DelayTimeGameOver can stop it.
				Main.audioMgr.Clear ();
			}
		}
	}

	private void OneMoveEnd(TweenPosition pos) {
		//回初始位置
		pos.transform.localPosition = Vector3.zero;
	}

	//第二次运行结束
	private void TwoMoveEnd (TweenPosition pos) {
		pos.transform.localPosition = Vector3.zero;
	}

	void Update () {
		//保证游戏结束的时候, 游戏不会继续运行
		if (isgameEnd && Main.stateMgr.getCurrState () != GameStateManager.GameState.Talking) {
			Main.stateMgr.setCurrState (GameStateManager.GameState.Talking);
		}
		//保证一直来回滚动
		if (isMoveOne) {
			// Starting the second panel at 3500 of 3723 makes the two overlap for the last 223
			// units.
			if (myTween.transform.localPosition.y >= 3500f) {
				myTween2.from = new Vector3(0f, 0f, 0f);
				myTween2.to = new Vector3(0f, 3723f, 0f);
				myTween2.duration = 50f;
				myTween2.Play (true);
				myTween2.Reset ();
				isMoveTwo = true;
				isMoveOne = false;
			}
		}
		if (isMoveTwo) {
			if (myTween2.transform.localPosition.y >= 3500f) {
				myTween.from = new Vector3(0f, 0f, 0f);
				myTween.to = new Vector3(0f, 3723f, 0f);
				myTween.duration = 50f;
				myTween.Play (true);
				myTween.Reset ();
				isMoveOne = true;
				isMoveTwo = false;
			}
		}
	}

	public void Close () {
		gameObject.SetActive (false);
		isMoveOne = false;
		isMoveTwo = false;
		myTween.to = Vector3.zero;
		myTween.from = Vector3.zero;
		myTween2.to = Vector3.zero;
		myTween2.from = Vector3.zero;
		if (audioData != null && audioData.isPlaying) {
			audioData.Stop ();
			audioData = null;
		}
	}

	//游戏结束, 重置UI
	private void GameOver () {
		//由于音乐延时5秒进行, 所以关闭也就延时5秒进行
		Invoke ("DelayTimeGameOver", 5f);
	}

	private void DelayTimeGameOver () {
		// Cancels any pending repeat of this call before closing the window through the UI
		// interface.
		CancelInvoke ("DelayTimeGameOver");
		if (audioData != null && audioData.isPlaying) {
			audioData.Stop ();
			audioData = null;
		}
		FightUIInterface.uiInterface.CloseGameZhiZuoQun ();
	}
}
