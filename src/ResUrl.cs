/// <summary>
/// 资源包路径
/// </summary>
public static class ResUrl
{
	/// <summary>
	/// Bundle suffix; every path below ends with it.
	/// </summary>
	public const string Endfix = ".ab";

	public const string UIRootPath = "ui/uiroot.ab";
	public const string UILoadingPath = "ui/uiloading.ab";
	public const string UITemplatePath = "ui/uitemplate.ab";
	public const string ShaderPath = "shader.ab";
	public const string ConfigPath = "config.ab";
	/// <summary>
	/// Two Lua bundle paths; which one is loaded is not decided here.
	/// </summary>
	public const string LuaListFileResPath32 = "lua32.ab";
	public const string LuaListFileResPath64 = "lua64.ab";
}
