// Stand-in for the Unity engine: coroutines (an IEnumerator stepped by the engine loop, resumed after
// `yield return null`, WaitForSeconds, WaitForEndOfFrame, a WWW, a nested Coroutine or IEnumerator).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Resumes once this many seconds of game time (scaled) have passed.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	// Resumes at the end of the current frame, after every Update and LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		MonoBehaviour m_Owner;
		IEnumerator m_Routine;
		object m_Wait;
		float m_ResumeTime;
		int m_Frame;
		bool m_Done;

		Coroutine()
		{
		}

		// Runs the routine up to its first yield at once, as the engine does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			m_Frame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (m_Done)
				return;
			if (!more)
			{
				Stop();
				foreach (Coroutine waiter in s_Running.ToArray())
					if (waiter.m_Wait == this && !waiter.m_Done)
						waiter.Step();
				return;
			}
			object wait = m_Routine.Current;
			if (wait is IEnumerator)
				wait = Start(m_Owner, (IEnumerator)wait);
			m_Wait = wait;
			if (wait is WaitForSeconds)
				m_ResumeTime = Time.time + ((WaitForSeconds)wait).m_Seconds;
		}

		internal void Stop()
		{
			m_Done = true;
			s_Running.Remove(this);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Running.ToArray())
				if (ReferenceEquals(c.m_Owner, owner))
					c.Stop();
		}

		internal static void Clear()
		{
			s_Running.Clear();
		}

		// Resumes what is due: at the end of the frame those waiting for it, otherwise the others whose wait is over.
		// What yielded in this frame waits at least for the next (but for the end of this frame).
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_Running.ToArray())
			{
				if (c.m_Done)
					continue;
				object wait = c.m_Wait;
				bool due;
				if (wait is WaitForEndOfFrame)
					due = endOfFrame;
				else if (endOfFrame || c.m_Frame == Time.frameCount)
					due = false;
				else if (wait is WaitForSeconds)
					due = Time.time >= c.m_ResumeTime;
				else if (wait is WWW)
				{
					((WWW)wait).WaitUntilDone();
					due = true;
				}
				else if (wait is Coroutine)
					due = ((Coroutine)wait).m_Done;
				else
					due = true;
				if (due)
					c.Step();
			}
		}
	}
}
