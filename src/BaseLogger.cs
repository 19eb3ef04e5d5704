using UnityEngine;

/// <summary>
/// Writes a message only when its level is on in currentLogLevels; formats it only when arguments are given.
/// </summary>
public class BaseLogger
{
	public static LogLevel currentLogLevels = LogLevel.Debug | LogLevel.Info | LogLevel.Warning | LogLevel.Exception | LogLevel.Assert | LogLevel.Error;

	public static void Info(string format, params object[] args)
	{
		Write(LogLevel.Info, format, args);
	}

	public static void Warning(string format, params object[] args)
	{
		Write(LogLevel.Warning, format, args);
	}

	public static void Error(string format, params object[] args)
	{
		Write(LogLevel.Error, format, args);
	}

	protected static void Write(LogLevel level, string format, object[] args)
	{
		if ((currentLogLevels & level) == 0)
			return;

		string message = args == null || args.Length == 0 ? format : string.Format(format, args);
		if (level == LogLevel.Info)
			Debug.Log(message);
		else if (level == LogLevel.Warning)
			Debug.LogWarning(message);
		else
			Debug.LogError(message);
	}
}
