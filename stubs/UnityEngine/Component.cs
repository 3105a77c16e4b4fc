// Stand-in for the Unity engine (UnityEngine, not rebuilt here): Component, Behaviour and MonoBehaviour
// (lifecycle methods Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy found by reflection and run by FrameLoop).
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Component, Behaviour and MonoBehaviour keep their lifecycle state in plain flags and reach
    /// user methods through cached reflection, with RefreshState driving Awake, OnEnable and
    /// OnDisable.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public bool CompareTag(string t) => m_GameObject.CompareTag(t);
        internal override string GetName() => m_GameObject is object ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject is object) m_GameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        internal virtual Component CloneForInstantiate()
        {
            var c = (Component)MemberwiseClone();
            c.m_GameObject = null; c.m_Destroyed = false;
            return c;
        }
        internal override void OnDestroyInternal()
        {
            if (this is Transform) { if (!m_GameObject.m_Destroyed) Debug.LogError("Destroying the transform component is not permitted."); return; }
            (this as MonoBehaviour)?.RunDestroy();
            m_GameObject?.m_Components.Remove(this);
            m_Destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; (this as MonoBehaviour)?.RefreshState(); }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject is object && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnableCalled;

        /// <summary>Runs Awake (once the object is active) and OnEnable/OnDisable as the active/enabled state changes.</summary>
        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject is null || !m_GameObject.activeInHierarchy && !m_OnEnableCalled) return;
            if (!m_Awoken && m_GameObject.activeInHierarchy) { m_Awoken = true; Call("Awake"); }
            if (m_Destroyed) return;
            bool want = isActiveAndEnabled;
            if (want == m_OnEnableCalled) return;
            m_OnEnableCalled = want;
            Call(want ? "OnEnable" : "OnDisable");
        }
        internal void RunDestroy()
        {
            if (m_OnEnableCalled) { m_OnEnableCalled = false; Call("OnDisable"); }
            if (m_Awoken) Call("OnDestroy");
        }
        internal override Component CloneForInstantiate()
        {
            var c = (MonoBehaviour)base.CloneForInstantiate();
            c.m_Awoken = c.m_Started = c.m_OnEnableCalled = false;
            return c;
        }

        static readonly ConcurrentDictionary<(Type, string), MethodInfo> s_Methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
        /// <summary>Calls a parameterless lifecycle method by name (any visibility, most derived first); exceptions are logged, as Unity does.</summary>
        internal void Call(string method)
        {
            var mi = s_Methods.GetOrAdd((GetType(), method), k =>
            {
                for (var t = k.Item1; t is object && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(k.Item2, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m is object) return m;
                }
                return null;
            });
            if (mi is null) return;
            // A Start written as an iterator returning IEnumerator is invoked here and its result
            // dropped, so its body never runs in this stub, unlike Unity, which runs such a Start
            // as a coroutine.
            try { mi.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
        }
    }
}
