/*
 * Show fades every child widget from alpha 0.3 to 1 and scales the object up from 0.01 to full
 * size over 0.5 seconds, with an overshoot ease. Hide does nothing.
 */
using Holoville.HOTween;
using UnityEngine;

public class TimeBarTween : ShowHideTweener
{
    public override void Show()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            w.color = new Color(w.color.r, w.color.g, w.color.b, 0.3f);
            // The callback runs once per widget tween, so OnShow is sent once for each child
            // widget.
            HOTween.To(w, 0.5f, new TweenParms().Prop("color", new Color(w.color.r, w.color.g, w.color.b, 1f)).OnComplete(delegate { SendMessage("OnShow", SendMessageOptions.DontRequireReceiver); }));
        }
        transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }

    public override void Hide()
    {
    
    }
}
