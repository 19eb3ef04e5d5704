// Stand-in for the Unity engine: a UI image; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
	}
}
