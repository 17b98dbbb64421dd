#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CsFunction;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;
using System;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class LogicReservationFinalSubmitPanelWrap 
    {
        public LogicReservationFinalSubmitPanelWrap()
        {
        }

        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(Logic.ReservationFinalSubmitPanel);
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 15, 15, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Start", _m_Start);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Show", _m_Show);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Hide", _m_Hide);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Mask", _g_get_Mask);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TomorrowBtn", _g_get_TomorrowBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "NextWeekBtn", _g_get_NextWeekBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ChooseDateBtn", _g_get_ChooseDateBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ChooseDateBg", _g_get_ChooseDateBg);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SubmitBtn", _g_get_SubmitBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CloseBtn", _g_get_CloseBtn);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DateScrollRect", _g_get_DateScrollRect);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DateItemPre", _g_get_DateItemPre);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ScrollCount", _g_get_ScrollCount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SelectedBgColor", _g_get_SelectedBgColor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "UnselectedBgColor", _g_get_UnselectedBgColor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "UnSelectedTextColor", _g_get_UnSelectedTextColor);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SmallSize", _g_get_SmallSize);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BigSize", _g_get_BigSize);
			
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "Mask", _s_set_Mask);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TomorrowBtn", _s_set_TomorrowBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NextWeekBtn", _s_set_NextWeekBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ChooseDateBtn", _s_set_ChooseDateBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ChooseDateBg", _s_set_ChooseDateBg);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SubmitBtn", _s_set_SubmitBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CloseBtn", _s_set_CloseBtn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DateScrollRect", _s_set_DateScrollRect);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DateItemPre", _s_set_DateItemPre);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ScrollCount", _s_set_ScrollCount);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SelectedBgColor", _s_set_SelectedBgColor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "UnselectedBgColor", _s_set_UnselectedBgColor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "UnSelectedTextColor", _s_set_UnSelectedTextColor);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SmallSize", _s_set_SmallSize);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BigSize", _s_set_BigSize);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    Logic.ReservationFinalSubmitPanel gen_ret = new Logic.ReservationFinalSubmitPanel();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Logic.ReservationFinalSubmitPanel constructor!");
            
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Start(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    gen_to_be_invoked.Start(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Show(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    gen_to_be_invoked.Show(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Hide(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    gen_to_be_invoked.Hide(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Mask(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Mask);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_TomorrowBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.TomorrowBtn);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_NextWeekBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.NextWeekBtn);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ChooseDateBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.ChooseDateBtn);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ChooseDateBg(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.ChooseDateBg);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SubmitBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.SubmitBtn);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CloseBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CloseBtn);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_DateScrollRect(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.DateScrollRect);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_DateItemPre(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.DateItemPre);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ScrollCount(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.ScrollCount);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SelectedBgColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineColor(L, gen_to_be_invoked.SelectedBgColor);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_UnselectedBgColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineColor(L, gen_to_be_invoked.UnselectedBgColor);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_UnSelectedTextColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.PushUnityEngineColor(L, gen_to_be_invoked.UnSelectedTextColor);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_SmallSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.SmallSize);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_BigSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.BigSize);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Mask(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Mask = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_TomorrowBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.TomorrowBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_NextWeekBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.NextWeekBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ChooseDateBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ChooseDateBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ChooseDateBg(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ChooseDateBg = (UnityEngine.UI.Image)translator.GetObject(L, 2, typeof(UnityEngine.UI.Image));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_SubmitBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.SubmitBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CloseBtn(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.CloseBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_DateScrollRect(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.DateScrollRect = (Tool.StepScrollRect)translator.GetObject(L, 2, typeof(Tool.StepScrollRect));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_DateItemPre(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.DateItemPre = (UnityEngine.UI.Text)translator.GetObject(L, 2, typeof(UnityEngine.UI.Text));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ScrollCount(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ScrollCount = LuaAPI.xlua_tointeger(L, 2);
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_SelectedBgColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                UnityEngine.Color gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.SelectedBgColor = gen_value;
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_UnselectedBgColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                UnityEngine.Color gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.UnselectedBgColor = gen_value;
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_UnSelectedTextColor(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                UnityEngine.Color gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.UnSelectedTextColor = gen_value;
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_SmallSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.SmallSize = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_BigSize(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                Logic.ReservationFinalSubmitPanel gen_to_be_invoked = (Logic.ReservationFinalSubmitPanel)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.BigSize = (UnityEngine.RectTransform)translator.GetObject(L, 2, typeof(UnityEngine.RectTransform));
            
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
	}
}
