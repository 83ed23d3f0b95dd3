// Stand-in for the Unity engine: Debug, whose messages go to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}

		// Also kept in EngineLoop.Exceptions.
		public static void LogException(Exception exception)
		{
			EngineLoop.LogException(exception);
			Console.WriteLine(exception.ToString());
		}
	}
}
