/*
 * StartGame creates the Lua VM, registers the bundle wrapper and adds GetFile as a loader before
 * require 'main', which needs it; Destroy disposes the VM.
 */
using XLua;
using XLua.CSObjectWrap;

/// <summary>
/// Lua模块：创建Lua虚拟机，注册C#接口，运行入口脚本main
/// </summary>
public class LuaModule : BaseModule
{
	private LuaEnv mLuaEnv;

	public void StartGame()
	{
		mLuaEnv = new LuaEnv();
		AssetBundleManagerWrap.__Register(mLuaEnv.L);
		mLuaEnv.AddLoader(LuaFileManager.Instance.GetFile);
		mLuaEnv.DoString("require 'main'");
	}

	override public void Destroy()
	{
		if (mLuaEnv != null)
		{
			mLuaEnv.Dispose();
			mLuaEnv = null;
		}
	}
}
