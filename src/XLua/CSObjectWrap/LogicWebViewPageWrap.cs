/*
 * Exposes Logic.WebViewPage to Lua scripts through XLua by wiring static callbacks into the type's
 * Lua tables. __Register binds five instance methods, eight property getters and eight property
 * setters, and sets __CreateInstance as the constructor. Every callback has the same shape: it
 * finds the ObjectTranslator for the Lua state, reads the target instance from stack slot 1,
 * converts any further stack values, calls the C# member, and returns how many values it pushed
 * back to Lua. Any C# exception is caught and raised as a Lua error with the exception text, so
 * the failure reaches the calling script.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks; the empty constructor below is not used by any of them, and no
    /// member here keeps state between calls.
    /// </summary>
    public class LogicWebViewPageWrap 
    {
        public LogicWebViewPageWrap()
		{
		}
		
		/// <summary>
		/// Run once per Lua state to build the Lua-side view of Logic.WebViewPage; the callbacks
		/// below are reachable from Lua only through the names registered here, so a member missing
		/// from this list cannot be used from scripts.
		/// </summary>
		public static void __Register(System.IntPtr L)
		{
			// Each Lua state has its own translator, which maps Lua userdata to C# objects; every
			// callback looks it up again from L instead of caching it.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Logic.WebViewPage);
			// The arguments after the translator are 0 metamethods, 5 methods, 8 getters and 8
			// setters, matching the registrations that follow; the trailing -1 passes no type id.
			Utils.BeginObjectRegister(type, L, translator, 0, 5, 8, 8, -1);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Display", _m_Display);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Hiding", _m_Hiding);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowWebView", _m_ShowWebView);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ResizeView", _m_ResizeView);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ConvertPixelToPoint", _m_ConvertPixelToPoint);
			// Getter and setter names match one to one, so reading a field in Lua goes to the
			// _g_get_ callback and assigning it goes to the _s_set_ callback of the same name; the
			// names are case-sensitive as written.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Url", _g_get_Url);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "BackBtn", _g_get_BackBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "HeadRect", _g_get_HeadRect);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Title", _g_get_Title);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "inputfield", _g_get_inputfield);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "resetBtn", _g_get_resetBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShareBtn", _g_get_ShareBtn);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShowRect", _g_get_ShowRect);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "Url", _s_set_Url);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "BackBtn", _s_set_BackBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "HeadRect", _s_set_HeadRect);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "Title", _s_set_Title);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "inputfield", _s_set_inputfield);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "resetBtn", _s_set_resetBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ShareBtn", _s_set_ShareBtn);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ShowRect", _s_set_ShowRect);
			// The null arguments pass no extra indexer or base-type hooks, so lookups that match
			// no registered name are not routed to any custom handler.
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
			// Registers __CreateInstance as the constructor; both static getter and setter counts
			// are 0, so no static members are exposed.
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
		}
		
		/// <summary>
		/// Marks the method as a native-callable lua_CSFunction so the Lua runtime can invoke it on
		/// ahead-of-time compiled platforms.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int __CreateInstance(System.IntPtr L)
		{
			try {
				ObjectTranslator translator;
				translator = ObjectTranslatorPool.Instance.Find(L);
				int gen_param_count;
				gen_param_count = LuaAPI.lua_gettop(L);
				// Only a stack of exactly one value reaches the parameterless constructor; any
				// other count skips the block and falls through to the invalid-arguments error
				// below.
				if (gen_param_count == 1) {
					Logic.WebViewPage gen_ret;
					gen_ret = new Logic.WebViewPage();
					// The new instance is pushed as userdata, and returning 1 tells Lua one result
					// is on the stack.
					translator.Push(L, gen_ret);
					return 1;
				}
			}
			catch(System.Exception e) {
				// Concatenating the exception uses its ToString, so the Lua error carries the
				// exception type, message and C# stack trace.
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			// Reached only when the argument count did not match, since the matching branch always
			// returns.
			return LuaAPI.luaL_error(L, "invalid arguments to " + "Logic.WebViewPage" + " constructor!");
		}
		
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_Display(System.IntPtr L)
		{
		    try {
			    ObjectTranslator translator;
			    translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.WebViewPage gen_to_be_invoked;
			    // Slot 1 holds the instance, as passed by a colon call such as page:Display(); if
			    // it is not a WebViewPage the cast throws and the catch turns it into a Lua error.
			    gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.Display();
			    // Returning 0 means no values are left for Lua, because Display returns nothing.
			    return 0;
		    }
		    catch(System.Exception e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + e);
		    }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_Hiding(System.IntPtr L)
		{
		    try {
			    ObjectTranslator translator;
			    translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.WebViewPage gen_to_be_invoked;
			    // Same pattern as Display: instance from slot 1, no other arguments read, nothing
			    // returned.
			    gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
			    gen_to_be_invoked.Hiding();
			    return 0;
		    }
		    catch(System.Exception e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + e);
		    }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_ShowWebView(System.IntPtr L)
		{
		    try {
			    ObjectTranslator translator;
			    translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.WebViewPage gen_to_be_invoked;
			    gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
			    string firstArg;
			    // No argument count or type check happens here; the four strings come straight
			    // from slots 2 through 5, in that order, whatever the caller passed.
			    firstArg = LuaAPI.lua_tostring(L, 2);
			    string secondArg;
			    secondArg = LuaAPI.lua_tostring(L, 3);
			    string thirdArg;
			    thirdArg = LuaAPI.lua_tostring(L, 4);
			    string fourthArg;
			    fourthArg = LuaAPI.lua_tostring(L, 5);
			    // Argument order is positional, so a Lua call must supply the four strings in the
			    // order ShowWebView declares them.
			    gen_to_be_invoked.ShowWebView(firstArg, secondArg, thirdArg, fourthArg);
			    return 0;
		    }
		    catch(System.Exception e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + e);
		    }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_ResizeView(System.IntPtr L)
		{
		    try {
			    ObjectTranslator translator;
			    translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.WebViewPage gen_to_be_invoked;
			    gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
			    object arg;
			    // Asking for typeof(object) accepts any Lua value in slot 2 and passes the
			    // converted object through unchecked; ResizeView receives it as a plain object.
			    arg = translator.GetObject(L, 2, typeof(object));
			    gen_to_be_invoked.ResizeView(arg);
			    return 0;
		    }
		    catch(System.Exception e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + e);
		    }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_ConvertPixelToPoint(System.IntPtr L)
		{
		    try {
			    ObjectTranslator translator;
			    translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.WebViewPage gen_to_be_invoked;
			    gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
			    int gen_ret;
			    gen_ret = gen_to_be_invoked.ConvertPixelToPoint();
			    // The int result is pushed as a Lua integer, and returning 1 makes it the single
			    // value the Lua call returns.
			    LuaAPI.xlua_pushinteger(L, gen_ret);
			    return 1;
		    }
		    catch(System.Exception e) {
			    return LuaAPI.luaL_error(L, "c# exception:" + e);
		    }
        }
		
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Url(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Url is pushed as a Lua string rather than through translator.Push, since it is a
                // plain string field.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.Url);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_BackBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // translator.Push wraps the Button so Lua gets a userdata for the same C# object;
                // returning 1 yields it as the field's value.
                translator.Push(L, gen_to_be_invoked.BackBtn);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_HeadRect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern as BackBtn, here for the RectTransform held in HeadRect.
                translator.Push(L, gen_to_be_invoked.HeadRect);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Title(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Title is a Text component in the setter below, so Lua receives it as userdata
                // through translator.Push.
                translator.Push(L, gen_to_be_invoked.Title);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_inputfield(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, exposing the InputField stored in the lowercase inputfield
                // field.
                translator.Push(L, gen_to_be_invoked.inputfield);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_resetBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, exposing the Button stored in the lowercase resetBtn field.
                translator.Push(L, gen_to_be_invoked.resetBtn);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ShareBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, exposing the Button stored in ShareBtn.
                translator.Push(L, gen_to_be_invoked.ShareBtn);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ShowRect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, exposing the RectTransform stored in ShowRect.
                translator.Push(L, gen_to_be_invoked.ShowRect);
                return 1;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_Url(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // A setter reads the new value from slot 2, with the instance still in slot 1;
                // nothing is pushed, hence the return of 0.
                gen_to_be_invoked.Url = LuaAPI.lua_tostring(L, 2);
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_BackBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // If GetObject yields a non-Button object the cast throws and becomes a Lua error;
                // a null result passes the cast and is stored as-is.
                gen_to_be_invoked.BackBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_HeadRect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern as BackBtn, converting slot 2 to a RectTransform before
                // assigning HeadRect.
                gen_to_be_invoked.HeadRect = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_Title(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern, converting slot 2 to a Text before assigning Title.
                gen_to_be_invoked.Title = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_inputfield(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern, converting slot 2 to an InputField before assigning
                // inputfield.
                gen_to_be_invoked.inputfield = (UnityEngine.UI.InputField)translator.GetObject(L, 2, typeof(UnityEngine.UI.InputField));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_resetBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern, converting slot 2 to a Button before assigning resetBtn.
                gen_to_be_invoked.resetBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ShareBtn(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern, converting slot 2 to a Button before assigning ShareBtn.
                gen_to_be_invoked.ShareBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ShowRect(System.IntPtr L)
        {
            try {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.WebViewPage gen_to_be_invoked;
                gen_to_be_invoked = (Logic.WebViewPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern, converting slot 2 to a RectTransform before assigning
                // ShowRect; the cast and null rules match the BackBtn setter.
                gen_to_be_invoked.ShowRect = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
                return 0;
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
	}
}
