/*
 * Exposes Logic.CourseVideoPage to Lua through xLua. __Register builds an object table with ten
 * callable methods, four property getters and four property setters, plus a class table whose
 * constructor callback is __CreateInstance. Every callback follows the same route: find the
 * ObjectTranslator for the calling Lua state, read the page object from stack slot 1, forward to
 * the C# member, and return how many values it pushed back to Lua. Any C# exception thrown along
 * the way is caught and turned into a Lua error whose message starts with "c# exception:" followed
 * by the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static members: the callback delegates, the registration routine, and the
    /// callbacks themselves, each of which takes a raw Lua state pointer.
    /// </summary>
    public class LogicCourseVideoPageWrap 
    {
        /// <summary>
        /// Each callback is kept in a static field so the delegate stays reachable for the life of
        /// the process; the native side keeps only a function pointer, and a delegate that the
        /// garbage collector reclaimed would leave that pointer dangling.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction displayFunc = new XLua.LuaDLL.lua_CSFunction(_m_Display);
        static XLua.LuaDLL.lua_CSFunction redisplayFunc = new XLua.LuaDLL.lua_CSFunction(_m_Redisplay);
        static XLua.LuaDLL.lua_CSFunction freezeFunc = new XLua.LuaDLL.lua_CSFunction(_m_Freeze);
        static XLua.LuaDLL.lua_CSFunction hidingFunc = new XLua.LuaDLL.lua_CSFunction(_m_Hiding);
        static XLua.LuaDLL.lua_CSFunction setVideoUrlFunc = new XLua.LuaDLL.lua_CSFunction(_m_SetVideoUrl);
        static XLua.LuaDLL.lua_CSFunction setSpeedFunc = new XLua.LuaDLL.lua_CSFunction(_m_SetSpeed);
        static XLua.LuaDLL.lua_CSFunction playFunc = new XLua.LuaDLL.lua_CSFunction(_m_Play);
        static XLua.LuaDLL.lua_CSFunction releaseFunc = new XLua.LuaDLL.lua_CSFunction(_m_Release);
        static XLua.LuaDLL.lua_CSFunction hideFunc = new XLua.LuaDLL.lua_CSFunction(_m_Hide);
        static XLua.LuaDLL.lua_CSFunction showFunc = new XLua.LuaDLL.lua_CSFunction(_m_Show);
        /// <summary>
        /// Getter and setter delegates are paired by property name, so VideoTexture, mediaPlayer,
        /// MediaWarnningWindow and ExitBtn each have one entry in each group.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction getVideoTextureFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_VideoTexture);
        static XLua.LuaDLL.lua_CSFunction getMediaPlayerFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_mediaPlayer);
        static XLua.LuaDLL.lua_CSFunction getMediaWarnningWindowFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_MediaWarnningWindow);
        static XLua.LuaDLL.lua_CSFunction getExitBtnFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_ExitBtn);
        static XLua.LuaDLL.lua_CSFunction setVideoTextureFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_VideoTexture);
        static XLua.LuaDLL.lua_CSFunction setMediaPlayerFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_mediaPlayer);
        static XLua.LuaDLL.lua_CSFunction setMediaWarnningWindowFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_MediaWarnningWindow);
        static XLua.LuaDLL.lua_CSFunction setExitBtnFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_ExitBtn);
        static XLua.LuaDLL.lua_CSFunction createInstanceFunc = new XLua.LuaDLL.lua_CSFunction(__CreateInstance);
        
		public static void __Register(IntPtr L)
		{
			// The translator is looked up per Lua state, because object handles pushed to one
			// state mean nothing in another.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Logic.CourseVideoPage);
			// The arguments after the translator size the tables: 0 metamethods, 10 methods, 4
			// getters and 4 setters. They match the RegisterFunc calls below, so adding or
			// removing a member means updating the matching count.
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 4, 4, -1);
			
			// Method entries are called from Lua with colon syntax, as in page:Display(), which
			// places the page in stack slot 1 where every _m_ callback reads it.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Display", displayFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Redisplay", redisplayFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Freeze", freezeFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Hiding", hidingFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetVideoUrl", setVideoUrlFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetSpeed", setSpeedFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Play", playFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Release", releaseFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Hide", hideFunc);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Show", showFunc);
			
			// Getter and setter names are the keys Lua code must use and are case-sensitive, so
			// Lua must write page.mediaPlayer in lower case and page.MediaPlayer will not match.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "VideoTexture", getVideoTextureFunc);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "mediaPlayer", getMediaPlayerFunc);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "MediaWarnningWindow", getMediaWarnningWindowFunc);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ExitBtn", getExitBtnFunc);
			
			// Setters run on assignment from Lua, such as page.ExitBtn = btn, with the page in
			// slot 1 and the new value in slot 2.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "VideoTexture", setVideoTextureFunc);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "mediaPlayer", setMediaPlayerFunc);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "MediaWarnningWindow", setMediaWarnningWindowFunc);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ExitBtn", setExitBtnFunc);
			
			// No custom indexer, new-indexer or array accessor callbacks are supplied, so only the
			// names registered above resolve on instances.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Registers the class table with __CreateInstance as its constructor. No static
		    // fields, getters or setters are added between this call and EndClassRegister.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
			Utils.EndClassRegister(type, L, translator);
		}
        
		
		/// <summary>
		/// When Lua calls the class, the class table itself arrives as the single argument. The
		/// zero-argument C# constructor therefore requires exactly one stack value. For example,
		/// CourseVideoPage() gives a stack top of 1 and builds a page, while CourseVideoPage(5)
		/// gives a top of 2 and falls through to the error below.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					Logic.CourseVideoPage gen_ret = new Logic.CourseVideoPage();
					// The new page is pushed as a Lua object handle, and the single return value
					// tells Lua one result is on the stack.
					translator.Push(L, gen_ret);
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// An exception thrown by the page's own constructor is reported here with its full
				// text instead of the generic message.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			// Reached only when the argument count is wrong, since a successful construction has
			// already returned.
			return LuaAPI.luaL_error(L, "invalid arguments to Logic.CourseVideoPage constructor!");
			
        }
        
		
        
		
        /// <summary>
        /// A value in slot 1 of another type fails the cast, and a null receiver fails at the
        /// method call; both exceptions end up in the catch and become Lua errors.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Display(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Display(  );
                
                
                
                // Returns 0 because Display returns nothing, so Lua sees no results.
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Same receiver pattern as Display, forwarding to Redisplay with no arguments and no
        /// results.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Redisplay(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Redisplay(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Freeze; extra Lua arguments beyond the receiver are ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Freeze(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Freeze(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Hiding, a separate member from Hide below; each has its own Lua name and
        /// callback.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Hiding(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Hiding(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The only method that reads an argument: slot 2 is read as a string and passed to
        /// SetVideoUrl, and any arguments past slot 2 are ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetVideoUrl(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
			        // Lua converts a number in slot 2 to its string form, so page:SetVideoUrl(12)
			        // passes "12".
			        string _url = LuaAPI.lua_tostring(L, 2);
			    
			    gen_to_be_invoked.SetVideoUrl( _url );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// SetSpeed is called with no arguments, so any value Lua passes after the receiver is
        /// never read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SetSpeed(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.SetSpeed(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Play on the receiver in slot 1; returns no values.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Play(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Play(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Release; the Lua-side handle to the page is left in place after the call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Release(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Release(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Hide, with the same exception-to-Lua-error handling as the other methods.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Hide(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Hide(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Forwards to Show; no arguments are read and no values are returned.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Show(IntPtr L)
        {
            try {
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
                
                gen_to_be_invoked.Show(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        /// <summary>
        /// Pushes the current VideoTexture field value and returns 1, so the Lua expression
        /// page.VideoTexture evaluates to it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_VideoTexture(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
			
                    translator.Push(L, gen_to_be_invoked.VideoTexture);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Reads the lower-case mediaPlayer member and pushes it as one Lua value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_mediaPlayer(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
			
                    translator.Push(L, gen_to_be_invoked.mediaPlayer);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Pushes MediaWarnningWindow; the member name is used exactly as spelled in C#.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_MediaWarnningWindow(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
			
                    translator.Push(L, gen_to_be_invoked.MediaWarnningWindow);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Pushes the ExitBtn button object as a single result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_ExitBtn(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
			
                    translator.Push(L, gen_to_be_invoked.ExitBtn);
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Slot 2 is converted to a RawImage by the translator; a value that cannot be cast raises
        /// an exception, which the catch turns into a Lua error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_VideoTexture(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
				gen_to_be_invoked.VideoTexture = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returns 0 after a successful assignment, because a setter gives Lua no values.
            return 0;
        }
        
        /// <summary>
        /// Assigns the mediaPlayer member from slot 2, converted to the AVPro Video MediaPlayer
        /// type.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_mediaPlayer(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
				gen_to_be_invoked.mediaPlayer = (RenderHeads.Media.AVProVideo.MediaPlayer)translator.GetObject(L, 2, typeof(RenderHeads.Media.AVProVideo.MediaPlayer));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns MediaWarnningWindow from slot 2, converted to WarnningWindow.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_MediaWarnningWindow(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
				gen_to_be_invoked.MediaWarnningWindow = (WarnningWindow)translator.GetObject(L, 2, typeof(WarnningWindow));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Assigns ExitBtn from slot 2, converted to a UnityEngine.UI.Button. As with the other
        /// setters, a conversion failure becomes a Lua error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ExitBtn(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Logic.CourseVideoPage gen_to_be_invoked = (Logic.CourseVideoPage)translator.FastGetCSObj(L, 1);
				gen_to_be_invoked.ExitBtn = (UnityEngine.UI.Button)translator.GetObject(L, 2, typeof(UnityEngine.UI.Button));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
