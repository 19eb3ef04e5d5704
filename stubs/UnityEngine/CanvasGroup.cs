// Stand-in for the Unity engine: fades a UI subtree; it keeps the alpha.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}
}
