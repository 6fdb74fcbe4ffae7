/*
 * Serializable pair linking a name to a GameObject, editable in the Unity inspector.
 */
using System;
using UnityEngine;

namespace XLuaTest
{
    [Serializable]
    public class Injection
    {
        public string name;
        public GameObject value;
    }
}
