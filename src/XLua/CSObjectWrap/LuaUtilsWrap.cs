/*
 * Exposes the static helpers of LuaUtils to Lua scripts through xLua, so scripts can call them as
 * functions on the LuaUtils class table. __Register runs once per Lua state: it finds that state's
 * ObjectTranslator, registers no instance members, then registers the sixteen static methods and
 * the two read-only static properties between BeginClassRegister and EndClassRegister. Each
 * callback follows the same path: read arguments from fixed Lua stack slots, convert them through
 * the translator or the raw LuaDLL readers, call the matching LuaUtils member, push any result and
 * return how many values it pushed. A C# exception in any callback is caught and raised as a Lua
 * error whose message starts with "c# exception:" followed by the exception text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace XLua.CSObjectWrap
{
    public class LuaUtilsWrap
    {
        public LuaUtilsWrap() { }
        /// <summary>
        /// Must run before Lua code touches LuaUtils in state L. The Begin/End call pairs bracket
        /// the registrations, so every RegisterFunc call has to stay between BeginClassRegister and
        /// EndClassRegister. The object phase gets zero counts and null tables because LuaUtils
        /// contributes no instance members to Lua.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(LuaUtils);
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 17, 2, 0);
            // Static methods are registered at stack index -4 and the two property getters at -2.
            // These are separate slots that the class registration sets up, so a new method or
            // getter has to use the same index as its group.
            Utils.RegisterFunc(L, -4, "GetMapGameObject", _m_GetMapGameObject_xlua_st_);
            Utils.RegisterFunc(L, -4, "InstantiateGameObject", _m_InstantiateGameObject_xlua_st_);
            Utils.RegisterFunc(L, -4, "DestoryGameObject", _m_DestoryGameObject_xlua_st_);
            Utils.RegisterFunc(L, -4, "TextType", _m_TextType_xlua_st_);
            Utils.RegisterFunc(L, -4, "InitUIRect", _m_InitUIRect_xlua_st_);
            Utils.RegisterFunc(L, -4, "SetToggleRootSelect", _m_SetToggleRootSelect_xlua_st_);
            Utils.RegisterFunc(L, -4, "SetViewPagerEvent", _m_SetViewPagerEvent_xlua_st_);
            Utils.RegisterFunc(L, -4, "CreateQueue", _m_CreateQueue_xlua_st_);
            Utils.RegisterFunc(L, -4, "CreateList", _m_CreateList_xlua_st_);
            Utils.RegisterFunc(L, -4, "GetSheetData", _m_GetSheetData_xlua_st_);
            Utils.RegisterFunc(L, -4, "CreateVec3Array", _m_CreateVec3Array_xlua_st_);
            Utils.RegisterFunc(L, -4, "CreateIntArray", _m_CreateIntArray_xlua_st_);
            Utils.RegisterFunc(L, -4, "CurrentDateTime", _m_CurrentDateTime_xlua_st_);
            Utils.RegisterFunc(L, -4, "StringToInt", _m_StringToInt_xlua_st_);
            Utils.RegisterFunc(L, -4, "StringToSplit", _m_StringToSplit_xlua_st_);
            Utils.RegisterFunc(L, -4, "CreateVector3", _m_CreateVector3_xlua_st_);
            // Only getters are registered for these two properties, so Lua can read TipsWindow and
            // WindowManager but has no setter to assign them through.
            Utils.RegisterFunc(L, -2, "TipsWindow", _g_get_TipsWindow);
            Utils.RegisterFunc(L, -2, "WindowManager", _g_get_WindowManager);
            Utils.EndClassRegister(type, L, translator);
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if (LuaDLL.Lua.lua_gettop(L) == 1)
                {
                    LuaUtils instance = new LuaUtils();
                    translator.Push(L, instance);
                    // Returning 1 tells Lua that one value, the new instance, was left on the
                    // stack.
                    return 1;
                }
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to LuaUtils constructor!");
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetMapGameObject_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Dictionary<string, UnityEngine.GameObject> map = (Dictionary<string, UnityEngine.GameObject>)translator.GetObject(L, 1, typeof(Dictionary<string, UnityEngine.GameObject>));
                System.String key = LuaDLL.Lua.lua_tostring(L, 2);
                System.Object result = LuaUtils.GetMapGameObject(map, key);
                // The result is typed only as object, so PushAny lets its runtime type decide how
                // it is represented in Lua.
                translator.PushAny(L, result);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_InstantiateGameObject_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.GameObject original = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                UnityEngine.GameObject clone = LuaUtils.InstantiateGameObject(original);
                translator.Push(L, clone);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_DestoryGameObject_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.GameObject target = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                LuaUtils.DestoryGameObject(target);
                // Returns 0 because the call yields nothing, so Lua receives no values. The same
                // holds for InitUIRect, SetToggleRootSelect and SetViewPagerEvent.
                return 0;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_TextType_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Type textType = LuaUtils.TextType();
                translator.Push(L, textType);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_InitUIRect_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.GameObject target = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                LuaUtils.InitUIRect(target);
                return 0;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetToggleRootSelect_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIToggleRoot toggleRoot = (UIToggleRoot)translator.GetObject(L, 1, typeof(UIToggleRoot));
                LuaUtils.OnToggleSelect onSelect = translator.GetDelegate<LuaUtils.OnToggleSelect>(L, 2);
                LuaUtils.SetToggleRootSelect(toggleRoot, onSelect);
                return 0;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetViewPagerEvent_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UIViewPager viewPager = (UIViewPager)translator.GetObject(L, 1, typeof(UIViewPager));
                LuaUtils.OnPageMove onMove = translator.GetDelegate<LuaUtils.OnPageMove>(L, 2);
                LuaUtils.OnPageMoveEnd onMoveEnd = translator.GetDelegate<LuaUtils.OnPageMoveEnd>(L, 3);
                LuaUtils.SetViewPagerEvent(viewPager, onMove, onMoveEnd);
                return 0;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CreateQueue_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Collections.Queue queue = LuaUtils.CreateQueue();
                translator.Push(L, queue);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CreateList_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Collections.ArrayList list = LuaUtils.CreateList();
                translator.Push(L, list);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_GetSheetData_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.String sheetName = LuaDLL.Lua.lua_tostring(L, 1);
                SheetData sheetData = LuaUtils.GetSheetData(sheetName);
                translator.Push(L, sheetData);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CreateVec3Array_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Int32 length = LuaDLL.Lua.xlua_tointeger(L, 1);
                UnityEngine.Vector3[] array = LuaUtils.CreateVec3Array(length);
                translator.Push(L, array);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CreateIntArray_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Int32 length = LuaDLL.Lua.xlua_tointeger(L, 1);
                System.Int32[] array = LuaUtils.CreateIntArray(length);
                translator.Push(L, array);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CurrentDateTime_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.DateTime now = LuaUtils.CurrentDateTime();
                translator.Push(L, now);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_StringToInt_xlua_st_(IntPtr L)
        {
            try
            {
                System.String text = LuaDLL.Lua.lua_tostring(L, 1);
                System.Int32 value = LuaUtils.StringToInt(text);
                LuaDLL.Lua.xlua_pushinteger(L, value);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_StringToSplit_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.String text = LuaDLL.Lua.lua_tostring(L, 1);
                System.String separator = LuaDLL.Lua.lua_tostring(L, 2);
                System.String[] parts = LuaUtils.StringToSplit(text, separator);
                translator.Push(L, parts);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_CreateVector3_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                System.Single x = (float)LuaDLL.Lua.lua_tonumber(L, 1);
                System.Single y = (float)LuaDLL.Lua.lua_tonumber(L, 2);
                System.Single z = (float)LuaDLL.Lua.lua_tonumber(L, 3);
                UnityEngine.Vector3 vector = LuaUtils.CreateVector3(x, y, z);
                // The vector goes through the translator's dedicated Vector3 push instead of the
                // generic Push used elsewhere in this file.
                translator.PushUnityEngineVector3(L, vector);
                return 1;
            } catch (Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_TipsWindow(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                translator.Push(L, LuaUtils.TipsWindow);
            } catch (System.Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_WindowManager(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                translator.Push(L, LuaUtils.WindowManager);
            } catch (System.Exception exception)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + exception);
            }
            return 1;
        }
    }
}
