using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// Pops the quest window in and out with a scale tween and dims the shared background only for the
/// first window shown.
/// </summary>
public class QuestWindowTween : ShowHideTweener
{
    List<Holoville.HOTween.Tweener> HideTweeners = new List<Holoville.HOTween.Tweener>();

    public override void Show() 
    {
        // Kills unfinished hide tweens so a pending hide cannot shrink the window or clear the
        // background after it is shown again; a fade stopped half-way leaves the background
        // see-through, so it is made opaque again.
        foreach(var tween in HideTweeners)
        {
            if (!tween.isComplete)
                tween.Kill();
        }
        GUID.instance.BgFill.color = UnityEngine.Color.white;

        // Only the first open window turns the background fill on; a window replacing another
        // keeps the dimming already in place.
        if (GUID.currentWindow == null)
        {
            UIFilledSprite fill = GUID.instance.BgFill;
            fill.gameObject.SetActive(true);
            GUID.instance.blackScreen = true;
        }

        GUID.currentWindow = gameObject;

        // Starts from a tiny scale rather than zero so EaseOutBack can overshoot past one and
        // settle.
        transform.localScale = new UnityEngine.Vector3(0.01f,0.01f,0.01f);

        HOTween.To(transform, 0.7f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one)
            .Ease(Holoville.HOTween.EaseType.EaseOutBack).OnComplete(delegate{ SendMessage("OnShow", UnityEngine.SendMessageOptions.DontRequireReceiver); }));
    }

    public override void Hide() 
    {
        // A hide still running is stopped, so only this one's tweens end the hiding.
        foreach(var tween in HideTweeners)
            tween.Kill();
        HideTweeners.Clear();

        // Fades the background only if this window owns it, so hiding a window that was replaced
        // leaves the new one's dimming alone.
        if (GUID.currentWindow == gameObject)
        {
            HideTweeners.Add(HOTween.To(GUID.instance.BgFill, 0.65f, new TweenParms().Prop("color", new UnityEngine.Color(1f, 1f, 1f, 0f))
                .Ease(Holoville.HOTween.EaseType.EaseInOutCirc)));
        }

        HideTweeners.Add(HOTween.To(transform, 0.65f, new TweenParms().Prop("localScale", new UnityEngine.Vector3(0.01f, 0.01f, 0.01f))
            .Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(delegate
            {
                // Resets the scale to one after hiding so the object is full size before the next
                // Show shrinks it.
                transform.localScale = UnityEngine.Vector3.one;

                // Restores opaque white because the fade left alpha at zero, also when another
                // window was shown meanwhile and now keeps the background on.
                GUID.instance.BgFill.color = UnityEngine.Color.white;

                if (GUID.currentWindow == gameObject)
                {
                    GUID.instance.BgFill.gameObject.SetActive(false);
                    GUID.instance.blackScreen = false;
                    GUID.currentWindow = null;
                }
               
                SendMessage("OnHide", UnityEngine.SendMessageOptions.DontRequireReceiver);
            })));  
    }
}
