/*
 * Moves an object linearly from one position to another, adding a diagonal wobble scaled by
 * offset. The wobble peaks mid-tween and fades to nearly zero at the end.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Drop")]
public class TweenDrop : UITweener
{
    const float amplitude = 5f;
    const float TwoPi = Mathf.PI * 2f;

    public Vector3 from;
    public Vector3 to;
    public int offset;

    Transform mTrans;

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public Vector3 position { get { return cachedTransform.localPosition; } set { cachedTransform.localPosition = value; } }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float powerter = 0.5f * factor;
        float scale = factor;
        // Adding 0.001 avoids dividing by zero at factor 0. At factor 0.5, the sine is about 1 and
        // the decay is 2^-2.5, so power is about 0.88, or an 88-unit shift with offset 100. At
        // factor 1, the shift is about 0.05.
        float frequancy = factor + 0.001f;
        float power = amplitude * Mathf.Pow(2, -10 * powerter) * Mathf.Sin(powerter * scale * TwoPi / frequancy);
        cachedTransform.localPosition = from * (1f - factor) + to * factor + new Vector3(power * offset, power * offset, 0f);
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenDrop Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenDrop comp = UITweener.Begin<TweenDrop>(go, duration);
        // The tween starts from the current local position.
        comp.from = comp.position;
        comp.to = pos;

        // A zero or negative duration snaps straight to the target and disables the tween.
        if (duration <= 0)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
