/*
 * Show animation that fades each child UIWidget from half-transparent white to white and drops
 * active widgets named Sprite in from 50 units above, each one slightly faster than the last; Hide
 * does nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class TaskMenuTween : ShowHideTweener
{	
	public override void Show()
	{
		Color clr = new Color(1, 1, 1, 0.5f);
		float posdelta = 0;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(); // all UI Widgets
		foreach (UIWidget widget in widgets)
		{
			// Widgets that already have tweens are skipped, so repeated Show calls do not stack
			// tweens.
			if (HOTween.GetTweenersByTarget(widget, false).Count == 0)
			{
				widget.color = clr;
				HOTween.To(widget, 0.5f, new TweenParms().Prop("color", Color.white));
				if (widget.name == "Sprite" && widget.gameObject.activeSelf)
				{
					// Durations shrink by 0.07 per sprite: 0.63, 0.56, 0.49 and so on.
					posdelta += 0.07f;
					HOTween.From(widget.transform, 0.7f - posdelta, new TweenParms().Prop("localPosition", widget.transform.localPosition + new Vector3(0, 50, 0)).Ease(EaseType.EaseOutBack));
				}
			}
		}
	}
	
	public override void Hide()
	{
	}
}
