// Stand-in for the Unity engine: Physics.Raycast against the enabled colliders of active objects.
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		// The nearest hit within distance on a collider whose object's layer is in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in EngineLoop.AllObjects)
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components)
				{
					Collider collider = c as Collider;
					float d;
					if (collider != null && collider.enabled && collider.Raycast(ray, out d) && d <= distance)
					{
						distance = d;
						hitInfo.distance = d;
						hitInfo.point = ray.GetPoint(d);
						hitInfo.collider = collider;
						found = true;
					}
				}
			}
			return found;
		}
	}
}
