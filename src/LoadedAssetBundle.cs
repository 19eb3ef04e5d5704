using UnityEngine;
using UnityEditor;

/// <summary>
/// 已加载的资源包
/// </summary>
public class LoadedAssetBundle
{
	public string assetBundleName;
	public AssetBundle assetBundle;
	public bool isDone;
	/// <summary>
	/// The asset last asked of the bundle; in simulation the path of its unbuilt file.
	/// </summary>
	public string assetName;
	public AssetBundleRequest request;

	internal int referencedCount = 1;

	/// <summary>
	/// The asset that the request loaded, else the named asset.
	/// </summary>
	public T GetAsset<T>() where T : Object
	{
		T asset = request != null ? request.asset as T : null;
		if (asset != null)
			return asset;
		if (assetBundle == null)
			return AssetDatabase.LoadAssetAtPath(assetName, typeof(T)) as T;
		return assetBundle.LoadAsset<T>(assetName);
	}
}
