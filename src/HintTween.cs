using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Fades all child widgets over 0.4 s.
/// </summary>
public class HintTween : ShowHideTweener
{
    override public void Show()
    {
        // A hide still running is stopped, so its end cannot send OnHide to the hint shown again.
        foreach (Tweener t in HOTween.GetTweenersByTarget(transform, false))
            t.Kill();
        UIWidget[] widgetes = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget res in widgetes)
        {
            foreach (Tweener t in HOTween.GetTweenersByTarget(res, false))
                t.Kill();
            // Alpha is set to 0 before tweening, so every show starts from transparent.
            res.color = new Color(res.color.r, res.color.g, res.color.b, 0);
            HOTween.To(res, 0.4f, new TweenParms().Prop("color", new Color(res.color.r, res.color.g, res.color.b, 1)).Ease(EaseType.EaseInExpo));
        }
    }


    override public void Hide()
    {
        UIWidget[] widgetes = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget res in widgetes)
        {
            HOTween.To(res, 0.4f, new TweenParms().Prop("color", new Color(res.color.r, res.color.g, res.color.b, 0)));
        }
        // This tween moves localPosition to its current value. It acts as a 0.4 s timer whose
        // completion sends OnHide.
        HOTween.To(transform, 0.4f, new TweenParms().Prop("localPosition", transform.localPosition).OnComplete(delegate() { SendMessage("OnHide", SendMessageOptions.DontRequireReceiver); }));
    }
}
