// Stand-in for the Unity engine (UnityEngine, not rebuilt here): Input returns the state a host (its input device) sets
// through Input.SetKey/SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        // key -> (held, frame of the last change)
        static readonly Dictionary<KeyCode, (bool held, int frame)> s_Keys = new Dictionary<KeyCode, (bool, int)>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>Presses or releases a key; the Down/Up edge is seen during the current frame when called inside a frame, else during the next one.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (s_Keys.TryGetValue(key, out var s) && s.held == held) return;
            s_Keys[key] = (held, Time.frameCount + (FrameLoop.InFrame ? 0 : 1));
        }
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        /// <summary>
        /// An unset axis gives 0 here, while Unity throws for an axis not set up.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static bool GetKey(KeyCode key) => s_Keys.TryGetValue(key, out var s) && s.held;
        public static bool GetKeyDown(KeyCode key) => s_Keys.TryGetValue(key, out var s) && s.held && s.frame == Time.frameCount;
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        static readonly List<Touch> s_Touches = new List<Touch>();
        /// <summary>
        /// Nothing fills the list, so touchCount stays 0.
        /// </summary>
        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
}
