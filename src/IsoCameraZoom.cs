using UnityEngine;

/// <summary>
/// Zooms the orthographic main camera with a two-finger pinch or the mouse wheel, between
/// minSize and maxSize. Control switches it off while a window is open.
/// </summary>
public class IsoCameraZoom : MonoBehaviour
{
	public float minSize = 2f;
	public float maxSize = 6f;
	/// <summary>
	/// Size change per pixel of pinch.
	/// </summary>
	public float pinchSpeed = 0.01f;
	/// <summary>
	/// Size change per wheel step.
	/// </summary>
	public float wheelSpeed = 1f;

	Camera cam;
	float lastPinch = -1f;

	void Awake()
	{
		cam = GetComponent<Camera>();
	}

	void Update()
	{
		if (cam == null)
			return;
		float change = 0f;
		if (Input.touchCount == 2)
		{
			float pinch = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			// Fingers moving apart zoom in (smaller size).
			if (lastPinch >= 0f)
				change = (lastPinch - pinch) * pinchSpeed;
			lastPinch = pinch;
		}
		else
		{
			lastPinch = -1f;
			change = -Input.GetAxis("Mouse ScrollWheel") * wheelSpeed;
		}
		if (change != 0f)
			cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + change, minSize, maxSize);
	}
}
