/*
 * Exposes AudioManager to Lua scripts through XLua. __Register fills the instance metatable with
 * seven method callbacks and three field accessors, then fills the class table with a constructor
 * and two static accessors. Each callback is a static, natively callable function: it finds the
 * ObjectTranslator for the Lua state, reads the receiver and arguments off the Lua stack, calls
 * the C# member, and pushes any result. Instance callbacks expect the AudioManager in stack slot 1
 * (a colon call from Lua), while static setters read their value from slot 1. Each callback turns
 * any C# exception into a Lua error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and keeps no state, so nothing here depends on the public
    /// constructor being called.
    /// </summary>
    public class AudioManagerWrap
    {    
        public AudioManagerWrap()
        {
		}
		
        /// <summary>
        /// Must run before Lua code uses AudioManager on state L. Registrations between
        /// BeginObjectRegister and EndObjectRegister apply to instances, and those after
        /// BeginClassRegister apply to the AudioManager class table itself.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(AudioManager);
			// The 7, 3 and 3 equal the numbers of methods, getters and setters registered below,
			// so they must change together with the registrations.
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 3, 3, -1);
			
			
            // Lua calls these with colon syntax, as in mgr:SetAudioVolume(0.5). The instance
            // therefore sits in slot 1 and arguments start at slot 2, which is what every _m_
            // callback assumes.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAudioVolume", _m_SetAudioVolume);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetAudioStatus", _m_SetAudioStatus);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AudioClose", _m_AudioClose);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "AudioOpen", _m_AudioOpen);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "PlayAudioClip", _m_PlayAudioClip);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ChangeBgm", _m_ChangeBgm);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearPool", _m_ClearPool);
			
			
            // Each field gets a getter and a setter under the same name, so reading
            // mgr.MaxSourceCount and assigning mgr.MaxSourceCount = 8 in Lua run two different
            // callbacks.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "asource", _g_get_asource);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MaxSourceCount", _g_get_MaxSourceCount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MinSourceCount", _g_get_MinSourceCount);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "asource", _s_set_asource);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MaxSourceCount", _s_set_MaxSourceCount);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "MinSourceCount", _s_set_MinSourceCount);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The two 2s match the two static getters and two static setters below.
		    // __CreateInstance runs when Lua calls the class table like a function.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 2, 2);
			// Static members are read from the class table, as in AudioManager.Instance, with no
			// instance on the stack.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "audioStauts", _g_get_audioStauts);
            
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Instance", _s_set_Instance);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "audioStauts", _s_set_audioStauts);
            
			Utils.EndClassRegister(type, L, translator);
        }
		
		
		/// <summary>
		/// MonoPInvokeCallback lets native Lua code call this static method under ahead-of-time
		/// builds. Only the argument-less constructor is offered.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A stack holding exactly one value means no constructor arguments were passed.
				// Any other count skips this block and ends in the invalid-arguments error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					AudioManager gen_ret = new AudioManager();
					// The new object goes back to Lua as userdata, and returning 1 tells Lua that
					// one result is on the stack.
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			} catch(System.Exception gen_e) {
				// luaL_error raises a Lua error and does not return normally; the return statement
				// only satisfies the C# signature.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to AudioManager constructor!");
            
        }
        
		
        
		
        
        
        
        /// <summary>
        /// No count or type check is made. lua_tonumber yields 0 for a missing or non-numeric
        /// argument, so mgr:SetAudioVolume() sets the volume to 0.0, and the double is narrowed to
        /// float.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAudioVolume(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The receiver must be in slot 1. A dot call or a non-AudioManager value there
                // ends in a cast or null-reference exception, which the catch turns into a Lua
                // error.
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    float volume = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    gen_to_be_invoked.SetAudioVolume( volume );
                    
                    
                    
                    // Returns 0 because nothing is pushed back to Lua.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetAudioStatus(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    // lua_toboolean follows Lua truthiness: only nil and false give false, so 0 or
                    // an empty string gives true, and a missing argument gives false.
                    bool status = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetAudioStatus( status );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AudioClose(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    // The stack is not read past slot 1, so any extra Lua arguments are ignored.
                    gen_to_be_invoked.AudioClose(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AudioOpen(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    // Like AudioClose, this takes no arguments, and extra values on the stack are
                    // ignored.
                    gen_to_be_invoked.AudioOpen(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PlayAudioClip(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
            	// The stack count, including the receiver, picks the overload: 2 means one
            	// argument and 3 means a clip plus a position. Branches are tried in order and the
            	// first passing one wins, so a value accepted by the AudioClip check never reaches
            	// the string branch.
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2&& translator.Assignable<UnityEngine.AudioClip>(L, 2)) 
                {
                    UnityEngine.AudioClip audioClip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    
                    gen_to_be_invoked.PlayAudioClip( audioClip );
                    
                    
                    
                    return 0;
                }
                // A second argument that failed the AudioClip check but is nil or a string is
                // treated as a path, as in mgr:PlayAudioClip("ui/click").
                if(gen_param_count == 2 && ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2)))
                {
                    string audioPath = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.PlayAudioClip( audioPath );
                    
                    
                    
                    return 0;
                }
                // With a count of 3, both the clip and the Vector3 must pass, as in
                // mgr:PlayAudioClip(clip, CS.UnityEngine.Vector3(0, 1, 0)). The Vector3 is read
                // through translator.Get into an out variable instead of GetObject and a cast.
                if(gen_param_count == 3&& translator.Assignable<UnityEngine.AudioClip>(L, 2)&& translator.Assignable<UnityEngine.Vector3>(L, 3)) 
                {
                    UnityEngine.AudioClip audioClip = (UnityEngine.AudioClip)translator.GetObject(L, 2, typeof(UnityEngine.AudioClip));
                    UnityEngine.Vector3 pos;translator.Get(L, 3, out pos);
                    
                    gen_to_be_invoked.PlayAudioClip( audioClip, pos );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when no branch matched, for example a number as the only argument or four
            // values on the stack.
            return LuaAPI.luaL_error(L, "invalid arguments to AudioManager.PlayAudioClip!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeBgm(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    // Unlike the string branch of PlayAudioClip, the path is read with no type
                    // check.
                    string path = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.ChangeBgm( path );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ClearPool(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    // Takes no arguments and pushes no result.
                    gen_to_be_invoked.ClearPool(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_asource(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                // The push is inside the try block, so a bad receiver raises a Lua error instead
                // of leaving the stack short. Otherwise, returning 1 reports the one pushed value.
                translator.Push(L, gen_to_be_invoked.asource);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MaxSourceCount(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                // The int is pushed as a Lua integer directly, not boxed through the translator.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MaxSourceCount);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MinSourceCount(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.MinSourceCount);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_asource(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                // The new value comes from slot 2 because slot 1 holds the instance. GetObject
                // converts it with the AudioSource type, and a failed cast surfaces as a Lua
                // error.
                gen_to_be_invoked.asource = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_MaxSourceCount(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                // This wrapper passes the integer on unchecked, so negative values or a minimum
                // above the maximum are handed to the C# member as given.
                gen_to_be_invoked.MaxSourceCount = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_MinSourceCount(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                AudioManager gen_to_be_invoked = (AudioManager)translator.FastGetCSObj(L, 1);
                // Set independently of MaxSourceCount; nothing here compares the two counts.
                gen_to_be_invoked.MinSourceCount = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// A static getter has no instance slot, so it pushes the current shared
				// AudioManager.Instance value.
				translator.Push(L, AudioManager.Instance);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_audioStauts(RealStatePtr L)
        {
            try {
			    // A primitive bool is pushed directly, so no translator lookup is needed.
			    LuaAPI.lua_pushboolean(L, AudioManager.audioStauts);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_Instance(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
				// Static setters take the new value from slot 1 because no receiver precedes it.
				// Assigning from Lua replaces the AudioManager.Instance that C# code reads.
				AudioManager.Instance = (AudioManager)translator.GetObject(L, 1, typeof(AudioManager));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_audioStauts(RealStatePtr L)
        {
		    try {
                // Lua truthiness applies, so AudioManager.audioStauts = 0 from Lua stores true.
                AudioManager.audioStauts = LuaAPI.lua_toboolean(L, 1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
