// Stand-in for the Unity engine: an asset bundle, read from a zip archive whose entries are its assets (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

		string m_Key;
		Object[] m_Assets;
		string[] m_Scenes;

		static AssetBundle()
		{
			EngineLoop.Resetting += () => { foreach (var bundle in s_Loaded.ToArray()) bundle.Unload(true); };
		}

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			return Load(File.ReadAllBytes(path), Path.GetFullPath(path), Path.GetFileName(path));
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			// The bundle is read before this returns, unlike Unity, which reads it in the
			// background; only isDone waits for the next frame.
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		/// <summary>Loads a bundle from its bytes; key tells the same source apart, as Unity refuses a bundle already loaded.</summary>
		internal static AssetBundle Load(byte[] bytes, string key, string name)
		{
			if (s_Loaded.Any(b => b.m_Key == key))
			{
				Debug.LogError("The AssetBundle '" + key + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			var assets = new List<Object>();
			var scenes = new List<string>();
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
				{
					foreach (var entry in zip.Entries)
					{
						if (entry.Name.Length == 0)
							continue;
						var data = new MemoryStream();
						using (var stream = entry.Open())
							stream.CopyTo(data);
						if (Path.GetExtension(entry.Name).ToLowerInvariant() == ".unity")
							scenes.Add(Path.GetFileNameWithoutExtension(entry.Name));
						else
							assets.Add(CreateAsset(entry.Name, data.ToArray()));
					}
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
				return null;
			}
			var bundle = new AssetBundle { m_Key = key, m_Assets = assets.ToArray(), m_Scenes = scenes.ToArray(), name = name };
			s_Loaded.Add(bundle);
			return bundle;
		}

		/// <summary>An asset made from a file by its extension: .prefab, .shader, .manifest, else a TextAsset.</summary>
		internal static Object CreateAsset(string fileName, byte[] bytes)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			string text = Encoding.UTF8.GetString(bytes);
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".prefab":
					var go = GameObject.CreateAsset(name);
					foreach (var line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
					{
						var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).FirstOrDefault(t => t != null);
						if (type == null)
							Debug.LogWarning("The referenced script (" + line + ") on this Behaviour is missing!");
						else
							go.AddComponent(type);
					}
					return go;
				case ".shader":
					return new Shader(name);
				case ".manifest":
					return new AssetBundleManifest(text) { name = name };
				default:
					return new TextAsset(bytes) { name = name };
			}
		}

		internal static bool HasScene(string sceneName)
		{
			return s_Loaded.Any(b => b.m_Scenes.Any(s => string.Equals(s, sceneName, StringComparison.OrdinalIgnoreCase)));
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset<Object>(name);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)Find(name, typeof(T)).FirstOrDefault();
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			// The asset is found at once, unlike Unity, which loads it in the background.
			return new AssetBundleRequest(Find(name, type).Take(1).ToArray());
		}

		public Object[] LoadAllAssets()
		{
			return m_Assets.ToArray();
		}

		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			return new AssetBundleRequest(Find(null, type).ToArray());
		}

		IEnumerable<Object> Find(string name, Type type)
		{
			return m_Assets.Where(a => (name == null || string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)) && type.IsInstanceOfType(a));
		}

		/// <summary>Unload(true) destroys the assets handed out, as Unity does.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			s_Loaded.Remove(this);
			if (unloadAllLoadedObjects)
				foreach (var asset in m_Assets)
					asset.DestroyNow();
		}
	}
}
