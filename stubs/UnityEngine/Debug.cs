// Stand-in for the Unity engine: the log; it keeps nothing, it writes to the console and raises Logged.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Every message logged, with its type.</summary>
		public static event Action<LogType, string> Logged;

		public static void Log(object message) { Write(LogType.Log, message); }

		public static void LogWarning(object message) { Write(LogType.Warning, message); }

		public static void LogError(object message) { Write(LogType.Error, message); }

		internal static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Action<LogType, string> logged = Logged;
			if (logged != null)
				logged(type, text);
		}
	}
}
