// Stand-in for the xLua runtime: carries values between C# and one Lua state; a C# object crosses as a userdata holding its index in the object table.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XLua.LuaDLL;

namespace XLua
{
	public class ObjectTranslator
	{
		internal readonly LuaEnv mLuaEnv;
		readonly Dictionary<int, object> mObjects = new Dictionary<int, object>();
		int mNextIndex;

		internal ObjectTranslator(LuaEnv env)
		{
			mLuaEnv = env;
		}

		/// <summary>nil, strings, numbers and booleans as Lua values, anything else as an object userdata.</summary>
		public void Push(IntPtr L, object o)
		{
			if (o == null)
				Lua.lua_pushnil(L);
			else if (o is string)
				Lua.lua_pushstring(L, (string)o);
			else if (o is bool)
				Lua.lua_pushboolean(L, (bool)o);
			else if (o is float || o is double)
				Lua.lua_pushnumber(L, Convert.ToDouble(o));
			else if (o.GetType().IsPrimitive)
				Lua.lua_pushinteger(L, Convert.ToInt64(o));
			else
			{
				IntPtr ud = Lua.lua_newuserdatauv(L, 4, 0);
				Marshal.WriteInt32(ud, mNextIndex);
				mObjects[mNextIndex++] = o;
				Lua.lua_getfield(L, Lua.LUA_REGISTRYINDEX, "xlua_obj");
				Lua.lua_setmetatable(L, -2);
			}
		}

		/// <summary>The value at index; a number becomes type when that is an enum.</summary>
		public object GetObject(IntPtr L, int index, Type type)
		{
			switch (Lua.lua_type(L, index))
			{
				case LuaTypes.LUA_TBOOLEAN:
					return Lua.lua_toboolean(L, index);
				case LuaTypes.LUA_TSTRING:
					return Lua.lua_tostring(L, index);
				case LuaTypes.LUA_TNUMBER:
					if (type.IsEnum)
						return Enum.ToObject(type, Lua.lua_tointegerx(L, index, IntPtr.Zero));
					return Lua.lua_isinteger(L, index) ? (object)Lua.lua_tointegerx(L, index, IntPtr.Zero) : Lua.lua_tonumberx(L, index, IntPtr.Zero);
				case LuaTypes.LUA_TUSERDATA:
					IntPtr ud = Lua.luaL_testudata(L, index, "xlua_obj");
					return ud == IntPtr.Zero ? null : mObjects[Marshal.ReadInt32(ud)];
				default:
					return null;
			}
		}

		public bool Assignable<T>(IntPtr L, int index)
		{
			return Lua.lua_isnil(L, index) ? !typeof(T).IsValueType : GetObject(L, index, typeof(T)) is T;
		}

		public void Get<T>(IntPtr L, int index, out T v)
		{
			v = (T)GetObject(L, index, typeof(T));
		}

		/// <summary>__gc of an object userdata: its object leaves the table.</summary>
		[MonoPInvokeCallback(typeof(lua_CSFunction))]
		internal static int Collect(IntPtr L)
		{
			ObjectTranslatorPool.Instance.Find(L).mObjects.Remove(Marshal.ReadInt32(Lua.lua_touserdata(L, 1)));
			return 0;
		}
	}
}
