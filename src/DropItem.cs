/*
 * Animates a dropped item away, then destroys its object.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Count;

    public void DoDrop(Vector3 positionTo, bool moveRight)
    {
        TweenDrop tween = TweenDrop.Begin(gameObject, 2.4f, positionTo);
        tween.method = UITweener.Method.EaseIn;
        // The wobble sign depends on direction: -100 when moving right, otherwise 100, scaling
        // TweenDrop's diagonal offset.
        tween.offset = (moveRight == false) ? 100 : -100;
        tween.eventReceiver = gameObject;
        tween.onFinished = delegate (UITweener tweener)
        {
            // Only a drop that is not moving right calls StoreIcon.DoTween before the item is
            // removed.
            if (moveRight == false)
                StoreIcon.DoTween();

            Destroy(gameObject);
        };
    }

    private void onFinishTweenUse()
    { Destroy(gameObject); }

    public void doUse(Vector3 positionTo)
    {
        // Icon and Count fade to zero over the same 2 seconds as the move, so the item disappears
        // as it arrives.
        TweenAlpha.Begin(Icon.gameObject, 2f, 0f);
        TweenAlpha.Begin(Count.gameObject, 2f, 0f);
        TweenPosition tweenPos = TweenPosition.Begin(gameObject, 2f, positionTo);
        tweenPos.method = UITweener.Method.EaseOut;
        tweenPos.eventReceiver = gameObject;
        tweenPos.onFinished = delegate (UITweener tweener)
        {
            Destroy(gameObject);
        };
    }
}
