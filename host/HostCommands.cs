using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's commands (README): each line is one command, run on the world that EngineLoop drives.
/// Run returns what the command printed (also written to output); the game's own Debug.Log lines go
/// to the console as they happen.
/// </summary>
public class HostCommands
{
	/// <summary>
	/// Seconds of game time per frame.
	/// </summary>
	public const float frameTime = 1f / 30f;

	/// <summary>
	/// Screen pixels the pointer moves per frame during a drag.
	/// </summary>
	const float dragStep = 10f;

	TextWriter output;
	StringBuilder printed = new StringBuilder();

	/// <summary>
	/// True once `quit` was given or the game asked to quit.
	/// </summary>
	public bool quitting;

	public HostCommands(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// The start: the stand-in's paths (resources beside the program, the player's data in the folder),
	/// the game server on the folder's "server" and the game's settings pointed at it, a fresh world, the
	/// scene, then frames for the start-up load: until the farm is shown (at most 10 s of game time) and
	/// one second more so that what the start opens has come up.
	/// </summary>
	public void Start(string dataFolder)
	{
		Directory.CreateDirectory(dataFolder);
		EngineLoop.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		EngineLoop.DataPath = dataFolder;
		GameServer.Start(0, Path.Combine(dataFolder, "server"));
		Mimenia.SDK.Networking.ServerConfig.uServer = GameServer.Address;
		Mimenia.SDK.BannerRouter.BannerRouterConfig.serverURL = GameServer.Address + "content/";
		StatisticsCollector.statisticsURL = GameServer.Address + "getb.php";
		SocialSignIn.server = GameServer.Address;
		EngineLoop.Reset();
		GameScene.Build();
		for (int i = 0; i < 300 && !Profile.loaded; i++)
			Frame();
		Frames(1f);
	}

	public string Run(string line)
	{
		printed.Length = 0;
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 0)
			Do(words);
		if (EngineLoop.QuitRequested)
			quitting = true;
		return printed.ToString();
	}

	void Do(string[] w)
	{
		float x, y, s;
		switch (w[0])
		{
			case "wait":
				if (w.Length == 2 && Number(w[1], out s))
				{
					Frames(s);
					return;
				}
				break;
			case "click":
				if (w.Length == 2)
				{
					Click(w[1]);
					return;
				}
				break;
			case "tap":
				if (w.Length == 2)
				{
					Hold(w[1], 0f);
					return;
				}
				if (w.Length == 3 && Number(w[1], out x) && Number(w[2], out y))
				{
					Hold(new Vector3(x, y, 0f), 0f);
					return;
				}
				break;
			case "hold":
				if (w.Length == 3 && Number(w[2], out s))
				{
					Hold(w[1], s);
					return;
				}
				if (w.Length == 4 && Number(w[1], out x) && Number(w[2], out y) && Number(w[3], out s))
				{
					Hold(new Vector3(x, y, 0f), s);
					return;
				}
				break;
			case "drag":
				if (w.Length == 4 && Number(w[2], out x) && Number(w[3], out y))
				{
					Drag(w[1], new Vector2(x, y));
					return;
				}
				break;
			case "key":
				if (w.Length == 2)
				{
					Key(w[1]);
					return;
				}
				break;
			case "scroll":
				if (w.Length == 2 && Number(w[1], out s))
				{
					Scroll(s);
					return;
				}
				break;
			case "pause":
			case "resume":
				if (w.Length == 1)
				{
					EngineLoop.Pause(w[0] == "pause");
					return;
				}
				break;
			case "screen":
				if (w.Length == 1)
				{
					PrintScreen();
					return;
				}
				break;
			case "quit":
				if (w.Length == 1)
				{
					quitting = true;
					return;
				}
				break;
		}
		Print("unknown command: " + string.Join(" ", w));
	}

	/// <summary>
	/// What a phone does when the app is closed: OnApplicationPause(true), one frame, OnApplicationQuit
	/// (unless the game quit itself); then the game server stops.
	/// </summary>
	public void Close()
	{
		if (!EngineLoop.QuitRequested)
		{
			EngineLoop.Pause(true);
			Frame();
			EngineLoop.Quit();
		}
		GameServer.Stop();
	}

	void Print(string text)
	{
		output.WriteLine(text);
		printed.AppendLine(text);
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static void Frame()
	{
		EngineLoop.Frame(frameTime);
	}

	static void Frames(float seconds)
	{
		int n = Mathf.RoundToInt(seconds * 30f);
		for (int i = 0; i < n; i++)
			Frame();
	}

	/// <summary>
	/// A touch on a GUI object: the finger goes down over it for a frame, then the UI camera's
	/// messages (OnPress, OnClick) and the release in the next frame, which is when Control sees a
	/// handler's GUIClick and clears it.
	/// </summary>
	void Click(string name)
	{
		GameObject go = Find(name, true);
		if (go == null)
			return;
		Input.SetMouse(ScreenPoint(go));
		Input.SetMouseButton(0, true);
		Frame();
		UICamera.Touch(go);
		Input.SetMouseButton(0, false);
		Frame();
	}

	void Hold(string name, float seconds)
	{
		GameObject go = Find(name, false);
		if (go != null)
			Hold(ScreenPoint(go), seconds);
	}

	/// <summary>
	/// A touch on the world at a screen point: the button down for a frame (or the seconds given), up
	/// the next.
	/// </summary>
	static void Hold(Vector3 point, float seconds)
	{
		Input.SetMouse(point);
		Input.SetMouseButton(0, true);
		Frame();
		Frames(seconds);
		Input.SetMouseButton(0, false);
		Frame();
	}

	/// <summary>
	/// A press on the GUI object, the finger moved to the screen point a few pixels a frame (OnDrag
	/// each step, the mouse with it, since Control follows Input.mousePosition), then OnDrop to the
	/// object under the point and the release: the messages UICamera.DragTo sends, with frames between.
	/// </summary>
	void Drag(string name, Vector2 to)
	{
		GameObject go = Find(name, true);
		if (go == null)
			return;
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled)
		{
			Print(name + " cannot be touched (inactive or no enabled collider)");
			return;
		}
		Vector2 from = ScreenPoint(go);
		UICamera.MouseOrTouch touch = new UICamera.MouseOrTouch();
		touch.pos = from;
		touch.pressed = go;
		touch.current = go;
		UICamera.currentTouchID = -1;
		UICamera.hoveredObject = go;
		Input.SetMouse(from);
		Input.SetMouseButton(0, true);
		Send(go, "OnPress", true, touch);
		Frame();
		int steps = Mathf.Max(1, Mathf.CeilToInt((to - from).magnitude / dragStep));
		Vector2 last = from;
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = i == steps ? to : from + (to - from) * ((float)i / steps);
			touch.delta = p - last;
			touch.totalDelta += touch.delta;
			touch.pos = p;
			last = p;
			Input.SetMouse(p);
			Send(go, "OnDrag", touch.delta, touch);
			Frame();
		}
		touch.delta = Vector2.zero;
		GameObject under = PickGUI(to);
		touch.current = under;
		if (under != null && under != go)
			Send(under, "OnDrop", go, touch);
		Send(go, "OnPress", false, touch);
		UICamera.hoveredObject = under;
		Input.SetMouseButton(0, false);
		Frame();
	}

	/// <summary>
	/// A message as UICamera sends it: with currentTouch set, only while the object is active.
	/// </summary>
	static void Send(GameObject go, string message, object arg, UICamera.MouseOrTouch touch)
	{
		if (!go.activeInHierarchy)
			return;
		UICamera.currentTouch = touch;
		go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		UICamera.currentTouch = null;
	}

	void Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, true, out key))
		{
			Print("unknown key: " + name);
			return;
		}
		Input.SetKey(key, true);
		Frame();
		Input.SetKey(key, false);
	}

	/// <summary>
	/// The mouse wheel turned by delta (the "Mouse ScrollWheel" axis, positive away from the user) for one
	/// frame.
	/// </summary>
	static void Scroll(float delta)
	{
		Input.SetAxis("Mouse ScrollWheel", delta);
		Frame();
		Input.SetAxis("Mouse ScrollWheel", 0f);
	}

	/// <summary>
	/// The active object of that name or path (a/b/c: the object c whose parent is b, whose parent is
	/// a), a GUI one first for gui, a world one first otherwise; null (printed) when there is none.
	/// </summary>
	GameObject Find(string name, bool gui)
	{
		string[] path = name.Split('/');
		GameObject other = null;
		foreach (GameObject go in EngineLoop.Objects)
		{
			if (!go.activeInHierarchy || !Matches(go.transform, path))
				continue;
			if (IsGUI(go) == gui)
				return go;
			if (other == null)
				other = go;
		}
		if (other == null)
			Print("unknown name: " + name);
		return other;
	}

	static bool Matches(Transform t, string[] path)
	{
		for (int i = path.Length - 1; i >= 0; i--)
		{
			if (t == null || t.gameObject.name != path[i])
				return false;
			t = t.parent;
		}
		return true;
	}

	static bool IsGUI(GameObject go)
	{
		return UIRootOf(go) != null;
	}

	static UIRoot UIRootOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIRoot root = t.gameObject.GetComponent<UIRoot>();
			if (root != null)
				return root;
		}
		return null;
	}

	/// <summary>
	/// Where the object is on the screen: through the UI camera of its root for a GUI object, through
	/// the main camera for the world.
	/// </summary>
	static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		UIRoot root = UIRootOf(go);
		if (root != null)
		{
			UICamera uc = root.gameObject.GetComponentInChildren<UICamera>();
			if (uc != null)
				cam = uc.GetComponent<Camera>();
		}
		if (cam == null)
			return Vector3.zero;
		// A world object is touched at the middle of its box, where nothing in front of it hides it.
		Vector3 at = go.transform.position;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (root == null && box != null)
			at = go.transform.TransformPoint(box.center);
		Vector3 p = cam.WorldToScreenPoint(at);
		return new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), 0f);
	}

	/// <summary>
	/// The object of the nearest enabled collider under the screen point, through the UI cameras.
	/// </summary>
	static GameObject PickGUI(Vector2 point)
	{
		foreach (GameObject go in EngineLoop.Objects)
		{
			UICamera uc = go.GetComponent<UICamera>();
			if (uc == null || !uc.enabled || !go.activeInHierarchy || go.GetComponent<Camera>() == null)
				continue;
			RaycastHit hit;
			if (Physics.Raycast(go.GetComponent<Camera>().ScreenPointToRay(new Vector3(point.x, point.y, 0f)), out hit, float.PositiveInfinity, uc.eventReceiverMask))
				return hit.collider.gameObject;
		}
		return null;
	}

	/// <summary>
	/// What the screen shows: the HUD's labels and buttons, each open window (an active child of the
	/// GUID object) with its labels' texts and its buttons, and each world object with its state and
	/// screen point.
	/// </summary>
	void PrintScreen()
	{
		if (GUID.instance != null)
		{
			foreach (Transform child in GUID.instance.transform)
			{
				GameObject go = child.gameObject;
				if (!go.activeInHierarchy)
					continue;
				if (go.name == "HUD")
				{
					List<string> values = new List<string>();
					foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
						if (label.enabled)
							values.Add(label.name + " " + label.text);
					Print("HUD: " + string.Join(" | ", values) + Buttons(go));
				}
				else
				{
					List<string> texts = new List<string>();
					foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
						if (label.enabled && label.text.Length > 0)
							texts.Add("\"" + label.text.Replace("\n", " ") + "\"");
					Print("window " + go.name + (texts.Count > 0 ? ": " + string.Join(" ", texts) : string.Empty) + Buttons(go));
				}
			}
		}
		foreach (GameObject go in EngineLoop.Objects)
		{
			// The entities, and the things lying on the map (hidden objects, flowers) with no state.
			EntityBase e = go.GetComponent<EntityBase>();
			if (e == null && go.GetComponent<MapObject>() == null || e != null && !e.enabled || !go.activeInHierarchy)
				continue;
			Vector3 p = ScreenPoint(go);
			Print("object " + go.name + " " + (e != null && e.currentState != null ? e.currentState.name : "-") + " at " + p.x + " " + p.y);
		}
	}

	/// <summary>
	/// " buttons: a, b/c" for the active objects with an enabled collider under the object, each named
	/// by its path from that object.
	/// </summary>
	static string Buttons(GameObject top)
	{
		List<string> names = new List<string>();
		foreach (Collider col in top.GetComponentsInChildren<Collider>())
		{
			if (!col.enabled)
				continue;
			string path = col.gameObject.name;
			for (Transform t = col.transform.parent; t != null && t != top.transform.parent; t = t.parent)
				path = t.gameObject.name + "/" + path;
			names.Add(path);
		}
		return names.Count > 0 ? "  buttons: " + string.Join(", ", names) : string.Empty;
	}
}
