// Stand-in for the Unity engine: the player loop. The engine's own loop is not there; the host (and the
// tests) call EngineLoop instead: Reset for a fresh world, Frame for each frame, Pause and Quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineLoop
	{
		sealed class Pending
		{
			public Object target;
			public float time;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Pending> s_Destroys = new List<Pending>();
		static float s_FixedTime;
		static bool s_Quitted;

		// The folder Resources.Load reads (src/Resources).
		public static string ResourcesPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Resources");

		// Application.persistentDataPath; the PlayerPrefs file lives here.
		public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "GameData");

		// Set by Application.Quit; OnApplicationQuit follows at the end of that frame.
		public static bool QuitRequested { get; internal set; }

		// Every live GameObject, in the order they were made.
		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		internal static List<GameObject> AllObjects { get { return s_Objects; } }

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Unregister(GameObject go) { RemoveReference(s_Objects, go); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static void Unregister(MonoBehaviour mb) { RemoveReference(s_Behaviours, mb); }

		// By reference: a destroyed Object equals null and so every other destroyed one.
		internal static void RemoveReference<T>(List<T> list, T item)
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
				list.RemoveAt(i);
		}

		internal static void QueueDestroy(Object target, float time)
		{
			s_Destroys.Add(new Pending { target = target, time = time });
		}

		// A fresh world: every object and coroutine forgotten (old references compare equal to null),
		// time at 0, no input, PlayerPrefs read again from DataPath.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				go.Forget();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Destroys.Clear();
			Coroutine.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			Resources.Clear();
			s_FixedTime = 0f;
			s_Quitted = false;
			QuitRequested = false;
		}

		// One frame in the engine's order: Start of new scripts, FixedUpdate steps, Update, coroutines,
		// LateUpdate, coroutines waiting for the end of the frame, then the objects destroyed in the frame.
		public static void Frame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started && mb.m_EnabledState && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					Messages.Call(mb, "Start");
				}
			}
			s_FixedTime = Math.Min(s_FixedTime + Time.deltaTime, 1f / 3f);
			float frameDelta = Time.deltaTime;
			while (s_FixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_FixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Run("FixedUpdate");
			}
			Time.deltaTime = frameDelta;
			Run("Update");
			Coroutine.Resume(false);
			Run("LateUpdate");
			Coroutine.Resume(true);
			foreach (Pending p in s_Destroys.ToArray())
			{
				if (p.time <= Time.time && s_Destroys.Remove(p) && !p.target.m_Destroyed)
					p.target.DestroyNow();
			}
			if (QuitRequested && !s_Quitted)
				Quit();
		}

		static void Run(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_EnabledState && !mb.m_Destroyed)
					Messages.Call(mb, message);
		}

		// OnApplicationPause(paused) to every script of an active object.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Messages.Send(mb, "OnApplicationPause", paused, true);
		}

		// OnApplicationQuit to every script of an active object, then the scene is unloaded (OnDisable to
		// every enabled script, then every object destroyed: OnDestroy); PlayerPrefs are saved last.
		public static void Quit()
		{
			s_Quitted = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Messages.Call(mb, "OnApplicationQuit");
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				mb.Disable();
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null)
					go.DestroyNow();
			PlayerPrefs.Save();
		}
	}
}
