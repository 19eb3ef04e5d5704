// Stand-in for the Unity engine: the kind of device.
namespace UnityEngine
{
	public enum DeviceType
	{
		Desktop
	}
}
