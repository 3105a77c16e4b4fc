// Stand-in for the Unity engine (UnityEngine, not rebuilt here): Application paths and platform, Time.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>$PELMELIX_STREAMING_ASSETS, else ./StreamingAssets.</summary>
        public static string streamingAssetsPath => Environment.GetEnvironmentVariable("PELMELIX_STREAMING_ASSETS") is string s && s.Length > 0
            ? s : Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        /// <summary>
        /// Unity sets this from the running platform and gives no setter; here it can be set and
        /// defaults to WindowsPlayer.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer; // the host is a desktop (Windows) player
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
    }
}
