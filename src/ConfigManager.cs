/*
 * Collects every text asset from the loaded config bundle into a list and logs how many were
 * found.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 配置管理：取出配置包里的配置文本
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
	private List<TextAsset> mConfigs = new List<TextAsset>();

	/// <summary>
	/// 在配置包加载完、还被持有时调用
	/// </summary>
	public void Init()
	{
		mConfigs.Clear();
		// Throws when the config bundle or a dependency isn't loaded, because GetLoadedAssetBundle
		// then returns null.
		foreach (Object asset in AssetBundleManager.GetLoadedAssetBundle(ResUrl.ConfigPath).assetBundle.LoadAllAssets())
		{
			TextAsset config = asset as TextAsset;
			if (config != null)
			{
				mConfigs.Add(config);
			}
		}
		GLogger.Info("配置加载完毕，共{0}个", mConfigs.Count);
	}
}
