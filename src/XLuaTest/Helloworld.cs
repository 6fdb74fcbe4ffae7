/*
 * Runs one Lua line in a new XLua environment at start to log a message, then disposes the
 * environment.
 */
using UnityEngine;
using XLua;
namespace XLuaTest
{
    public class Helloworld : MonoBehaviour
    {
        void Start() { LuaEnv luaEnv = new LuaEnv(); luaEnv.DoString(@"CS.UnityEngine.Debug.Log('hello world')"); luaEnv.Dispose(); }

        void Update()
        {

        }
    }
}
