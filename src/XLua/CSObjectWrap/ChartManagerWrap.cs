/*
 * Exposes the ChartManager type to Lua through xLua. __Register fills the instance method table,
 * the static function table and the static field getters and setters on one Lua state, binding
 * each Lua name to one callback here. Every callback follows the same path: find the
 * ObjectTranslator for the state, read self from stack index 1 (instance members only), convert
 * the remaining Lua arguments, call ChartManager, push the result, and return how many values it
 * pushed. Any C# exception is turned into a Lua error that carries the exception text. Lua can
 * reach these callbacks only after __Register has bound them.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no fields. Its only state is what __Register writes into the Lua state, and every
    /// callback is static.
    /// </summary>
    public class ChartManagerWrap
    {
		/// <summary>
		/// Has an empty body; nothing here depends on an instance of this wrapper.
		/// </summary>
		public ChartManagerWrap() {
		}
		
		/// <summary>
		/// Must run once per Lua state that needs ChartManager. The object block binds the names
		/// called with colon syntax on a ChartManager value; the class block binds the names read
		/// from the ChartManager table itself.
		/// </summary>
		public static void __Register(RealStatePtr L) {
            // Each Lua state has its own translator. It is looked up from L so that objects are
            // pushed into and read from the state that made the call.
            ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type __cl_gen_type = typeof(global::ChartManager);
			// The 24 here equals the number of METHOD_IDX registrations that follow. The two zeros
			// match the absence of instance getters and setters. Adding or removing an instance
			// method means changing this count as well.
			Utils.BeginObjectRegister(__cl_gen_type, L, __cl_gen_translator, 0, 24, 0, 0, -1);
			// The string is the name Lua code uses. It may differ in spelling from what callers
			// expect, so keep it exactly as ChartManager spells the method.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "FindSceneItemChart", _m_FindSceneItemChart);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "FindAudioInfoByID", _m_FindAudioInfoByID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetItemInfo", _m_GetItemInfo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetTextInfo", _m_GetTextInfo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetLevelData", _m_GetLevelData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetItemInfoByID", _m_GetItemInfoByID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetTextInfoByID", _m_GetTextInfoByID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSceneItemChart", _m_GetSceneItemChart);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetRoleInfoList", _m_GetRoleInfoList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAchievementInfo", _m_GetAchievementInfo);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAchievementById", _m_GetAchievementById);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAchievementInfoArray", _m_GetAchievementInfoArray);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "PutSetingValue", _m_PutSetingValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "PutAndSaveSetingValue", _m_PutAndSaveSetingValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSetingValue", _m_GetSetingValue);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveUserLoaclSet", _m_SaveUserLoaclSet);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RemoveSceneMapListAtID", _m_RemoveSceneMapListAtID);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SaveScene", _m_SaveScene);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ChangeMapListUpLoad", _m_ChangeMapListUpLoad);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadMapList", _m_ReadMapList);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadScene", _m_ReadScene);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReadSceneOfBytes", _m_ReadSceneOfBytes);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HasSaveScene", _m_HasSaveScene);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadSheetData", _m_LoadSheetData);
            
			
			// Closes the instance block. The null arguments mean no extra index, newindex or other
			// handlers are attached beyond the functions bound above.
			Utils.EndObjectRegister(__cl_gen_type, L, __cl_gen_translator, null, null, null, null, null);

		    // __CreateInstance becomes the constructor seen from Lua. The 5 and 4 match the five
		    // getters and four setters registered below.
		    Utils.BeginClassRegister(__cl_gen_type, L, __CreateInstance, 3, 5, 4);
			// These two are static: their callbacks read no self from the stack, so Lua calls them
			// on the ChartManager table without an instance.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "InitTables", _m_InitTables_xlua_st_);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetUserLocalSet", _m_GetUserLocalSet_xlua_st_);
            
			
            
			// Instance gets a getter but no setter, so this registration lets Lua read the shared
			// ChartManager but not replace it.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "selectEditMap", _g_get_selectEditMap);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Condition1", _g_get_Condition1);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Condition2", _g_get_Condition2);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "JiangchiMap", _g_get_JiangchiMap);
			
			// Setters exist for the four static fields other than Instance. Each one writes
			// straight into the ChartManager static field, so a change made from Lua is seen by
			// all C# code.
			Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "selectEditMap", _s_set_selectEditMap);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Condition1", _s_set_Condition1);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "Condition2", _s_set_Condition2);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "JiangchiMap", _s_set_JiangchiMap);
            
			// Closes the class block. Until this runs, the static names above are not reachable
			// from Lua.
			Utils.EndClassRegister(__cl_gen_type, L, __cl_gen_translator);
		}
		
		
		/// <summary>
		/// The attribute lets this static method be handed to native Lua as a callback on
		/// ahead-of-time platforms. The same holds for every callback below.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
                // The constructor takes no arguments. A stack holding exactly one value is the
                // only accepted shape; any other count skips this branch and reaches the error
                // below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    // A fresh ChartManager is built on each call. It is separate from the shared
                    // object that the Instance getter returns.
                    global::ChartManager __cl_gen_ret = new global::ChartManager();
                    __cl_gen_translator.Push(L, __cl_gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Reached only when the argument count did not match, so Lua gets a plain message
            // instead of an exception trace.
            return LuaAPI.luaL_error(L, "invalid arguments to ChartManager constructor!");
            
        }
        
		
        
		/// <summary>
		/// Looks up one SceneItemChart by a string from Lua and returns it to Lua. The result goes
		/// through the translator, so a C# object becomes a Lua-side reference.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FindSceneItemChart(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                // Index 1 holds self because Lua passes the receiver first with colon syntax. A
                // dot call that omits self shifts every argument down by one.
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    // lua_tostring accepts a string or a number, which Lua converts to its string
                    // form. Other Lua types are not checked before the call.
                    string _name = LuaAPI.lua_tostring(L, 2);
                    
                        global::SceneItemChart __cl_gen_ret = __cl_gen_to_be_invoked.FindSceneItemChart( _name );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    // The 1 tells Lua that one value was pushed as the result.
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                // Concatenating the exception includes its type, message and stack trace. The
                // whole text becomes the Lua error message, so Lua callers see the C# cause.
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Looks up an AudioInfo by a numeric ID instead of a string, unlike the other ByID lookups
        /// in this class.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_FindAudioInfoByID(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    // Argument 2 is read as an integer, so Lua must pass a number here. A string
                    // ID does not go through this path.
                    int _id = LuaAPI.xlua_tointeger(L, 2);
                    
                        global::AudioInfo __cl_gen_ret = __cl_gen_to_be_invoked.FindAudioInfoByID( _id );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Calls the static InitTables with no receiver and no arguments. No translator is fetched
        /// because nothing is read from or pushed to the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitTables_xlua_st_(RealStatePtr L)
        {
		    try {
            
            {
                
                
                    global::ChartManager.InitTables(  );
                    
                    
                    
                    // Returns 0 because InitTables has no result to push.
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Returns the List&lt;ItemInfo&gt; that ChartManager hands back. Lua indexes it as a C#
        /// list object, not as a Lua table built here.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetItemInfo(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        // Whatever list the call returns, including null, is passed to Push
                        // unchanged.
                        System.Collections.Generic.List<ItemInfo> __cl_gen_ret = __cl_gen_to_be_invoked.GetItemInfo(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Same shape as GetItemInfo: no arguments beyond self, and one pushed result of type
        /// List&lt;TextInfo&gt;.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetTextInfo(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<TextInfo> __cl_gen_ret = __cl_gen_to_be_invoked.GetTextInfo(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Pushes the List&lt;LevelData&gt; returned by ChartManager. No arguments beyond self are
        /// read.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetLevelData(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<LevelData> __cl_gen_ret = __cl_gen_to_be_invoked.GetLevelData(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// String-keyed lookup. For example, obj:GetItemInfoByID("7") and obj:GetItemInfoByID(7)
        /// both reach C# as the string "7", because lua_tostring converts numbers.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetItemInfoByID(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string _id = LuaAPI.lua_tostring(L, 2);
                    
                        global::ItemInfo __cl_gen_ret = __cl_gen_to_be_invoked.GetItemInfoByID( _id );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Mirrors GetItemInfoByID for TextInfo: the string ID at index 2 is passed through and one
        /// object is pushed back.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetTextInfoByID(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string _id = LuaAPI.lua_tostring(L, 2);
                    
                        global::TextInfo __cl_gen_ret = __cl_gen_to_be_invoked.GetTextInfoByID( _id );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Returns the full List&lt;SceneItemChart&gt;. FindSceneItemChart above returns a single
        /// entry by name.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetSceneItemChart(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<SceneItemChart> __cl_gen_ret = __cl_gen_to_be_invoked.GetSceneItemChart(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Pushes the List&lt;RoleInfo&gt; from ChartManager. Only self is read from the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetRoleInfoList(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<RoleInfo> __cl_gen_ret = __cl_gen_to_be_invoked.GetRoleInfoList(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Returns achievements as a List&lt;AchievementInfo&gt;. GetAchievementInfoArray below
        /// returns them as an array, and the translator pushes each type in its own form.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetAchievementInfo(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<AchievementInfo> __cl_gen_ret = __cl_gen_to_be_invoked.GetAchievementInfo(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Looks up one AchievementInfo by a string ID taken from argument 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetAchievementById(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string _id = LuaAPI.lua_tostring(L, 2);
                    
                        global::AchievementInfo __cl_gen_ret = __cl_gen_to_be_invoked.GetAchievementById( _id );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// The result type is AchievementInfo[]. Lua code must index it as a C# array, not as the
        /// list that GetAchievementInfo returns.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetAchievementInfoArray(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        global::AchievementInfo[] __cl_gen_ret = __cl_gen_to_be_invoked.GetAchievementInfoArray(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Static: no receiver is read. A translator is still needed because the
        /// List&lt;MetaValue&gt; result is a C# object that must be pushed.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetUserLocalSet_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            
            {
                
                
                    // Called on the type itself, so the result does not depend on which
                    // ChartManager value Lua holds.
                    System.Collections.Generic.List<MetaValue> __cl_gen_ret = global::ChartManager.GetUserLocalSet(  );
                    __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes a key at index 2 and a value at index 3, both as strings. Lua numbers are
        /// converted to strings before ChartManager sees them.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_PutSetingValue(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string key = LuaAPI.lua_tostring(L, 2);
                    string val = LuaAPI.lua_tostring(L, 3);
                    
                    // Only PutSetingValue is called here. Whether anything is written to storage
                    // is left to ChartManager; PutAndSaveSetingValue and SaveUserLoaclSet are the
                    // separate bound entry points whose names include saving.
                    __cl_gen_to_be_invoked.PutSetingValue( key, val );
                    
                    
                    
                    // Nothing is pushed, so a Lua caller gets no return value.
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Same argument layout as PutSetingValue: self, key, value. The difference lies only in
        /// which ChartManager method is called.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_PutAndSaveSetingValue(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string key = LuaAPI.lua_tostring(L, 2);
                    string val = LuaAPI.lua_tostring(L, 3);
                    
                    __cl_gen_to_be_invoked.PutAndSaveSetingValue( key, val );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads one string key and returns a string. The result is pushed with lua_pushstring
        /// directly, without the translator.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetSetingValue(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string _key = LuaAPI.lua_tostring(L, 2);
                    
                        System.String __cl_gen_ret = __cl_gen_to_be_invoked.GetSetingValue( _key );
                        // Strings go straight onto the Lua stack as Lua strings; object results
                        // elsewhere in this class pass through the translator instead.
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes only self and returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveUserLoaclSet(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                    __cl_gen_to_be_invoked.SaveUserLoaclSet(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes the string id from argument 2 to RemoveSceneMapListAtID and returns no value.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RemoveSceneMapListAtID(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string id = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.RemoveSceneMapListAtID( id );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// SaveScene has two overloads, chosen by the stack size and the argument types. Unlike the
        /// single-overload callbacks, it checks types before converting anything.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveScene(RealStatePtr L)
        {
		    try {
            ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
                // The count includes self. For example, obj:SaveScene("a", info, true) gives 4,
                // and obj:SaveScene("a", info) gives 3.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // The id must be nil or a Lua string; a Lua number fails this check, even though
                // lua_tostring would convert it. The info must be assignable to EditSceneInfo, and
                // the flag must be a real boolean, so passing nil as the fourth argument matches
                // neither branch.
                if(__gen_param_count == 4&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& __cl_gen_translator.Assignable<global::EditSceneInfo>(L, 3)&& LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TBOOLEAN) 
                {
                    string id = LuaAPI.lua_tostring(L, 2);
                    global::EditSceneInfo _info = (global::EditSceneInfo)__cl_gen_translator.GetObject(L, 3, typeof(global::EditSceneInfo));
                    bool _uploadCloud = LuaAPI.lua_toboolean(L, 4);
                    
                    __cl_gen_to_be_invoked.SaveScene( id, _info, _uploadCloud );
                    
                    
                    
                    return 0;
                }
                // Reached with 3 values. It calls the two-argument overload, leaving any default
                // for the upload flag to ChartManager.
                if(__gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& __cl_gen_translator.Assignable<global::EditSceneInfo>(L, 3)) 
                {
                    string id = LuaAPI.lua_tostring(L, 2);
                    global::EditSceneInfo _info = (global::EditSceneInfo)__cl_gen_translator.GetObject(L, 3, typeof(global::EditSceneInfo));
                    
                    __cl_gen_to_be_invoked.SaveScene( id, _info );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            // Covers every shape the two branches reject. For example, obj:SaveScene(5, info)
            // fails the string check, and a call with only an id has 2 values, so both end here.
            return LuaAPI.luaL_error(L, "invalid arguments to ChartManager.SaveScene!");
            
        }
        
        
        /// <summary>
        /// Passes the string id from argument 2 to ChartManager.ChangeMapListUpLoad. Nothing is
        /// returned to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ChangeMapListUpLoad(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string id = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.ChangeMapListUpLoad( id );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Pushes the List&lt;SceneMapList&gt; that ReadMapList returns. No arguments beyond self
        /// are read.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReadMapList(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Collections.Generic.List<SceneMapList> __cl_gen_ret = __cl_gen_to_be_invoked.ReadMapList(  );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Takes a string id and returns an EditSceneInfo object. That is the same type SaveScene
        /// accepts, so a value read here can be passed back to SaveScene.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReadScene(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string id = LuaAPI.lua_tostring(L, 2);
                    
                        global::EditSceneInfo __cl_gen_ret = __cl_gen_to_be_invoked.ReadScene( id );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads a string path and returns raw bytes.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReadSceneOfBytes(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    
                        System.Byte[] __cl_gen_ret = __cl_gen_to_be_invoked.ReadSceneOfBytes( path );
                        // The byte array reaches Lua as a Lua string, which can hold any bytes,
                        // rather than as a table or a C# array reference.
                        LuaAPI.lua_pushstring(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Returns a bool pushed as a native Lua boolean, so Lua can test it directly in an if.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HasSaveScene(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    
                        System.Boolean __cl_gen_ret = __cl_gen_to_be_invoked.HasSaveScene(  );
                        LuaAPI.lua_pushboolean(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        /// <summary>
        /// Passes a string worldId and pushes back the SheetData object returned for it.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadSheetData(RealStatePtr L)
        {
		    try {
            
            
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
            		            
			
                global::ChartManager __cl_gen_to_be_invoked = (global::ChartManager)__cl_gen_translator.FastGetCSObj(L, 1);
            
            
                {
                    string worldId = LuaAPI.lua_tostring(L, 2);
                    
                        global::SheetData __cl_gen_ret = __cl_gen_to_be_invoked.LoadSheetData( worldId );
                        __cl_gen_translator.Push(L, __cl_gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        
        
        /// <summary>
        /// Pushes the current value of ChartManager.Instance on each read, so Lua always sees the
        /// C# static as it stands at that moment.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			
                __cl_gen_translator.Push(L, global::ChartManager.Instance);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            // Returns 1 after a successful push. The catch returns through luaL_error instead.
            return 1;
        }
        
        /// <summary>
        /// No translator is needed because the field is a string, pushed directly as a Lua string.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_selectEditMap(RealStatePtr L)
        {
		    try {
			
			    LuaAPI.lua_pushstring(L, global::ChartManager.selectEditMap);
			
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Condition1 is a Dictionary&lt;string, string&gt;. Passing it through the translator
        /// gives Lua a handle to the C# dictionary instead of a Lua table.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Condition1(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			
                __cl_gen_translator.Push(L, global::ChartManager.Condition1);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Same as Condition1, for the second dictionary field.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Condition2(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			
                __cl_gen_translator.Push(L, global::ChartManager.Condition2);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// JiangchiMap holds int values, unlike the two string-to-string Condition dictionaries.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_JiangchiMap(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			
                __cl_gen_translator.Push(L, global::ChartManager.JiangchiMap);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// For static field setters, the new value is at stack index 1, since there is no receiver.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_selectEditMap(RealStatePtr L)
        {
		    try {
                
			    // The field is overwritten as lua_tostring returns it; a Lua number is stored as
			    // its string form.
			    global::ChartManager.selectEditMap = LuaAPI.lua_tostring(L, 1);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
			
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_Condition1(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			    // GetObject is asked for a Dictionary<string, string>, and its result is cast. If
			    // the cast throws, the exception is caught before the assignment runs, so
			    // Condition1 keeps its previous value.
			    global::ChartManager.Condition1 = (System.Collections.Generic.Dictionary<string, string>)__cl_gen_translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, string>));
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
			
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_Condition2(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			    // Same conversion and cast as Condition1. A failed cast leaves Condition2
			    // unchanged and raises a Lua error.
			    global::ChartManager.Condition2 = (System.Collections.Generic.Dictionary<string, string>)__cl_gen_translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, string>));
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
			
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_JiangchiMap(RealStatePtr L)
        {
		    try {
                ObjectTranslator __cl_gen_translator = ObjectTranslatorPool.Instance.Find(L);
			    // The requested type is Dictionary<string, int>. The cast must match that exact
			    // type, or the exception path leaves JiangchiMap unchanged.
			    global::ChartManager.JiangchiMap = (System.Collections.Generic.Dictionary<string, int>)__cl_gen_translator.GetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, int>));
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
			
            // Setters push nothing back to Lua.
            return 0;
        }
    }
}
