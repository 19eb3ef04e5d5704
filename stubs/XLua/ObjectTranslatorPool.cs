// Stand-in for the xLua runtime: finds the translator of a Lua state from any of its threads.
using System;
using System.Collections.Generic;
using XLua.LuaDLL;

namespace XLua
{
	public class ObjectTranslatorPool
	{
		public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

		readonly Dictionary<IntPtr, ObjectTranslator> mTranslators = new Dictionary<IntPtr, ObjectTranslator>();

		internal void Add(IntPtr L, ObjectTranslator translator)
		{
			mTranslators[L] = translator;
		}

		internal void Remove(IntPtr L)
		{
			mTranslators.Remove(L);
		}

		/// <summary>L may be a coroutine's thread: the translator is kept by the state's main thread.</summary>
		public ObjectTranslator Find(IntPtr L)
		{
			Lua.lua_rawgeti(L, Lua.LUA_REGISTRYINDEX, 1);
			IntPtr main = Lua.lua_tothread(L, -1);
			Lua.lua_settop(L, -2);
			return mTranslators[main];
		}
	}
}
