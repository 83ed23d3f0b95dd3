// Stand-in for the Unity engine: the Rect, Bounds, Ray and RaycastHit value types.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	// An axis-aligned box.
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		// Slab test; distance is from the ray's origin to where it enters the box (0 when it starts inside).
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			distance = 0f;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float loi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float hii = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1E-12f)
				{
					if (oi < loi || oi > hii)
						return false;
					continue;
				}
				float t1 = (loi - oi) / di, t2 = (hii - oi) / di;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				near = Math.Max(near, t1);
				far = Math.Min(far, t2);
				if (near > far)
					return false;
			}
			distance = near;
			return true;
		}

		public override string ToString()
		{
			return "Center: " + center + ", Extents: " + extents;
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	// What Physics.Raycast reports: the collider hit, where and how far along the ray.
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		/// <summary>
		/// These are settable here so Physics.Raycast can fill them in; in Unity, collider is
		/// read-only, and a hit also reports its normal, transform and more, which this stub lacks.
		/// </summary>
		public Collider collider { get; set; }
	}
}
