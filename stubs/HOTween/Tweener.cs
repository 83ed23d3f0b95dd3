// Stand-in for the HOTween tween library: running tweens (Tweener) and timelines of tweens (Sequence).
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
		void Kill();
	}

	/// <summary>
	/// What Tweener and Sequence share: loops, play state, completion and kill.
	/// </summary>
	public abstract class TweenComponent : IHOTweenComponent
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool playing = true;
		internal bool killed;
		internal float elapsed;
		internal Core.TweenDelegate.TweenCallback onComplete;
		internal Action<TweenEvent> onCompleteWParms;

		public bool isComplete { get; private set; }

		/// <summary>
		/// Length of the whole tween, delay and all loops included; infinite when it loops for ever.
		/// </summary>
		internal abstract float fullDuration { get; }

		/// <summary>
		/// Puts the tween at pTime of its own timeline (delay included).
		/// </summary>
		internal abstract void Seek(float pTime);

		internal abstract bool TargetDestroyed();

		public void Play()
		{
			playing = true;
			HOTween.Add(this);
		}

		/// <summary>
		/// Stops the tween where it is, without its completion callback.
		/// </summary>
		public void Kill()
		{
			killed = true;
		}

		/// <summary>
		/// Advances by pDelta seconds; at the end the tween leaves the running ones and its callbacks run.
		/// </summary>
		internal void Advance(float pDelta)
		{
			elapsed += pDelta;
			if (elapsed < fullDuration)
			{
				Seek(elapsed);
				return;
			}
			Seek(fullDuration);
			isComplete = true;
			HOTween.Remove(this);
			RunCallbacks();
		}

		internal void RunCallbacks()
		{
			if (onComplete != null)
				onComplete();
			if (onCompleteWParms != null)
				onCompleteWParms(new TweenEvent(this));
		}

		internal static int LoopCount(int pLoops)
		{
			return pLoops < 0 ? -1 : Math.Max(pLoops, 1);
		}
	}

	public class Tweener : TweenComponent
	{
		class PropTween
		{
			public PropertyInfo property;
			public FieldInfo field;
			public object start;
			public object end;
		}

		internal readonly object target;
		readonly float duration;
		readonly float delay;
		readonly EaseType easeType;
		readonly List<PropTween> props = new List<PropTween>();
		bool started;

		internal Tweener(object pTarget, float pDuration, TweenParms pParms, bool pFrom)
		{
			target = pTarget;
			duration = pDuration;
			delay = pParms.delay;
			easeType = pParms.easeType;
			loops = LoopCount(pParms.loops);
			loopType = pParms.loopType;
			onComplete = pParms.onComplete;
			onCompleteWParms = pParms.onCompleteWParms;
			foreach (KeyValuePair<string, object> prop in pParms.props)
			{
				PropTween p = Find(prop.Key);
				if (pFrom)
				{
					// From: the given value is the start, the current value the end.
					p.start = prop.Value;
					p.end = Get(p);
					Set(p, p.start);
				}
				else
					p.end = prop.Value;
				props.Add(p);
			}
			started = pFrom;
		}

		PropTween Find(string pName)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				PropertyInfo property = t.GetProperty(pName, flags);
				if (property != null && property.CanRead && property.CanWrite)
					return new PropTween { property = property };
				FieldInfo field = t.GetField(pName, flags);
				if (field != null)
					return new PropTween { field = field };
			}
			throw new ArgumentException("HOTween: " + target.GetType().Name + " has no property or field " + pName);
		}

		object Get(PropTween p)
		{
			return p.property != null ? p.property.GetValue(target) : p.field.GetValue(target);
		}

		void Set(PropTween p, object pValue)
		{
			if (p.property != null)
				p.property.SetValue(target, pValue);
			else
				p.field.SetValue(target, pValue);
		}

		internal override float fullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : delay + loops * duration; }
		}

		internal override bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return o == null && !ReferenceEquals(o, null);
		}

		internal override void Seek(float pTime)
		{
			float t = pTime - delay;
			if (t < 0f)
				return;
			if (!started)
			{
				// A To tween starts from the values the target has when its delay is over.
				started = true;
				foreach (PropTween p in props)
					p.start = Get(p);
			}
			int loop;
			float f;
			if (duration <= 0f)
			{
				loop = loops < 0 ? 0 : loops - 1;
				f = 1f;
			}
			else
			{
				if (loops >= 0 && t > loops * duration)
					t = loops * duration;
				loop = (int)(t / duration);
				f = (t - loop * duration) / duration;
				if (loop > 0 && f <= 0f && loops >= 0 && loop >= loops)
				{
					// The very end of the last loop.
					loop--;
					f = 1f;
				}
			}
			float position;
			if (loop % 2 == 0 || loopType == LoopType.Restart)
				position = Easing.Ease(easeType, f);
			else if (loopType == LoopType.Yoyo)
				position = Easing.Ease(easeType, 1f - f);
			else
				position = 1f - Easing.Ease(easeType, f);
			foreach (PropTween p in props)
				Set(p, Interpolate.Value(p.start, p.end, position));
		}
	}

	/// <summary>
	/// A timeline of tweeners: each runs at its place, the whole restarts for each loop, and each
	/// tweener's own completion callback runs at its end in every loop.
	/// </summary>
	public class Sequence : TweenComponent
	{
		class Item
		{
			public float start;
			public Tweener tweener;
			public bool done;
		}

		readonly List<Item> items = new List<Item>();
		float duration;
		int loop;

		public Sequence(SequenceParms pParms)
		{
			loops = LoopCount(pParms.loops);
			playing = false;
		}

		public void Insert(float pTime, Tweener pTweener)
		{
			// From now on the tweener runs only under this sequence's timeline.
			HOTween.Remove(pTweener);
			items.Add(new Item { start = pTime, tweener = pTweener });
			duration = Math.Max(duration, pTime + pTweener.fullDuration);
		}

		public void Append(Tweener pTweener)
		{
			Insert(duration, pTweener);
		}

		internal override float fullDuration
		{
			get { return loops < 0 ? float.PositiveInfinity : loops * duration; }
		}

		internal override bool TargetDestroyed()
		{
			foreach (Item item in items)
				if (item.tweener.TargetDestroyed())
					return true;
			return false;
		}

		internal IEnumerable<Tweener> tweeners
		{
			get
			{
				foreach (Item item in items)
					yield return item.tweener;
			}
		}

		internal override void Seek(float pTime)
		{
			if (duration <= 0f)
				return;
			while (true)
			{
				float loopEnd = (loop + 1) * duration;
				Place(Math.Min(pTime, loopEnd) - loop * duration);
				if (pTime < loopEnd || (loops >= 0 && loop + 1 >= loops))
					return;
				// Next loop: every tweener goes back to its start, the earliest ones last.
				loop++;
				for (int i = items.Count - 1; i >= 0; i--)
				{
					items[i].done = false;
					if (!items[i].tweener.killed)
						items[i].tweener.Seek(0f);
				}
			}
		}

		void Place(float pTime)
		{
			foreach (Item item in items)
			{
				float t = pTime - item.start;
				if (item.done || item.tweener.killed || t < 0f)
					continue;
				item.tweener.Seek(t);
				if (t >= item.tweener.fullDuration)
				{
					item.done = true;
					item.tweener.RunCallbacks();
				}
			}
		}
	}
}
