// Stand-in for the NGUI UI library (2.x-era API): UITweener, the base of the tweens. A tween runs
// in Update over `duration` seconds after `delay`, shaped by `method`, and when a run ends it calls
// onFinished and sends callWhenFinished to eventReceiver, once.
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	float mSign = 1f;
	bool mStarted = false;
	float mStartTime = 0f;

	float amountPerSecond { get { return (duration > 0f ? 1f / duration : 1000f) * mSign; } }

	// Protected so that the engine finds it on the subclasses.
	protected void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;

		mFactor += amountPerSecond * Time.deltaTime;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mSign = -mSign;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mSign = -mSign;
			}
		}

		if (style == Style.Once && ((mSign > 0f && mFactor >= 1f) || (mSign < 0f && mFactor <= 0f)))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Off before the callbacks, so a callback that starts the tween again keeps it running.
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Applies the tween at the given point (0 to 1), shaped by the method.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	float Ease(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case Method.EaseOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
			case Method.BounceIn: return Bounce(t);
			case Method.BounceOut: return 1f - Bounce(1f - t);
		}
		return t;
	}

	/// <summary>
	/// Rises as a falling ball does, landing at 1 with three shrinking bounces.
	/// </summary>
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}

	/// <summary>
	/// Runs the tween towards its end (forward) or its start.
	/// </summary>
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Back to the point the current direction starts from, applied at once; the delay counts again.
	/// </summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = (mSign < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>
	/// Runs back from where the tween is, or forward if it is at the start.
	/// </summary>
	public void Toggle()
	{
		mSign = (mFactor > 0f) ? -mSign : 1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// The T on the object (added if missing), set to run once forward from the start over
	/// `duration`, with no callbacks, and enabled.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
