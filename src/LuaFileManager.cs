/*
 * Loads every TextAsset of a Lua bundle into a name-to-bytes table that GetFile reads, clearing it
 * first so each Init replaces the whole set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Lua脚本管理：按名字保存Lua包里的脚本（源码或字节码），供require加载
/// </summary>
public class LuaFileManager : Singleton<LuaFileManager>
{
	private Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

	public void Init(LoadedAssetBundle ab)
	{
		mFiles.Clear();
		foreach (Object asset in ab.assetBundle.LoadAllAssets())
		{
			TextAsset file = asset as TextAsset;
			if (file != null)
			{
				// A second asset with the same name, with case ignored, replaces the first.
				mFiles[file.name] = file.bytes;
			}
		}
		GLogger.Info("Lua脚本加载完毕，共{0}个", mFiles.Count);
	}

	/// <summary>
	/// 脚本内容，没有时为null
	/// </summary>
	public byte[] GetFile(string name)
	{
		byte[] file;
		mFiles.TryGetValue(name, out file);
		return file;
	}
}
