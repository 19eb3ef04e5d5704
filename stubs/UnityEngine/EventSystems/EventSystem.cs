// Stand-in for the Unity engine: the scene's UI event system; with no UI raycaster no pointer is ever over a UI object.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>The enabled event system of the scene.</summary>
		public static EventSystem current { get; private set; }

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
				current = null;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}
	}
}
