#pragma warning disable 0618
namespace XLua.CSObjectWrap
{
    using System;
	using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using RealStatePtr = System.IntPtr;
    using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
    
    public class LogicVideoOperationWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::Logic.VideoOperation), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::Logic.VideoOperation), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::Logic.VideoOperation), L, null, 3, 0, 0);
			Utils.RegisterObject(L, translator, -4, "Play", global::Logic.VideoOperation.Play);
			Utils.RegisterObject(L, translator, -4, "Pause", global::Logic.VideoOperation.Pause);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::Logic.VideoOperation), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushLogicVideoOperation(L, (global::Logic.VideoOperation)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "Play"))
				{
					translator.PushLogicVideoOperation(L, global::Logic.VideoOperation.Play);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Pause"))
				{
					translator.PushLogicVideoOperation(L, global::Logic.VideoOperation.Pause);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for Logic.VideoOperation!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for Logic.VideoOperation! Expect number or string, got + " + lua_type);
        }
		
		
    }

    public class ApplicationManagerDataManagerAssetBundleStateWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::ApplicationManager.DataManager.AssetBundleState), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::ApplicationManager.DataManager.AssetBundleState), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::ApplicationManager.DataManager.AssetBundleState), L, null, 13, 0, 0);
			Utils.RegisterObject(L, translator, -4, "None", global::ApplicationManager.DataManager.AssetBundleState.None);
			Utils.RegisterObject(L, translator, -4, "StartDownload", global::ApplicationManager.DataManager.AssetBundleState.StartDownload);
			Utils.RegisterObject(L, translator, -4, "Downloading", global::ApplicationManager.DataManager.AssetBundleState.Downloading);
			Utils.RegisterObject(L, translator, -4, "DownloadError", global::ApplicationManager.DataManager.AssetBundleState.DownloadError);
			Utils.RegisterObject(L, translator, -4, "Downloaded", global::ApplicationManager.DataManager.AssetBundleState.Downloaded);
			Utils.RegisterObject(L, translator, -4, "LocalLoading", global::ApplicationManager.DataManager.AssetBundleState.LocalLoading);
			Utils.RegisterObject(L, translator, -4, "LocalLoadError", global::ApplicationManager.DataManager.AssetBundleState.LocalLoadError);
			Utils.RegisterObject(L, translator, -4, "LocalLoaded", global::ApplicationManager.DataManager.AssetBundleState.LocalLoaded);
			Utils.RegisterObject(L, translator, -4, "Loading", global::ApplicationManager.DataManager.AssetBundleState.Loading);
			Utils.RegisterObject(L, translator, -4, "LoadError", global::ApplicationManager.DataManager.AssetBundleState.LoadError);
			Utils.RegisterObject(L, translator, -4, "Loaded", global::ApplicationManager.DataManager.AssetBundleState.Loaded);
			Utils.RegisterObject(L, translator, -4, "Unloaded", global::ApplicationManager.DataManager.AssetBundleState.Unloaded);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::ApplicationManager.DataManager.AssetBundleState), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushApplicationManagerDataManagerAssetBundleState(L, (global::ApplicationManager.DataManager.AssetBundleState)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.None);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "StartDownload"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.StartDownload);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Downloading"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.Downloading);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "DownloadError"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.DownloadError);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Downloaded"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.Downloaded);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LocalLoading"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.LocalLoading);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LocalLoadError"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.LocalLoadError);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LocalLoaded"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.LocalLoaded);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Loading"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.Loading);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LoadError"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.LoadError);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Loaded"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.Loaded);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Unloaded"))
				{
					translator.PushApplicationManagerDataManagerAssetBundleState(L, global::ApplicationManager.DataManager.AssetBundleState.Unloaded);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for ApplicationManager.DataManager.AssetBundleState!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for ApplicationManager.DataManager.AssetBundleState! Expect number or string, got + " + lua_type);
        }
		
		
    }

    public class CoreAssetTypeWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::Core.AssetType), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::Core.AssetType), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::Core.AssetType), L, null, 8, 0, 0);
			Utils.RegisterObject(L, translator, -4, "None", global::Core.AssetType.None);
			Utils.RegisterObject(L, translator, -4, "Object", global::Core.AssetType.Object);
			Utils.RegisterObject(L, translator, -4, "GameObject", global::Core.AssetType.GameObject);
			Utils.RegisterObject(L, translator, -4, "Audio", global::Core.AssetType.Audio);
			Utils.RegisterObject(L, translator, -4, "Movie", global::Core.AssetType.Movie);
			Utils.RegisterObject(L, translator, -4, "Texture", global::Core.AssetType.Texture);
			Utils.RegisterObject(L, translator, -4, "Text", global::Core.AssetType.Text);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::Core.AssetType), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushCoreAssetType(L, (global::Core.AssetType)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.None);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Object"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.Object);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "GameObject"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.GameObject);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Audio"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.Audio);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Movie"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.Movie);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Texture"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.Texture);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Text"))
				{
					translator.PushCoreAssetType(L, global::Core.AssetType.Text);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for Core.AssetType!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for Core.AssetType! Expect number or string, got + " + lua_type);
        }
		
		
    }

    public class CoreAssetStateWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::Core.AssetState), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::Core.AssetState), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::Core.AssetState), L, null, 7, 0, 0);
			Utils.RegisterObject(L, translator, -4, "None", global::Core.AssetState.None);
			Utils.RegisterObject(L, translator, -4, "Ready", global::Core.AssetState.Ready);
			Utils.RegisterObject(L, translator, -4, "DownLoad", global::Core.AssetState.DownLoad);
			Utils.RegisterObject(L, translator, -4, "Load", global::Core.AssetState.Load);
			Utils.RegisterObject(L, translator, -4, "Error", global::Core.AssetState.Error);
			Utils.RegisterObject(L, translator, -4, "Finish", global::Core.AssetState.Finish);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::Core.AssetState), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushCoreAssetState(L, (global::Core.AssetState)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.None);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Ready"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.Ready);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "DownLoad"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.DownLoad);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Load"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.Load);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Error"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.Error);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Finish"))
				{
					translator.PushCoreAssetState(L, global::Core.AssetState.Finish);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for Core.AssetState!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for Core.AssetState! Expect number or string, got + " + lua_type);
        }
		
		
    }

    public class CoreAssetLoadTypeWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::Core.AssetLoadType), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::Core.AssetLoadType), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::Core.AssetLoadType), L, null, 8, 0, 0);
			Utils.RegisterObject(L, translator, -4, "AsyncResource", global::Core.AssetLoadType.AsyncResource);
			Utils.RegisterObject(L, translator, -4, "AssetBundle", global::Core.AssetLoadType.AssetBundle);
			Utils.RegisterObject(L, translator, -4, "StreamingAsset", global::Core.AssetLoadType.StreamingAsset);
			Utils.RegisterObject(L, translator, -4, "Local", global::Core.AssetLoadType.Local);
			Utils.RegisterObject(L, translator, -4, "SynResource", global::Core.AssetLoadType.SynResource);
			Utils.RegisterObject(L, translator, -4, "Other", global::Core.AssetLoadType.Other);
			Utils.RegisterObject(L, translator, -4, "None", global::Core.AssetLoadType.None);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::Core.AssetLoadType), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushCoreAssetLoadType(L, (global::Core.AssetLoadType)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "AsyncResource"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.AsyncResource);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "AssetBundle"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.AssetBundle);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "StreamingAsset"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.StreamingAsset);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Local"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.Local);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "SynResource"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.SynResource);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "Other"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.Other);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushCoreAssetLoadType(L, global::Core.AssetLoadType.None);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for Core.AssetLoadType!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for Core.AssetLoadType! Expect number or string, got + " + lua_type);
        }
		
		
    }

    public class ApplicationManagerResourceLoadStateWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(global::ApplicationManager.ResourceLoadState), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(global::ApplicationManager.ResourceLoadState), L, translator, null, null, null, null, null);

			Utils.BeginClassRegister(typeof(global::ApplicationManager.ResourceLoadState), L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, -4, "LOAD_SUCCESS", global::ApplicationManager.ResourceLoadState.LOAD_SUCCESS);
			Utils.RegisterObject(L, translator, -4, "LOAD_FAILED", global::ApplicationManager.ResourceLoadState.LOAD_FAILED);
			Utils.RegisterObject(L, translator, -4, "LOAD_NONE", global::ApplicationManager.ResourceLoadState.LOAD_NONE);
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(global::ApplicationManager.ResourceLoadState), L, translator);
        }
		
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if(lua_type == LuaTypes.LUA_TNUMBER)
			{
                translator.PushApplicationManagerResourceLoadState(L, (global::ApplicationManager.ResourceLoadState)LuaAPI.xlua_tointeger(L, 1));
				return 1;
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "LOAD_SUCCESS"))
				{
					translator.PushApplicationManagerResourceLoadState(L, global::ApplicationManager.ResourceLoadState.LOAD_SUCCESS);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LOAD_FAILED"))
				{
					translator.PushApplicationManagerResourceLoadState(L, global::ApplicationManager.ResourceLoadState.LOAD_FAILED);
					return 1;
				}
				if(LuaAPI.xlua_is_eq_str(L, 1, "LOAD_NONE"))
				{
					translator.PushApplicationManagerResourceLoadState(L, global::ApplicationManager.ResourceLoadState.LOAD_NONE);
					return 1;
				}
				return LuaAPI.luaL_error(L, "invalid string for ApplicationManager.ResourceLoadState!");
			}
				return LuaAPI.luaL_error(L, "invalid lua type for ApplicationManager.ResourceLoadState! Expect number or string, got + " + lua_type);
        }
		
		
    }

}
#pragma warning restore 0618
