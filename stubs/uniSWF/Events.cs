// Stand-in for the uniSWF movie-clip library: events (CEvent) and the listener lists of clips.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.events
{
	public class CEvent
	{
		public const string COMPLETE = "complete";

		public readonly string type;

		public CEvent(string pType)
		{
			type = pType;
		}
	}

	/// <summary>
	/// Keeps listeners by event type. A clip's COMPLETE listeners are called when a sprite-sheet
	/// animation on the object of the listener's component ends (see DispatchOn).
	/// </summary>
	public class EventDispatcher
	{
		static readonly List<EventDispatcher> listening = new List<EventDispatcher>();

		readonly List<KeyValuePair<string, Action<CEvent>>> listeners = new List<KeyValuePair<string, Action<CEvent>>>();

		public void addEventListener(string pType, Action<CEvent> pListener)
		{
			listeners.Add(new KeyValuePair<string, Action<CEvent>>(pType, pListener));
			if (!listening.Contains(this))
				listening.Add(this);
		}

		public void removeAllEventListeners(string pType)
		{
			listeners.RemoveAll(l => l.Key == pType);
			if (listeners.Count == 0)
				listening.Remove(this);
		}

		/// <summary>
		/// Calls, on every clip, the listeners of pEvent.type that belong to a component of pObject.
		/// Listeners of destroyed components are dropped.
		/// </summary>
		internal static void DispatchOn(GameObject pObject, CEvent pEvent)
		{
			List<Action<CEvent>> calls = new List<Action<CEvent>>();
			foreach (EventDispatcher dispatcher in listening.ToArray())
			{
				dispatcher.listeners.RemoveAll(l => l.Value.Target is Component && (Component)l.Value.Target == null);
				if (dispatcher.listeners.Count == 0)
					listening.Remove(dispatcher);
				foreach (KeyValuePair<string, Action<CEvent>> l in dispatcher.listeners)
				{
					Component owner = l.Value.Target as Component;
					if (l.Key == pEvent.type && owner != null && owner.gameObject == pObject)
						calls.Add(l.Value);
				}
			}
			foreach (Action<CEvent> call in calls)
				call(pEvent);
		}
	}
}
