using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

/// <summary>
/// Does what the engine and the scene do for the game: lays out its StreamingAssets in a temp folder,
/// puts GameMain on a GameObject and runs frames until the Lua game has started; then quits.
/// The engine stand-in writes the log to the console as it goes.
/// </summary>
public static class Program
{
	const string Started = "Lua game started";

	public static void Main()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Application.dataPath = Path.Combine(dir, "Assets");
		Application.streamingAssetsPath = Path.Combine(dir, "Assets", "StreamingAssets");
		Application.persistentDataPath = Path.Combine(dir, "persistent");
		Application.temporaryCachePath = Path.Combine(dir, "cache");

		// <platform>/<bundle>; the manifest bundle is named after the platform folder.
		string platform = Path.Combine(Application.streamingAssetsPath, "Android");
		Bundle(platform, "Android", ("AssetBundleManifest.manifest", "ui/uiroot.ab:\nshader.ab:\nconfig.ab:\nlua32.ab:\nlua64.ab:\n"));
		Bundle(platform, "ui/uiroot.ab", ("uiroot.prefab", "UnityEngine.Camera\n"));
		Bundle(platform, "shader.ab", ("Standard.shader", ""));
		Bundle(platform, "config.ab", ("item.txt", "1\t木剑\n2\t铁剑\n"));
		string main = "print('" + Started + "; config.ab in the manifest: ' .. tostring(CS.AssetBundleManager.ExistAssetBundle('config.ab')))\n";
		Bundle(platform, "lua32.ab", ("main.lua", main));
		Bundle(platform, "lua64.ab", ("main.lua", main));

		bool started = false;
		Debug.Logged += (type, message) => started |= message.StartsWith(Started);
		new GameObject("GameMain").AddComponent<GameMain>();
		int frames = 0;
		for (; !started && frames < 3000; frames++)
			EngineLoop.RunFrame();
		EngineLoop.Quit();
		Console.WriteLine(started ? "The game started in " + frames + " frames." : "The game did not start.");
		Directory.Delete(dir, true);
		Environment.ExitCode = started ? 0 : 1;
	}

	/// <summary>A bundle in the stand-in's format: a zip whose entries are its assets.</summary>
	static void Bundle(string platform, string name, params (string entry, string content)[] entries)
	{
		string path = Path.Combine(platform, name);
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
