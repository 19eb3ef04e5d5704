// Stand-in for the Unity engine: WWW, a download of an http:// URL (HttpClient) or a file:// one (the disk), off the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Starts reading as soon as it is built, on a thread-pool task: a file URL is read whole from
	/// disk, and any other URL goes through one shared HttpClient in 80 KB chunks. Error, bytes and
	/// headers show only once m_Done is set, which makes the results visible to the main thread.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		float m_Progress;
		string m_Error;
		byte[] m_Bytes;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		AssetBundle m_AssetBundle;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (var response = await s_Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
					{
						foreach (var header in response.Headers)
							m_Headers[header.Key] = string.Join(", ", header.Value);
						foreach (var header in response.Content.Headers)
							m_Headers[header.Key] = string.Join(", ", header.Value);
						if ((int)response.StatusCode >= 400)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						long total = response.Content.Headers.ContentLength ?? 0;
						var data = new MemoryStream();
						using (var stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
						{
							var buffer = new byte[81920];
							int read;
							while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
							{
								data.Write(buffer, 0, read);
								if (total > 0)
									m_Progress = (float)data.Length / total;
							}
						}
						m_Bytes = data.ToArray();
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			m_Progress = 1f;
			m_Done = true;
		}

		public string url { get; private set; }

		public bool isDone { get { return m_Done; } }

		public float progress { get { return m_Progress; } }

		/// <summary>Null when the download went well.</summary>
		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }

		/// <summary>The bundle in the downloaded bytes, loaded on first use; null, with an error logged, when they hold none.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_Done && m_Error == null)
				{
					var uri = new Uri(url);
					m_AssetBundle = AssetBundle.Load(bytes, uri.IsFile ? Path.GetFullPath(uri.LocalPath) : url, Path.GetFileName(uri.LocalPath));
				}
				return m_AssetBundle;
			}
		}

		public override bool keepWaiting { get { return !m_Done; } }

		public void Dispose()
		{
			m_Cancel.Cancel();
		}
	}
}
