// Stand-in for the xLua runtime: the Lua 5.4 C API calls the generated wraps make, P/Invoked from KeraLua's native lua54.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua.LuaDLL
{
	/// <summary>
	/// Declares the Lua 5.4 C API imports from the native lua54 library and adds a few helpers on
	/// top of them; strings cross both ways as UTF-8 with an explicit length, and a null C# string
	/// is pushed as nil.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int lua_CSFunction(IntPtr L);

	public static class Lua
	{
		const string LUADLL = "lua54";
		internal const int LUA_REGISTRYINDEX = -1001000;

		[DllImport(LUADLL)] internal static extern IntPtr luaL_newstate();
		[DllImport(LUADLL)] internal static extern void luaL_openlibs(IntPtr L);
		[DllImport(LUADLL)] internal static extern void lua_close(IntPtr L);
		[DllImport(LUADLL)] public static extern int lua_gettop(IntPtr L);
		[DllImport(LUADLL)] internal static extern void lua_settop(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern void lua_pushvalue(IntPtr L, int idx);
		[DllImport(LUADLL)] public static extern LuaTypes lua_type(IntPtr L, int idx);
		[DllImport(LUADLL)] public static extern bool lua_toboolean(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern bool lua_isinteger(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
		[DllImport(LUADLL)] internal static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
		[DllImport(LUADLL)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out nuint len);
		[DllImport(LUADLL)] internal static extern IntPtr lua_tothread(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern void lua_pushnil(IntPtr L);
		[DllImport(LUADLL)] public static extern void lua_pushboolean(IntPtr L, bool b);
		[DllImport(LUADLL)] internal static extern void lua_pushinteger(IntPtr L, long n);
		[DllImport(LUADLL)] internal static extern void lua_pushnumber(IntPtr L, double n);
		[DllImport(LUADLL)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, nuint len);
		[DllImport(LUADLL)] internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
		[DllImport(LUADLL)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
		[DllImport(LUADLL)] internal static extern IntPtr lua_newuserdatauv(IntPtr L, nuint size, int nuvalue);
		[DllImport(LUADLL)] internal static extern int lua_getfield(IntPtr L, int idx, string k);
		[DllImport(LUADLL)] internal static extern void lua_setfield(IntPtr L, int idx, string k);
		[DllImport(LUADLL)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
		[DllImport(LUADLL)] internal static extern int lua_setmetatable(IntPtr L, int idx);
		[DllImport(LUADLL)] internal static extern IntPtr luaL_testudata(IntPtr L, int idx, string tname);
		[DllImport(LUADLL)] internal static extern int luaL_loadbufferx(IntPtr L, byte[] buff, nuint size, string name, string mode);
		[DllImport(LUADLL)] internal static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int msgh, IntPtr ctx, IntPtr k);

		public static bool lua_isnil(IntPtr L, int idx)
		{
			return lua_type(L, idx) == LuaTypes.LUA_TNIL;
		}

		public static string lua_tostring(IntPtr L, int idx)
		{
			nuint len;
			IntPtr s = lua_tolstring(L, idx, out len);
			return s == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(s, (int)len);
		}

		public static void lua_pushstring(IntPtr L, string s)
		{
			if (s == null)
			{
				lua_pushnil(L);
				return;
			}
			byte[] b = Encoding.UTF8.GetBytes(s);
			lua_pushlstring(L, b, (nuint)b.Length);
		}

		/// <summary>
		/// Leaves the error marker and the message as the function's two results; the Lua-side wrapper of every
		/// C# function turns them into error(message), so a Lua error never unwinds through a managed frame.
		/// </summary>
		public static int luaL_error(IntPtr L, string message)
		{
			lua_getfield(L, LUA_REGISTRYINDEX, "xlua_error");
			lua_pushstring(L, message);
			return 2;
		}

		/// <summary>A failed load or pcall (status not 0) throws its message, taken off the stack.</summary>
		internal static void Check(IntPtr L, int status)
		{
			if (status != 0)
			{
				string error = lua_tostring(L, -1);
				lua_settop(L, -2);
				throw new Exception(error);
			}
		}
	}
}
