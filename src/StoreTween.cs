/*
 * Show and hide animations for a window that shares GUID's background fill. Show stops any
 * unfinished hide tweens, turns on the fill and black screen when no window is current, makes this
 * window current, and scales it from 0.01 to one over 0.7 s before sending OnShow. Hide fades the
 * fill out only if this window is current and shrinks the window over 0.65 s. When that finishes,
 * it restores the scale, clears the fill and current window if this window is still current, and
 * sends OnHide.
 */
using System.Collections.Generic;
using UnityEngine;


public class StoreTween : ShowHideTweener
{
    List<Holoville.HOTween.Tweener> HideTweeners = new List<Holoville.HOTween.Tweener>();
    public override void Show()
    {
        // Stopping unfinished hide tweens keeps an earlier Hide's completion from switching off
        // the fill and clearing currentWindow after the window has reopened.
        foreach (Holoville.HOTween.Tweener tw in HideTweeners)
        {
            if (!tw.isComplete)
            {
                tw.Kill();
            }
        }
        
        if(!GUID.currentWindow)
        {
            UIFilledSprite bgfill = GUID.instance.BgFill;
            bgfill.gameObject.SetActive(true);
            GUID.instance.blackScreen = true;
            GUID.instance.BgFill.color = Color.white;
        }
        GUID.currentWindow = gameObject;
        
        //-- Store animation
        transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        Holoville.HOTween.HOTween.To              (
            transform,
            0.7f,
            new Holoville.HOTween.TweenParms()
                .Prop("localScale", Vector3.one)        
                .Ease(Holoville.HOTween.EaseType.EaseOutBack)
                .OnComplete
                    (
                    delegate(Holoville.HOTween.TweenEvent p_callbackData)
                        {
                            SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
                        }
                    )
            );
    }
    
    public override void Hide()
    {
        HideTweeners.Clear();
        if (GUID.currentWindow == this.gameObject)
        {

            HideTweeners.Add(Holoville.HOTween.HOTween.To(GUID.instance.BgFill, 0.65f, new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Ease(Holoville.HOTween.EaseType.EaseInOutCirc)));
        }
        //-- Store animation
        HideTweeners.Add(Holoville.HOTween.HOTween.To
                  (
                      transform,
                      0.65f,
                      new Holoville.HOTween.TweenParms()
                          .Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))
                          .Ease(Holoville.HOTween.EaseType.EaseInBack)
                          .OnComplete
                              (
                              delegate()
                            {
                                transform.localScale = Vector3.one;
                                if (GUID.currentWindow == this.gameObject)
                                {
                                    GUID.instance.BgFill.gameObject.SetActive(false);
                                    GUID.instance.blackScreen = false;
                                    GUID.currentWindow = null;
                                    // The fade left the fill transparent, so it is reset to white
                                    // for the next window that turns it on.
                                    GUID.instance.BgFill.color = Color.white;
                                }
                                SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
                            }
                              )
                  ));
    }
}
