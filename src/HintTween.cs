/*
 * Fades every child widget in over 0.4 s on Show and out on Hide. Hide also runs a 0.4 s transform
 * tween to the current localPosition, which does not move anything; its completion sends OnHide,
 * which Hint handles by deactivating itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class HintTween : ShowHideTweener
{
    override public void Show()
    {
        // A hide still running is stopped, so its end cannot send OnHide to the hint shown again.
        foreach (Tweener t in HOTween.GetTweenersByTarget(transform, false))
            t.Kill();
        UIWidget[] widgetes = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgetes)
        {
            foreach (Tweener t in HOTween.GetTweenersByTarget(widget, false))
                t.Kill();
            // Alpha is zeroed first, so every show fades in from transparent.
            widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, 0);
            HOTween.To(widget, 0.4f, new TweenParms().Prop("color", new Color(widget.color.r, widget.color.g, widget.color.b, 1)).Ease(EaseType.EaseInExpo));
        }
    }


    override public void Hide()
    {
        UIWidget[] widgetes = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgetes)
        {
            HOTween.To(widget, 0.4f, new TweenParms().Prop("color", new Color(widget.color.r, widget.color.g, widget.color.b, 0)));
        }
        HOTween.To(transform, 0.4f, new TweenParms().Prop("localPosition", transform.localPosition).OnComplete(delegate() { SendMessage("OnHide", SendMessageOptions.DontRequireReceiver); }));
    }
}
