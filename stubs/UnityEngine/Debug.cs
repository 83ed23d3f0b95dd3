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

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception.ToString());
		}
	}
}
