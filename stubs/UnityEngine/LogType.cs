// Stand-in for the Unity engine: the kinds of log message.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception
	}
}
