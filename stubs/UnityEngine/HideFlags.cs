// Stand-in for the Unity engine: how an object shows in the editor and saves; nothing here reads it.
namespace UnityEngine
{
	public enum HideFlags
	{
		HideAndDontSave = 61
	}
}
