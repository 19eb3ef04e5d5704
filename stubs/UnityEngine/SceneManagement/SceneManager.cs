// Stand-in for the Unity engine: the scene manager, which keeps the names of loaded scenes (a scene is a `.unity` entry of a loaded bundle).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<string> s_Loaded = new List<string>();

		static SceneManager()
		{
			EngineLoop.Resetting += s_Loaded.Clear;
		}

		/// <summary>Null, with an error logged, when no loaded bundle holds the scene.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!AssetBundle.HasScene(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			return new AsyncOperation(() =>
			{
				if (mode == LoadSceneMode.Single)
					s_Loaded.Clear();
				s_Loaded.Add(sceneName);
			});
		}

		/// <summary>Null when the scene is not loaded.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return GetSceneByName(sceneName).isLoaded ? new AsyncOperation(() => s_Loaded.RemoveAll(s => string.Equals(s, sceneName, StringComparison.OrdinalIgnoreCase))) : null;
		}

		public static Scene GetSceneByName(string name)
		{
			return new Scene(s_Loaded.Exists(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase)));
		}
	}
}
