// Stand-in for the Unity engine (UnityEngine, not rebuilt here): input axes hold the values the host's input device sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }
}
