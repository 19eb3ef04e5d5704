// Stand-in for the Unity engine: the base of the UI's drawn elements; it lives on a RectTransform.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}
}
