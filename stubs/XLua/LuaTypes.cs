// Stand-in for the xLua runtime: Lua's value types, as lua_type answers them (those the callers test for).
namespace XLua
{
	public enum LuaTypes
	{
		LUA_TNIL = 0,
		LUA_TBOOLEAN = 1,
		LUA_TNUMBER = 3,
		LUA_TSTRING = 4,
		LUA_TUSERDATA = 7,
	}
}
