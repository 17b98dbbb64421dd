/*
 * Exposes ResourceWrapper to Lua through xLua: __Register fills the type's method and getter
 * tables with the static stubs below and installs __CreateInstance as its constructor. Every stub
 * takes the same path. It finds the ObjectTranslator for the Lua state, reads the instance from
 * stack slot 1 and the arguments from the slots after it, and calls the C# member. It then pushes
 * any result and returns how many values it pushed. Any exception on the way, including a failed
 * cast of an argument, is caught and reported to Lua as an error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public class ApplicationManagerResourceWrapperWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ApplicationManager.ResourceWrapper);
            // The 11 methods and 2 getters given here mirror the RegisterFunc calls that follow,
            // so an entry added or removed below needs the count changed here too.
            Utils.BeginObjectRegister(type, L, translator, 0, 11, 2, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Load", _m_Load);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadMulti", _m_LoadMulti);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadNode", _m_LoadNode);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Contains", _m_Contains);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Release", _m_Release);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Remove", _m_Remove);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReleaseAll", _m_ReleaseAll);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DestroyImmediate", _m_DestroyImmediate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DestroyAllImmediate", _m_DestroyAllImmediate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Destroy", _m_Destroy);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetPathPrefix", _m_GetPathPrefix);
            // Getters are read from Lua as fields, while the methods above are called with colon
            // syntax so the instance lands in slot 1.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CacheResourceNodeList", _g_get_CacheResourceNodeList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GetNodeList", _g_get_GetNodeList);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Only the constructor is registered at class level; the type offers no static members
            // to Lua.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Exactly one stack value is accepted, which is what a call with no arguments
                // produces; any argument falls through to the error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // The constructor subscribes the new instance's Update to NetWorkConnManager,
                    // so a wrapper made from Lua starts polling its queue at once.
                    var wrapper = new ApplicationManager.ResourceWrapper();
                    translator.Push(L, wrapper);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The exception is converted with ToString, so the Lua error message holds its
                // type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to ApplicationManager.ResourceWrapper constructor!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Load(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A call made with a dot instead of a colon shifts every argument down one slot,
                // so the receiver and the conversions below no longer line up and the failure
                // surfaces through the catch.
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                string path = LuaAPI.lua_tostring(L, 2);
                Core.AssetType assetType;
                // Enum arguments go through translator.Get, which turns the Lua value into the C#
                // enum.
                translator.Get(L, 3, out assetType);
                Core.AssetLoadType loadType;
                translator.Get(L, 4, out loadType);
                // The Lua function in slot 5 becomes a UnityAction delegate, so Load can call it
                // with the GameObjectNode.
                var callback = translator.GetDelegate<UnityEngine.Events.UnityAction<ApplicationManager.SingleResourceNode.GameObjectNode>>(L, 5);
                // Every value from slot 6 onward is gathered into the params array, so Lua passes
                // extra arguments positionally rather than as a table.
                object[] para = translator.GetParams<object>(L, 6);
                string result = self.Load(path, assetType, loadType, callback, para);
                // The resolved path is the only value handed back to Lua.
                LuaAPI.lua_pushstring(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_LoadMulti(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // The three arrays are converted independently from slots 2 to 4; their lengths
                // are not compared here.
                var pathes = (string[])translator.GetObject(L, 2, typeof(string[]));
                var assetTypes = (Core.AssetType[])translator.GetObject(L, 3, typeof(Core.AssetType[]));
                var loadTypes = (Core.AssetLoadType[])translator.GetObject(L, 4, typeof(Core.AssetLoadType[]));
                var callback = translator.GetDelegate<UnityEngine.Events.UnityAction<ApplicationManager.MultiResourceNode>>(L, 5);
                object[] para = translator.GetParams<object>(L, 6);
                self.LoadMulti(pathes, assetTypes, loadTypes, callback, para);
                // LoadMulti reports back only through its callback, so nothing is pushed.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_LoadNode(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // Passed on unchanged as a plain object; ResourceWrapper.LoadNode performs the
                // cast to a node.
                object node = translator.GetObject(L, 2, typeof(object));
                self.LoadNode(node);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Contains(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // Slot 2 must convert to GameObjectNode; the answer goes back to Lua as a boolean.
                var gameObjectNode = (ApplicationManager.SingleResourceNode.GameObjectNode)translator.GetObject(L, 2, typeof(ApplicationManager.SingleResourceNode.GameObjectNode));
                bool result = self.Contains(gameObjectNode);
                LuaAPI.lua_pushboolean(L, result);
                return 1;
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
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // Release has three C# overloads, so the stub picks one from the argument count
                // and the type found in slot 2.
                int top = LuaAPI.lua_gettop(L);
                if (top == 1)
                {
                    self.Release();
                    return 0;
                }
                // The MultiResourceNode test runs before the string test, so a userdata of that
                // type always reaches the multi overload.
                if (top == 2 && translator.Assignable<ApplicationManager.MultiResourceNode>(L, 2))
                {
                    var multiNode = (ApplicationManager.MultiResourceNode)translator.GetObject(L, 2, typeof(ApplicationManager.MultiResourceNode));
                    self.Release(multiNode);
                    return 0;
                }
                if (top == 2)
                {
                    // The string branch also admits nil, which is passed on as a null path.
                    if (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)
                    {
                        string path = LuaAPI.lua_tostring(L, 2);
                        self.Release(path);
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached for any other shape, such as a number in slot 2 or more than one argument.
            return LuaAPI.luaL_error(L, "invalid arguments to ApplicationManager.ResourceWrapper.Release!");
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Remove(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                string path = LuaAPI.lua_tostring(L, 2);
                // Remove's only effect is on the wrapper's lists, so nothing is pushed.
                self.Remove(path);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ReleaseAll(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // ReleaseAll and the three destroy stubs below take nothing beyond the instance
                // and push nothing back.
                self.ReleaseAll();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_DestroyImmediate(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                self.DestroyImmediate();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_DestroyAllImmediate(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                self.DestroyAllImmediate();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Destroy(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                self.Destroy();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_GetPathPrefix(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                string pairId = LuaAPI.lua_tostring(L, 2);
                Core.AssetType assetType;
                translator.Get(L, 3, out assetType);
                Core.AssetLoadType loadType;
                translator.Get(L, 4, out loadType);
                string result = self.GetPathPrefix(pairId, assetType, loadType);
                // For a load type GetPathPrefix does not map, its null result is what gets pushed.
                LuaAPI.lua_pushstring(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_CacheResourceNodeList(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // The LinkedList itself is pushed as a reference, so Lua sees later changes and
                // can alter the cache list directly.
                translator.Push(L, self.CacheResourceNodeList);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // One value on success; the error path returns through luaL_error instead.
            return 1;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_GetNodeList(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                var self = (ApplicationManager.ResourceWrapper)translator.FastGetCSObj(L, 1);
                // Pushes the wait list, since the C# property of this name exposes the queue of
                // unstarted nodes.
                translator.Push(L, self.GetNodeList);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
    }
}
