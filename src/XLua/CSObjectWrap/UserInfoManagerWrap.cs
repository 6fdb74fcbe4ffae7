/*
 * Exposes the static members of UserInfoManager to Lua through the xLua binding layer. __Register
 * builds the Lua-side class table once per Lua state: three static methods, ten readable static
 * fields and ten writable static fields, each bound to one of the callbacks below. Every callback
 * follows the same pattern. It finds the ObjectTranslator for the calling state, reads its
 * arguments from the Lua stack starting at index 1, touches UserInfoManager, and returns how many
 * values it pushed. Any C# exception is turned into a Lua error. No instance-side members are
 * registered, so Lua code works with the class table rather than with UserInfoManager objects.
 */
using System;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Registration glue plus one static callback per exported member; the class holds no state
    /// apart from the cached delegates.
    /// </summary>
    public class UserInfoManagerWrap 
    {
        
        
        /// <summary>
        /// The callbacks are kept in static fields so that each delegate handed to native Lua stays
        /// reachable for the life of the process; a delegate created inline could be
        /// garbage-collected while Lua still holds its function pointer.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction saveChallengeDataFunc = new XLua.LuaDLL.lua_CSFunction(_m_SaveChallengeData_xlua_st_);
        static XLua.LuaDLL.lua_CSFunction modifyChallengeStatusFunc = new XLua.LuaDLL.lua_CSFunction(_m_ModifyChallengeStatus_xlua_st_);
        static XLua.LuaDLL.lua_CSFunction loadChallengeDataFunc = new XLua.LuaDLL.lua_CSFunction(_m_LoadChallengeData_xlua_st_);
        /// <summary>
        /// Getter delegates, one per static field, listed in the same order as their CLS_GETTER_IDX
        /// registrations in __Register.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction getUserlgoinFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_userlgoin);
        static XLua.LuaDLL.lua_CSFunction getUserFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_user);
        static XLua.LuaDLL.lua_CSFunction getUserinfoFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_userinfo);
        static XLua.LuaDLL.lua_CSFunction getMDataListFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_mDataList);
        static XLua.LuaDLL.lua_CSFunction getUserHasItemFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_userHasItem);
        static XLua.LuaDLL.lua_CSFunction getUserMetaFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_userMeta);
        static XLua.LuaDLL.lua_CSFunction getCurrentPlayLevelFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_currentPlayLevel);
        static XLua.LuaDLL.lua_CSFunction getCurrentCacheRankListFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_currentCacheRankList);
        static XLua.LuaDLL.lua_CSFunction getUigdFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_uigd);
        static XLua.LuaDLL.lua_CSFunction getAvatarsFunc = new XLua.LuaDLL.lua_CSFunction(_g_get_avatars);
        /// <summary>
        /// Setter delegates pairing one-to-one with the getters above, so every exported field is
        /// both readable and writable from Lua.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction setUserlgoinFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_userlgoin);
        static XLua.LuaDLL.lua_CSFunction setUserFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_user);
        static XLua.LuaDLL.lua_CSFunction setUserinfoFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_userinfo);
        static XLua.LuaDLL.lua_CSFunction setMDataListFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_mDataList);
        static XLua.LuaDLL.lua_CSFunction setUserHasItemFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_userHasItem);
        static XLua.LuaDLL.lua_CSFunction setUserMetaFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_userMeta);
        static XLua.LuaDLL.lua_CSFunction setCurrentPlayLevelFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_currentPlayLevel);
        static XLua.LuaDLL.lua_CSFunction setCurrentCacheRankListFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_currentCacheRankList);
        static XLua.LuaDLL.lua_CSFunction setUigdFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_uigd);
        static XLua.LuaDLL.lua_CSFunction setAvatarsFunc = new XLua.LuaDLL.lua_CSFunction(_s_set_avatars);
        /// <summary>
        /// Runs when Lua calls the class table itself as a constructor.
        /// </summary>
        static XLua.LuaDLL.lua_CSFunction createInstanceFunc = new XLua.LuaDLL.lua_CSFunction(__CreateInstance);
        
        /// <summary>
        /// Must run against a given Lua state before scripts there can reach UserInfoManager; the
        /// translator found here is tied to that state.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(UserInfoManager);
			// Zero counts and null callbacks give an empty instance metatable, so any
			// UserInfoManager object pushed to Lua exposes no members of its own.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(type, L, translator, null, null, 
			    null, null, null);

            // The three numbers size the class, static-getter and static-setter tables ahead of
            // filling them; ten getters and ten setters are registered below.
            Utils.BeginClassRegister(type, L, createInstanceFunc, 4, 10, 10);
            // CLS_IDX entries become plain functions on the class table, so Lua calls them with
            // dot syntax and no self argument.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SaveChallengeData", saveChallengeDataFunc);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ModifyChallengeStatus", modifyChallengeStatusFunc);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadChallengeData", loadChallengeDataFunc);
			
			
            // Each name is the Lua-visible key; reading that key on the class table runs the
            // matching getter instead of a table lookup.
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "userlgoin", getUserlgoinFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "user", getUserFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "userinfo", getUserinfoFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "mDataList", getMDataListFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "userHasItem", getUserHasItemFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "userMeta", getUserMetaFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "currentPlayLevel", getCurrentPlayLevelFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "currentCacheRankList", getCurrentCacheRankListFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "uigd", getUigdFunc);
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "avatars", getAvatarsFunc);
            // Setter names repeat the getter names exactly, so a rename must change both lists and
            // the matching delegate fields.
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "userlgoin", setUserlgoinFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "user", setUserFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "userinfo", setUserinfoFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "mDataList", setMDataListFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "userHasItem", setUserHasItemFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "userMeta", setUserMetaFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "currentPlayLevel", setCurrentPlayLevelFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "currentCacheRankList", setCurrentCacheRankListFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "uigd", setUigdFunc);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "avatars", setAvatarsFunc);
            Utils.EndClassRegister(type, L, translator);
        }
        
        
        /// <summary>
        /// The attribute marks the static method as callable from native code, which ahead-of-time
        /// compiled builds need for any function passed to Lua as a C function.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    // Only the parameterless constructor is reachable from Lua.
                    UserInfoManager gen_ret = new UserInfoManager();
                    // The new object is pushed as the one return value.
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // luaL_error raises a Lua error carrying the exception text, including its stack
                // trace, so the Lua caller sees the C# failure instead of the host crashing.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when the argument count is wrong; a thrown exception leaves through the
            // catch above instead.
            return LuaAPI.luaL_error(L, "invalid arguments to UserInfoManager constructor!");
            
        }
        
        
        /// <summary>
        /// Lua signature SaveChallengeData(data), with no return values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SaveChallengeData_xlua_st_(RealStatePtr L)
        {
            try {
			
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Because the method is static, the first Lua argument sits at index 1; the cast
                // throws if the translated object is not a ChallengeData, and that throw surfaces
                // as a Lua error.
                ChallengeData _challengeData = (ChallengeData)translator.GetObject(L, 1, typeof(ChallengeData));
                UserInfoManager.SaveChallengeData( _challengeData );
                
                
                // Zero tells Lua that nothing was pushed, so a Lua caller that assigns the result
                // receives nil.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature ModifyChallengeStatus(status), with no return values.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ModifyChallengeStatus_xlua_st_(RealStatePtr L)
        {
            try {
			
                // Reads argument 1 as a Lua integer without a separate type check; the int
                // conversion happens here, before UserInfoManager sees the value.
                int _status = LuaAPI.xlua_tointeger(L, 1);
                UserInfoManager.ModifyChallengeStatus( _status );
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Lua signature LoadChallengeData(), returning one ChallengeData; any arguments passed are
        /// ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadChallengeData_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                
                    // Whatever LoadChallengeData returns is pushed unchanged.
                    ChallengeData gen_ret = UserInfoManager.LoadChallengeData(  );
                    translator.Push(L, gen_ret);
                    
                
                
                // One result is returned, matching the single Push above.
                return 1;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        /// <summary>
        /// Static getters receive no self, so nothing is read from the stack; each one just pushes
        /// the current value of its field.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_userlgoin(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The translator picks the Lua representation from the runtime value.
                translator.Push(L, UserInfoManager.userlgoin);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The count is returned outside the try because the only exit from the catch is the
            // luaL_error return.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_user(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.user);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_userinfo(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.userinfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_mDataList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The List<MoneyData> is pushed through the translator like any other object.
                translator.Push(L, UserInfoManager.mDataList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_userHasItem(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.userHasItem);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_userMeta(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.userMeta);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_currentPlayLevel(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Reads the field at call time, so Lua always sees the current currentPlayLevel
                // rather than a value captured during registration.
                translator.Push(L, UserInfoManager.currentPlayLevel);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_currentCacheRankList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.currentCacheRankList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_uigd(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.uigd);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_avatars(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                translator.Push(L, UserInfoManager.avatars);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Static setters find the assigned value at stack index 1, since there is no object
        /// argument ahead of it.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_userlgoin(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The cast throws on a value of the wrong type, and the field keeps its previous
                // value because the assignment never completes.
                UserInfoManager.userlgoin = (UserLogin)translator.GetObject(L, 1, typeof(UserLogin));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing and return zero results.
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_user(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                UserInfoManager.user = (User)translator.GetObject(L, 1, typeof(User));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_userinfo(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                UserInfoManager.userinfo = (UserInfo)translator.GetObject(L, 1, typeof(UserInfo));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_mDataList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The generic type passed to GetObject must match the field's declared type
                // exactly, or the cast fails and the assignment becomes a Lua error.
                UserInfoManager.mDataList = (List<MoneyData>)translator.GetObject(L, 1, typeof(List<MoneyData>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_userHasItem(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Same pattern for a List<int>: Lua passes an object the translator can turn into
                // that list type.
                UserInfoManager.userHasItem = (List<int>)translator.GetObject(L, 1, typeof(List<int>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_userMeta(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                UserInfoManager.userMeta = (List<MetaValue>)translator.GetObject(L, 1, typeof(List<MetaValue>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_currentPlayLevel(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Assigning currentPlayLevel from Lua replaces the whole UserLevel reference held
                // by the static field.
                UserInfoManager.currentPlayLevel = (UserLevel)translator.GetObject(L, 1, typeof(UserLevel));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_currentCacheRankList(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Replaces the whole RankList held in currentCacheRankList with the converted
                // argument.
                UserInfoManager.currentCacheRankList = (RankList)translator.GetObject(L, 1, typeof(RankList));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_uigd(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // Same conversion-then-cast step, here for a list of UIGoldDiamItem.
                UserInfoManager.uigd = (List<UIGoldDiamItem>)translator.GetObject(L, 1, typeof(List<UIGoldDiamItem>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_avatars(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                // The string[] field is assigned from whatever the translator produces for type
                // string[]; a failed cast is reported to Lua like every other setter.
                UserInfoManager.avatars = (string[])translator.GetObject(L, 1, typeof(string[]));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
