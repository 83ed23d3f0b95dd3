// Stand-in for the Unity engine: Input. The host sets the mouse (the first touch), its buttons, the keys
// held and the axes (the mouse wheel); what went down or up is worked out once a frame by EngineLoop.Frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 s_Mouse;
		static readonly bool[] s_Buttons = new bool[3];
		static readonly bool[] s_LastButtons = new bool[3];
		static readonly bool[] s_ButtonsDown = new bool[3];
		static readonly bool[] s_ButtonsUp = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static void SetMouse(Vector3 position) { s_Mouse = position; }
		public static void SetMouseButton(int button, bool down) { s_Buttons[button] = down; }

		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down && s_Keys.Add(key))
				s_KeysPressed.Add(key);
			else if (!down)
				s_Keys.Remove(key);
		}

		// Screen pixels, origin at the bottom left.
		public static Vector3 mousePosition { get { return s_Mouse; } }

		public static bool GetMouseButton(int button) { return s_Buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return s_ButtonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_ButtonsUp[button]; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		// True in the first frame the key is held (it went down since the frame before), not in the frames it stays held.
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		// The mouse stands for the only finger: one touch while the left button is held.
		public static int touchCount { get { return s_Buttons[0] ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount)
				throw new ArgumentException("Index out of bounds.");
			return new Touch { position = new Vector2(s_Mouse.x, s_Mouse.y) };
		}

		// A named axis ("Mouse ScrollWheel"): the value the host set, else 0.
		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		internal static void BeginFrame()
		{
			for (int i = 0; i < s_Buttons.Length; i++)
			{
				s_ButtonsDown[i] = s_Buttons[i] && !s_LastButtons[i];
				s_ButtonsUp[i] = !s_Buttons[i] && s_LastButtons[i];
				s_LastButtons[i] = s_Buttons[i];
			}
			s_KeysDown.Clear();
			s_KeysDown.UnionWith(s_KeysPressed);
			s_KeysPressed.Clear();
		}

		internal static void Reset()
		{
			s_Mouse = Vector3.zero;
			for (int i = 0; i < s_Buttons.Length; i++)
				s_Buttons[i] = s_LastButtons[i] = s_ButtonsDown[i] = s_ButtonsUp[i] = false;
			s_Keys.Clear();
			s_KeysPressed.Clear();
			s_KeysDown.Clear();
			s_Axes.Clear();
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}
}
