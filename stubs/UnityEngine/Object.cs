// Stand-in for the Unity engine: Object (the base of every engine object: name, "destroyed equals null",
// Instantiate as a deep copy, Destroy at the end of the frame) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		internal string m_Name = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A copy of the object: a GameObject (or a component's GameObject) is copied with its children and
		// components; references inside the copy point into the copy; the copy is a root named name + "(Clone)".
		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null)
			{
				Object copy = (Object)CreateInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), typeof(Object), map);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
				p.Value.CopyFrom(p.Key, map);
			root.m_Name = source.m_Name + "(Clone)";
			root.transform.localPosition = placed ? position : source.transform.position;
			root.transform.localRotation = placed ? rotation : source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			GameObject.UpdateActivation(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.m_Name, source.m_ActiveSelf);
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform t = copy.transform;
			map[source.transform] = t;
			if (parent != null)
				t.Attach(parent);
			t.m_LocalPosition = source.transform.m_LocalPosition;
			t.m_LocalRotation = source.transform.m_LocalRotation;
			t.m_LocalScale = source.transform.m_LocalScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform.m_Children)
				CloneTree(child.gameObject, t, map, pairs);
			return copy;
		}

		internal static object CreateInstance(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		// Copies the fields the engine would keep in a saved copy, declared from type down to (not including) stop.
		// Plain values are copied; engine objects inside the copied tree are replaced by their copies; arrays,
		// lists and [Serializable] classes of the game are copied deeply; other references (dictionaries,
		// delegates, non-serializable classes) and [NonSerialized] fields keep what the constructor gave.
		internal static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != stop; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					object value;
					if (CopyValue(f.GetValue(from), map, out value))
						f.SetValue(to, value);
				}
			}
		}

		static bool CopyValue(object value, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			object known;
			if (map.TryGetValue(value, out known))
			{
				copy = known;
				return true;
			}
			if (value is Object)
				return true;
			Type type = value.GetType();
			if (value is Array)
			{
				Array a = (Array)value;
				if (a.Rank != 1)
					return false;
				Array c = Array.CreateInstance(type.GetElementType(), a.Length);
				map[value] = c;
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					CopyValue(a.GetValue(i), map, out e);
					c.SetValue(e, i);
				}
				copy = c;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)value;
				IList c = (IList)Activator.CreateInstance(type);
				map[value] = c;
				foreach (object item in l)
				{
					object e;
					CopyValue(item, map, out e);
					c.Add(e);
				}
				copy = c;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
			{
				object c = CreateInstance(type);
				map[value] = c;
				CopyFields(value, c, type, null, map);
				copy = c;
				return true;
			}
			return false;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		// Takes effect at the end of the frame in which t seconds have passed.
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
		}

		// One scene only: nothing is unloaded.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class ScriptableObject : Object
	{
	}
}
