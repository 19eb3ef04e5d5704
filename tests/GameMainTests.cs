/*
 * GameMain is booted on bundles built to mimic the game's StreamingAssets, and the tests follow it
 * through the update screen, the UI root and config loading to the Lua main script. That script
 * prints whether config.ab exists, so the Started log line shows Lua ran after the config bundle
 * was in place. Dispose resets the hasNewAppVersion and isEditor statics a test may have changed.
 * A Probe module records the order in which GameMain calls the module hooks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameMainTests : EngineTest
{
	const string Started = "Lua main ran: true";

	/// <summary>Records the hooks that GameMain calls.</summary>
	class Probe : BaseModule
	{
		public readonly List<string> calls = new List<string>();
		public override void Init() { calls.Add("Init"); }
		public override void Update() { calls.Add("Update"); }
		public override void FixedUpdate() { calls.Add("FixedUpdate"); }
		public override void LateUpdate() { calls.Add("LateUpdate"); }
		public override void OnApplicationLostFocus() { calls.Add("LostFocus"); }
		public override void OnApplicationFocus() { calls.Add("Focus"); }
		public override void OnApplicationQuit() { calls.Add("Quit"); }
		public override void Destroy() { calls.Add("Destroy"); }
	}

	public override void Dispose()
	{
		ApplicationConfig.hasNewAppVersion = false;
		Application.isEditor = false;
		base.Dispose();
	}

	/// <summary>The game's StreamingAssets: the manifest bundle, the UI root (unless left out), shader, config and Lua bundles.</summary>
	static GameMain StartGame(bool uiRoot = true)
	{
		// The manifest bundle is named "Android" and lists five bundles, none with dependencies.
		MakeBundle(Android + "Android", ("AssetBundleManifest.manifest", "ui/uiroot.ab:\nshader.ab:\nconfig.ab:\nlua32.ab:\nlua64.ab:"));
		if (uiRoot)
			MakeBundle(Android + ResUrl.UIRootPath, ("uiroot.prefab", "UnityEngine.Camera"));
		MakeBundle(Android + ResUrl.ShaderPath, ("Standard.shader", ""));
		MakeBundle(Android + ResUrl.ConfigPath, ("item.txt", "1"), ("skill.txt", "2"));
		string main = "print('Lua main ran: ' .. tostring(CS.AssetBundleManager.ExistAssetBundle('config.ab')))";
		MakeBundle(Android + ResUrl.LuaListFileResPath32, ("main.lua", main));
		MakeBundle(Android + ResUrl.LuaListFileResPath64, ("main.lua", main));
		return new GameObject("GameMain").AddComponent<GameMain>();
	}

	[Fact]
	public void GameRunsFromAwakeToLuaMain()
	{
		GameMain game = StartGame();
		GameUpdateUI update = null;
		// The update screen appears first, as a child of GameMain.
		Assert.True(RunUntil(() => (update = game.gameObject.GetComponentInChildren<GameUpdateUI>()) != null));
		Assert.Equal("正在加载资源（此过程不消耗流量）", update.loading.GetComponentsInChildren<Text>()[0].text);

		Assert.True(RunUntil(() => Log.Contains(Started)));
		// Once Lua has run, the UI root is parented under GameMain and the update screen is gone.
		Assert.Same(game.transform, UIRoot.uiRoot.transform.parent);
		Assert.NotNull(UIRoot.uiCamera);
		Assert.Null(game.gameObject.GetComponentInChildren<GameUpdateUI>());
		UIGameLoading loading = UIRoot.uiRoot.GetComponentInChildren<UIGameLoading>();
		Assert.Equal(new[] { "资源加载完毕，祝您游戏愉快", "100%" }, loading.GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Contains("use 64bit luabytecode", Log);
		// The config count, 2, matches item.txt and skill.txt in the config bundle.
		Assert.Contains("配置加载完毕，共2个", Log);
		Assert.DoesNotContain(Log, l => l.Contains("no receiver") || l.Contains("Exception"));
	}

	[Fact]
	public void NewAppVersionStopsBeforeThePreAssets()
	{
		// With a new app version flagged, start-up halts once the UI root exists, and the config
		// bundle never starts loading.
		ApplicationConfig.hasNewAppVersion = true;
		StartGame();
		Assert.True(RunUntil(() => UIRoot.uiRoot != null));
		Frames(20);
		Assert.DoesNotContain("开始加载游戏资源", Log);
		Assert.Null(AssetBundleManager.GetLoadingAssetBundle(ResUrl.ConfigPath));
	}

	[Fact]
	public void MissingUIRootBundleLogsItsError()
	{
		StartGame(false);
		Assert.True(RunUntil(() => Log.Exists(l => l.Contains("uiroot.ab"))));
		Frames(20);
		// Without its bundle no UI root is made, and Lua main never runs.
		Assert.True(UIRoot.uiRoot == null);
		Assert.DoesNotContain(Started, Log);
	}

	[Fact]
	public void ModulesGetTheEngineHooksAndLowMemoryIsReported()
	{
		GameMain game = new GameObject("GameMain").AddComponent<GameMain>();
		Probe probe = new Probe();
		game.RegisterModule(probe);
		Frames(1);
		// The first pause comes while isEditor is true and adds no hook call, so the expected list
		// holds one LostFocus, from the second pause, and one Focus.
		Application.isEditor = true;
		EngineLoop.Pause(true);
		Application.isEditor = false;
		EngineLoop.Pause(true);
		EngineLoop.Pause(false);
		EngineLoop.Quit();
		Assert.Equal(new[] { "Init", "FixedUpdate", "Update", "LateUpdate", "LostFocus", "Focus", "Quit", "Destroy" }, probe.calls);

		// Two low-memory messages; the logged report carries the count 2, the device memory size
		// and the operating system.
		game.gameObject.SendMessage("OnLowMemory");
		game.gameObject.SendMessage("OnLowMemory");
		Assert.Contains(Log, l => l.Contains("1601") && l.Contains("触发次数：2 ") && l.Contains("设备内存：" + SystemInfo.systemMemorySize + " ") && l.Contains("设备系统：" + SystemInfo.operatingSystem));
	}
}
