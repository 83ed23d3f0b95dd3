// Stand-in for the Unity engine: Transform (position, rotation and scale relative to the parent; the
// hierarchy of children; re-parenting keeps the world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value.x == 0f && value.y == 0f && value.z == 0f && value.w == 0f ? Quaternion.identity : value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// The world scale, ignoring rotation.
		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == null)
					value = null; // a destroyed parent counts as none
				if (ReferenceEquals(value, m_Parent))
					return;
				for (Transform t = value; t != null; t = t.m_Parent)
					if (ReferenceEquals(t, this))
						return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				Detach();
				if (value != null)
					Attach(value);
				position = p;
				rotation = r;
				m_LocalScale = value == null ? s : Divide(s, value.lossyScale);
				if (wasActive != gameObject.activeInHierarchy)
					GameObject.UpdateActivation(gameObject);
			}
		}

		internal void Attach(Transform parent)
		{
			m_Parent = parent;
			parent.m_Children.Add(this);
		}

		internal void Detach()
		{
			if (m_Parent != null)
				EngineLoop.RemoveReference(m_Parent.m_Children, this);
			m_Parent = null;
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, whereas
			// Unity throws a UnityException saying the child is out of bounds.
			return m_Children[index];
		}

		// A child by name, or a path of names "a/b/c" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.m_Children)
				{
					if (child.name == part)
					{
						found = child;
						break;
					}
				}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			// The loop runs over a copy taken when it starts, so children added or removed during
			// the loop are not seen; Unity's enumerator reads the live children by index.
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				localRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}

		// Turns the forward axis towards the point, the up axis towards the world's up.
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(forward);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
