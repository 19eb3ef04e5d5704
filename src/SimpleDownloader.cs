using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 简单下载：用WWW下载一个文件
/// </summary>
public static class SimpleDownloader
{
	/// <summary>
	/// Fetches url, reporting progress each frame, then calls onDone with success and the WWW.
	/// noCache adds a query of the time, so that no cache on the way answers.
	/// </summary>
	public static IEnumerator DownloadFile(string url, bool noCache, Action<bool, WWW> onDone, Action<float> onProgress = null)
	{
		if (noCache)
			url += "?t=" + DateTime.Now.Ticks;

		WWW www = new WWW(url);
		while (!www.isDone)
		{
			if (onProgress != null)
				onProgress(www.progress);
			yield return null;
		}
		if (onProgress != null)
			onProgress(1);

		onDone(string.IsNullOrEmpty(www.error), www);
		www.Dispose();
	}
}
