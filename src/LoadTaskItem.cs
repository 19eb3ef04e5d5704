using System;
using System.Collections.Generic;

/// <summary>
/// 加载任务：LoaderManager依次加载其中的资源包
/// </summary>
public class LoadTaskItem
{
	public List<string> urls = new List<string>();
	public string assetName;
	public Type assetType;
	public string sceneName;
	public bool additive;
	public bool loadFromCacheOrWebServer;
	public object args;

	public LoaderManager.OnLoadComplete OnAssetBundleLoadComplete;
	public LoaderManager.OnLoadItemComplete OnAssetBundleLoadItemComplete;
	public LoaderManager.OnLoadProgress OnAssetLoadProgress;

	/// <summary>
	/// The download operations of each url's bundle and its dependencies.
	/// </summary>
	public Dictionary<string, List<AssetBundleLoadOperation>> progressLoaders = new Dictionary<string, List<AssetBundleLoadOperation>>();
	/// <summary>
	/// The asset or scene request of each url, in the order of urls.
	/// </summary>
	public List<AssetBundleLoadOperation> subLoaders = new List<AssetBundleLoadOperation>();

	public void Reset()
	{
		urls.Clear();
		assetName = null;
		assetType = null;
		sceneName = null;
		additive = false;
		loadFromCacheOrWebServer = false;
		args = null;
		OnAssetBundleLoadComplete = null;
		OnAssetBundleLoadItemComplete = null;
		OnAssetLoadProgress = null;
		progressLoaders.Clear();
		subLoaders.Clear();
	}

	/// <summary>
	/// Each url weighs the same; within it, its request and its downloads.
	/// </summary>
	public float Progress()
	{
		float progress = 0;
		for (int i = 0; i < subLoaders.Count; i++)
		{
			List<AssetBundleLoadOperation> loaders = progressLoaders[urls[i]];
			float urlProgress = subLoaders[i].Progress();
			foreach (AssetBundleLoadOperation loader in loaders)
				urlProgress += loader.Progress();
			progress += urlProgress / (loaders.Count + 1);
		}
		return progress / urls.Count;
	}

	/// <summary>
	/// Releases the bundles whose loading this task began.
	/// </summary>
	public void UnloadAssetBundles()
	{
		foreach (string url in progressLoaders.Keys)
			AssetBundleManager.UnloadAssetBundle(url);
	}
}
