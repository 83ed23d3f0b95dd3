// Stand-in for the Unity engine: GameObject (components, active state through the hierarchy, tags and
// layers, component look-up, messages by method name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf;
		Transform m_Transform;

		/// <summary>
		/// Any string can be stored as the tag in this stub, unlike Unity, which throws when a tag
		/// is set that is not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			m_Name = name;
			m_ActiveSelf = active;
			m_Transform = new Transform();
			Attach(m_Transform);
			EngineLoop.Register(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour)
				EngineLoop.Register((MonoBehaviour)c);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				// A destroyed object reads as inactive here, where Unity would throw a
				// MissingReferenceException instead.
				if (m_Destroyed)
					return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			// On a destroyed object SetActive silently does nothing in this stub, unlike Unity,
			// which throws a MissingReferenceException when a destroyed GameObject is used.
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			m_ActiveSelf = value;
			UpdateActivation(this);
		}

		// After a change of active state or parent: Awake, OnEnable and OnDisable for the whole subtree, parents first.
		internal static void UpdateActivation(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
				if (!c.m_Destroyed)
					c.ActivationChanged();
			foreach (Transform child in go.transform.m_Children.ToArray())
				UpdateActivation(child.gameObject);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)CreateInstance(componentType);
			Attach(c);
			if (activeInHierarchy)
				c.ActivationChanged();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// By class name.
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type)
					return c;
			return null;
		}

		// This object, then its children depth first; active objects only.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components)
				if (c is T)
					found.Add((T)(object)c);
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.gameObject, includeInactive, found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, true, options);
		}

		// Calls the method of that name (any access, static too) on every script of an active object.
		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Deliver(string methodName, object value, bool hasValue)
		{
			bool received = false;
			if (!activeInHierarchy)
				return false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && Messages.Send(mb, methodName, value, hasValue))
					received = true;
			}
			return received;
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		// The same on this object and every active object below it.
		void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in GetComponentsInChildren<Transform>(false))
				if (t.gameObject.Deliver(methodName, value, hasValue))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			List<GameObject> all = new List<GameObject>();
			foreach (Transform t in GetComponentsInChildren<Transform>(true))
				all.Add(t.gameObject);
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour)
						((MonoBehaviour)c).Disable();
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour)
						((MonoBehaviour)c).SendDestroy();
			m_Transform.Detach();
			foreach (GameObject go in all)
				go.Forget();
		}

		// Marks this object and its components destroyed and drops it from the world (no messages).
		internal void Forget()
		{
			foreach (Component c in m_Components)
				c.Forget();
			m_Components.Clear();
			m_Destroyed = true;
			EngineLoop.Unregister(this);
		}
	}
}
