// Stand-in for the Unity engine: Application (paths from EngineLoop, a desktop platform, OpenURL printed,
// Quit handed to the host).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The game's folder (src/), the one that holds Resources.
		public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(EngineLoop.ResourcesPath)); } }

		public static string persistentDataPath { get { return EngineLoop.DataPath; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		// The host ends the run; OnApplicationQuit is sent at the end of the frame (EngineLoop.QuitRequested).
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			EngineLoop.QuitRequested = true;
		}
	}
}
