/*
 * Exposes UnityEngine.WaitForSeconds to Lua: __Register gives the type no instance members and a
 * class constructor, __CreateInstance, which builds a WaitForSeconds from one Lua number and
 * pushes it back.
 */
using System;
using UnityEngine;
using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class UnityEngineWaitForSecondsWrap 
    {
		
		static LuaDLL.lua_CSFunction emu=null;
		
        public UnityEngineWaitForSecondsWrap()
        {
		}
		
        public static void __Register(IntPtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(UnityEngine.WaitForSeconds);

			Utils.BeginObjectRegister(type, L, translator, 0, 0,0,0);
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);
			
				
			Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			Utils.EndClassRegister(type, L, translator);
        }
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {

			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// The seconds argument is read from stack index 2, so the constructor requires
				// exactly two stack slots with a number in the second.
				if(LuaDLL.Lua.lua_gettop(L) == 2 && LuaDLL.Lua.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
				{
					// The Lua number is narrowed to float, so 1.5 stays 1.5 but very precise
					// values lose digits.
					System.Single _time = (float)LuaDLL.Lua.lua_tonumber(L, 2);
				
					UnityEngine.WaitForSeconds gen_ret = new UnityEngine.WaitForSeconds(_time);
					translator.Push(L, gen_ret);
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// Any exception thrown while building or pushing becomes a Lua error carrying the
				// exception text.
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
			}
            // Reached when the argument count is wrong or the argument is not a number, such as a
            // string.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to UnityEngine.WaitForSeconds constructor!");
        }
    }
}
