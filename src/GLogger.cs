using System;

/// <summary>
/// The game's logger: Info and Error come from BaseLogger, so the same levels rule it.
/// </summary>
public class GLogger : BaseLogger
{
	public static void Exception(Exception e)
	{
		Write(LogLevel.Exception, e.ToString(), null);
	}
}
