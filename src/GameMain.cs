/*
 * Boots the game from one Unity object. It sets log levels, registers the application module, then
 * in a coroutine initializes the asset-bundle loader and loads the root UI. It then preloads
 * shaders, config and a Lua bytecode list matching the process bitness, and finally starts a Lua
 * module. Registered modules share one list that receives Update, FixedUpdate, LateUpdate, pause,
 * resume, quit and destroy callbacks in registration order. Each load stage starts only from the
 * previous stage's completion callback, and preloading is skipped entirely when a newer app
 * version is flagged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

///主游戏流程入口
public class GameMain : MonoBehaviour
{
	protected List<BaseModule> modules = new List<BaseModule>();

	protected int lowMemoryCount = 0;

    private void Awake()
    {
		long iPhoneMemory = BaseSettings.GetTotalMemory();

		// Release builds drop Debug logging; test builds keep every level.
		if(!ApplicationConfig.isTestApp)
		{
			BaseLogger.currentLogLevels = LogLevel.Info | LogLevel.Warning | LogLevel.Exception | LogLevel.Assert | LogLevel.Error;
		}
		else
		{
			BaseLogger.currentLogLevels  = LogLevel.Debug | LogLevel.Info | LogLevel.Warning | LogLevel.Exception | LogLevel.Assert | LogLevel.Error;
        }

        // The root object is set before the first module's Init runs.
        GameContext.root = this.gameObject;

		RegisterModule(new ApplicationModule());

		StartCoroutine(LoadGameBaseView());
    }

    /// <summary>
    /// Init runs before the module joins the list. A module already present by Contains (Equals) is
    /// neither re-initialized nor added twice.
    /// </summary>
    public void RegisterModule(BaseModule module)
    {
        if (!modules.Contains(module))
        {
            module.Init();
            modules.Add(module);
        }
    }

    /// <summary>
    /// Only registered modules are destroyed and removed; unknown ones are ignored.
    /// </summary>
    public void UnRegisterModule(BaseModule module)
    {
        if (modules.Contains(module))
        {
            module.Destroy();
            modules.Remove(module);
        }
    }

	protected IEnumerator LoadGameBaseView()
	{
		GLogger.Info("初始化AssetBundleManifest");
		// The manifest must be ready before any Load call, so the coroutine waits on it first.
		yield return LoaderManager.Instance.Initialize();
		GLogger.Info("初始化AssetBundleManifest完成");

		// Startup continues in OnGameBaseViewLoaded. Progress shows on the update screen only
		// while no root UI exists yet.
		LoadTaskItem mCurrentLoadTask = LoaderManager.Instance.Load(ResUrl.UIRootPath, OnGameBaseViewLoaded, null);
		mCurrentLoadTask.OnAssetLoadProgress += OnLoadRootUIProgress;
	}

	protected void OnGameBaseAssetItemLoaded(LoadedAssetBundle ab, object args)
	{
		if (ab.assetBundleName == ResUrl.UILoadingPath)
		{
			UIRoot.replaceLoadingAsset = ab.GetAsset<GameObject>();
		}
	}

	protected void OnLoadRootUIProgress(float p)
	{
		if (UIRoot.uiRoot == null)
		{
			GameUpdateUI.Instance.loading.Display("正在加载资源（此过程不消耗流量）", "", p);
		}
	}

	void Update()
	{
		for (int i = 0; i < modules.Count; i++)
		{
			modules[i].Update();
		}
	}

	protected void OnGameBaseViewLoaded(LoadedAssetBundle ab, object args)
	{
		// OnRootUILoaded is sent to this object and its children before the root UI is built from
		// the bundle.
		BroadcastMessage("OnRootUILoaded");

		if(SDKCallBack.instance!=null)
		{
			SDKCallBack.instance.allowHandleSDKInitFailure = true;
		}

		UIRoot.InitRootUI(ab.GetAsset<GameObject>());

		UIGameLoading.Show("正在加载资源（此过程不消耗流量）", 0);

		LoadPreAssets();
	}
	
	void LoadPreAssets()
	{
		// With a newer app version flagged, preloading stops here and the Lua module is never
		// started.
		if(ApplicationConfig.hasNewAppVersion)
			return;

		GLogger.Info("开始加载游戏资源");

		List<string> assets = new List<string>();
		assets.Add(ResUrl.ShaderPath);
		assets.Add(ResUrl.ConfigPath);

		// Only one of the two Lua lists is requested, so OnPreAssetItemLoaded receives only that
		// one.
		if (GameContext.Is64Bit())
		{
			GLogger.Info("use 64bit luabytecode");
			assets.Add(ResUrl.LuaListFileResPath64);
		}
		else
		{
			GLogger.Info("use 32bit luabytecode");
			assets.Add(ResUrl.LuaListFileResPath32);
		}

		if (assets.Count > 0)
		{
			LoadTaskItem task = LoaderManager.Instance.Load(assets, OnPreAssetsLoadComplete, OnPreAssetItemLoaded);
			task.OnAssetLoadProgress += UIGameLoading.SetProgress;
		}
		else
		{
			OnPreAssetsLoadComplete(null, null);
		}
	}

	void OnPreAssetsLoadComplete(LoadedAssetBundle ab, object args)
	{
		StartCoroutine(InitLuaModule());
	}

	IEnumerator InitLuaModule()
	{
		if(!ApplicationConfig.hasNewAppVersion)
		{
			// Each yield waits one frame, letting the finished text and full progress bar redraw
			// before the Lua module is created.
			yield return 0;
			UIGameLoading.Show("资源加载完毕，祝您游戏愉快");
			UIGameLoading.SetProgress(1f);

			yield return 0;
			// The logged time covers module registration plus StartGame, measured in real seconds.
			float t = Time.realtimeSinceStartup;
			LuaModule luaModule = new LuaModule();
			RegisterModule(luaModule);
			luaModule.StartGame();
			GLogger.Info("lua 初始化完毕。 耗时：{0}", Time.realtimeSinceStartup - t);
		}
	}

	/// <summary>
	/// Each preloaded bundle is routed by name. The shader bundle hands all its assets to
	/// ShaderManager, either Lua list goes to LuaFileManager, and the config bundle only triggers
	/// ConfigManager.Init.
	/// </summary>
	protected void OnPreAssetItemLoaded(LoadedAssetBundle ab, object args)
	{
		if (ab.assetBundleName == ResUrl.ShaderPath)
		{
			ShaderManager.Init(ab.assetBundle.LoadAllAssets());
		}
		else if (ab.assetBundleName == ResUrl.LuaListFileResPath32 || ab.assetBundleName == ResUrl.LuaListFileResPath64)
		{
			LuaFileManager.Instance.Init(ab);
		}
		else if (ab.assetBundleName == ResUrl.ConfigPath)
		{
			ConfigManager.Instance.Init();
		}
	}

    void FixedUpdate()
    {
		for (int i = 0; i < modules.Count; i++)
		{
			modules[i].FixedUpdate();
		}
    }

    void LateUpdate()
    {
		for (int i = 0; i < modules.Count; i++)
		{
			modules[i].LateUpdate();
		}
    }

	/// <summary>
	/// Pause events are ignored in the editor. On a device, pause maps to lost focus for every
	/// module and resume maps to focus.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		//Editor mode
		if (Application.isEditor) return;

		//paused state
		if (pause)
		{
			for (int i = 0; i < modules.Count; i++)
			{
				modules[i].OnApplicationLostFocus();
			}
		}
		else
		{
			for (int i = 0; i < modules.Count; i++)
			{
				modules[i].OnApplicationFocus();
			}
		}
	}

	/// <summary>
	/// Every module gets OnApplicationQuit first, then Destroy, both in registration order.
	/// </summary>
	public void OnApplicationQuit()
	{
		for (int i = 0; i < modules.Count; i++)
		{
			modules[i].OnApplicationQuit();
		}
		Destroy();
	}

	/// <summary>
	/// Each call increments the counter and sends a report tagged 1601 with the count, run time,
	/// device memory and operating system.
	/// </summary>
	public void OnLowMemory()
	{
		lowMemoryCount++;
		
		StringBuilder sb = new StringBuilder();
		sb.Append("触发次数：" + lowMemoryCount + " ");
		sb.Append("游戏时长：" + Time.realtimeSinceStartup + " ");
		sb.Append("设备内存：" + BaseSettings.GetTotalMemory() + " ");
		sb.Append("设备系统：" + SystemInfo.operatingSystem + " ");
        
		UpdateAPMSender.Send(1601, sb.ToString());
	}

	public void Destroy()
	{
		for (int i = 0; i < modules.Count; i++)
		{
			modules[i].Destroy();
		}
	}
}
