// Stand-in for UnityEngine (Unity 4 API): Debug — writes the log to standard output; draws nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			var lines = Array.FindAll(exception.ToString().Split('\n'), l => !l.Contains(" System.Reflection."));
			Console.WriteLine("Exception: " + string.Join("\n", lines));
		}
	}
}
