using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源包管理：加载资源包及其依赖，引用计数，卸载
/// </summary>
public class AssetBundleManager
{
	/// <summary>
	/// Where bundles that are neither cached nor in StreamingAssets are downloaded from; it ends with "/".
	/// </summary>
	public static string BaseDownloadingURL;
	public static AssetBundleManifest AssetBundleManifestObject;
	public static List<string> activeVariants = new List<string>();
	public static LoadAssetBundleType loadAssetBundleType = LoadAssetBundleType.LoadFromFile;
	public static bool BundleLoadAssetAsync = true;
	public static bool SimulateAssetBundleInEditor;

	private static Dictionary<string, LoadedAssetBundle> m_LoadingAssetBundles = new Dictionary<string, LoadedAssetBundle>();
	private static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
	private static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
	private static HashSet<string> m_CommonAssetBundles = new HashSet<string>();
	private static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
	/// <summary>
	/// The behaviour whose coroutine ticks the running operations.
	/// </summary>
	private static CoroutineManager m_Ticker;

	public static AssetBundleLoadManifestOperation Initialize()
	{
		return Initialize(ApplicationConfig.platformName);
	}

	/// <summary>
	/// Starts afresh, dropping the entries of an earlier game, and loads the manifest bundle; null in simulation.
	/// </summary>
	public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
	{
		m_LoadingAssetBundles.Clear();
		m_DownloadingErrors.Clear();
		m_Dependencies.Clear();
		m_InProgressOperations.Clear();
		AssetBundleManifestObject = null;
		if (SimulateAssetBundleInEditor)
			return null;

		LoadAssetBundleInternal(manifestAssetBundleName, null, false);
		AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
		AddOperation(operation);
		return operation;
	}

	public static AssetBundleLoadOperation LoadAssetAsync(string abName, string assetName, Type type, bool loadFromCacheOrWebServer)
	{
		return LoadAssetAsync(abName, assetName, type, null, loadFromCacheOrWebServer);
	}

	public static AssetBundleLoadOperation LoadAssetAsync(string abName, string assetName, Type type, List<AssetBundleLoadOperation> loadingOperations, bool loadFromCacheOrWebServer)
	{
		abName = RemapVariantName(abName);
		LoadAssetBundle(abName, loadingOperations, loadFromCacheOrWebServer);
		AssetBundleLoadOperation operation = new AssetBundleLoadAssetOperationFull(abName, assetName, type);
		AddOperation(operation);
		return operation;
	}

	public static AssetBundleLoadOperation LoadLevelAsync(string abName, string sceneName, bool isAdditive, List<AssetBundleLoadOperation> loadingOperations, bool loadFromCacheOrWebServer)
	{
		abName = RemapVariantName(abName);
		LoadAssetBundle(abName, loadingOperations, loadFromCacheOrWebServer);
		AssetBundleLoadOperation operation = new AssetBundleLoadLevelOperation(abName, sceneName, isAdditive);
		AddOperation(operation);
		return operation;
	}

	/// <summary>
	/// The bundle and its manifest dependencies, each counted once more.
	/// </summary>
	private static void LoadAssetBundle(string abName, List<AssetBundleLoadOperation> loadingOperations, bool loadFromCacheOrWebServer)
	{
		LoadAssetBundleInternal(abName, loadingOperations, loadFromCacheOrWebServer);
		if (AssetBundleManifestObject == null)
			return;

		string[] dependencies = AssetBundleManifestObject.GetAllDependencies(abName);
		for (int i = 0; i < dependencies.Length; i++)
		{
			dependencies[i] = RemapVariantName(dependencies[i]);
			LoadAssetBundleInternal(dependencies[i], loadingOperations, loadFromCacheOrWebServer);
		}
		m_Dependencies[abName] = dependencies;
	}

	/// <summary>
	/// Read from the cache, else from StreamingAssets; with loadFromCacheOrWebServer, a bundle in neither is downloaded and cached.
	/// </summary>
	private static void LoadAssetBundleInternal(string abName, List<AssetBundleLoadOperation> loadingOperations, bool loadFromCacheOrWebServer)
	{
		LoadedAssetBundle bundle;
		if (m_LoadingAssetBundles.TryGetValue(abName, out bundle))
		{
			bundle.referencedCount++;
			return;
		}
		m_LoadingAssetBundles[abName] = new LoadedAssetBundle { assetBundleName = abName };

		string path = GetRealResPath(abName);
		AssetBundleLoadOperation operation;
		if (loadFromCacheOrWebServer && !IsDownLoaded(abName))
			operation = new AssetBundleWWWLoader(abName, BaseDownloadingURL + abName, true);
		else if (IsShouldBeLoadByWWW(path))
			operation = new AssetBundleWWWLoader(abName, new Uri(path).AbsoluteUri);
		else
			operation = new AssetBundleDownloadFromFileOperation(abName, path);

		if (loadingOperations != null)
			loadingOperations.Add(operation);
		AddOperation(operation);
	}

	private static void AddOperation(AssetBundleLoadOperation operation)
	{
		m_InProgressOperations.Add(operation);
		if (m_Ticker != CoroutineManager.Instance)
		{
			m_Ticker = CoroutineManager.Instance;
			m_Ticker.StartCoroutine(UpdateOperations());
		}
	}

	/// <summary>
	/// Each frame updates the running operations; one whose Update returns false is dropped, its download error kept.
	/// </summary>
	private static IEnumerator UpdateOperations()
	{
		while (true)
		{
			yield return null;
			for (int i = 0; i < m_InProgressOperations.Count;)
			{
				AssetBundleLoadOperation operation = m_InProgressOperations[i];
				if (operation.Update())
				{
					i++;
					continue;
				}
				m_InProgressOperations.RemoveAt(i);
				AssetBundleDownloadFromWWWOperation download = operation as AssetBundleDownloadFromWWWOperation;
				if (download != null && download.error != null)
					m_DownloadingErrors[download.assetBundleName] = download.error;
			}
		}
	}

	/// <summary>
	/// The entry registered when loading starts, which the download fills.
	/// </summary>
	public static LoadedAssetBundle GetLoadingAssetBundle(string abPath)
	{
		LoadedAssetBundle bundle;
		m_LoadingAssetBundles.TryGetValue(RemapVariantName(abPath), out bundle);
		return bundle;
	}

	public static LoadedAssetBundle GetLoadedAssetBundle(string abName)
	{
		string error;
		return GetLoadedAssetBundle(abName, out error);
	}

	/// <summary>
	/// The entry once it and its dependencies are loaded; error is null unless one of them failed.
	/// </summary>
	public static LoadedAssetBundle GetLoadedAssetBundle(string abName, out string error)
	{
		abName = RemapVariantName(abName);
		LoadedAssetBundle bundle = GetLoadedAssetBundleWithoutDependency(abName, out error);
		string[] dependencies;
		if (bundle != null && m_Dependencies.TryGetValue(abName, out dependencies))
		{
			foreach (string dependency in dependencies)
			{
				if (GetLoadedAssetBundleWithoutDependency(dependency, out error) == null)
					return null;
			}
		}
		return bundle;
	}

	public static LoadedAssetBundle GetLoadedAssetBundleWithoutDependency(string assetName, out string error)
	{
		assetName = RemapVariantName(assetName);
		if (m_DownloadingErrors.TryGetValue(assetName, out error))
			return null;
		LoadedAssetBundle bundle;
		return m_LoadingAssetBundles.TryGetValue(assetName, out bundle) && bundle.isDone ? bundle : null;
	}

	/// <summary>
	/// One more reference to the bundle and its dependencies.
	/// </summary>
	public static void ReferenceAssetBundle(string abPath)
	{
		abPath = RemapVariantName(abPath);
		CountReference(abPath, 1);
		string[] dependencies;
		if (m_Dependencies.TryGetValue(abPath, out dependencies))
		{
			foreach (string dependency in dependencies)
				CountReference(dependency, 1);
		}
	}

	/// <summary>
	/// One reference less to the bundle and its dependencies; each unloads at none, unless common.
	/// </summary>
	public static void UnloadAssetBundle(string abName)
	{
		abName = RemapVariantName(abName);
		string[] dependencies;
		m_Dependencies.TryGetValue(abName, out dependencies);
		CountReference(abName, -1);
		if (dependencies != null)
		{
			foreach (string dependency in dependencies)
				CountReference(dependency, -1);
		}
	}

	private static void CountReference(string abName, int count)
	{
		LoadedAssetBundle bundle;
		if (!m_LoadingAssetBundles.TryGetValue(abName, out bundle))
			return;
		bundle.referencedCount += count;
		if (bundle.referencedCount > 0 || IsCommonAssetbundle(abName))
			return;

		// Assets already taken from the bundle stay usable.
		if (bundle.assetBundle != null)
			bundle.assetBundle.Unload(false);
		m_LoadingAssetBundles.Remove(abName);
		m_DownloadingErrors.Remove(abName);
		m_Dependencies.Remove(abName);
	}

	/// <summary>
	/// A common bundle is never unloaded.
	/// </summary>
	public static void SetCommonAssetBundle(string abPath)
	{
		m_CommonAssetBundles.Add(abPath);
	}

	public static bool IsCommonAssetbundle(string abPath)
	{
		return m_CommonAssetBundles.Contains(abPath);
	}

	/// <summary>
	/// Listed in the manifest.
	/// </summary>
	public static bool ExistAssetBundle(string abPath)
	{
		return AssetBundleManifestObject != null && Array.IndexOf(AssetBundleManifestObject.GetAllAssetBundles(), abPath) >= 0;
	}

	/// <summary>
	/// Loaded, not counting its dependencies.
	/// </summary>
	public static bool HasAssetBundle(string abPath)
	{
		string error;
		return GetLoadedAssetBundleWithoutDependency(abPath, out error) != null;
	}

	/// <summary>
	/// In the cache and recorded in the local res list, which a download does once the file is whole.
	/// </summary>
	public static bool IsAssetBundleDownloaded(string abName)
	{
		return ApplicationConfig.localResList.GetItem(abName) != null && File.Exists(ApplicationConfig.cacheRootPath + "/" + abName);
	}

	/// <summary>
	/// Readable without a download: cached, or in StreamingAssets.
	/// </summary>
	public static bool IsDownLoaded(string abPath)
	{
		return File.Exists(GetRealResPath(abPath));
	}

	/// <summary>
	/// Deletes a cached bundle, with its record, whose md5 differs from the local res list's.
	/// </summary>
	public static void VerifyAssetBundle(string abPath)
	{
		ResItem item = ApplicationConfig.localResList.GetItem(abPath);
		string path = ApplicationConfig.cacheRootPath + "/" + abPath;
		if (item != null && File.Exists(path) && Engine.MD5Hash.Get(File.ReadAllBytes(path)) != item.md5)
		{
			GLogger.Warning("资源包校验失败，删除缓存:{0}", abPath);
			AppTools.DeleteFile(path);
			ApplicationConfig.localResList.RemoveItem(abPath);
			ApplicationConfig.WriteLocalResList();
		}
	}

	public static void SetAssetBundleDownLoadURL()
	{
		BaseDownloadingURL = ApplicationConfig.cdnResPatchUrl + "/";
	}

	public static void SwitchSDAssetBundleVariant(bool isSD)
	{
		activeVariants = new List<string> { isSD ? "sd" : "hd" };
	}

	/// <summary>
	/// A bundle with variants in the manifest ("tex.ab.hd", "tex.ab.sd"), named with or without one, resolves to the one of an active variant.
	/// </summary>
	private static string RemapVariantName(string abName)
	{
		if (AssetBundleManifestObject == null)
			return abName;
		string[] variants = AssetBundleManifestObject.GetAllAssetBundlesWithVariant();
		string baseName = Array.IndexOf(variants, abName) >= 0 ? abName.Substring(0, abName.LastIndexOf('.')) : abName;
		foreach (string name in variants)
		{
			int dot = name.LastIndexOf('.');
			if (name.Substring(0, dot) == baseName && activeVariants.Contains(name.Substring(dot + 1)))
				return name;
		}
		return abName;
	}

	/// <summary>
	/// Editor only: a loaded entry whose asset is read straight from its unbuilt file.
	/// </summary>
	public static LoadedAssetBundle CreateSimulateAssetBundle(string assetPath)
	{
		return new LoadedAssetBundle { assetBundleName = assetPath, assetName = assetPath, isDone = true };
	}

	/// <summary>
	/// The url with the file's version in it, so that no cache serves an older file.
	/// </summary>
	public static string ModifyUrl(string url, string version)
	{
		return url + "?v=" + version;
	}

	/// <summary>
	/// The local path a bundle is read from: the cache, else StreamingAssets.
	/// </summary>
	public static string GetRealResPath(string resourcePath)
	{
		if (IsAssetBundleDownloaded(resourcePath))
			return ApplicationConfig.cacheRootPath + "/" + resourcePath;
		return Application.streamingAssetsPath + "/" + ApplicationConfig.platformName + "/" + resourcePath;
	}

	/// <summary>
	/// Remote urls go through WWW; loadAssetBundleType picks for local paths.
	/// </summary>
	public static bool IsShouldBeLoadByWWW(string url)
	{
		return url.Contains("://") || loadAssetBundleType == LoadAssetBundleType.WWW;
	}
}
