/*
 * Tests runtime helpers: a component that saves and restores a renderer's lightmap data, log-level
 * filtering, resource-list comparison, the persisted local resource list, and Loom's thread
 * hand-off. Each test starts from the reset engine and temp paths that EngineTest provides.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class RuntimeTests : EngineTest
{
	[Fact]
	public void LightmapInfoIsCopiedAndWrittenBack()
	{
		GameObject go = new GameObject("lit");
		Renderer render = go.AddComponent<Renderer>();
		render.lightmapIndex = 3;
		render.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0f);
		LightmapInfoFixed info = go.AddComponent<LightmapInfoFixed>();
		Frames(1);

		info.CopyLightInfo();
		// Overwrites both values after the copy, so only ApplyLightInfo can bring them back.
		render.lightmapIndex = -1;
		render.lightmapScaleOffset = new Vector4(1, 1, 0, 0);
		info.ApplyLightInfo();
		// This object has no Renderer, and the single-line log assertions show that it logs
		// neither a copy nor a set.
		new GameObject("unlit").AddComponent<LightmapInfoFixed>().ApplyLightInfo();
		Frames(1);

		Assert.Equal(3, render.lightmapIndex);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.25f, 0f), render.lightmapScaleOffset);
		Assert.Single(Log, l => l.Contains("copy lightmap index:3"));
		Assert.Single(Log, l => l.Contains("set lightmap info index:3"));
	}

	[Fact]
	public void LogLevelsDecideWhatIsWrittenAndOnlyArgumentsAreFormatted()
	{
		try
		{
			// Only Warning and Error are on, so the Info and Exception calls below must leave
			// nothing in the log.
			BaseLogger.currentLogLevels = LogLevel.Warning | LogLevel.Error;
			GLogger.Info("hidden {0}", 1);
			GLogger.Exception(new System.Exception("hidden"));
			// No arguments are given, so the braces are logged verbatim instead of being passed to
			// string.Format, which would reject this text.
			BaseLogger.Warning("{\"code\":{0}}");
			GLogger.Error("url:{0} error:{1}", "a", "b");

			Assert.DoesNotContain(Log, l => l.Contains("hidden"));
			Assert.Single(Log, l => l.Contains("{\"code\":{0}}"));
			Assert.Single(Log, l => l.Contains("url:a error:b"));
		}
		finally
		{
			// The level set is static and shared by later tests, so it is restored even if an
			// assertion fails.
			BaseLogger.currentLogLevels = LogLevel.Debug | LogLevel.Info | LogLevel.Warning | LogLevel.Exception | LogLevel.Assert | LogLevel.Error;
		}
	}

	[Fact]
	public void CompareGivesTheOtherListsNewAndChangedItems()
	{
		ResList local = new ResList();
		// After a header line, each line is path, md5 and size.
		local.ReadByText("1 1\na.ab 0a 10\nb.ab 0b 20\nold.ab 0c 5\n");
		ResList server = new ResList();
		server.ReadByText("2 2\na.ab 0a 10\nb.ab 1b 21\nc.ab 1c 30\n");

		// Compare returns the other list's items that are new or differ: b.ab changed md5 and
		// size, c.ab is new, a.ab is equal, and local-only old.ab is not returned.
		Assert.Equal(new[] { "b.ab", "c.ab" }, local.Compare(server).Select(i => i.path));
		Assert.Empty(server.Compare(server));
	}

	[Fact]
	public void LocalListIsWrittenAndReadBackFromTheCache()
	{
		Assert.Null(ApplicationConfig.localResList.GetItem("a.ab"));
		ResItem item = new ResItem();
		item.Update("a.ab", "0a", 10);
		ApplicationConfig.AddLocalItem(item);
		ResItem changed = new ResItem();
		changed.Update("a.ab", "1a", 11);
		// A second item with the same path replaces the first instead of adding a duplicate.
		ApplicationConfig.AddLocalItem(changed);
		ApplicationConfig.UpdateLocalResList(5, 4);

		string dataPath = Application.persistentDataPath;
		// Under another persistent path the item is absent, so the list is read from that path's
		// files rather than held in memory.
		Application.persistentDataPath = TempDir + "/other";
		Assert.Null(ApplicationConfig.localResList.GetItem("a.ab"));
		Application.persistentDataPath = dataPath;

		ResList list = ApplicationConfig.localResList;
		Assert.Equal((5, 4), (list.resNum, list.resVersion));
		Assert.Equal(("1a", 11), (list.GetItem("a.ab").md5, list.GetItem("a.ab").size));
	}

	[Fact]
	public void LoomRunsWorkOnAWorkerAndHandsItBackToTheMainThread()
	{
		// Both ids start at 0, and a managed thread id is never 0, so a nonzero value means the
		// thread has run.
		int main = Thread.CurrentThread.ManagedThreadId, worker = 0, back = 0;
		Loom.RunAsync(() =>
		{
			worker = Thread.CurrentThread.ManagedThreadId;
			Loom.QueueOnMainThread(() => back = Thread.CurrentThread.ManagedThreadId);
		});

		// Queued actions run during the frames that RunUntil drives.
		Assert.True(RunUntil(() => Volatile.Read(ref back) != 0));
		// The worker set its id before it queued the callback, so the id is already written once
		// back is set.
		Assert.NotEqual(main, worker);
		Assert.Equal(main, back);
	}
}
