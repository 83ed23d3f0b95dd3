// Stand-in for the Unity engine: colliders. A BoxCollider is hit by Physics.Raycast within its box (center
// and size in the object's own space); a CharacterController only moves its object.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		// A disabled collider is not hit.
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Where along the ray (world units) the ray enters the collider from outside.
		internal virtual bool Raycast(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Raycast(Ray ray, out float distance)
		{
			distance = 0f;
			Bounds box = new Bounds(center, size);
			Vector3 origin = transform.InverseTransformPoint(ray.origin);
			Vector3 step = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			if (box.Contains(origin) || step.sqrMagnitude == 0f)
				return false;
			float local;
			if (!box.IntersectRay(new Ray(origin, step), out local))
				return false;
			distance = local / step.magnitude;
			return true;
		}
	}

	public enum CollisionFlags
	{
		None = 0
	}

	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}
}
