using UnityEngine;

/// <summary>
/// Moves the main camera over the farm: panning by finger deltas, gliding to a target point or
/// object, and following a moving object. The API is static; the component sits on the camera.
/// </summary>
public class IsoCameraMove : MonoBehaviour
{
	/// <summary>
	/// Raised from Update when the camera has reached a GameObject target (never for a point).
	/// </summary>
	public static event CameraAtPos cameraAtPosition;

	/// <summary>
	/// Part of the remaining way covered per second while gliding.
	/// </summary>
	public float glideSpeed = 6f;

	static IsoCameraMove instance;

	Transform trans;
	Camera cam;
	bool moving = false;
	Vector3 targetPoint;
	GameObject targetObject;
	bool targetShowMenu;
	bool targetMoving;
	GameObject followObject;

	void Awake()
	{
		instance = this;
		trans = transform;
		cam = GetComponent<Camera>();
	}

	public static void SetTarget(Vector3 worldPos)
	{
		if (instance == null)
			return;
		instance.targetObject = null;
		instance.targetPoint = worldPos;
		instance.moving = true;
	}

	public static void SetTarget(GameObject go, bool needShowMenu = false, bool pMoving = false)
	{
		if (instance == null || go == null)
			return;
		instance.targetObject = go;
		instance.targetPoint = go.transform.position;
		instance.targetShowMenu = needShowMenu;
		instance.targetMoving = pMoving;
		instance.moving = true;
	}

	/// <summary>
	/// Keeps the camera on go until follow(null).
	/// </summary>
	public static void follow(GameObject go)
	{
		if (instance == null)
			return;
		instance.followObject = go;
	}

	/// <summary>
	/// Pans by a screen delta in pixels (previous pointer minus current), so the ground moves with
	/// the finger.
	/// </summary>
	public static void moveBy(float dx, float dy)
	{
		if (instance == null)
			return;
		instance.moving = false;
		float unitsPerPixel = instance.cam != null && Screen.height > 0 ? 2f * instance.cam.orthographicSize / Screen.height : 0.01f;
		Quaternion r = instance.trans.rotation;
		instance.trans.position += (r * Vector3.right * dx + r * Vector3.up * dy) * unitsPerPixel;
		instance.clampToMap();
	}

	/// <summary>
	/// The point on the ground plane (y = 0) seen at the middle of the screen.
	/// </summary>
	Vector3 groundCenter()
	{
		Vector3 f = trans.rotation * Vector3.forward;
		if (Mathf.Abs(f.y) < 0.0001f)
			return new Vector3(trans.position.x, 0f, trans.position.z);
		return trans.position + f * (-trans.position.y / f.y);
	}

	/// <summary>
	/// Camera position that shows worldPos in the middle of the screen.
	/// </summary>
	Vector3 positionFor(Vector3 worldPos)
	{
		Vector3 offset = trans.position - groundCenter();
		return new Vector3(worldPos.x, 0f, worldPos.z) + offset;
	}

	/// <summary>
	/// Keeps the middle of the screen over the owned territories.
	/// </summary>
	void clampToMap()
	{
		if (TheMap.instance == null)
			return;
		Rect area = TheMap.instance.availRect;
		if (area.x > area.width || area.y > area.height)
			return;
		Vector3 min = TheMap.MapToWorld(new Point((int)area.x, (int)area.y));
		Vector3 max = TheMap.MapToWorld(new Point((int)area.width, (int)area.height));
		Vector3 c = groundCenter();
		Vector3 clamped = new Vector3(Mathf.Clamp(c.x, min.x, max.x), 0f, Mathf.Clamp(c.z, min.z, max.z));
		trans.position += clamped - c;
	}

	void Update()
	{
		if (moving)
		{
			if (targetObject != null)
				targetPoint = targetObject.transform.position;
			Vector3 want = positionFor(targetPoint);
			trans.position = Vector3.Lerp(trans.position, want, Mathf.Clamp01(glideSpeed * Time.deltaTime));
			if (Vector3.SqrMagnitude(trans.position - want) < 0.0004f)
			{
				trans.position = want;
				moving = false;
				GameObject reached = targetObject;
				targetObject = null;
				if (reached != null)
					arrived(reached);
			}
		}
		else if (followObject != null)
		{
			trans.position = positionFor(followObject.transform.position);
		}
	}

	void arrived(GameObject go)
	{
		if (cameraAtPosition != null)
			cameraAtPosition(go, targetShowMenu, targetMoving);
		Traning.changeState(EnableAction.CAM_AT_PLACE, go);
		if (targetShowMenu)
		{
			iClickable clc = go.GetComponent<MonoBehaviour>() as iClickable;
			if (clc != null)
				clc.OnClick();
		}
	}
}
