/*
 * Each test builds bundles under the Android StreamingAssets folder with MakeBundle, starts
 * LoaderManager through InitLoader on manifest lines of the form "bundle: dependencies", queues
 * loads, and pumps frames with RunUntil until the callbacks have run. Results are read back
 * through AssetBundleManager's static queries, so loading, referenced, common, cached and variant
 * bundles all live in that one manager. The cases cover plain, list, scene and variant loads, the
 * cap on bundles loading at once, missing bundles, reference counting,
 * cache-versus-StreamingAssets lookup, and the effect viewer's shader swap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BundleTests : EngineTest
{
	[Fact]
	public void LoaderManagerLoadsBundlesAssetsAndLists()
	{
		// ui/uiroot.ab depends on common.ab through the manifest line below, and the nine plain
		// bundles b0 to b8 give more loads than are let run at once.
		MakeBundle(Android + "ui/uiroot.ab", ("uiroot.prefab", ""));
		MakeBundle(Android + "common.ab", ("common.txt", "c"));
		for (int i = 0; i < 9; i++)
			MakeBundle(Android + "b" + i + ".ab", ("b" + i + ".txt", "text" + i));
		// Each argument is one manifest line: the bundle name, a colon, then its dependencies
		// separated by spaces; nothing after the colon means none.
		LoaderManager loader = InitLoader("ui/uiroot.ab: common.ab", "common.ab:");

		LoadedAssetBundle root = null;
		string text = null, listed = null;
		List<string> items = new List<string>();
		List<float> progress = new List<float>();
		// Every progress value is kept so the test can check that the values never fall and that
		// they end at exactly 1.
		loader.Load(ResUrl.UIRootPath, (ab, args) => root = ab).OnAssetLoadProgress += progress.Add;
		loader.Load("b0.ab", "b0", typeof(TextAsset), (ab, args) => text = ab.GetAsset<TextAsset>().text);
		// The first callback runs once and gets the first bundle of the list, b1.ab. The second
		// runs once for each bundle, in list order.
		loader.Load(new List<string> { "b1.ab", "b2.ab", "b3.ab" }, (ab, args) => listed = ab.assetBundleName, (ab, args) => items.Add(ab.assetBundleName), null);
		for (int i = 4; i < 9; i++)
			loader.Load("b" + i + ".ab", null);

		// After one frame b6.ab is in flight while b7.ab is still queued, which shows a cap on how
		// many bundles load at the same time.
		Frames(1);
		Assert.NotNull(AssetBundleManager.GetLoadingAssetBundle("b6.ab"));
		Assert.Null(AssetBundleManager.GetLoadingAssetBundle("b7.ab"));

		// RunUntil returns true once its condition holds while it pumps frames.
		Assert.True(RunUntil(() => root != null && text != null && listed != null));
		Assert.Equal("uiroot", root.GetAsset<GameObject>().name);
		Assert.Equal("text0", text);
		Assert.Equal("b1.ab", listed);
		Assert.Equal(new[] { "b1.ab", "b2.ab", "b3.ab" }, items);
		Assert.Equal(1f, progress.Last());
		// Zip pairs each value with the next one, so any drop in progress makes a pair false.
		Assert.True(progress.Zip(progress.Skip(1), (a, b) => a <= b).All(up => up));

		// A load's bundles, and their dependencies, are unloaded a frame after its callback.
		Assert.True(RunUntil(() => AssetBundleManager.GetLoadingAssetBundle("b8.ab") == null && AssetBundleManager.GetLoadingAssetBundle("common.ab") == null));
	}

	[Fact]
	public void MissingBundleLogsItsErrorAndStillCallsBack()
	{
		// An empty manifest line, so missing.ab is unknown to the manager.
		LoaderManager loader = InitLoader("");
		int calls = 0;
		// The two callbacks add 10 and 1 only when they get a null bundle, so a total of 11 means
		// each one ran once with null.
		loader.Load(new List<string> { "missing.ab" }, (ab, args) => calls += ab == null ? 10 : 0, (ab, args) => calls += ab == null ? 1 : 0, null);
		Assert.True(RunUntil(() => calls == 11));
		Assert.Contains(Log, l => l.Contains("missing.ab is not a valid asset bundle"));
	}

	[Fact]
	public void SceneBundleLoadsAndUnloadsItsScene()
	{
		MakeBundle(Android + "scenes/town.ab", ("town.unity", ""));
		LoaderManager loader = InitLoader("scenes/town.ab:");
		LoadedAssetBundle loaded = null;
		// Load returns the task, and sceneName and additive are set on it before any frame runs,
		// so the loader sees them when it starts.
		LoadTaskItem task = loader.Load("scenes/town.ab", (ab, args) => loaded = ab);
		task.sceneName = "scenes/town.ab";
		task.additive = true;
		Assert.True(RunUntil(() => loaded != null));
		// The scene is looked up by the file name without its folder or extension.
		Assert.True(SceneManager.GetSceneByName("town").isLoaded);

		// UnloadScene takes the scene name, not the bundle path.
		loader.UnloadScene("town");
		Assert.True(RunUntil(() => !SceneManager.GetSceneByName("town").isLoaded));
	}

	[Fact]
	public void ReferencesKeepBundlesAndCommonOnesStay()
	{
		MakeBundle(Android + "a.ab", ("a.txt", "a"));
		MakeBundle(Android + "dep.ab", ("dep.txt", "d"));
		MakeBundle(Android + "shared.ab", ("shared.txt", "s"));
		LoaderManager loader = InitLoader("a.ab: dep.ab", "dep.ab:", "shared.ab:");
		AssetBundleManager.SetCommonAssetBundle("shared.ab");
		// Referencing the bundle in its own callback keeps it loaded past the usual unload that
		// comes a frame after the callback.
		loader.Load("a.ab", (ab, args) => AssetBundleManager.ReferenceAssetBundle(ab.assetBundleName));
		loader.Load("shared.ab", null);
		Assert.True(RunUntil(() => AssetBundleManager.HasAssetBundle("a.ab") && AssetBundleManager.HasAssetBundle("shared.ab")));
		// These extra frames outlast that unload, so dep.ab staying loaded shows it is held
		// through a.ab.
		Frames(5);
		Assert.True(AssetBundleManager.HasAssetBundle("dep.ab"));

		// Unloading a.ab takes its dependency with it, while shared.ab survives because it was
		// marked common.
		AssetBundleManager.UnloadAssetBundle("a.ab");
		Assert.False(AssetBundleManager.HasAssetBundle("a.ab"));
		Assert.False(AssetBundleManager.HasAssetBundle("dep.ab"));
		Assert.True(AssetBundleManager.HasAssetBundle("shared.ab"));
	}

	[Fact]
	public void CacheComesBeforeStreamingAssetsUntilItFailsVerification()
	{
		MakeBundle(Android + "a.ab", ("a.txt", "streaming"));
		string cached = ApplicationConfig.cacheRootPath + "/a.ab";
		MakeBundle(cached, ("a.txt", "cached"));
		ResItem item = new ResItem();
		// Registering the cached copy's md5 in the local list is what makes GetRealResPath prefer
		// the cache path over StreamingAssets.
		item.Update("a.ab", Engine.MD5Hash.Get(File.ReadAllBytes(cached)), 1);
		ApplicationConfig.AddLocalItem(item);
		LoaderManager loader = InitLoader("a.ab:");
		Assert.Equal(cached, AssetBundleManager.GetRealResPath("a.ab"));

		string text = null;
		loader.Load("a.ab", (ab, args) => text = ab.GetAsset<TextAsset>().text);
		Assert.True(RunUntil(() => text != null));
		Assert.Equal("cached", text);

		// New content no longer matches the registered md5, so verification deletes the cached
		// file.
		File.WriteAllText(cached, "changed");
		AssetBundleManager.VerifyAssetBundle("a.ab");
		Assert.False(File.Exists(cached));
		// The two download queries differ here: the cache no longer counts, yet IsDownLoaded still
		// reports the bundle.
		Assert.False(AssetBundleManager.IsAssetBundleDownloaded("a.ab"));
		Assert.True(AssetBundleManager.IsDownLoaded("a.ab"));
	}

	[Fact]
	public void VariantBundleResolvesToTheActiveVariant()
	{
		MakeBundle(Android + "tex.ab.sd", ("tex.txt", "sd"));
		MakeBundle(Android + "tex.ab.hd", ("tex.txt", "hd"));
		LoaderManager loader = InitLoader("tex.ab.sd:", "tex.ab.hd:");
		// With the SD variant switched on, asking for tex.ab.hd loads tex.ab.sd, as the "sd" text
		// shows.
		AssetBundleManager.SwitchSDAssetBundleVariant(true);
		string text = null;
		loader.Load("tex.ab.hd", "tex", typeof(TextAsset), (ab, args) => text = ab.GetAsset<TextAsset>().text);
		Assert.True(RunUntil(() => text != null));
		Assert.Equal("sd", text);
	}

	/// <summary>
	/// Each Awake counts one instance and gives the renderer a new material on the static shader,
	/// which comes from old.ab rather than from the bundle ShaderManager is given.
	/// </summary>
	public class SfxMaterial : MonoBehaviour
	{
		public static Shader shader;
		public static int count;

		void Awake()
		{
			count++;
			GetComponent<Renderer>().sharedMaterials = new[] { new Material(shader) };
		}
	}

	[Fact]
	public void SfxViewerInstantiatesEachUrlOnceWithShadersRefreshed()
	{
		MakeBundle(TempDir + "/old.ab", ("glow.shader", ""));
		MakeBundle(Android + "shader.ab", ("glow.shader", ""));
		foreach (string sfx in new[] { "fire", "smoke" })
			MakeBundle(Android + "sfx/" + sfx + ".ab", (sfx + ".prefab", "UnityEngine.Renderer\nBundleTests+SfxMaterial"));
		SfxMaterial.shader = AssetBundle.LoadFromFile(TempDir + "/old.ab").LoadAsset<Shader>("glow");
		SfxMaterial.count = 0;
		Shader glow = AssetBundle.LoadFromFile(Android + "shader.ab").LoadAsset<Shader>("glow");
		// Only the shader from shader.ab is registered, so the assert on the instance shows the
		// viewer swapped the material's shader for the registered one.
		ShaderManager.Init(new Object[] { glow });

		LoadAssetBundle viewer = new GameObject("viewer").AddComponent<LoadAssetBundle>();
		viewer.url = "fire";
		Frames(3);
		Assert.Equal(1, SfxMaterial.count);
		Assert.Same(glow, GameObject.Find("fire(Clone)").GetComponent<Renderer>().sharedMaterials[0].shader);

		// Changing url makes the viewer load and instantiate the new effect; a count of 2 shows
		// fire was not instantiated again.
		viewer.url = "smoke";
		Frames(3);
		Assert.Equal(2, SfxMaterial.count);
		Assert.NotNull(GameObject.Find("smoke(Clone)"));
	}
}
