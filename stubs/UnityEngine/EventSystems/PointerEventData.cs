// Stand-in for the Unity engine: what the event system tells a handler about a pointer event.
namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}
