// Stand-in for the Unity engine: Time, advanced by the host through EngineLoop.Frame.
namespace UnityEngine
{
	public static class Time
	{
		static double s_Time;

		// Seconds of game time since the start (scaled by timeScale).
		public static float time { get { return (float)s_Time; } }

		// Seconds of game time this frame took (fixedDeltaTime inside FixedUpdate).
		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float seconds)
		{
			frameCount++;
			deltaTime = seconds * timeScale;
			s_Time += deltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0;
			deltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
