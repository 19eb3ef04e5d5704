using UnityEngine;

public static class BaseSettings
{
	/// <summary>
	/// The device's memory in MB.
	/// </summary>
	public static long GetTotalMemory()
	{
		return SystemInfo.systemMemorySize;
	}
}
