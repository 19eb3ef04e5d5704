// Stand-in for the xLua runtime: a Lua state with the standard libraries, the CS table, print to Debug.Log and loaders for require.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using XLua.LuaDLL;

namespace XLua
{
	public class LuaEnv : IDisposable
	{
		/// <summary>
		/// Every C# function reaches Lua through wrap, which turns the error marker into error(message);
		/// xlua_class puts a registered class at CS.&lt;full name&gt;.
		/// </summary>
		const string InitChunk = @"
local collect, log, search = ...
local registry, marker = debug.getregistry(), {}
local function unwrap(first, ...)
	if first == marker then error((...), 0) end
	return first, ...
end
local function wrap(f)
	return function(...) return unwrap(f(...)) end
end
registry.xlua_error = marker
registry.xlua_obj = { __gc = collect }
function registry.xlua_class(name, meta, cls, getters, setters)
	for _, t in ipairs({ meta, cls, getters, setters }) do
		for k, f in pairs(t) do t[k] = wrap(f) end
	end
	function meta.__index(_, k)
		local get = getters[k]
		if get then return get() end
	end
	function meta.__newindex(_, k, v)
		(setters[k] or error('no field ' .. tostring(k) .. ' to set', 2))(v)
	end
	local t = CS
	for ns in name:gmatch('([^.]+)%.') do
		t[ns] = t[ns] or {}
		t = t[ns]
	end
	t[name:match('[^.]+$')] = setmetatable(cls, meta)
end
log = wrap(log)
function print(...)
	local t = table.pack(...)
	for i = 1, t.n do t[i] = tostring(t[i]) end
	log(table.concat(t, '\t', 1, t.n))
end
table.insert(package.searchers, 2, wrap(search))
CS = {}
";

		public readonly IntPtr L;
		readonly List<Func<string, byte[]>> mLoaders = new List<Func<string, byte[]>>();

		public LuaEnv()
		{
			L = Lua.luaL_newstate();
			Lua.luaL_openlibs(L);
			ObjectTranslatorPool.Instance.Add(L, new ObjectTranslator(this));
			Run(InitChunk, "=xlua", ObjectTranslator.Collect, Print, Search);
		}

		/// <summary>A loader answers a module name with its script (source or bytecode), or null.</summary>
		public void AddLoader(Func<string, byte[]> loader)
		{
			mLoaders.Add(loader);
		}

		public void DoString(string chunk)
		{
			Run(chunk, "chunk");
		}

		void Run(string chunk, string name, params lua_CSFunction[] args)
		{
			byte[] code = Encoding.UTF8.GetBytes(chunk);
			Lua.Check(L, Lua.luaL_loadbufferx(L, code, (nuint)code.Length, name, null));
			foreach (lua_CSFunction f in args)
				Utils.PushFunction(L, f);
			Lua.Check(L, Lua.lua_pcallk(L, args.Length, 0, 0, IntPtr.Zero, IntPtr.Zero));
		}

		public void Dispose()
		{
			Lua.lua_close(L);
			ObjectTranslatorPool.Instance.Remove(L);
		}

		[MonoPInvokeCallback(typeof(lua_CSFunction))]
		static int Print(IntPtr L)
		{
			try
			{
				Debug.Log(Lua.lua_tostring(L, 1));
				return 0;
			}
			catch (Exception e)
			{
				return Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		/// <summary>package.searchers' second entry: the loaders' script, compiled, or why none was found.</summary>
		[MonoPInvokeCallback(typeof(lua_CSFunction))]
		static int Search(IntPtr L)
		{
			try
			{
				string name = Lua.lua_tostring(L, 1);
				foreach (Func<string, byte[]> loader in ObjectTranslatorPool.Instance.Find(L).mLuaEnv.mLoaders)
				{
					byte[] code = loader(name);
					if (code == null)
						continue;
					if (Lua.luaL_loadbufferx(L, code, (nuint)code.Length, "@" + name, null) != 0)
						return Lua.luaL_error(L, Lua.lua_tostring(L, -1));
					return 1;
				}
				Lua.lua_pushstring(L, "no script '" + name + "' in the loaders");
				return 1;
			}
			catch (Exception e)
			{
				return Lua.luaL_error(L, "c# exception:" + e);
			}
		}
	}
}
