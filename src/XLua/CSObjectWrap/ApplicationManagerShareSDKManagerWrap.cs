/*
 * Exposes ShareSDKManager to Lua through xLua. Instance stubs read the manager from stack slot 1,
 * convert any further arguments, call the C# method and return how many values they pushed. The
 * class-level stubs read their arguments from slot 1, since no instance is involved. The static
 * _instance field gets both a getter and a setter, so Lua can read and replace it. Any exception
 * is caught and handed to Lua as an error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class ApplicationManagerShareSDKManagerWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ApplicationManager.ShareSDKManager);
            // The 7 methods and single getter given here mirror the object-level RegisterFunc
            // calls below.
            Utils.BeginObjectRegister(type, L, translator, 0, 7, 1, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Release", _m_Release);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Login", _m_Login);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetUserResult", _m_GetUserResult);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShareWechat", _m_ShareWechat);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShareWechatMoment", _m_ShareWechatMoment);
            // ShareContent is registered twice under one name: here as an instance method taking
            // one string, and at class level as a static function taking four arguments; which
            // runs depends on whether Lua calls it on an instance or on the class.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShareContent", _m_ShareContent);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ssdk", _g_get_ssdk);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 1, 1);
            // The class-level entries are the two static functions and the _instance accessors,
            // installed alongside __CreateInstance.
            Utils.RegisterFunc(L, -4, "ShareContent", _m_ShareContent_xlua_st_);
            Utils.RegisterFunc(L, -4, "SetContent", _m_SetContent_xlua_st_);
            Utils.RegisterFunc(L, -2, "_instance", _g_get__instance);
            Utils.RegisterFunc(L, -1, "_instance", _s_set__instance);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call with no arguments builds a manager; anything else falls through to
                // the error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    var manager = new ApplicationManager.ShareSDKManager();
                    translator.Push(L, manager);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ApplicationManager.ShareSDKManager constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Init(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                // Init, Release and Login take only the instance and push nothing back.
                self.Init();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Release(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                self.Release();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Login(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                self.Login();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_GetUserResult(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                // Nothing is pushed, so a Lua caller receives no value from GetUserResult.
                self.GetUserResult();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ShareWechat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                // Slot 2 must convert to the ShareSDK ShareContent type; a value that does not
                // throws at the cast and ends in the catch.
                var content = (cn.sharesdk.unity3d.ShareContent)translator.GetObject(L, 2, typeof(cn.sharesdk.unity3d.ShareContent));
                self.ShareWechat(content);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ShareWechatMoment(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                var content = (cn.sharesdk.unity3d.ShareContent)translator.GetObject(L, 2, typeof(cn.sharesdk.unity3d.ShareContent));
                // Same conversion as ShareWechat; only the C# method called differs.
                self.ShareWechatMoment(content);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ShareContent_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // No instance here, so the arguments start at slot 1 in the order url, title,
                // text, share type.
                string url = LuaAPI.lua_tostring(L, 1);
                string title = LuaAPI.lua_tostring(L, 2);
                string text = LuaAPI.lua_tostring(L, 3);
                // xlua_tointeger reads the Lua number as an integer for the int parameter.
                int shareType = LuaAPI.xlua_tointeger(L, 4);
                var content = ApplicationManager.ShareSDKManager.ShareContent(url, title, text, shareType);
                // The content built by the static C# method is pushed back as the single return
                // value.
                translator.Push(L, content);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_SetContent_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // In this function the integer comes first, followed by url and text.
                int mediaType = LuaAPI.xlua_tointeger(L, 1);
                string url = LuaAPI.lua_tostring(L, 2);
                string text = LuaAPI.lua_tostring(L, 3);
                var content = ApplicationManager.ShareSDKManager.SetContent(mediaType, url, text);
                translator.Push(L, content);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ShareContent(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                // The instance ShareContent reads one message string from slot 2 and returns
                // nothing to Lua.
                string message = LuaAPI.lua_tostring(L, 2);
                self.ShareContent(message);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_ssdk(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ShareSDKManager)translator.FastGetCSObj(L, 1);
                // Pushes the manager's ssdk member as it stands.
                translator.Push(L, self.ssdk);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get__instance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Reads the static field, so no instance is needed on the stack.
                translator.Push(L, ApplicationManager.ShareSDKManager._instance);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set__instance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The new value sits in slot 1 because a static setter has no instance; a value
                // that is not a ShareSDKManager throws at the cast and becomes a Lua error.
                ApplicationManager.ShareSDKManager._instance = (ApplicationManager.ShareSDKManager)translator.GetObject(L, 1, typeof(ApplicationManager.ShareSDKManager));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // A setter hands no values back to Lua.
            return 0;
        }
    }
}
