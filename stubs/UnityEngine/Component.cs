// Stand-in for the Unity engine: Component (a part of a GameObject; its name is the object's name) and
// Behaviour (a component that can be enabled and disabled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		internal override string GetName() { return m_GameObject != null ? m_GameObject.m_Name : m_Name; }

		internal override void SetName(string value)
		{
			if (m_GameObject != null)
				m_GameObject.m_Name = value;
			else
				m_Name = value;
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }

		// The object became active or inactive in the hierarchy (or the component was added to an active one).
		internal virtual void ActivationChanged()
		{
		}

		// Takes the saved fields of the original of an Instantiate copy.
		internal virtual void CopyFrom(Component source, Dictionary<object, object> map)
		{
			Type stop = this is MonoBehaviour ? typeof(MonoBehaviour) : this is Behaviour ? typeof(Behaviour) : typeof(Component);
			CopyFields(source, this, GetType(), stop, map);
		}

		internal override void DestroyNow()
		{
			// A Transform is left in place without a word here, while Unity logs an error that a
			// Transform can't be destroyed and the GameObject should be destroyed instead.
			if (m_Destroyed || this is Transform)
				return;
			if (this is MonoBehaviour)
			{
				((MonoBehaviour)this).Disable();
				((MonoBehaviour)this).SendDestroy();
			}
			if (m_GameObject != null)
				EngineLoop.RemoveReference(m_GameObject.m_Components, this);
			Forget();
		}

		internal virtual void Forget()
		{
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged()
		{
		}

		internal override void CopyFrom(Component source, Dictionary<object, object> map)
		{
			base.CopyFrom(source, map);
			m_Enabled = ((Behaviour)source).m_Enabled;
		}
	}
}
