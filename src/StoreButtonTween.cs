/*
 * Marks one store tab as selected. The active tab's background goes to depth 21, its target shifts
 * 20 units left, and it bounce-scales in. A deselected tab returns to depth 16 and shifts back
 * right. Pressing an inactive tab broadcasts DisableButton to every tab under the same parent to
 * deselect the current one, and marks itself active on release. setStatus does the same from code,
 * and Store.Awake uses it for the starting page. mActiveTab decides which direction each call may
 * move the tab.
 */
using UnityEngine;

public class StoreButtonTween : MonoBehaviour
{
    /// <summary>
    /// What tween to animate when the mouse hovers over the widget.
    /// </summary>

    public Transform tweenTarget;
    public UISlicedSprite backgroundSprite;

    Vector3 mScale;
    bool mInitDone = false;
    bool mStarted = false;
    bool mHighlighted = false;
    bool mActiveTab = false;

    void Start()
    {
        mStarted = true;
    }

    void OnEnable()
    {
        if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject));
    }

    void OnDisable()
    {
        // Restores the scale captured in Init and stops the tween, so a tab hidden mid-bounce does
        // not keep a partial scale.
        if (tweenTarget != null)
        {
            TweenScale ts = tweenTarget.GetComponent<TweenScale>();

            if (ts != null)
            {
                ts.scale = mScale;
                ts.enabled = false;
            }


        }
    }
    /// <summary>
    /// Runs lazily on first use. If nothing is assigned, it falls back to this transform and to a
    /// child named "Background".
    /// </summary>
    void Init()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = transform;
        if (backgroundSprite == null) backgroundSprite = transform.FindChild("Background").GetComponent<UISlicedSprite>();
        mScale = tweenTarget.localScale;
    }
    public void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (!mInitDone) Init();

            if (!mActiveTab)
            {

                if (isPressed)
                {
                    backgroundSprite.depth = 21;
                    tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x - 20, tweenTarget.localPosition.y, tweenTarget.localPosition.z);
                    // The broadcast also reaches this tab, but mActiveTab is still false here, so
                    // only the previously active sibling undoes its shift.
                    transform.parent.BroadcastMessage("DisableButton");
                }
                else
                {
                    mActiveTab = true;
                    TweenScale ts = TweenScale.Begin(gameObject, 0.7f, Vector3.one);
                    // Starts flat on y and 0.7 narrower, so the tab grows into full size.
                    ts.from = new Vector3(transform.localScale.x - 0.7f, 0, transform.localScale.z);
                    ts.method = UITweener.Method.BounceIn;
                }
            }
        }
    }

    public void setStatus(bool status)
    {
        if (!mInitDone) Init();

        if (status && !mActiveTab)
        {
            backgroundSprite.depth = 21;
            tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x - 20, tweenTarget.localPosition.y, tweenTarget.localPosition.z);
            mActiveTab = true;
            TweenScale ts = TweenScale.Begin(gameObject, 0.7f, Vector3.one);
            ts.from = new Vector3(transform.localScale.x - 0.7f, 0, transform.localScale.z);
            ts.method = UITweener.Method.BounceIn;
        }
        else if (!status && mActiveTab)
        {
            mActiveTab = false;
            backgroundSprite.depth = 16;
            tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x + 20, tweenTarget.localPosition.y, tweenTarget.localPosition.z);
        }
    }

    void OnHover(bool isOver)
    {
        if (enabled)
        {
        }
    }

    void DisableButton()
    {
        if (!mInitDone) Init();

        if (mActiveTab)
        {
            mActiveTab = false;
            backgroundSprite.depth = 16;
            tweenTarget.localPosition = new Vector3(tweenTarget.localPosition.x + 20, tweenTarget.localPosition.y, tweenTarget.localPosition.z);

        }

    }
}
