/*
 * Show grows the object to full scale with an overshoot ease. Hide runs a short shrink tween
 * looped twice in yoyo mode, then sends OnHide to the object's scripts, with no error if none
 * handles it.
 */
using UnityEngine;
using Holoville.HOTween;

public class HOGameTween : ShowHideTweener {
	public HOGameTween () {}
	
	public override void Show() {
		HOTween.To(transform,0.5f,
				new TweenParms()
					.Prop("localScale", Vector3.one)
					.Ease(EaseType.EaseOutBack)
		);
	}


	public override void Hide() {		
		HOTween.To(gameObject.transform,0.2f,
				new TweenParms()
					.Prop("localScale", new Vector3(0.005f,0.005f,0.005f))
					.Ease(EaseType.EaseOutBack)
					.Loops(2,LoopType.YoyoInverse)
					.OnComplete(delegate () {
						SendMessage("OnHide",SendMessageOptions.DontRequireReceiver);
		    })
		);
	}	
}
