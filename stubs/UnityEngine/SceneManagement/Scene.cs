// Stand-in for the Unity engine: a scene, known by its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, bool loaded)
		{
			this.name = name;
			isLoaded = loaded;
		}

		public string name { get; private set; }

		public bool isLoaded { get; private set; }
	}
}
