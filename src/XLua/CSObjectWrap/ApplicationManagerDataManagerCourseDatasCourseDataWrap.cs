/*
 * Exposes the C# class ApplicationManager.DataManager.CourseDatas.CourseData to Lua through xLua,
 * so Lua scripts can construct it and read or write its twelve properties. __Register runs once
 * per Lua state. It builds the instance metatable from one getter and one setter per property, and
 * it builds the class table with __CreateInstance as its constructor. Each accessor is a Lua C
 * callback: it finds the ObjectTranslator for the state, takes the C# object from stack slot 1,
 * and then pushes the property value or assigns it from slot 2. Any C# exception is turned into a
 * Lua error and never escapes across the native boundary.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and the registration routine, so it has no per-instance state;
    /// every callback gets its target object from the Lua stack on each call.
    /// </summary>
    public class ApplicationManagerDataManagerCourseDatasCourseDataWrap
    {
        private static XLua.LuaDLL.lua_CSFunction cachedFunction0;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction1;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction2;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction3;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction4;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction5;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction6;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction7;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction8;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction9;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction10;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction11;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction12;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction13;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction14;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction15;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction16;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction17;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction18;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction19;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction20;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction21;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction22;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction23;
        private static XLua.LuaDLL.lua_CSFunction cachedFunction24;
        
        public ApplicationManagerDataManagerCourseDatasCourseDataWrap()
        {
        }
        
        /// <summary>
        /// Must run before Lua code touches CourseData, because the metatables it builds are what
        /// let Lua index CourseData objects by property name and call the class as a constructor.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            // Each Lua state has its own translator, so every callback looks it up again from L
            // rather than keeping one in a field.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type classType = typeof(ApplicationManager.DataManager.CourseDatas.CourseData);

            
            // Per the xLua signature the counts are meta methods, methods, getters and setters, so
            // 0, 0, 12, 12 presizes the tables for the twelve property getters and twelve setters
            // registered below; a property added later also needs its count raised here.
            Utils.BeginObjectRegister(classType, L, translator, 0, 0, 12, 12, -1);
            
            // Getters are keyed by the exact C# property name, so Lua reads obj.ProductID and not
            // a renamed field; a missing entry here makes the property unreadable from Lua even
            // though it exists in C#.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ProductID", _g_get_ProductID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ProductName", _g_get_ProductName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PictureUrl", _g_get_PictureUrl);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PictureUrl_HD", _g_get_PictureUrl_HD);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BookType", _g_get_BookType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CourseId", _g_get_CourseId);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "StartTime", _g_get_StartTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EndTime", _g_get_EndTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsFixed", _g_get_IsFixed);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PurchaseUrl", _g_get_PurchaseUrl);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "StartDate", _g_get_StartDate);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "EndDate", _g_get_EndDate);
            
			
			// Setters use the same names as the getters, so each property is both readable and
			// writable from Lua; leaving one out here makes that property read-only on the Lua
			// side.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ProductID", _s_set_ProductID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ProductName", _s_set_ProductName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PictureUrl", _s_set_PictureUrl);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PictureUrl_HD", _s_set_PictureUrl_HD);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BookType", _s_set_BookType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CourseId", _s_set_CourseId);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "StartTime", _s_set_StartTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EndTime", _s_set_EndTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsFixed", _s_set_IsFixed);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PurchaseUrl", _s_set_PurchaseUrl);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "StartDate", _s_set_StartDate);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "EndDate", _s_set_EndDate);
            
            // Closes the instance metatable started by BeginObjectRegister; the five nulls add no
            // extra handlers beyond the registered getters and setters.
            Utils.EndObjectRegister(classType, L, translator, null, null,
                null, null, null);

            // Registers __CreateInstance as what runs when Lua calls the class table, for example
            // CourseData() or CourseData(json); the trailing zeros mean no static getters or
            // setters are added.
            Utils.BeginClassRegister(classType, L, __CreateInstance, 1, 0, 0);
            
            Utils.EndClassRegister(classType, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The JsonData overload is tried first and only when slot 2 is assignable to
                // LitJson.JsonData, so a single argument of any other type, such as a number or a
                // plain table, skips both branches and reports invalid arguments instead of being
                // converted.
                if(LuaAPI.lua_gettop(L) == 2 && translator.Assignable<LitJson.JsonData>(L, 2))
                {
                    // GetObject is asked for the JsonData type again, after the Assignable check
                    // has already passed, so the cast here does not fail on type.
                    LitJson.JsonData json = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                    ApplicationManager.DataManager.CourseDatas.CourseData gen_ret = new ApplicationManager.DataManager.CourseDatas.CourseData(json);
                    // Pushes the new C# object back to Lua as a userdata with the instance
                    // metatable built in __Register, and the return of 1 tells Lua that one result
                    // is on the stack.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                // A call with no arguments leaves only the class table on the stack and goes to
                // the parameterless constructor.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    ApplicationManager.DataManager.CourseDatas.CourseData gen_ret = new ApplicationManager.DataManager.CourseDatas.CourseData();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e)
            {
                // An exception thrown inside either constructor, such as one from reading a
                // malformed JsonData, is reported to the Lua caller as a Lua error whose text
                // starts with "c# exception:" and includes the exception text.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when neither branch returned, so the argument count or type matched no
            // overload.
            return LuaAPI.luaL_error(L, "invalid arguments to ApplicationManager.DataManager.CourseDatas.CourseData constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_ProductID(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                // If slot 1 is not a CourseData, the cast throws, and if FastGetCSObj yields null,
                // the property read throws; the catch below turns either case into a Lua error
                // instead of a crash.
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // ProductID goes to Lua through xlua_pushinteger, so Lua sees an integer; BookType
                // and CourseId are read the same way below.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.ProductID);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // One value, the property, is left on the stack for Lua.
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_ProductName(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // String properties are pushed with lua_pushstring, and the same call is used for
                // the picture URLs, times, dates and purchase URL below.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.ProductName);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_PictureUrl(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.PictureUrl);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_PictureUrl_HD(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // Reads the PictureUrl_HD property, which is kept apart from PictureUrl, so Lua
                // has to ask for each of the two separately.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.PictureUrl_HD);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
    
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_BookType(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer, so any comparison in Lua is numeric.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.BookType);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_CourseId(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // Reads CourseId, which has its own getter apart from ProductID, so the two values
                // are never combined.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.CourseId);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_StartTime(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.StartTime);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_EndTime(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.EndTime);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_IsFixed(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // Pushed as a real Lua boolean, so Lua tests like if obj.IsFixed then behave as in
                // C#.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsFixed);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_PurchaseUrl(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.PurchaseUrl);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_StartDate(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // StartDate and EndDate have getters apart from StartTime and EndTime; all four
                // are read as strings and none is parsed here.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.StartDate);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_EndDate(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // The last getter, with the same shape as the others: read the property, push it,
                // and return one value.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.EndDate);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_ProductID(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // The Lua value is converted with xlua_tointeger before it is assigned, so
                // obj.ProductID = 42 stores 42.
                gen_to_be_invoked.ProductID = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Zero results, because Lua ignores any value returned from a field assignment.
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_ProductName(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // lua_tostring follows Lua string conversion, so assigning a number such as
                // obj.ProductName = 10 stores the text "10" and does not fail.
                gen_to_be_invoked.ProductName = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_PictureUrl(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PictureUrl = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_PictureUrl_HD(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.PictureUrl_HD = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_BookType(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // Integer conversion as for ProductID; BookType takes whatever whole number Lua
                // passes, and no range is checked here.
                gen_to_be_invoked.BookType = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_CourseId(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // CourseId is written independently of ProductID; nothing here keeps the two in
                // step.
                gen_to_be_invoked.CourseId = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_StartTime(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // With Lua string conversion, obj.StartTime = 930 stores "930"; the format of the
                // text is not checked here.
                gen_to_be_invoked.StartTime = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_EndTime(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.EndTime = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_IsFixed(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // lua_toboolean follows Lua truthiness: only nil and false give false, so
                // obj.IsFixed = 0 or obj.IsFixed = "" sets IsFixed to true, unlike in C-like
                // languages.
                gen_to_be_invoked.IsFixed = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_PurchaseUrl(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // The purchase URL is stored as given; nothing here checks that it is a
                // well-formed address.
                gen_to_be_invoked.PurchaseUrl = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_StartDate(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.StartDate = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_EndDate(System.IntPtr L)
        {
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                ApplicationManager.DataManager.CourseDatas.CourseData gen_to_be_invoked = (ApplicationManager.DataManager.CourseDatas.CourseData)translator.FastGetCSObj(L, 1);
                // The last setter follows the same pattern, and an exception from the property
                // setter is turned into a Lua error by the catch below.
                gen_to_be_invoked.EndDate = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
