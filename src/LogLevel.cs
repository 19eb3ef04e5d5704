/// <summary>
/// Bit flags, so levels combine with | and test with &amp;.
/// </summary>
[System.Flags]
public enum LogLevel
{
	Debug = 1,
	Info = 2,
	Warning = 4,
	Exception = 8,
	Assert = 16,
	Error = 32,
}
