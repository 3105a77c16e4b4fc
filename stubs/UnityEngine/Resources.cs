// Stand-in for the Unity engine (UnityEngine, not rebuilt here): Resources. There are no packed assets, so Load gives null.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => null;
        /// <summary>Every live object of the type, active or not (the array has the element type asked for).</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type, true);
    }
}
