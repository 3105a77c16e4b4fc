// Stand-in for the Unity engine (UnityEngine, not rebuilt here): the player loop. A host (example, tests) calls
// FrameLoop.Tick(deltaTime) once per frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class FrameLoop
    {
        static readonly List<(Object obj, float at)> s_PendingDestroy = new List<(Object, float)>();

        /// <summary>True while Tick runs; Object.Destroy then defers to the end of the frame.</summary>
        public static bool InFrame { get; private set; }

        /// <summary>One frame: advances Time, calls Start (once) then Update then LateUpdate on every active and
        /// enabled MonoBehaviour, then destroys the objects whose Destroy is due.</summary>
        public static void Tick(float deltaTime)
        {
            InFrame = true;
            try
            {
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                Time.frameCount++;
                var behaviours = GameObject.s_All.ToArray().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();
                // Unlike Unity's player loop, this never calls FixedUpdate.
                foreach (var b in behaviours)
                    if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled && !b.m_Destroyed) { b.m_Started = true; b.Call("Start"); }
                foreach (var b in behaviours)
                    if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) b.Call("Update");
                foreach (var b in behaviours)
                    if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed) b.Call("LateUpdate");
            }
            finally { InFrame = false; }
            ProcessDestroys(Time.time);
        }

        internal static void ScheduleDestroy(Object obj, float at) => s_PendingDestroy.Add((obj, at));

        static void ProcessDestroys(float now)
        {
            var due = s_PendingDestroy.Where(p => p.at <= now).ToArray();
            s_PendingDestroy.RemoveAll(p => p.at <= now);
            foreach (var p in due) Object.DestroyImmediate(p.obj);
        }
    }
}
