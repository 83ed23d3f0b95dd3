/*
 * A single icon that hides itself in Awake. The static DoTween shows it and shrinks it from full
 * scale to 0.01 over 0.5 s with EaseInBack, then hides it again when the tween completes. A
 * repeated call kills the running tweener and restarts from scale one. DoTween needs Awake to have
 * set instance first.
 */
using UnityEngine;

public class StoreIcon : MonoBehaviour
{
    private static StoreIcon instance;
    private static Holoville.HOTween.Tweener tweener;
    private static Holoville.HOTween.Core.TweenDelegate.TweenCallback fg;
    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void DoTween()
    {
        instance.gameObject.SetActive(true);
        if (tweener != null)
        {
            Holoville.HOTween.HOTween.Kill(tweener);
        }

        instance.transform.localScale = Vector3.one;
        tweener = Holoville.HOTween.HOTween.To              
            (
                instance.transform,
                0.5f,
                new Holoville.HOTween.TweenParms()
                    .Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))        
                    .Ease(Holoville.HOTween.EaseType.EaseInBack)
                    .OnComplete
                    (
                        delegate()
                        {
                            instance.gameObject.SetActive(false);
                        }
                    )
            );
    }
}
