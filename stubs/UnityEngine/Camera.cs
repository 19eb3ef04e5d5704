// Stand-in for the Unity engine: a camera; with no renderer, screen and world points map one to one.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.s_Objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled)
						return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}
}
