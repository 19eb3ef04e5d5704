using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class: a reset engine, the Application paths in a fresh temp folder, and the log.
/// </summary>
public class EngineTest : IDisposable
{
	protected readonly string TempDir;
	protected readonly List<string> Log = new List<string>();

	public EngineTest()
	{
		EngineLoop.Reset();
		TempDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Application.dataPath = Path.Combine(TempDir, "Assets");
		Application.persistentDataPath = Path.Combine(TempDir, "persistent");
		Application.streamingAssetsPath = Path.Combine(TempDir, "Assets", "StreamingAssets");
		Application.temporaryCachePath = Path.Combine(TempDir, "cache");
		foreach (string dir in new[] { Application.dataPath, Application.persistentDataPath, Application.streamingAssetsPath, Application.temporaryCachePath })
			Directory.CreateDirectory(dir);
		Debug.Logged += OnLogged;
	}

	void OnLogged(LogType type, string message)
	{
		lock (Log)
			Log.Add(message);
	}

	public virtual void Dispose()
	{
		Debug.Logged -= OnLogged;
		try
		{
			Directory.Delete(TempDir, true);
		}
		catch (IOException)
		{
		}
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineLoop.RunFrame();
	}

	/// <summary>
	/// Runs frames until done comes true or 20 s pass, sleeping 1 ms a frame so that threads and sockets move;
	/// a wall-clock bound, so that a loaded machine's slower threads don't fail a test.
	/// </summary>
	protected static bool RunUntil(Func<bool> done)
	{
		for (var clock = System.Diagnostics.Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 20000;)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(1);
		}
		return done();
	}

	protected static void Near(float expected, float actual) { Assert.InRange(actual, expected - 1e-3f, expected + 1e-3f); }

	protected static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

	/// <summary>The game's bundle folder in StreamingAssets.</summary>
	protected static string Android { get { return Application.streamingAssetsPath + "/Android/"; } }

	/// <summary>The manifest bundle with a line `bundle: dependencies` each, then LoaderManager initialized with it.</summary>
	protected static LoaderManager InitLoader(params string[] manifest)
	{
		MakeBundle(Android + "Android", ("AssetBundleManifest.manifest", string.Join("\n", manifest)));
		LoaderManager loader = LoaderManager.Instance;
		loader.StartCoroutine(loader.Initialize());
		Assert.True(RunUntil(() => AssetBundleManager.AssetBundleManifestObject != null));
		return loader;
	}

	/// <summary>An asset bundle: a zip whose entries are named as given.</summary>
	protected static void MakeBundle(string path, params (string entry, string content)[] entries)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
			foreach (var (entry, content) in entries)
				using (Stream s = zip.CreateEntry(entry).Open())
				{
					byte[] bytes = Encoding.UTF8.GetBytes(content);
					s.Write(bytes, 0, bytes.Length);
				}
	}
}
