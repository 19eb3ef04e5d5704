/*
 * These tests drive DockingService, a static bridge whose requests are answered through a native
 * callback, via an ApplicationModule hosted on a GameObject so the module updates once a frame.
 * The constructor resets the service's static context and collected fields before each test,
 * because they would otherwise carry over from the last one. Requests go out at once, while their
 * answers show up as "ResponseID_Request callback:" log lines only on a later Update. The tests
 * check readiness, event and share payloads, the picture requests, and a cap on how many answers
 * one frame handles.
 */
using System;
using System.Linq;
using DockingModule;
using UnityEngine;
using Xunit;

public class DockingTests : EngineTest
{
	/// <summary>Runs the module every frame, as GameMain does with the modules it registers.</summary>
	class ModuleHost : MonoBehaviour
	{
		public BaseModule module;
		void Update() { module.Update(); }
	}

	/// <summary>Forgets the last test's context and fields, as a fresh start of the game would.</summary>
	class Restart : DockingService
	{
		public static void Run()
		{
			Update();
			Destroy();
			ClearJson();
			m_pContext = IntPtr.Zero;
			isReady = false;
		}
	}

	/// <summary>
	/// xUnit builds a new test class instance per test, so each test gets a fresh module.
	/// </summary>
	readonly ApplicationModule m_Module = new ApplicationModule();

	public DockingTests()
	{
		Restart.Run();
	}

	void Register()
	{
		// The host gets the module before Init; the service only becomes ready on the frame after
		// Init.
		new GameObject("GameMain").AddComponent<ModuleHost>().module = m_Module;
		m_Module.Init();
	}

	string[] Answers()
	{
		// Each answer writes one such log line, so the count of lines is the count of answers
		// handled.
		return Log.Where(l => l.Contains("ResponseID_Request callback:")).ToArray();
	}

	[Fact]
	public void ServiceIsReadyAFrameAfterInit()
	{
		// Before Init, events log the not-ready message and Request returns false.
		DockingService.SendOpenGameLog();
		Assert.Contains(Log, l => l.Contains("Docking 还没有准备好"));
		Assert.False(DockingService.Request(4, "OpenGame", "{}", ""));

		Register();
		Assert.False(DockingService.isReady);
		Frames(1);
		Assert.True(DockingService.isReady);

		// Destroy lets go of the context, so Initialize makes a new one.
		DockingService.Destroy();
		// isReady is cleared by hand so the next assert shows that Initialize, with a new context,
		// sets it again a frame later.
		DockingService.isReady = false;
		DockingService.Initialize();
		Frames(1);
		Assert.True(DockingService.isReady);
	}

	[Fact]
	public void EventLogsGoOutAsRequest4AndTheirAnswersAreLogged()
	{
		Register();
		Frames(1);
		// The plugin calls back long after CreateDocking: its callback must outlive a collection.
		GC.Collect();
		GC.WaitForPendingFinalizers();

		DockingService.SendOpenGameLog();
		DockingService.SendOpenLoginViewLog();
		DockingService.SendLoginedLog();
		DockingService.SendSelectServerLog("s9");
		DockingService.SendCreateRoleLog("hero");
		DockingService.SendRoleLevelChangeLog("12");
		DockingService.SendOnlineLog("1");
		// Nothing is answered while sending; the answers come with the next frame's Update.
		Assert.Empty(Answers());
		Frames(1);

		// The event names in send order; answers come back in the same order, so names[i] matches
		// answers[i].
		string[] names = { "open_game", "open_login", "logined", "select_server", "create_role", "role_level_change", "send_online" };
		string[] answers = Answers();
		Assert.Equal(names.Length, answers.Length);
		for (int i = 0; i < names.Length; i++)
		{
			// Each send logs fifteen plus signs, then the event name, a comma and its JSON.
			Assert.Contains(Log, l => l.Contains("+++++++++++++++" + names[i] + ",{\"eventname\":\"" + names[i] + "\""));
			Assert.Contains("id = 4, strInfo = {\"eventname\":\"" + names[i] + "\"", answers[i]);
		}
		// Fields carry from one event into the next.
		Assert.EndsWith("strInfo = {\"eventname\":\"send_online\",\"eventkey\":\"onlne_status\",\"eventval\":\"1\",\"uid\":\"\",\"server\":\"s9\",\"screen\":\"\"}", answers[6]);
	}

	[Fact]
	public void ShareAndPictureRequestsCarryTheirFields()
	{
		Register();
		Frames(1);

		// GetShareData goes out as request 1 with its own fixed roleId and serverId values, and
		// SendShareEnterLog as request 4 with its arguments as the fields.
		DockingService.GetShareData();
		DockingService.SendShareEnterLog("r1", "Hero", "u1", "s7", "12");
		DockingService.PostPicData("IMAGE");
		// PostPicData is request 5 and CheckPicData request 6; the four answers come back in send
		// order.
		DockingService.CheckPicData();
		Frames(1);

		string[] answers = Answers();
		Assert.Equal(4, answers.Length);
		Assert.Contains(Log, l => l.Contains("+++++++++++++++Share,{\"roleId\":\"100000001\""));
		Assert.Contains("id = 1, strInfo = {\"roleId\":\"100000001\"", answers[0]);
		Assert.Contains("\"serverId\":\"999\"", answers[0]);
		Assert.Contains(Log, l => l.Contains("+++++++++++++++ShareEnterGameLog,{\"roleId\":\"r1\""));
		Assert.Contains("id = 4, strInfo = {\"roleId\":\"r1\",\"roleName\":\"Hero\",\"uid\":\"u1\",\"serverName\":\"s7\",\"serverId\":\"s7\",\"roleLevel\":\"12\",", answers[1]);
		// The JSON is the payload; the image data goes third, beside it.
		Assert.Contains("id = 5, strInfo = {\"client_id\":\"YOUR_PIC_CLIENT_ID\",", answers[2]);
		Assert.DoesNotContain("IMAGE", answers[2]);
		Assert.Contains("id = 6, strInfo = {\"url\":", answers[3]);
	}

	[Fact]
	public void AnswersAreHandledAThousandAFrame()
	{
		Register();
		Frames(1);
		// 1001 requests is one more than a frame handles, so the last answer waits for a second
		// frame.
		for (int i = 0; i < 1001; i++)
		{
			DockingService.Request(4, "Online", "{}", "");
		}
		Frames(1);
		Assert.Equal(1000, Answers().Length);
		Frames(1);
		Assert.Equal(1001, Answers().Length);
	}
}
