/*
 * Tests the Lua module against asset bundles written as zip files into the temp folder.
 * LoadPreAssets writes a manifest and loads the given bundles through LoaderManager. Its
 * per-bundle callback hands the Lua list bundle to LuaFileManager and the config bundle to
 * ConfigManager. The completion callback runs the caller's action, so Lua can start while the load
 * is still under way. The first test checks from both sides the AssetBundleManager statics that a
 * Lua script reads and writes; the second starts Lua only after the load has ended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LuaTests : EngineTest
{
	/// <summary>The given bundles loaded as GameMain loads its pre-assets, each handed to its manager by the item callback; then done runs while the load still holds them.</summary>
	void LoadPreAssets(Action done, params string[] bundles)
	{
		// The manifest lists each bundle with no dependencies, plus the UI root: for bundles a and
		// b it reads "a:\nb:\nui/uiroot.ab:".
		LoaderManager loader = InitLoader(string.Join(":\n", bundles) + ":\nui/uiroot.ab:");
		bool loaded = false;
		// The completion callback sets loaded only after done returns, so the wait below also
		// covers done's own work.
		loader.Load(new List<string>(bundles), (ab, args) => { done(); loaded = true; }, (ab, args) =>
		{
			// Either Lua list bundle, 32- or 64-bit, goes to LuaFileManager; any other bundle name
			// except the config path is ignored.
			if (ab.assetBundleName == ResUrl.LuaListFileResPath32 || ab.assetBundleName == ResUrl.LuaListFileResPath64)
				LuaFileManager.Instance.Init(ab);
			else if (ab.assetBundleName == ResUrl.ConfigPath)
				ConfigManager.Instance.Init();
		}, null);
		Assert.True(RunUntil(() => loaded));
	}

	[Fact]
	public void LuaCallsAssetBundleManager()
	{
		MakeBundle(Android + "ui/uiroot.ab", ("uiroot.prefab", ""));
		// The script's print output is matched, tab-separated, at the end of the test; pcall with
		// the number 42 catches the error instead of stopping the script.
		MakeBundle(Android + ResUrl.LuaListFileResPath64, ("util.lua", "return CS.AssetBundleManager"), ("main.lua", @"
local M = require 'util'
M.BaseDownloadingURL = M.BaseDownloadingURL .. 'cdn/'
M.BundleLoadAssetAsync = not M.BundleLoadAssetAsync
local variants = M.activeVariants
M.SwitchSDAssetBundleVariant(true)
M.activeVariants = variants
M.SetCommonAssetBundle('lua-shared.ab')
local ok, err = pcall(M.GetLoadedAssetBundle, 42)
print(M.ModifyUrl('http://x/a.ab', '3'), M.IsCommonAssetbundle('lua-shared.ab'), M.ExistAssetBundle('ui/uiroot.ab'), M.ExistAssetBundle('none.ab'),
	type(M.GetLoadedAssetBundle('ui/uiroot.ab')), M.GetLoadedAssetBundle('none.ab'), ok, err)"));
		AssetBundleManager.BaseDownloadingURL = "http://cdn/";
		AssetBundleManager.BundleLoadAssetAsync = false;
		List<string> variants = new List<string>();
		// Lua reassigns this list after switching variants, and Assert.Same checks that the same
		// object comes back.
		AssetBundleManager.activeVariants = variants;

		LuaModule lua = new LuaModule();
		// StartGame is the completion callback, so main.lua runs while the load still holds the
		// bundles.
		LoadPreAssets(lua.StartGame, ResUrl.LuaListFileResPath64, ResUrl.UIRootPath);
		lua.Destroy();

		Assert.Equal("http://cdn/cdn/", AssetBundleManager.BaseDownloadingURL);
		Assert.True(AssetBundleManager.BundleLoadAssetAsync);
		Assert.Same(variants, AssetBundleManager.activeVariants);
		Assert.True(AssetBundleManager.IsCommonAssetbundle("lua-shared.ab"));
		Assert.Contains("http://x/a.ab?v=3\ttrue\ttrue\tfalse\tuserdata\tnil\tfalse\tinvalid arguments to AssetBundleManager.GetLoadedAssetBundle!", Log);
	}

	[Fact]
	public void ConfigAndLuaBundlesAreTakenUpFromTheLoad()
	{
		MakeBundle(Android + ResUrl.ConfigPath, ("items.txt", "1"), ("skills.txt", "2"));
		MakeBundle(Android + ResUrl.LuaListFileResPath32, ("main.lua", "print('started')"));
		LoadPreAssets(() => { }, ResUrl.ConfigPath, ResUrl.LuaListFileResPath32);
		// Waits until the Lua list bundle has left the loading set before anything starts.
		Assert.True(RunUntil(() => AssetBundleManager.GetLoadingAssetBundle(ResUrl.LuaListFileResPath32) == null));

		// The logged count of 2 matches the two text entries in the config bundle.
		Assert.Contains("配置加载完毕，共2个", Log);
		LuaModule lua = new LuaModule();
		lua.StartGame();
		lua.Destroy();
		Assert.Contains("started", Log);
	}
}
