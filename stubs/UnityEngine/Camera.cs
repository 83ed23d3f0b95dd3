// Stand-in for the Unity engine: an orthographic Camera. It looks along its transform's forward axis; the
// screen (Screen.width x Screen.height pixels, origin at the bottom left) shows orthographicSize world units
// above and below its centre.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.AllObjects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// x, y in pixels; z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (v.y / orthographicSize + 1f) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * v;
		}

		// From the near plane at that screen point, along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}
}
