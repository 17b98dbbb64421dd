/*
 * Lets Lua scripts create ApplicationManager.DataManager.HomeInfoData objects through xLua and
 * read or write their eight properties. __Register builds a table of getters and a table of
 * setters for instances, plus a class table whose constructor is __CreateInstance. Every other
 * method here is a callback that Lua reaches through those tables. Each callback finds the
 * ObjectTranslator for the calling Lua state and reads its inputs from fixed stack slots. It then
 * returns how many values it left for Lua, and any C# exception becomes a Lua error instead of
 * crossing the native boundary.
 */
using System;
using XLua;
using XLua.CSObjectWrap;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap {
    /// <summary>
    /// Holds only static callbacks and the registration routine; the class keeps no state of its
    /// own, so the public constructor has nothing to set up.
    /// </summary>
    public class ApplicationManagerDataManagerHomeInfoDataWrap {
        
        public ApplicationManagerDataManagerHomeInfoDataWrap() {
        }
        
        /// <summary>
        /// Instance members are registered between BeginObjectRegister and EndObjectRegister, then
        /// the constructor between BeginClassRegister and EndClassRegister. The callbacks below can
        /// only be reached after this has run for the given Lua state.
        /// </summary>
        public static void __Register(System.IntPtr L) {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(ApplicationManager.DataManager.HomeInfoData);
            // The two 8s are the getter and setter counts, matching the eight RegisterFunc calls
            // under each index below; adding or removing a property means changing them together.
            // The zeros mean no metamethods or instance methods are registered.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 8, 8, -1);
            // The key string is the field name Lua code uses, so reading obj.ShowFixCourseNote in
            // Lua runs _g_get_ShowFixCourseNote. Each key is kept identical to the C# property
            // name, HasResFixCours included.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShowFixCourseNote", _g_get_ShowFixCourseNote);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "HasResFixCours", _g_get_HasResFixCours);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "NoteMsg", _g_get_NoteMsg);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShowGiftIcon", _g_get_ShowGiftIcon);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "GiftType", _g_get_GiftType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PopWindowTimes", _g_get_PopWindowTimes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PopWindowType", _g_get_PopWindowType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PopUrl", _g_get_PopUrl);
            
            // Setters reuse the same names under SETTER_IDX, so an assignment such as obj.GiftType
            // = "x" in Lua runs _s_set_GiftType.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ShowFixCourseNote", _s_set_ShowFixCourseNote);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "HasResFixCours", _s_set_HasResFixCours);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NoteMsg", _s_set_NoteMsg);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ShowGiftIcon", _s_set_ShowGiftIcon);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GiftType", _s_set_GiftType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PopWindowTimes", _s_set_PopWindowTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PopWindowType", _s_set_PopWindowType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PopUrl", _s_set_PopUrl);
            // The nulls supply no extra lookup hooks, so field access goes through the getter and
            // setter tables filled above.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // The class side receives only the constructor callback; the trailing zeros expose no
            // static fields, getters or setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// Lua calls the class table with the class itself in slot 1, so HomeInfoData() arrives
        /// with one stack value and HomeInfoData(json) arrives with two. The attribute marks the
        /// method as callable from native code, which AOT targets such as IL2CPP need for functions
        /// handed to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The JsonData overload is tried first, and only when slot 2 is assignable to
                // LitJson.JsonData. A second argument of another type, or three or more arguments,
                // fails both checks and reaches the invalid-arguments error.
                if (XLua.LuaDLL.Lua.lua_gettop(L) == 2 && translator.Assignable<LitJson.JsonData>(L, 2)) {
                    LitJson.JsonData dic = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                    ApplicationManager.DataManager.HomeInfoData gen_ret = new ApplicationManager.DataManager.HomeInfoData(dic);
                    // Push hands the new object to Lua; returning 1 tells Lua that one result is
                    // waiting on the stack.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
                // A stack of exactly one value means the caller passed no arguments, so the
                // parameterless constructor is used.
                if (XLua.LuaDLL.Lua.lua_gettop(L) == 1) {
                    ApplicationManager.DataManager.HomeInfoData gen_ret = new ApplicationManager.DataManager.HomeInfoData();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // An exception thrown by either constructor, or by the argument conversion, is
                // reported to Lua with the full exception text after the "c# exception:" prefix.
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // This is reached only when neither argument pattern matched, since both successful
            // branches return early.
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to ApplicationManager.DataManager.HomeInfoData constructor!");
            
        }
        
        /// <summary>
        /// Slot 1 holds the object being read. If that object is not a HomeInfoData, the cast
        /// throws; if it maps to null, reading the property throws NullReferenceException. The
        /// catch turns both into Lua errors.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ShowFixCourseNote(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                XLua.LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.ShowFixCourseNote);
                
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Exactly one value, the boolean pushed above, is returned to Lua.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_HasResFixCours(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Same lookup as the other getters: slot 1 is the instance and the boolean is
                // pushed as a Lua boolean.
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                XLua.LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.HasResFixCours);
                
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_NoteMsg(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // The string is pushed with lua_pushstring, so Lua receives a Lua string rather
                // than a wrapped C# object.
                XLua.LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.NoteMsg);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ShowGiftIcon(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Pushes the flag as a plain Lua boolean, like the other boolean getters.
                XLua.LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.ShowGiftIcon);
                
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_GiftType(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // GiftType is a string here, so Lua sees a string value and not a number.
                XLua.LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.GiftType);
                
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PopWindowTimes(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // The integer is pushed with xlua_pushinteger, so Lua receives a native number
                // rather than userdata.
                XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.PopWindowTimes);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PopWindowType(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Same integer path as PopWindowTimes.
                XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.PopWindowType);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PopUrl(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Last getter; it pushes PopUrl as a Lua string the same way as NoteMsg and
                // GiftType.
                XLua.LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.PopUrl);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Slot 1 is the target object and slot 2 is the assigned value. lua_toboolean follows Lua
        /// truthiness, where only nil and false give false, so obj.ShowFixCourseNote = 0 in Lua
        /// stores true.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ShowFixCourseNote(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ShowFixCourseNote = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters return 0 because an assignment leaves no results for Lua.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_HasResFixCours(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Uses the same truthiness rule, so assigning any table or string sets
                // HasResFixCours to true.
                gen_to_be_invoked.HasResFixCours = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_NoteMsg(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // lua_tostring is applied without a type check; Lua converts a number to its
                // string form, so obj.NoteMsg = 12 stores "12".
                gen_to_be_invoked.NoteMsg = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ShowGiftIcon(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Assigning nil here stores false, since nil counts as false in Lua.
                gen_to_be_invoked.ShowGiftIcon = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_GiftType(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // GiftType takes its value through the same lua_tostring path as NoteMsg, with no
                // check on the Lua type in slot 2.
                gen_to_be_invoked.GiftType = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PopWindowTimes(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // xlua_tointeger converts slot 2 with no type check in this wrapper, so a value of
                // the wrong Lua type is not rejected before the assignment.
                gen_to_be_invoked.PopWindowTimes = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PopWindowType(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Same unchecked integer conversion as PopWindowTimes.
                gen_to_be_invoked.PopWindowType = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PopUrl(System.IntPtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.HomeInfoData gen_to_be_invoked = (ApplicationManager.DataManager.HomeInfoData)translator.FastGetCSObj(L, 1);
                // Last setter; it stores slot 2 as a string in the same way as NoteMsg and
                // GiftType.
                gen_to_be_invoked.PopUrl = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
