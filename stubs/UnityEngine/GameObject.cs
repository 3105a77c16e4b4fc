// Stand-in for the Unity engine (UnityEngine, not rebuilt here): GameObject, its components, active flags and the scene registry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Every live GameObject, in creation order (the scene).</summary>
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_ActiveSelf = true;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            s_All.Add(this);
        }

        public Transform transform => m_Transform;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// The tag is only compared as a string, so a tag that is not defined gives false here,
        /// while Unity reports an undefined tag as an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (m_Transform.parent is null || m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        /// <summary>Brings every MonoBehaviour of this subtree in line with its active/enabled state (Awake, OnEnable, OnDisable).</summary>
        internal void RefreshTree()
        {
            foreach (var c in m_Components.ToArray()) (c as MonoBehaviour)?.RefreshState();
            foreach (var ch in m_Transform.m_Children.ToArray()) ch.gameObject.RefreshTree();
        }

        void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return null;
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            (c as MonoBehaviour)?.RefreshState();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, true);
            return list.FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            return list.Cast<T>().ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (includeInactive || activeInHierarchy)
                foreach (var c in m_Components)
                    if (type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
            foreach (var ch in m_Transform.m_Children)
            {
                ch.gameObject.Collect(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        internal override void OnDestroyInternal()
        {
            m_Transform.SetParentRaw(null);
            DestroyTree();
        }
        void DestroyTree()
        {
            foreach (var ch in m_Transform.m_Children.ToArray()) ch.gameObject.DestroyTree();
            m_ActiveSelf = false;
            for (int i = m_Components.Count - 1; i >= 1; i--) m_Components[i].OnDestroyInternal();
            m_Transform.m_Destroyed = true;
            s_All.Remove(this);
            m_Destroyed = true;
        }

        /// <summary>Copies a GameObject tree for Instantiate; references between the copied objects are pointed at the copies.</summary>
        internal static GameObject CloneTree(GameObject src, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var root = CloneNode(src, map);
            root.name = src.name + "(Clone)";
            // Only fields whose declared type derives from Object are pointed at the copies, so
            // references held in arrays, lists or nested serializable types still point at the
            // source objects; Unity remaps such serialized references as well.
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t is object && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out var copy)) f.SetValue(c, copy);
            if (parent is object) root.m_Transform.SetParent(parent, false);
            else { root.m_Transform.position = src.m_Transform.position; root.m_Transform.rotation = src.m_Transform.rotation; }
            root.RefreshTree();
            return root;
        }
        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf, layer = src.layer, tag = src.tag };
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            go.m_Transform.localPosition = src.m_Transform.localPosition;
            go.m_Transform.localRotation = src.m_Transform.localRotation;
            go.m_Transform.localScale = src.m_Transform.localScale;
            foreach (var c in src.m_Components.Skip(1))
            {
                var copy = c.CloneForInstantiate();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var ch in src.m_Transform.m_Children.ToArray())
                CloneNode(ch.gameObject, map).m_Transform.SetParentRaw(go.m_Transform);
            return go;
        }
    }
}
