// Stand-in for the xLua runtime: what generated wraps call to register a C# class under CS.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XLua.LuaDLL;

namespace XLua
{
	public static class Utils
	{
		/// <summary>Stack places of the tables BeginClassRegister leaves: static functions, getters, setters.</summary>
		public const int CLS_IDX = -3;
		public const int GETTER_IDX = -2;
		public const int SETTER_IDX = -1;

		/// <summary>Every delegate handed to native code, kept alive here with its pointer.</summary>
		static readonly Dictionary<lua_CSFunction, IntPtr> mFunctions = new Dictionary<lua_CSFunction, IntPtr>();

		internal static void PushFunction(IntPtr L, lua_CSFunction fn)
		{
			IntPtr p;
			if (!mFunctions.TryGetValue(fn, out p))
				mFunctions[fn] = p = Marshal.GetFunctionPointerForDelegate(fn);
			Lua.lua_pushcclosure(L, p, 0);
		}

		/// <summary>Instance members: the wraps register none, so instances keep the common object metatable.</summary>
		public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, params int[] counts)
		{
		}

		public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, params lua_CSFunction[] members)
		{
		}

		/// <summary>Leaves the class's metatable (creator as __call) and its function, getter and setter tables on the stack.</summary>
		public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int clsCount, int getterCount, int setterCount)
		{
			Lua.lua_createtable(L, 0, 3);
			PushFunction(L, creator);
			Lua.lua_setfield(L, -2, "__call");
			Lua.lua_createtable(L, 0, clsCount);
			Lua.lua_createtable(L, 0, getterCount);
			Lua.lua_createtable(L, 0, setterCount);
		}

		public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction fn)
		{
			PushFunction(L, fn);
			Lua.lua_setfield(L, idx - 1, name);
		}

		/// <summary>Puts the class at CS.&lt;full name&gt; and takes its tables off the stack.</summary>
		public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
		{
			Lua.lua_getfield(L, Lua.LUA_REGISTRYINDEX, "xlua_class");
			Lua.lua_pushstring(L, type.FullName);
			for (int i = 0; i < 4; i++)
				Lua.lua_pushvalue(L, -6);
			Lua.Check(L, Lua.lua_pcallk(L, 5, 0, 0, IntPtr.Zero, IntPtr.Zero));
			Lua.lua_settop(L, -5);
		}
	}
}
