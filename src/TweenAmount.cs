using UnityEngine;

/// <summary>
/// Tween the filled sprite's amount.
/// </summary>

[AddComponentMenu("NGUI/Tween/Volume")]
public class TweenAmount : UITweener
{
    public float from;
    public float to = 1f;

    UIFilledSprite mSource;

	public UIFilledSprite filledSprite
    {
        get
        {
            // A tweener added without Begin finds the sprite on its own object.
            if (mSource == null) mSource = GetComponent<UIFilledSprite>();
            return mSource;
        }
        set
        {
            mSource = value;
        }
    }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public float amount
    {
        get
        {
            return filledSprite.fillAmount;
        }
        set
        {
            filledSprite.fillAmount = value;
        }
	}

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
		// Linear in the eased factor. From 0 to 1 at factor 0.25, the amount is 0.25.
		amount = from * (1f - factor) + to * factor;
	}

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenAmount Begin(GameObject go, float duration, float targetAmount)
    {
        TweenAmount comp = UITweener.Begin<TweenAmount>(go, duration);
        // The GameObject must carry a UIFilledSprite, because the start value is read from its
        // fillAmount.
        comp.filledSprite = go.GetComponent<UIFilledSprite>();
        comp.from = comp.amount;
        comp.to = targetAmount;

		// A zero or negative duration jumps straight to the target and disables the tweener.
		if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }
}
