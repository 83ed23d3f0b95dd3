/*
 * Animates a window in and out. Awake records each background block's resting position and an
 * off-screen start for it. Show undoes earlier hide tweens, claims the shared current-window slot,
 * fades in widgets, slides blocks in and bounces elements down. Hide shrinks and spins the window
 * away and, if it is current, drains the background fill and frees the slot. Update finishes a
 * Show once the timer it armed has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardTween : ShowHideTweener {
	public GameObject[] BackgroundBlocks;
	public GameObject[] FadeElements;
	public GameObject[] TweenDownElements;

	Vector3[] startPostion;
	Vector3[] tweenPostion;
	private List<UITweener> HideTweeners = new List<UITweener>();

	void Awake(){
		int lenght = BackgroundBlocks.Length;
		startPostion = new Vector3[lenght];
		tweenPostion = new Vector3[lenght];
		for (int i = 0; i < lenght; i++)
			startPostion[i] = BackgroundBlocks[i].transform.localPosition;
		for (int i=0; i< startPostion.Length; i++)
			tweenPostion[i] = startPostion[i] + new Vector3(-1400, 170 - i*70, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// tmr is zero until Show arms it, so this runs once per Show, after Clocks.time passes the
		// armed value, and then sends OnShow.
		if (tmr > 0 && tmr < Clocks.time) {
			tmr = 0;
			foreach(UITweener t in HideTweeners) {
				t.StopAllCoroutines();
				t.Reset();
			}
			transform.localScale = Vector3.one;
			transform.localRotation = Quaternion.identity;
			SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
		}
	}

	long tmr = 0;
	static UITweener.OnFinished fn; 
	public override void Show() {
		tmr = Clocks.time + 1;
		foreach(UITweener t in HideTweeners) {
			t.Reset();
		}
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		// Only the first window to open turns on the shared background fill.
		if(!GUID.currentWindow) {
			GUID.instance.BgFill.gameObject.SetActive(true);
			GUID.instance.blackScreen = true;
		}
		GUID.currentWindow = gameObject;

		for (int i=0; i<FadeElements.Length; i++) {
			if (FadeElements[i].activeSelf)
				foreach(UIWidget widget in FadeElements[i].GetComponentsInChildren<UIWidget>()) {
					widget.alpha = 0;
					TweenAlpha alpha = TweenAlpha.Begin(widget.gameObject, 0.5f, 1);
					alpha.from = 0;
					alpha.delay = 0.5f;
				}
		}

		for (int i=0; i<BackgroundBlocks.Length; i++) {
			TweenPosition pos = TweenPosition.Begin(BackgroundBlocks[i], 0.4f, startPostion[i]);
			pos.from = tweenPostion[i];
			pos.method = UITweener.Method.EaseOut;
		}
		for (int i=0; i<TweenDownElements.Length; i++) {
			float rnd = Random.value;
			// One random value sets both duration and drop height: rnd 0.5 gives a 0.45 second
			// tween from 150 units above.
			TweenPosition pos = TweenPosition.Begin(TweenDownElements[i] , 0.3f + 0.3f * rnd, TweenDownElements[i].transform.localPosition);
			pos.from = TweenDownElements[i].transform.localPosition + new Vector3(0, 100 + 100 * rnd, 0);
			pos.delay = 0.5f;
			pos.method = UITweener.Method.BounceIn;
		}
	}

	public override void Hide() {
		HideTweeners.Clear();
		TweenScale sc = TweenScale.Begin(gameObject, 1f, new Vector3(0.1f, 0.1f, 0.1f));
		sc.method = UITweener.Method.EaseIn;
		HideTweeners.Add(sc);
		// Quaternion (0,0,1,0) is a half turn about z; OnHide is sent to this object when it ends.
		TweenRotation rot = TweenRotation.Begin(gameObject, 1f, new Quaternion(0, 0, 1, 0));
		rot.method = UITweener.Method.EaseIn;
		rot.callWhenFinished = "OnHide";
		rot.eventReceiver = gameObject;
		HideTweeners.Add(rot);
		// Only the current window drains the fill; its callback restores it and clears the slot so
		// the next Show turns it on again.
		if(GUID.currentWindow == gameObject) {
			Transform Bg = GUID.instance.BgFill.transform;
			TweenAmount amount = TweenAmount.Begin(Bg.gameObject, 0.7f, 0);
			amount.from = 1;
			amount.onFinished = delegate(UITweener tween) {
				GUID.instance.BgFill.fillAmount = 1;
				GUID.instance.BgFill.gameObject.SetActive(false);
				GUID.instance.blackScreen = false;
				GUID.currentWindow = null;
			};
			HideTweeners.Add(amount);
		}
	}
}
