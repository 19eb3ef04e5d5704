// Stand-in for the Unity engine: a scene, as GetSceneByName finds it.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(bool loaded)
		{
			isLoaded = loaded;
		}

		public bool isLoaded { get; private set; }
	}
}
