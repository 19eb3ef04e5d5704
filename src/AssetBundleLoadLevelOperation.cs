/*
 * Loads a scene once its bundle and dependencies are loaded, either additively or replacing the
 * open scenes. Update polls AssetBundleManager each tick, and IsDone follows the scene request or
 * ends on a download error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载：资源包加载完后通过SceneManager加载其中的场景
/// </summary>
public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
{
	private string m_AssetBundleName;
	private string m_LevelName;
	private bool m_IsAdditive;
	private string m_DownloadingError;
	private AsyncOperation m_Request;

	public AssetBundleLoadLevelOperation(string assetBundleName, string levelName, bool isAdditive)
	{
		m_AssetBundleName = assetBundleName;
		m_LevelName = levelName;
		m_IsAdditive = isAdditive;
	}

	public override bool Update()
	{
		if (AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError) != null)
		{
			m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
			// Returning false stops polling, so LoadSceneAsync starts only once here.
			return false;
		}
		// An error returns false too, leaving m_Request null so IsDone reports true.
		return m_DownloadingError == null;
	}

	/// <summary>
	/// A download error ends the operation as well.
	/// </summary>
	public override bool IsDone()
	{
		return m_Request != null ? m_Request.isDone : m_DownloadingError != null;
	}
}
