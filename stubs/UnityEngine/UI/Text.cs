// Stand-in for the Unity engine: a UI text; it keeps the string it shows.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
}
