// Stand-in for the Unity engine: MonoBehaviour (the game's scripts: Awake, OnEnable, Start, OnDisable,
// OnDestroy at the engine's moments, coroutines) and the call of a script's methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledState; // OnEnable was the last of OnEnable/OnDisable it got

		internal override void ActivationChanged()
		{
			if (gameObject.activeInHierarchy)
			{
				if (!m_Awoken)
				{
					m_Awoken = true;
					Messages.Call(this, "Awake");
				}
				UpdateEnabledState();
			}
			else
			{
				UpdateEnabledState();
				Coroutine.StopAll(this);
			}
		}

		internal override void EnabledChanged()
		{
			UpdateEnabledState();
		}

		void UpdateEnabledState()
		{
			bool on = m_Awoken && m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;
			if (on == m_EnabledState)
				return;
			m_EnabledState = on;
			Messages.Call(this, on ? "OnEnable" : "OnDisable");
		}

		internal void Disable()
		{
			if (!m_EnabledState)
				return;
			m_EnabledState = false;
			Messages.Call(this, "OnDisable");
		}

		internal void SendDestroy()
		{
			if (m_Awoken)
				Messages.Call(this, "OnDestroy");
		}

		internal override void Forget()
		{
			base.Forget();
			Coroutine.StopAll(this);
			EngineLoop.Unregister(this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			Coroutine.StopAll(this);
		}
	}

	// Finds a script's methods by name as the engine does: any access, static too, declared in the script's
	// own classes (not the engine's), with no parameter or one.
	static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static List<MethodInfo> Find(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
							continue;
						List<MethodInfo> list;
						if (!byName.TryGetValue(m.Name, out list))
							byName[m.Name] = list = new List<MethodInfo>();
						list.Add(m);
					}
				}
				s_Methods[type] = byName;
			}
			List<MethodInfo> found;
			byName.TryGetValue(name, out found);
			return found;
		}

		static MethodInfo Pick(List<MethodInfo> methods, int parameters)
		{
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == parameters)
					return m;
			return null;
		}

		// An engine message without an argument (Awake, Update, ...).
		internal static void Call(MonoBehaviour target, string name)
		{
			List<MethodInfo> methods = Find(target.GetType(), name);
			MethodInfo m = methods == null ? null : Pick(methods, 0);
			if (m != null)
				Invoke(target, m, null);
		}

		// False when the script has no method of that name.
		internal static bool Send(MonoBehaviour target, string name, object value, bool hasValue)
		{
			List<MethodInfo> methods = Find(target.GetType(), name);
			if (methods == null)
				return false;
			MethodInfo m = Pick(methods, hasValue ? 1 : 0) ?? Pick(methods, hasValue ? 0 : 1);
			if (m.GetParameters().Length == 1 && !hasValue)
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": it requires 1 parameter but none was given.");
			else
				Invoke(target, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		// Exceptions of the called code are logged and do not reach the caller, as in the engine.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(m.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
		}
	}
}
