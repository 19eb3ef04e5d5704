// Stand-in for the Unity engine: facts about the device, plain state that the host or a test sets.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = System.Runtime.InteropServices.RuntimeInformation.OSDescription;

		public static string deviceName { get; set; } = System.Environment.MachineName;

		public static DeviceType deviceType { get; set; } = DeviceType.Desktop;

		/// <summary>In megabytes.</summary>
		public static int systemMemorySize { get; set; } = (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);

		public static string deviceUniqueIdentifier { get; set; } = System.Environment.MachineName;
	}
}
