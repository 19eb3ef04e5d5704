// Stand-in for the Unity engine: the manifest of a build's bundles, from lines `bundle: dependency dependency`.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

		internal AssetBundleManifest(string text)
		{
			foreach (var line in text.Split('\n'))
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
					m_Dependencies[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(new[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			}
		}

		public string[] GetAllAssetBundles()
		{
			return m_Dependencies.Keys.ToArray();
		}

		/// <summary>Bundles with a variant: those whose name up to its last dot is shared with another bundle (`tex.sd`, `tex.hd`).</summary>
		public string[] GetAllAssetBundlesWithVariant()
		{
			return m_Dependencies.Keys.Where(n => n.Contains('.')).GroupBy(n => n.Substring(0, n.LastIndexOf('.'))).Where(g => g.Count() > 1).SelectMany(g => g).ToArray();
		}

		string[] GetDirectDependencies(string assetBundleName)
		{
			string[] dependencies;
			return m_Dependencies.TryGetValue(assetBundleName, out dependencies) ? dependencies : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			var all = new List<string>();
			var pending = new Queue<string>(GetDirectDependencies(assetBundleName));
			while (pending.Count > 0)
			{
				var name = pending.Dequeue();
				if (name != assetBundleName && !all.Contains(name))
				{
					all.Add(name);
					foreach (var dependency in GetDirectDependencies(name))
						pending.Enqueue(dependency);
				}
			}
			return all.ToArray();
		}
	}
}
