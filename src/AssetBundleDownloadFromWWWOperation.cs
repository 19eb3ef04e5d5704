/// <summary>
/// 资源包下载基类：下载完成后填入AssetBundleManager登记的加载项
/// </summary>
public abstract class AssetBundleDownloadFromWWWOperation : AssetBundleLoadOperation
{
	private bool m_IsDone;

	public string assetBundleName { get; private set; }

	/// <summary>
	/// Null while there is none.
	/// </summary>
	public string error { get; protected set; }

	public LoadedAssetBundle assetBundle { get; protected set; }

	protected abstract bool downloadIsDone { get; }

	protected abstract void FinishDownload();

	public abstract string GetSourceURL();

	protected AssetBundleDownloadFromWWWOperation(string assetBundleName)
	{
		this.assetBundleName = assetBundleName;
	}

	/// <summary>
	/// Polls until the subclass reports the download done, then runs FinishDownload, marks itself
	/// done and returns false, so AssetBundleManager's loop drops it and records any error.
	/// </summary>
	public override bool Update()
	{
		if (!downloadIsDone)
			return true;

		FinishDownload();
		// Set only after FinishDownload, so IsDone never reports true before FinishDownload has
		// run.
		m_IsDone = true;
		return false;
	}

	public override bool IsDone()
	{
		return m_IsDone;
	}
}
