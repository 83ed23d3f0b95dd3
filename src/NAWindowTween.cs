/*
 * Animates a window in and out with HOTween and manages the shared backdrop: the first window
 * shown turns BgFill on, and only the window recorded in GUID.currentWindow fades and releases it.
 * Hide ends by sending OnHide to the window's own scripts.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class NAWindowTween : ShowHideTweener
{
	private List<Tweener> HideTweeners = new List<Tweener>();
	public override void Show()
	{
		// Unfinished hide tweens are killed so their end cannot hide the window shown again, and
		// a backdrop fade stopped half-way is made opaque again.
		foreach (Tweener item in HideTweeners)
			if (!item.isComplete)
				item.Kill();
		GUID.instance.BgFill.color = Color.white;
		if (!GUID.currentWindow)
		{
			var screen = GUID.instance.BgFill;
			screen.gameObject.SetActive(true);
			GUID.instance.blackScreen = true;
		}
		GUID.currentWindow = gameObject;

		this.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		HOTween.To(this.transform, 0.7f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
	}

	public override void Hide()
	{
		// Tweens from an earlier hide are dropped from tracking, so Show kills only the latest
		// ones.
		HideTweeners.Clear();

		if (GUID.currentWindow == gameObject)
		{
			Color col = new Color(1f, 1f, 1f, 0f);
			HideTweeners.Add(HOTween.To(GUID.instance.BgFill, 0.65f, new TweenParms().Prop("color", col).Ease(EaseType.EaseInOutCirc)));
		}

		HideTweeners.Add(HOTween.To(this.transform, 0.65f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInBack).OnComplete(()=>
		{
			// Scale returns to 1 so the hidden object is full size if activated without Show.
			transform.localScale = new Vector3(1f, 1f, 1f);
			if (GUID.currentWindow == gameObject)
			{
				GUID.instance.BgFill.color = Color.white;
				GUID.instance.BgFill.gameObject.SetActive(false);
				GUID.instance.blackScreen = false;
				GUID.currentWindow = null;
			}
			SendMessage("OnHide");
		})));
	}
}
