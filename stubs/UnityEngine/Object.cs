// Stand-in for the Unity engine (UnityEngine, not rebuilt here): UnityEngine.Object, the base of engine objects,
// with Unity's "destroyed equals null" comparison, Destroy/DestroyImmediate and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
        string m_Name = "";
        internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value ?? ""); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;
        public int GetInstanceID() => m_InstanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override int GetHashCode() => m_InstanceId;
        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && !IsAlive(this);

        internal static bool IsAlive(Object o) => o is object && !o.m_Destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = IsAlive(a), lb = IsAlive(b);
            return !la || !lb ? la == lb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Destroys now when called outside a frame, else at the end of the current frame (t &gt; 0: after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsAlive(obj)) return;
            if (t > 0f || FrameLoop.InFrame) FrameLoop.ScheduleDestroy(obj, Time.time + t);
            else DestroyImmediate(obj);
        }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub; in Unity it is the flag that permits
        /// destroying assets.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!IsAlive(obj)) return;
            obj.OnDestroyInternal();
        }
        /// <summary>Engine side of destruction; overridden by GameObject and Component.</summary>
        internal virtual void OnDestroyInternal() { m_Destroyed = true; }

        /// <summary>
        /// Empty in this stub, so nothing is kept across a scene load; Unity moves the target so it
        /// survives loading a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) { var c = GameObject.CloneTree(go, parent); return c; }
            if (original is Component comp) { var c = GameObject.CloneTree(comp.gameObject, parent); return c.GetComponent(comp.GetType()); }
            // Any other Object is copied field by field, so the copy shares every object the
            // original refers to; Unity copies such objects through serialization.
            var copy = (Object)original.MemberwiseClone();
            copy.m_Destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T), false).Cast<T>().ToArray();
        internal static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.s_All.ToArray())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_Components)
                    if (type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            var arr = (Object[])Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) arr[i] = found[i];
            return arr;
        }
    }
}
