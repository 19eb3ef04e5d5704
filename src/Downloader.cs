/*
 * Fetches a URL on a thread-pool task with one shared HttpClient. The body is streamed into
 * memory, reporting progress, and then written to the save path. Success, or the exception's
 * message in downError, comes back through onDone on that worker thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// 下载器：在工作线程上用HTTP GET下载文件并保存
/// </summary>
public static class Downloader
{
	public class DownloadUnit
	{
		public string url;
		internal string savePath;
		public byte[] bytes;
		/// <summary>
		/// The response headers, "name: value" each.
		/// </summary>
		public string[] headers;
		public string downError;

		public DownloadUnit(string url, string savePath)
		{
			this.url = url;
			this.savePath = savePath;
		}
	}

	private static readonly HttpClient m_Client = new HttpClient();

	/// <summary>
	/// Downloads unit.url to unit.savePath off the main thread; the callbacks come from that thread.
	/// </summary>
	public static void SingleDownload(DownloadUnit unit, Action<bool, DownloadUnit> onDone, Action<long, long> onProgress)
	{
		Task.Run(async () =>
		{
			bool ok = false;
			try
			{
				// ResponseHeadersRead returns once the headers arrive, so the body can be read in
				// chunks for progress.
				using (HttpResponseMessage response = await m_Client.GetAsync(unit.url, HttpCompletionOption.ResponseHeadersRead))
				{
					// The headers are taken before the status check, so a failed request still
					// leaves them on the unit.
					unit.headers = response.Headers.Concat(response.Content.Headers).Select(h => h.Key + ": " + string.Join(", ", h.Value)).ToArray();
					response.EnsureSuccessStatusCode();

					long total = response.Content.Headers.ContentLength ?? 0;
					MemoryStream data = new MemoryStream();
					using (Stream stream = await response.Content.ReadAsStreamAsync())
					{
						byte[] buffer = new byte[81920];
						int read;
						while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
						{
							data.Write(buffer, 0, read);
							// Without a Content-Length, total is 0 and the reported total is the
							// byte count so far, e.g. 81920 of 81920 after the first full chunk.
							onProgress(data.Length, Math.Max(total, data.Length));
						}
					}
					unit.bytes = data.ToArray();
					Directory.CreateDirectory(Path.GetDirectoryName(unit.savePath));
					File.WriteAllBytes(unit.savePath, unit.bytes);
					ok = true;
				}
			}
			catch (Exception e)
			{
				unit.downError = e.Message;
			}
			onDone(ok, unit);
		});
	}
}
