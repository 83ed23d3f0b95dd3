// Stand-in for the HOTween tween library: the HOTween entry points and the hidden object whose Update
// advances every running tween with the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<TweenComponent> running = new List<TweenComponent>();
		static Core.TweenRunner runner;

		/// <summary>
		/// Tweens the properties named in pParms from their current values to the given ones, starting at once.
		/// </summary>
		public static Tweener To(object pTarget, float pDuration, TweenParms pParms)
		{
			Tweener tweener = new Tweener(pTarget, pDuration, pParms, false);
			Add(tweener);
			return tweener;
		}

		/// <summary>
		/// Sets the properties named in pParms to the given values now and tweens them back to their current ones.
		/// </summary>
		public static Tweener From(object pTarget, float pDuration, TweenParms pParms)
		{
			Tweener tweener = new Tweener(pTarget, pDuration, pParms, true);
			Add(tweener);
			return tweener;
		}

		/// <summary>
		/// Stops the tween without its completion callback; returns how many tweens were stopped.
		/// </summary>
		public static int Kill(Tweener pTweener)
		{
			if (pTweener.killed || pTweener.isComplete)
				return 0;
			pTweener.Kill();
			return 1;
		}

		/// <summary>
		/// The running tweeners of pTarget (with pIncludeNestedTweens also those inside sequences).
		/// </summary>
		public static List<Tweener> GetTweenersByTarget(object pTarget, bool pIncludeNestedTweens)
		{
			List<Tweener> result = new List<Tweener>();
			foreach (TweenComponent tween in running)
			{
				if (tween.killed)
					continue;
				Tweener tweener = tween as Tweener;
				if (tweener != null && tweener.target == pTarget)
					result.Add(tweener);
				Sequence sequence = tween as Sequence;
				if (sequence != null && pIncludeNestedTweens)
					foreach (Tweener nested in sequence.tweeners)
						if (!nested.killed && nested.target == pTarget)
							result.Add(nested);
			}
			return result;
		}

		internal static void Add(TweenComponent pTween)
		{
			if (runner == null)
			{
				// No runner yet, or the world it lived in was reset: tweens of that world are gone.
				if (!ReferenceEquals(runner, null))
					running.Clear();
				runner = new GameObject("HOTween").AddComponent<Core.TweenRunner>();
			}
			if (!running.Contains(pTween))
				running.Add(pTween);
		}

		internal static void Remove(TweenComponent pTween)
		{
			running.Remove(pTween);
		}

		internal static void Update(float pDelta)
		{
			// Callbacks may start or kill tweens, so the list is walked on a copy.
			foreach (TweenComponent tween in running.ToArray())
			{
				if (!tween.killed && tween.TargetDestroyed())
					tween.killed = true;
				if (tween.killed)
				{
					running.Remove(tween);
					continue;
				}
				if (tween.playing)
					tween.Advance(pDelta);
			}
		}
	}
}

namespace Holoville.HOTween.Core
{
	/// <summary>
	/// The hidden object that drives all tweens, made on first use.
	/// </summary>
	internal class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update(Time.deltaTime);
		}
	}
}
