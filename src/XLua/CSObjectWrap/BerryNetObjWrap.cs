/*
 * Exposes BerryNetObj's HTTP helpers to Lua through XLua. __Register adds seven instance methods
 * to the object metatable and a static Instance getter and setter to the class table. Each method
 * callback reads a URL and Lua functions from the stack, wraps the functions as C# delegates with
 * GetDelegate, and passes them to the matching BerryNetObj method. No callback returns a value to
 * Lua, so any result reaches Lua only through those delegates. HttpPostBytes and HttpTest have
 * overloads, chosen by stack count and type checks tried in a fixed order.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and keeps no state of its own.
    /// </summary>
    public class BerryNetObjWrap
    {    
        public BerryNetObjWrap()
        {
		}
		
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(BerryNetObj);
			// Declares 0 metamethods, 7 methods and no instance getters or setters; the 7 must
			// match the registrations below.
			Utils.BeginObjectRegister(type, L, translator, 0, 7, 0, 0, -1);
			
			
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpGet", _m_HttpGet);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpPost", _m_HttpPost);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpGetString", _m_HttpGetString);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpPostString", _m_HttpPostString);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpPostBytes", _m_HttpPostBytes);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpGetBytes", _m_HttpGetBytes);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HttpTest", _m_HttpTest);
            
			
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // The class-level counts of one getter and one setter match the Instance pair
		    // registered next.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 1, 1);
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Instance", _s_set_Instance);
            
			Utils.EndClassRegister(type, L, translator);
        }
		
		
		/// <summary>
		/// Only the argument-less form is supported: a stack holding exactly one value builds a
		/// BerryNetObj, and anything else reaches the invalid-arguments error.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
		
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					BerryNetObj gen_ret = new BerryNetObj();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			} catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to BerryNetObj constructor!");
            
        }
        
		
        
		
        
        
        
        /// <summary>
        /// Expects the URL at slot 2, a success function taking the byte array at slot 3, and a
        /// failure function taking a string at slot 4. No count or type check is made, so whatever
        /// GetDelegate yields for a missing or wrong slot is passed to HttpGet as is.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpGet(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fail = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    gen_to_be_invoked.HttpGet( url, action, fail );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Slot 5 is wrapped as a Func&lt;object&gt;, so the post payload is supplied as a Lua
        /// function to call rather than as a plain value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpPost(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fali = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Func<object> createpostdata = translator.GetDelegate<System.Func<object>>(L, 5);
                    
                    gen_to_be_invoked.HttpPost( url, action, fali, createpostdata );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Same layout as HttpGet, except the success delegate receives a string instead of a byte
        /// array.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpGetString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<string> action = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> fail = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    gen_to_be_invoked.HttpGetString( url, action, fail );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The payload delegate at slot 5 is typed to return Dictionary&lt;string, string&gt;, so
        /// the Lua function must yield a value convertible to that type.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpPostString(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<string> action = translator.GetDelegate<System.Action<string>>(L, 3);
                    System.Action<string> fail = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Func<System.Collections.Generic.Dictionary<string, string>> createpostdata = translator.GetDelegate<System.Func<System.Collections.Generic.Dictionary<string, string>>>(L, 5);
                    
                    gen_to_be_invoked.HttpPostString( url, action, fail, createpostdata );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpPostBytes(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
            	// All three branches need five stack values and run identical checks on slots 2 to
            	// 4. Only the payload delegate type at slot 5 differs: Func<object>, then
            	// Func<MessageData>, then Func<MessageBundle>. The first passing branch wins, so a
            	// slot-5 value that passes the Func<object> check goes to that overload even if it
            	// would also fit the later ones.
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 5&& ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<System.Action<byte[]>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Func<object>>(L, 5)) 
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fali = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Func<object> createpostdata = translator.GetDelegate<System.Func<object>>(L, 5);
                    
                    gen_to_be_invoked.HttpPostBytes( url, action, fali, createpostdata );
                    
                    
                    
                    return 0;
                }
                // Reached only when slot 5 fails the Func<object> check but passes the
                // Func<MessageData> check.
                if(gen_param_count == 5&& ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<System.Action<byte[]>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Func<MessageData>>(L, 5)) 
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fali = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Func<MessageData> createpostdata = translator.GetDelegate<System.Func<MessageData>>(L, 5);
                    
                    gen_to_be_invoked.HttpPostBytes( url, action, fali, createpostdata );
                    
                    
                    
                    return 0;
                }
                // Reached only when slot 5 fails both earlier delegate checks but passes
                // Func<MessageBundle>.
                if(gen_param_count == 5&& ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<System.Action<byte[]>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)&& translator.Assignable<System.Func<MessageBundle>>(L, 5)) 
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fali = translator.GetDelegate<System.Action<string>>(L, 4);
                    System.Func<MessageBundle> createpostdata = translator.GetDelegate<System.Func<MessageBundle>>(L, 5);
                    
                    gen_to_be_invoked.HttpPostBytes( url, action, fali, createpostdata );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any count other than five, or a URL slot that is neither nil nor a
            // string. For example, net:HttpPostBytes(url, ok, fail) puts four values on the stack.
            return LuaAPI.luaL_error(L, "invalid arguments to BerryNetObj.HttpPostBytes!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpGetBytes(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Same slot layout as HttpGet, and arguments are read without any count or type
                // check.
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fail = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    gen_to_be_invoked.HttpGetBytes( url, action, fail );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HttpTest(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                BerryNetObj gen_to_be_invoked = (BerryNetObj)translator.FastGetCSObj(L, 1);
            
            
            	// The count picks the overload. Three values (receiver, URL, Action<int>) select
            	// the int-callback form, as in net:HttpTest(url, function(code) end). Four values
            	// select the byte-array success and string failure form.
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 3&& ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<System.Action<int>>(L, 3)) 
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<int> action = translator.GetDelegate<System.Action<int>>(L, 3);
                    
                    gen_to_be_invoked.HttpTest( url, action );
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 4&& ( LuaTypes.LUA_TNIL == LuaAPI.lua_type(L, 2) || LuaTypes.LUA_TSTRING == LuaAPI.lua_type(L, 2))&& translator.Assignable<System.Action<byte[]>>(L, 3)&& translator.Assignable<System.Action<string>>(L, 4)) 
                {
                    string url = LuaAPI.lua_tostring(L, 2);
                    System.Action<byte[]> action = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    System.Action<string> fail = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    gen_to_be_invoked.HttpTest( url, action, fail );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Other counts, such as a URL alone (two values), raise this error.
            return LuaAPI.luaL_error(L, "invalid arguments to BerryNetObj.HttpTest!");
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				
				// A static getter has no receiver on the stack, so it pushes the shared
				// BerryNetObj.Instance.
				translator.Push(L, BerryNetObj.Instance);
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
			
				// The new value is in slot 1 because static setters get no receiver. The
				// assignment replaces BerryNetObj.Instance for C# code that reads it.
				BerryNetObj.Instance = (BerryNetObj)translator.GetObject(L, 1, typeof(BerryNetObj));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
