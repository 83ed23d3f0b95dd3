/*
 * Show animation for a menu: it dims every child UIWidget to alpha 0.3 and tweens it back, and
 * slides Arrow and Container up from below. Whichever ends first, either slide's OnComplete or a
 * one-second timer in Update, runs tweenComplete, which snaps alpha and positions to the values
 * saved at start and sends OnShow. The working flag blocks a second Show and lets that finish run
 * once; Hide does nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class SeedMenuTween : ShowHideTweener
{
	bool working= false;
	
	float tm = 0;
	
	public Transform Arrow;
	
	Vector3 arrowPos;
	
	public Transform Container;
	
	Vector3 contPos;
	
	/// <summary>
	/// Original alpha per widget, indexed in GetComponentsInChildren order; tweenComplete relies on
	/// finding the same widgets in the same order.
	/// </summary>
	float[] widgetsAlpha;
	
	void Update()
	{
		if (working && tm > 0)
		{
			tm -= Time.deltaTime;
			if (tm <= 0)
				tweenComplete();
		}
	}
	
	public override void Show()
	{
		if (!working)
		{
			working = true;
			arrowPos = Arrow.localPosition;
			contPos = Container.localPosition;
			// Fallback timer: if neither OnComplete fires within one second, Update finishes the
			// show.
			tm = 1;
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(); // all UI Widgets
			this.widgetsAlpha = new float[widgets.Length];
			for (int i=0; i<widgets.Length; ++i)
			{
				Color clr = widgets[i].color;
				this.widgetsAlpha[i] = clr.a;
				// The target colour is captured before alpha is lowered, so the tween runs from
				// 0.3 back to the original alpha.
				HOTween.To(widgets[i], 0.7f, new TweenParms().Prop("color", clr));
				clr.a = 0.3f;
				widgets[i].color = clr;
			}
			// From starts the arrow 100 units lower and eases it back up to its current position.
			HOTween.From(Arrow, 0.6f, new TweenParms().Prop("localPosition", Arrow.localPosition + new Vector3(0, -100, 0))
				.Ease(EaseType.EaseOutBack).OnComplete(()=>
			{
				if (working)
					tweenComplete();
			}));
			HOTween.From(Container, 0.5f, new TweenParms().Prop("localPosition", Container.localPosition + new Vector3(0, -70, 0))
				.Ease(EaseType.EaseOutBack).OnComplete(()=>
			{
				if (working)
					tweenComplete();
			}));
		}
	}
	
	void tweenComplete()
	{
		// Clearing working and tm first makes the other OnComplete callback and the timer skip a
		// second finish.
		working = false;
		tm = 0;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(); // all UI Widgets
		for (int i=0; i<widgets.Length; ++i)
		{
			Color clr = widgets[i].color;
			clr.a = this.widgetsAlpha[i];
			widgets[i].color = clr;
		}
		Arrow.transform.localPosition = this.arrowPos;
		Container.localPosition = this.contPos;
		SendMessage("OnShow",SendMessageOptions.DontRequireReceiver);
	}
	
	public override void Hide()
	{
	}
}
