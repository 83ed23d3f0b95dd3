// Stand-in for the HOTween tween library: tween settings (TweenParms, SequenceParms), ease and loop kinds,
// the callback delegates and the callback argument.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseOutQuad,
		EaseInOutQuad,
		EaseInBack,
		EaseOutBack,
		EaseInOutCirc,
		EaseInExpo
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		YoyoInverse
	}

	/// <summary>
	/// Argument of a completion callback that takes one: the tween that ended.
	/// </summary>
	public class TweenEvent
	{
		public readonly IHOTweenComponent tween;

		internal TweenEvent(IHOTweenComponent pTween)
		{
			tween = pTween;
		}
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Core.TweenDelegate.TweenCallback onComplete;
		internal Action<TweenEvent> onCompleteWParms;

		/// <summary>
		/// Tweens the property or field pName of the target to pEndValue.
		/// </summary>
		public TweenParms Prop(string pName, object pEndValue)
		{
			props.Add(new KeyValuePair<string, object>(pName, pEndValue));
			return this;
		}

		public TweenParms Ease(EaseType pEase)
		{
			easeType = pEase;
			return this;
		}

		public TweenParms Delay(float pDelay)
		{
			delay = pDelay;
			return this;
		}

		/// <summary>
		/// pLoops -1 loops for ever.
		/// </summary>
		public TweenParms Loops(int pLoops, LoopType pLoopType)
		{
			loops = pLoops;
			loopType = pLoopType;
			return this;
		}

		public TweenParms OnComplete(Core.TweenDelegate.TweenCallback pFunction)
		{
			onComplete = pFunction;
			return this;
		}

		/// <summary>
		/// The callback with the TweenEvent argument. Generic so that an anonymous method written
		/// without a parameter list (delegate { ... }) only fits the parameterless overload above.
		/// </summary>
		public TweenParms OnComplete<T>(Action<T> pFunction) where T : TweenEvent
		{
			onCompleteWParms = e => pFunction((T)e);
			return this;
		}
	}

	public class SequenceParms
	{
		internal int loops = 1;

		/// <summary>
		/// pLoops -1 loops for ever. A sequence always restarts from its beginning (the game only
		/// asks for LoopType.Restart).
		/// </summary>
		public SequenceParms Loops(int pLoops, LoopType pLoopType)
		{
			loops = pLoops;
			return this;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
