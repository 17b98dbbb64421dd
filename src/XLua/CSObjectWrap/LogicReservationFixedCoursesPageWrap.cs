/*
 * Exposes Logic.ReservationFixedCoursesPage to Lua through XLua. __Register fills the object
 * metatable and the class table for one Lua state, and each private static callback is what Lua
 * runs for one method call, property read or property write. Each instance callback finds the
 * ObjectTranslator for the state, takes the page from stack slot 1, and then calls through, pushes
 * a field value, or converts slot 2 to the field's type and assigns it. Every callback catches
 * exceptions and raises them in Lua as errors, and __Register must run before Lua code uses the
 * type.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static members and keeps no state of its own, because each callback gets its
    /// translator again from the L pointer it is handed.
    /// </summary>
    public class LogicReservationFixedCoursesPageWrap
    {
        /// <summary>
        /// Called once per Lua state to make the type usable there. It fills the object-level
        /// tables (methods, getters, setters) between BeginObjectRegister and EndObjectRegister,
        /// then the class-level table between BeginClassRegister and EndClassRegister, and the
        /// order of these begin/end pairs matters.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            // The translator is looked up by the state pointer. All the callbacks below do the
            // same, so they work with whichever state called them.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(Logic.ReservationFixedCoursesPage);
            // The 3, 12 and 12 passed here match the three methods, twelve getters and twelve
            // setters registered below. Keep them in step if members are added or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 12, 12, -1);

            // Each name is the key Lua code uses, so page:Display() in Lua reaches _m_Display,
            // with the page as the first stack value.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Display", _m_Display);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Redisplay", _m_Redisplay);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Hiding", _m_Hiding);

            // Getter keys mean a plain field read in Lua, such as page.SubmitBtn, runs the
            // matching _g_get_ callback instead of a table lookup.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TimeSelectionContent", _g_get_TimeSelectionContent);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "WeeksScroll", _g_get_WeeksScroll);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectedListPanel", _g_get_SelectedListPanel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectedBtn", _g_get_SelectedBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SubmitBtn", _g_get_SubmitBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CloseBtn", _g_get_CloseBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectedItemSetPre", _g_get_SelectedItemSetPre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectedTimeItemPre", _g_get_SelectedTimeItemPre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TimeItemPre", _g_get_TimeItemPre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "WeekItemPre", _g_get_WeekItemPre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MaxTimesCount", _g_get_MaxTimesCount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectCountText", _g_get_SelectCountText);

            // Each of the twelve getter names has a setter of the same name, so every exposed
            // field can be both read and assigned from Lua. Dropping one of the pair would make
            // that field read-only or write-only on the Lua side.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TimeSelectionContent", _s_set_TimeSelectionContent);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "WeeksScroll", _s_set_WeeksScroll);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectedListPanel", _s_set_SelectedListPanel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectedBtn", _s_set_SelectedBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SubmitBtn", _s_set_SubmitBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CloseBtn", _s_set_CloseBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectedItemSetPre", _s_set_SelectedItemSetPre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectedTimeItemPre", _s_set_SelectedTimeItemPre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TimeItemPre", _s_set_TimeItemPre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "WeekItemPre", _s_set_WeekItemPre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MaxTimesCount", _s_set_MaxTimesCount);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectCountText", _s_set_SelectCountText);

            // All five handler slots are null, so no custom index or newindex handling is added on
            // top of the registered tables.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Registers __CreateInstance as what runs when Lua calls the class table. No static
            // getters or setters are added here.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// This attribute marks the static method as callable from native code, which AOT builds
        /// need when Lua calls back into C#.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The constructor takes no arguments, so only a stack of exactly one value is
                // accepted. Calling it with one extra argument gives a top of 2, skips this branch
                // and reaches the invalid-arguments error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // The new page is pushed to Lua as userdata and returned as the single result.
                    Logic.ReservationFixedCoursesPage page = new Logic.ReservationFixedCoursesPage();
                    translator.Push(L, page);
                    return 1;
                }
            }
            catch (Exception e)
            {
                // The exception text, including its stack trace, becomes a Lua error, so the
                // failure shows up in the calling Lua code instead of escaping the native
                // callback.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached only when the argument count test fails, not when an exception was thrown.
            return LuaAPI.luaL_error(L, "invalid arguments to Logic.ReservationFixedCoursesPage constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Display(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds self, whether from a colon call or an explicit first argument. If
                // it holds something other than a page, the cast or the call throws and the catch
                // turns that into a Lua error.
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                page.Display();
                // Returns zero because Display gives Lua no values back.
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Redisplay(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same pattern as Display: the page in slot 1, no arguments, no return values.
                page.Redisplay();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _m_Hiding(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same pattern again. Any exception thrown inside Hiding is reported to Lua
                // through the catch below.
                page.Hiding();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_TimeSelectionContent(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // The field's current value is pushed as it is. A null field reaches Lua as nil
                // through the translator.
                translator.Push(L, page.TimeSelectionContent);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // The return sits after the try so that the catch can return its own error result. One
            // value was pushed, so one is reported.
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_WeeksScroll(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // The ScrollRect is pushed by reference through the translator, so Lua gets the
                // same component the page holds.
                translator.Push(L, page.WeeksScroll);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SelectedListPanel(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern: self from slot 1, one value pushed, one result.
                translator.Push(L, page.SelectedListPanel);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SelectedBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the button referenced by SelectedBtn.
                translator.Push(L, page.SelectedBtn);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SubmitBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the button referenced by SubmitBtn.
                translator.Push(L, page.SubmitBtn);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_CloseBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the button referenced by CloseBtn.
                translator.Push(L, page.CloseBtn);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SelectedItemSetPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the GridLayoutGroup reference.
                translator.Push(L, page.SelectedItemSetPre);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SelectedTimeItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the Text reference held in SelectedTimeItemPre.
                translator.Push(L, page.SelectedTimeItemPre);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_TimeItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Pushes the Logic.ReservationTimeItem reference, the one field here whose type
                // comes from the game's own Logic namespace.
                translator.Push(L, page.TimeItemPre);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_WeekItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the button referenced by WeekItemPre.
                translator.Push(L, page.WeekItemPre);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_MaxTimesCount(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Pushed as a Lua integer, not through the translator, so Lua sees a number rather
                // than userdata.
                LuaAPI.xlua_pushinteger(L, page.MaxTimesCount);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _g_get_SelectCountText(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same getter pattern, pushing the Text reference held in SelectCountText.
                translator.Push(L, page.SelectCountText);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_TimeSelectionContent(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // In a field write the page is in slot 1 and the new value in slot 2. GetObject
                // converts that value to the Transform type, and the cast throws, which the catch
                // then reports, if the converted object is not a Transform.
                page.TimeSelectionContent = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Returns zero because an assignment gives Lua no values.
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_WeeksScroll(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Slot 2 is converted to ScrollRect before assignment. A mismatched value fails in
                // the cast and reaches Lua as an error.
                page.WeeksScroll = (UnityEngine.UI.ScrollRect)translator.GetObject(L, 2, typeof(UnityEngine.UI.ScrollRect));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SelectedListPanel(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // The target type is RectTransform, so a value that converts only to a plain
                // Transform would fail this cast.
                page.SelectedListPanel = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SelectedBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern with Button as the target type.
                page.SelectedBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SubmitBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern with Button as the target type.
                page.SubmitBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_CloseBtn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Same setter pattern with Button as the target type.
                page.CloseBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SelectedItemSetPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Converts slot 2 to GridLayoutGroup before storing it.
                page.SelectedItemSetPre = (UnityEngine.UI.GridLayoutGroup)translator.GetObject(L, 2, typeof(UnityEngine.UI.GridLayoutGroup));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SelectedTimeItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Converts slot 2 to a UI Text before storing it.
                page.SelectedTimeItemPre = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_TimeItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Converts slot 2 to Logic.ReservationTimeItem, matching the field's declared
                // type.
                page.TimeItemPre = (Logic.ReservationTimeItem)translator.GetObject(L, 2, typeof(Logic.ReservationTimeItem));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_WeekItemPre(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // WeekItemPre is stored as a Button, the same target type as the other button
                // setters.
                page.WeekItemPre = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_MaxTimesCount(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Slot 2 is read directly as an integer, matching the integer push in the getter
                // above, instead of going through the translator.
                page.MaxTimesCount = LuaAPI.xlua_tointeger(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        private static int _s_set_SelectCountText(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Logic.ReservationFixedCoursesPage page = (Logic.ReservationFixedCoursesPage)translator.FastGetCSObj(L, 1);
                // Converts slot 2 to a UI Text, the same conversion as the SelectedTimeItemPre
                // setter.
                page.SelectCountText = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
