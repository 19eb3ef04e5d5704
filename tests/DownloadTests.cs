/*
 * GameExtResUpdater and remote bundle loading are run against Cdn, a local HTTP server that each
 * test class instance starts on a free loopback port and that the CDN root and patch URLs point
 * at. Updater seeds the server with an extra-resource list and bundles and seeds the local list
 * with one matching entry, so the updater has a known set to fetch. Loader puts bundles on the
 * server alone and starts LoaderManager on an empty manifest, so loads must download. The tests
 * cover what is downloaded and stored, md5 failures, pause and cancel, the alert's retry, reading
 * back from the cache, and the limit of five downloads at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DownloadTests : EngineTest
{
	/// <summary>
	/// Each test gets its own server; Dispose closes it before the base teardown.
	/// </summary>
	readonly Cdn m_Cdn = new Cdn();
	string Cache { get { return ApplicationConfig.cacheRootPath; } }

	public DownloadTests()
	{
		ApplicationConfig.cdnResRootUrl = m_Cdn.Url;
		// The patch URL ends in /Android, which is why every key in Files starts with "Android/".
		ApplicationConfig.cdnResPatchUrl = m_Cdn.Url + "/Android";
	}

	public override void Dispose()
	{
		m_Cdn.Dispose();
		base.Dispose();
	}

	static byte[] Bytes(string s) { return Encoding.UTF8.GetBytes(s); }

	/// <summary>
	/// A res list entry: path, md5 of the bytes, byte length, newline.
	/// </summary>
	static string Line(string path, byte[] b) { return path + " " + Engine.MD5Hash.Get(b) + " " + b.Length + "\n"; }

	/// <summary>The CDN serves an ext res list "2 2" of a.ab, lua32.ab, lua64.ab and same.ab; the local list "2 1" holds same.ab.</summary>
	GameExtResUpdater Updater(byte[] a)
	{
		byte[] same = Bytes("same");
		m_Cdn.Files["Android/a.ab"] = a;
		m_Cdn.Files["Android/lua32.ab"] = Bytes("lua 32");
		m_Cdn.Files["Android/lua64.ab"] = Bytes("lua 64!");
		m_Cdn.Files["Android/same.ab"] = same;
		// The list's entry for a.ab always holds the md5 and length of "a", whatever bytes are
		// served, so serving anything else makes a.ab fail its check.
		m_Cdn.Files["Android/extreslist.txt"] = Bytes("2 2\n" + Line("a.ab", Bytes("a")) + Line("lua32.ab", Bytes("lua 32"))
			+ Line("lua64.ab", Bytes("lua 64!")) + Line("same.ab", same));
		ResItem item = new ResItem();
		item.Update("same.ab", Engine.MD5Hash.Get(same), same.Length);
		ApplicationConfig.AddLocalItem(item);
		// The local list holds only same.ab with a matching md5, so same.ab is left out of the
		// download.
		ApplicationConfig.UpdateLocalResList(2, 1);
		return new GameObject("updater").AddComponent<GameExtResUpdater>();
	}

	[Fact]
	public void ExtResUpdaterDownloadsWhatTheLocalListLacks()
	{
		GameExtResUpdater up = Updater(Bytes("a"));
		// Only the Lua bundle for the running bitness is fetched, so just a.ab and one Lua bundle
		// are downloaded.
		string lua = GameContext.Is64Bit() ? "lua64.ab" : "lua32.ab", otherLua = GameContext.Is64Bit() ? "lua32.ab" : "lua64.ab";
		// Total bytes are a.ab's 1 byte plus the Lua bundle's, 6 for lua32 or 7 for lua64; on
		// 64-bit the total is 8 and progress after a.ab is 1/8 = 0.125.
		float total = 1 + m_Cdn.Files["Android/" + lua].Length;
		Assert.True(GameExtResUpdater.CheckNeedUpdateExtRes());
		bool done = false;
		string err = null;
		// Pausing before the start holds the updater after its first file; the five frames at 620
		// show the count stays at 1.
		up.downloadPause = true;
		up.BeginDownload(() => done = true, e => err = e);

		Assert.True(RunUntil(() => up.DownloadedFileCount == 1));
		Frames(5);
		Assert.Equal(1, up.DownloadedFileCount);
		Assert.Equal(2, up.TotalFileCount);
		Assert.Equal(GameUpdaterState.DownloadResItems, up.state);
		Assert.Equal(1 / total, up.GetProgress(), 4);
		// The total size is reported in megabytes: 8 bytes give 8 / 1048576, about 7.6e-6.
		Assert.Equal(total / 1048576f, up.GetTotalDownloadSize(), 6);
		Assert.True(up.IsDownloading("a.ab"));
		Assert.False(up.IsDownloading("same.ab") || up.IsDownloading(otherLua));
		up.downloadPause = false;
		Assert.True(RunUntil(() => done));

		Assert.Null(err);
		Assert.Equal(GameUpdaterState.Complete, up.state);
		Assert.Equal(1f, up.GetProgress());
		Assert.Equal("a", File.ReadAllText(Cache + "/a.ab"));
		Assert.True(File.Exists(Cache + "/" + lua));
		Assert.False(File.Exists(Cache + "/" + otherLua) || File.Exists(Cache + "/same.ab"));
		// On completion the server's list is stored byte for byte, and the saved local list holds
		// the new counts and md5s.
		Assert.Equal(m_Cdn.Files["Android/extreslist.txt"], File.ReadAllBytes(Cache + "/extreslist.txt"));
		Assert.False(GameExtResUpdater.CheckNeedUpdateExtRes());
		ResList saved = new ResList();
		saved.ReadByText(File.ReadAllText(Cache + "/localreslist.txt"));
		Assert.Equal((2, 2), (saved.resNum, saved.resVersion));
		Assert.Equal(Engine.MD5Hash.Get(Bytes("a")), saved.GetItem("a.ab").md5);
		Assert.NotNull(saved.GetItem(lua));

		// The WWW mode stores a file only when its md5 matches the list's.
		File.Delete(Cache + "/a.ab");
		byte[] got = null;
		bool failed = false;
		// UpdateFile's success callback gets the bytes, and its failure callback runs when the
		// download is rejected.
		up.StartCoroutine(up.UpdateFile("a.ab", b => got = b, () => failed = true, null));
		Assert.True(RunUntil(() => got != null));
		Assert.Equal("a", File.ReadAllText(Cache + "/a.ab"));
		// The server now serves "b" while the list still holds the md5 of "a", so the failure
		// callback runs and the cached file keeps "a".
		m_Cdn.Files["Android/a.ab"] = Bytes("b");
		up.StartCoroutine(up.UpdateFile("a.ab", b => got = null, () => failed = true, null));
		Assert.True(RunUntil(() => failed));
		Assert.Equal("a", File.ReadAllText(Cache + "/a.ab"));
	}

	[Fact]
	public void ExtResUpdaterFailsOnAWrongMd5AndStopsWhenCancelled()
	{
		// "not a" does not match the listed md5 of "a", so the error callback runs and the state
		// ends at Failure.
		GameExtResUpdater up = Updater(Bytes("not a"));
		bool done = false;
		string err = null;
		up.BeginDownload(() => done = true, e => err = e);
		Assert.True(RunUntil(() => err != null));
		Frames(3);
		Assert.Equal(GameUpdaterState.Failure, up.state);
		Assert.Contains(Log, l => l.Contains("MD5 Not Pass"));

		m_Cdn.Files["Android/a.ab"] = Bytes("a");
		up.downloadPause = true;
		// With the right bytes served again, the run is paused after its first file so it can be
		// cancelled mid-way.
		up.BeginDownload(() => done = true, e => err = e);
		Assert.True(RunUntil(() => up.DownloadedFileCount == 1));
		up.downloadCancel = true;
		Frames(3);
		// Cancelling returns the state to Init without calling the finished callback.
		Assert.Equal(GameUpdaterState.Init, up.state);
		Assert.False(done);
	}

	[Fact]
	public void ResListThatCantBeFetchedRaisesTheAlertWhoseRetryFetchesAgain()
	{
		GameExtResUpdater up = Updater(Bytes("a"));
		byte[] list = m_Cdn.Files["Android/extreslist.txt"];
		// Without the list the server answers 404, so the fetch fails and the alert appears.
		m_Cdn.Files.Remove("Android/extreslist.txt");
		bool done = false;
		up.BeginDownload(() => done = true, null);
		Assert.True(RunUntil(() => GameObject.Find("UIAlert") != null));
		Assert.Equal(GameUpdaterState.Failure, up.state);

		m_Cdn.Files["Android/extreslist.txt"] = list;
		// Clicking OK fetches the list again; two hits on it prove the second request.
		GameObject.Find("UIAlert").GetComponent<UIAlert>().OnButtonClick(UIAlert.OK);
		Assert.True(RunUntil(() => done));
		Assert.Equal(2, m_Cdn.Hits["Android/extreslist.txt"]);
	}

	/// <summary>The bundles, each holding a text asset named after it, on the CDN alone; LoaderManager initialized on an empty manifest.</summary>
	LoaderManager Loader(params string[] bundles)
	{
		foreach (string name in bundles)
		{
			// Built under a cdn folder in TempDir, outside StreamingAssets, so the server is the
			// only source.
			string zip = TempDir + "/cdn/" + name, asset = Path.GetFileNameWithoutExtension(name);
			MakeBundle(zip, (asset + ".txt", asset));
			m_Cdn.Files["Android/" + name] = File.ReadAllBytes(zip);
		}
		AssetBundleManager.SetAssetBundleDownLoadURL();
		return InitLoader();
	}

	[Fact]
	public void RemoteBundleIsDownloadedCachedAndThenReadFromTheCache()
	{
		LoaderManager loader = Loader("hero.ab");
		byte[] zip = m_Cdn.Files["Android/hero.ab"];
		string text = null;
		// loadFromCacheOrWebServer is set on the returned task before any frame runs.
		loader.Load("hero.ab", "hero", typeof(TextAsset), (ab, args) => text = ab.GetAsset<TextAsset>().text).loadFromCacheOrWebServer = true;
		// The local list entry is written apart from the callback, so the wait covers both.
		Assert.True(RunUntil(() => text != null && ApplicationConfig.localResList.GetItem("hero.ab") != null));
		Assert.Equal("hero", text);
		Assert.Equal(zip, File.ReadAllBytes(Cache + "/hero.ab"));
		Assert.Equal(Engine.MD5Hash.Get(zip), ApplicationConfig.localResList.GetItem("hero.ab").md5);

		// Waiting until the bundle is unloaded forces the second load to open it again; one hit on
		// the server shows it came from the cache.
		Assert.True(RunUntil(() => AssetBundleManager.GetLoadingAssetBundle("hero.ab") == null));
		text = null;
		loader.Load("hero.ab", "hero", typeof(TextAsset), (ab, args) => text = ab.GetAsset<TextAsset>().text).loadFromCacheOrWebServer = true;
		Assert.True(RunUntil(() => text != null));
		Assert.Equal(1, m_Cdn.Hits["Android/hero.ab"]);
	}

	[Fact]
	public void AtMostFiveBundlesDownloadAtOnceAndAFailedOneEndsWithItsError()
	{
		LoaderManager loader = Loader("p0.ab", "p1.ab", "p2.ab", "p3.ab", "p4.ab");
		TaskCompletionSource<bool> open = new TaskCompletionSource<bool>();
		m_Cdn.Gate = open.Task;
		List<string> loaded = new List<string>();
		foreach (string name in new[] { "p0.ab", "p1.ab", "gone.ab", "p2.ab", "p3.ab", "p4.ab" })
			loader.Load(name, (ab, args) => loaded.Add(ab == null ? name + " failed" : ab.assetBundleName)).loadFromCacheOrWebServer = true;
		// The CDN holds its answers until five downloads wait on it, and a while longer for a sixth that must not come.
		Assert.True(RunUntil(() => m_Cdn.MaxAtOnce >= 5));
		Frames(10);
		// The sleep gives the server threads real time, beyond frames, to receive a sixth request
		// if one were sent.
		Thread.Sleep(200);
		Frames(10);
		open.SetResult(true);
		Assert.True(RunUntil(() => loaded.Count == 6));

		Assert.Equal(5, m_Cdn.MaxAtOnce);
		// The count of running downloads returns to zero once all six loads have ended, the failed
		// one included.
		Assert.Equal(0, AssetBundleWWWLoader.currentWWWCount);
		Assert.Contains("gone.ab failed", loaded);
		Assert.Equal(5, loaded.FindAll(l => l.StartsWith("p")).Count);
		Assert.Contains(Log, l => l.Contains("gone.ab") && l.Contains("404"));
	}

	/// <summary>A CDN on 127.0.0.1: serves Files by path (404 for the rest) once Gate ends, counting requests and the most answered at once.</summary>
	sealed class Cdn : IDisposable
	{
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public readonly Dictionary<string, int> Hits = new Dictionary<string, int>();
		public readonly string Url;
		public Task Gate = Task.CompletedTask;
		public int MaxAtOnce;
		int m_AtOnce;
		readonly HttpListener m_Listener = new HttpListener();

		public Cdn()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			m_Listener.Prefixes.Add(Url + "/");
			m_Listener.Start();
			Task.Run(async () =>
			{
				while (true)
				{
					HttpListenerContext c = await m_Listener.GetContextAsync();
					_ = Task.Run(() => Answer(c));
				}
			});
		}

		/// <summary>
		/// Files and Gate are read under the lock as the request arrives, so later changes to them
		/// only affect later requests. m_AtOnce drops once the gate ends, so MaxAtOnce counts
		/// requests held at the same time.
		/// </summary>
		async Task Answer(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath.TrimStart('/');
			byte[] bytes;
			Task gate;
			lock (this)
			{
				// GetValueOrDefault gives 0 for a path's first request.
				Hits[path] = Hits.GetValueOrDefault(path) + 1;
				MaxAtOnce = Math.Max(MaxAtOnce, ++m_AtOnce);
				Files.TryGetValue(path, out bytes);
				gate = Gate;
			}
			await gate;
			lock (this)
				m_AtOnce--;
			if (bytes == null)
				c.Response.StatusCode = 404;
			else
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}

		public void Dispose()
		{
			m_Listener.Close();
		}
	}
}
