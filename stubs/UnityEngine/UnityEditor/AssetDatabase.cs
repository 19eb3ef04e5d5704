// Stand-in for the Unity editor: AssetDatabase, which reads an unbuilt asset file by the asset bundle entry's rules.
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
	public static class AssetDatabase
	{
		/// <summary>Null when no file is at assetPath or its asset is not of type.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			if (!File.Exists(assetPath))
				return null;
			var asset = AssetBundle.CreateAsset(assetPath, File.ReadAllBytes(assetPath));
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
