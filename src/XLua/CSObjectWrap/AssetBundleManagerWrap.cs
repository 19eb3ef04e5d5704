/*
 * Exposes the static API of AssetBundleManager to Lua through xLua. __Register installs static
 * functions, getters and setters on the Lua class table. Each callback reads its arguments from
 * the Lua stack by position, calls the matching static member and pushes any result, returning the
 * count of values it pushed. Any C# exception is turned into a Lua error whose message starts with
 * "c# exception:". Overloaded members are chosen by argument count and Lua type checks.
 * Single-signature members convert each position without checking, so a missing argument reads as
 * nil and becomes a null string or false.
 */
using System;
using System.Collections.Generic;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Holds only static callbacks, each matching the lua_CSFunction delegate shape that the
    /// MonoPInvokeCallback attribute names, so xLua can call them from native Lua code. Nothing
    /// here keeps state between calls; all state lives in AssetBundleManager's static members.
    /// </summary>
    public class AssetBundleManagerWrap 
    {
        /// <summary>
        /// Must run once per Lua state before Lua code touches the type. It looks up the translator
        /// bound to L, then fills the object and class tables for AssetBundleManager in
        /// begin/register/end pairs, and the end call has to follow every RegisterFunc of its pair.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(AssetBundleManager);
			// All member counts are zero and EndObjectRegister below gets only nulls, so no
			// instance methods, fields or metamethods reach Lua. A manager made by the constructor
			// callback therefore exposes nothing through its instance table.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);

			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Passes __CreateInstance as the constructor and size counts for the class table and
		    // its static getters and setters. The last two numbers, 5 and 6, match the getter and
		    // setter entries below, so change them together when registering more.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 22, 5, 6);
			// Each entry binds a Lua-visible name to a static callback. Lua reaches them through
			// dot syntax on the class table, so arguments start at stack index 1. A colon call
			// would push the class table first and shift every argument by one.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "SwitchSDAssetBundleVariant", _m_SwitchSDAssetBundleVariant_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ExistAssetBundle", _m_ExistAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "VerifyAssetBundle", _m_VerifyAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetAssetBundleDownLoadURL", _m_SetAssetBundleDownLoadURL_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLoadingAssetBundle", _m_GetLoadingAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLoadedAssetBundle", _m_GetLoadedAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetLoadedAssetBundleWithoutDependency", _m_GetLoadedAssetBundleWithoutDependency_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsAssetBundleDownloaded", _m_IsAssetBundleDownloaded_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "HasAssetBundle", _m_HasAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsDownLoaded", _m_IsDownLoaded_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetCommonAssetBundle", _m_SetCommonAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsCommonAssetbundle", _m_IsCommonAssetbundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Initialize", _m_Initialize_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CreateSimulateAssetBundle", _m_CreateSimulateAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ModifyUrl", _m_ModifyUrl_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "GetRealResPath", _m_GetRealResPath_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "IsShouldBeLoadByWWW", _m_IsShouldBeLoadByWWW_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReferenceAssetBundle", _m_ReferenceAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnloadAssetBundle", _m_UnloadAssetBundle_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadAssetAsync", _m_LoadAssetAsync_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadLevelAsync", _m_LoadLevelAsync_xlua_st_);
			
			
			// Getters and setters are registered separately and need not pair up.
			// BaseDownloadingURL, activeVariants, loadAssetBundleType, BundleLoadAssetAsync and
			// SimulateAssetBundleInEditor have both, but AssetBundleManifestObject has only a
			// setter.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "BaseDownloadingURL", _g_get_BaseDownloadingURL);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "activeVariants", _g_get_activeVariants);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "loadAssetBundleType", _g_get_loadAssetBundleType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BundleLoadAssetAsync", _g_get_BundleLoadAssetAsync);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SimulateAssetBundleInEditor", _g_get_SimulateAssetBundleInEditor);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "BaseDownloadingURL", _s_set_BaseDownloadingURL);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AssetBundleManifestObject", _s_set_AssetBundleManifestObject);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "activeVariants", _s_set_activeVariants);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "loadAssetBundleType", _s_set_loadAssetBundleType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BundleLoadAssetAsync", _s_set_BundleLoadAssetAsync);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SimulateAssetBundleInEditor", _s_set_SimulateAssetBundleInEditor);
            
			// Closes the class registration opened by BeginClassRegister, after which the
			// registered functions, getters and setters are in place for Lua code.
			Utils.EndClassRegister(type, L, translator);
        }

        
		/// <summary>
		/// Builds a new AssetBundleManager when Lua calls the class as a constructor. The single
		/// stack value checked below is the value the call was made on, so the constructor accepts
		/// no real arguments. Any other count falls through to the argument error.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    AssetBundleManager gen_ret = new AssetBundleManager();
                    // Leaves the new object on the Lua stack, and the return of 1 tells Lua how
                    // many results to take.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
			} catch(Exception gen_e) {
				// luaL_error raises a Lua error and does not return normally; its value is
				// returned only to satisfy the delegate signature. The same pattern ends every
				// callback in this class.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            // Reached when the stack count is not 1, for example when Lua passes constructor
            // arguments.
            return LuaAPI.luaL_error(L, "invalid arguments to AssetBundleManager constructor!");
            
        }

        
        /// <summary>
        /// lua_toboolean follows Lua truthiness, so only nil and false give false. A number 0 or an
        /// empty string gives isSD = true, and calling with no argument switches with false.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SwitchSDAssetBundleVariant_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    bool isSD  = LuaAPI.lua_toboolean(L, 1);
                    
                    AssetBundleManager.SwitchSDAssetBundleVariant( isSD );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ExistAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    // lua_tostring is not type-checked here. A Lua number is converted to its
                    // string form, for example 12 becomes "12", and a missing argument gives null,
                    // which is passed straight to ExistAssetBundle.
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                        bool gen_ret = AssetBundleManager.ExistAssetBundle( abPath );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_VerifyAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                    // VerifyAssetBundle has no result, so nothing is pushed and the callback
                    // returns 0, which gives the Lua caller no values.
                    AssetBundleManager.VerifyAssetBundle( abPath );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAssetBundleDownLoadURL_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    
                    // Reads nothing from the stack, so any arguments Lua passes are ignored.
                    AssetBundleManager.SetAssetBundleDownLoadURL(  );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetLoadingAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                // A translator is fetched only when a C# object, here a LoadedAssetBundle, must be
                // pushed; callbacks that push strings or booleans use LuaAPI directly and skip the
                // lookup.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                        LoadedAssetBundle gen_ret = AssetBundleManager.GetLoadingAssetBundle( abPath );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetLoadedAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // Unlike the neighbouring wrappers, this one validates its input. It needs exactly
                // one argument that is nil or a string. A Lua number fails the LUA_TSTRING test
                // even though lua_tostring could convert it, so GetLoadedAssetBundle(5) ends with
                // the invalid-arguments error.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 1&& (LuaAPI.lua_isnil(L, 1) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 1))) 
                {
                    string abName = LuaAPI.lua_tostring(L, 1);
                    LoadedAssetBundle gen_ret = AssetBundleManager.GetLoadedAssetBundle( abName );
                    translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            
            
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			
			
            	
            // Only reached after the type check fails, since a match always returns and an
            // exception returns through the catch.
            return LuaAPI.luaL_error(L, "invalid arguments to AssetBundleManager.GetLoadedAssetBundle!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetLoadedAssetBundleWithoutDependency_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                {
                    string assetName  = LuaAPI.lua_tostring(L, 1);
                    // Receives the out parameter of GetLoadedAssetBundleWithoutDependency. Both
                    // the bundle and this error text are pushed, so Lua reads two results, as in
                    // local ab, err =
                    // CS.AssetBundleManager.GetLoadedAssetBundleWithoutDependency(name).
                    string error;
                    
                        LoadedAssetBundle gen_ret = AssetBundleManager.GetLoadedAssetBundleWithoutDependency( assetName, out error );
                        translator.Push(L, gen_ret);
                    LuaAPI.lua_pushstring(L, error);
                    
                    
                    
                    // Returns 2 because the out parameter becomes a second Lua result after the
                    // return value, in that order.
                    return 2;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsAssetBundleDownloaded_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    // Takes the argument as abName and, like the other path queries, pushes a
                    // plain Lua boolean, so Lua can test the result directly in an if.
                    string abName  = LuaAPI.lua_tostring(L, 1);
                    
                        bool gen_ret = AssetBundleManager.IsAssetBundleDownloaded( abName );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HasAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                        bool gen_ret = AssetBundleManager.HasAssetBundle( abPath );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsDownLoaded_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                        bool gen_ret = AssetBundleManager.IsDownLoaded( abPath );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetCommonAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                    // Same unchecked pattern as the other path setters: the string at position 1
                    // goes straight to the static method, and the callback returns no values.
                    AssetBundleManager.SetCommonAssetBundle( abPath );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsCommonAssetbundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                        bool gen_ret = AssetBundleManager.IsCommonAssetbundle( abPath );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Initialize_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // Chooses between the two Initialize overloads by argument count. With no
                // arguments it calls the parameterless overload, and with one nil-or-string
                // argument it calls the overload taking the manifest bundle name. Any other shape
                // reaches the invalid-arguments error.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 0) 
                {
                    
                        AssetBundleLoadManifestOperation gen_ret = AssetBundleManager.Initialize(  );
                        // Pushes the AssetBundleLoadManifestOperation so Lua can keep the
                        // operation object.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                // nil passes this check, so Initialize(nil) calls the named overload with a null
                // name rather than the parameterless one. Which overload runs depends on whether
                // an argument is present at all.
                if(gen_param_count == 1&& (LuaAPI.lua_isnil(L, 1) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 1))) 
                {
                    string manifestAssetBundleName = LuaAPI.lua_tostring(L, 1);
                    
                        AssetBundleLoadManifestOperation gen_ret = AssetBundleManager.Initialize( manifestAssetBundleName );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            
            
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			
			
            	
            return LuaAPI.luaL_error(L, "invalid arguments to AssetBundleManager.Initialize!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateSimulateAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                {
                    string assetPath  = LuaAPI.lua_tostring(L, 1);
                    
                        LoadedAssetBundle gen_ret = AssetBundleManager.CreateSimulateAssetBundle( assetPath );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ModifyUrl_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    // Reads the two strings by position: abName from 1 and bundleUrl from 2.
                    // Omitting the second argument passes null as bundleUrl.
                    string abName  = LuaAPI.lua_tostring(L, 1);
                    string bundleUrl  = LuaAPI.lua_tostring(L, 2);
                    
                        string gen_ret = AssetBundleManager.ModifyUrl( abName, bundleUrl );
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetRealResPath_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string resourcePath  = LuaAPI.lua_tostring(L, 1);
                    
                        // Returns the string from GetRealResPath through lua_pushstring as the
                        // single Lua result.
                        string gen_ret = AssetBundleManager.GetRealResPath( resourcePath );
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsShouldBeLoadByWWW_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string url  = LuaAPI.lua_tostring(L, 1);
                    
                        // A url that is a Lua number is turned into its string form before
                        // IsShouldBeLoadByWWW sees it, because lua_tostring converts numbers.
                        bool gen_ret = AssetBundleManager.IsShouldBeLoadByWWW( url );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ReferenceAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abPath  = LuaAPI.lua_tostring(L, 1);
                    
                    // ReferenceAssetBundle and UnloadAssetBundle both take one name from position
                    // 1 and return nothing to Lua.
                    AssetBundleManager.ReferenceAssetBundle( abPath );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_UnloadAssetBundle_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                {
                    string abName  = LuaAPI.lua_tostring(L, 1);
                    
                    AssetBundleManager.UnloadAssetBundle( abName );
                    
                    
                    
                    return 0;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadAssetAsync_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
                // Picks one of two LoadAssetAsync overloads by count and types. The 4-argument
                // form is (abName, assetName, Type, boolean). The 5-argument form inserts a
                // List<AssetBundleLoadOperation> before the boolean.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Positions 1 and 2 may be nil or string, and position 3 must be assignable to
                // System.Type. Position 4 must be a real boolean: LUA_TBOOLEAN rejects nil, so
                // LoadAssetAsync("ui", "panel", typeof(x), nil) does not match and ends with the
                // invalid-arguments error.
                if(gen_param_count == 4&& (LuaAPI.lua_isnil(L, 1) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 1)) && (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2)) && translator.Assignable<System.Type>(L, 3)&& LuaTypes.LUA_TBOOLEAN ==  LuaAPI.lua_type(L, 4)) 
                {
                    string abName = LuaAPI.lua_tostring(L, 1);
                    string assetName = LuaAPI.lua_tostring(L, 2);
                    // The Type comes from the translator, so Lua has to pass a C# Type object such
                    // as one from typeof. A plain string does not pass the Assignable check above.
                    System.Type type = (System.Type)translator.GetObject(L, 3, typeof(System.Type));
                    bool attachToMainAsset = LuaAPI.lua_toboolean(L, 4);
                    
                        AssetBundleLoadOperation gen_ret = AssetBundleManager.LoadAssetAsync( abName, assetName, type, attachToMainAsset );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                // The list at position 4 has to pass an Assignable check for
                // List<AssetBundleLoadOperation>. The flag moves to position 5 and again must be
                // an actual boolean.
                if(gen_param_count == 5&& (LuaAPI.lua_isnil(L, 1) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 1)) && (LuaAPI.lua_isnil(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2)) && translator.Assignable<System.Type>(L, 3)&& translator.Assignable<System.Collections.Generic.List<AssetBundleLoadOperation>>(L, 4)&& LuaTypes.LUA_TBOOLEAN ==  LuaAPI.lua_type(L, 5)) 
                {
                    string abName = LuaAPI.lua_tostring(L, 1);
                    string assetName = LuaAPI.lua_tostring(L, 2);
                    System.Type type = (System.Type)translator.GetObject(L, 3, typeof(System.Type));
                    System.Collections.Generic.List<AssetBundleLoadOperation> loadingOperations = (System.Collections.Generic.List<AssetBundleLoadOperation>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<AssetBundleLoadOperation>));
                    bool attachToMainAsset = LuaAPI.lua_toboolean(L, 5);
                    
                        AssetBundleLoadOperation gen_ret = AssetBundleManager.LoadAssetAsync( abName, assetName, type, loadingOperations, attachToMainAsset );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            
            
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			
			
            	
            // Covers any other argument count and any failed type test in either branch, for
            // example three arguments or a string where the boolean should be.
            return LuaAPI.luaL_error(L, "invalid arguments to AssetBundleManager.LoadAssetAsync!");
            
        }
        
        /// <summary>
        /// Unlike LoadAssetAsync, this wrapper checks neither count nor types. Values are read from
        /// five fixed positions: abName, sceneName, isAdditive, loadingOperations and
        /// attachToMainAsset. Missing trailing arguments read as nil, giving null or false.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadLevelAsync_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                {
                    string abName  = LuaAPI.lua_tostring(L, 1);
                    string sceneName  = LuaAPI.lua_tostring(L, 2);
                    bool isAdditive  = LuaAPI.lua_toboolean(L, 3);
                    // The explicit cast throws if the converted value is not a
                    // List<AssetBundleLoadOperation>. The catch below turns that exception into a
                    // Lua error.
                    System.Collections.Generic.List<AssetBundleLoadOperation> loadingOperations = (System.Collections.Generic.List<AssetBundleLoadOperation>)translator.GetObject(L, 4, typeof(System.Collections.Generic.List<AssetBundleLoadOperation>));
                    // attachToMainAsset uses truthiness here, whereas LoadAssetAsync demands a
                    // real boolean. So 1 counts as true in this call but fails the type check
                    // there.
                    bool attachToMainAsset  = LuaAPI.lua_toboolean(L, 5);
                    
                        AssetBundleLoadOperation gen_ret = AssetBundleManager.LoadLevelAsync( abName, sceneName, isAdditive, loadingOperations, attachToMainAsset );
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
			} catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
        }
        
		
		
		/// <summary>
		/// Getter callbacks push one value and return 1 after the try, so a normal read always
		/// yields exactly one Lua result.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BaseDownloadingURL(RealStatePtr L)
        {
            try {
                
			    LuaAPI.lua_pushstring(L, AssetBundleManager.BaseDownloadingURL);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_activeVariants(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // activeVariants is a List<string>, so it goes through the translator as a C#
			    // object rather than a Lua table.
			    translator.Push(L, AssetBundleManager.activeVariants);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_loadAssetBundleType(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // loadAssetBundleType is a LoadAssetBundleType enum value, pushed through the
			    // translator so Lua receives the C# enum value and not a bare number.
			    translator.Push(L, AssetBundleManager.loadAssetBundleType);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_BundleLoadAssetAsync(RealStatePtr L)
        {
            try {
                
			    LuaAPI.lua_pushboolean(L, AssetBundleManager.BundleLoadAssetAsync);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_SimulateAssetBundleInEditor(RealStatePtr L)
        {
            try {
                
			    LuaAPI.lua_pushboolean(L, AssetBundleManager.SimulateAssetBundleInEditor);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 1;
        }
        
		
		
        
		
		/// <summary>
		/// Setter callbacks find the assigned value at stack index 1 and return 0. For example,
		/// CS.AssetBundleManager.BaseDownloadingURL = "x" calls this with "x" in that slot.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_BaseDownloadingURL(RealStatePtr L)
        {
		    try {
                
			    AssetBundleManager.BaseDownloadingURL = LuaAPI.lua_tostring(L, 1);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        /// <summary>
        /// The manifest is write-only from Lua, because only this setter is registered. The value
        /// must convert to UnityEngine.AssetBundleManifest, or the cast throws and becomes a Lua
        /// error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_AssetBundleManifestObject(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    AssetBundleManager.AssetBundleManifestObject = (UnityEngine.AssetBundleManifest)translator.GetObject(L, 1, typeof(UnityEngine.AssetBundleManifest));
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_activeVariants(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // The assignment replaces the whole list with the C# List<string> converted from
			    // the Lua value at index 1.
			    AssetBundleManager.activeVariants = (System.Collections.Generic.List<System.String>)translator.GetObject(L, 1, typeof(System.Collections.Generic.List<System.String>));
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_loadAssetBundleType(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
			    LoadAssetBundleType gen_value;
				// translator.Get converts the Lua value into the LoadAssetBundleType enum before
				// the static field is assigned, so the field changes only after the conversion
				// succeeds.
				translator.Get(L, 1, out gen_value);
				AssetBundleManager.loadAssetBundleType = gen_value;
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_BundleLoadAssetAsync(RealStatePtr L)
        {
		    try {
                
			    // Truthiness applies to both boolean setters: assigning nil stores false, and
			    // assigning 0 stores true.
			    AssetBundleManager.BundleLoadAssetAsync = LuaAPI.lua_toboolean(L, 1);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_SimulateAssetBundleInEditor(RealStatePtr L)
        {
		    try {
                
			    AssetBundleManager.SimulateAssetBundleInEditor = LuaAPI.lua_toboolean(L, 1);
            } catch(Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return 0;
        }
        
		
		
		
		
    }
}
