// Stand-in for the NGUI UI library (2.x-era API): UICamera, the UI's input. Touches are not read
// from the screen; the host names the touched object through Touch, which sends
// the messages a real touch on that object's collider would, with currentTouch set meanwhile.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// One pointer: where it is, how far it moved in the last step and since the press, and the
	/// objects it pressed and is over.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
		public GameObject current;
	}

	static List<UICamera> mList = new List<UICamera>();

	/// <summary>
	/// The pointer being handled: -1 left mouse button, -2 right, -3 middle, 0 and up a finger.
	/// </summary>
	public static int currentTouchID = -1;

	/// <summary>
	/// The pointer being handled, or null outside of a touch.
	/// </summary>
	public static MouseOrTouch currentTouch;

	/// <summary>
	/// The object under the mouse.
	/// </summary>
	public static GameObject hoveredObject;

	/// <summary>
	/// Layers whose colliders this camera sends events to.
	/// </summary>
	public LayerMask eventReceiverMask = -1;

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	/// <summary>
	/// A touch on the object: OnPress(true), OnPress(false), OnClick, as a tap with the left mouse
	/// button on its collider. Nothing happens when the object is inactive or has no enabled
	/// collider, since a real touch could not hit it.
	/// </summary>
	public static void Touch(GameObject target)
	{
		if (!Touchable(target)) return;
		Vector2 pos = ScreenPoint(target);
		Begin(target, pos);
		Notify(target, "OnPress", true);
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);
		End();
	}

	static bool Touchable(GameObject target)
	{
		if (target != null && target.activeInHierarchy)
		{
			Collider col = target.GetComponent<Collider>();
			if (col != null && col.enabled) return true;
		}
		Debug.Log("UICamera: " + (target != null ? target.name : "null") + " cannot be touched (inactive or no enabled collider)");
		return false;
	}

	static void Begin(GameObject target, Vector2 pos)
	{
		currentTouchID = -1;
		currentTouch = new MouseOrTouch();
		currentTouch.pos = pos;
		currentTouch.pressed = target;
		currentTouch.current = target;
		hoveredObject = target;
	}

	static void End()
	{
		currentTouch = null;
	}

	/// <summary>
	/// Sends the message if the object is still active (a handler may have switched it off).
	/// </summary>
	static void Notify(GameObject go, string message, object arg)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static List<UICamera> cameras { get { mList.RemoveAll(c => c == null); return mList; } }

	/// <summary>
	/// Where the object is on the screen, as the first UI camera sees it.
	/// </summary>
	static Vector2 ScreenPoint(GameObject go)
	{
		foreach (UICamera uc in cameras)
		{
			Camera cam = uc.GetComponent<Camera>();
			if (cam != null && uc.enabled)
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				return new Vector2(p.x, p.y);
			}
		}
		return Vector2.zero;
	}
}
