// The host's part: loads the module as the host's module loader does, builds a scene from a file (objects and the
// inspector wrappers on them with their property values), runs the wrappers' lifecycle, ticks frames, destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using PelmeLix;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds a scene from JSON, runs each wrapper through Awake, property setting, OnStart and
    /// Init, ticks frames, and tears everything down in reverse order.
    /// </summary>
    public class SceneHost
    {
        public float DeltaTime = 0.1f;
        public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
        public readonly List<AgentComponent_ACBase> Wrappers = new List<AgentComponent_ACBase>();
        private JArray _events = new JArray();
        private int _frame;

        /// <summary>As the host's module loader: every [Module] class of the module is initialised.</summary>
        public static void StartModule()
        {
            // The host console shows the blueprint warnings (Print lines already reach stdout through Debug.Log).
            MessageHelper.MessageHelper.RemoveListener<string>("Debug_PrintWarning2Console", PrintWarning);
            // Removing before adding keeps a single registration when StartModule runs more than
            // once.
            MessageHelper.MessageHelper.AddListener<string>("Debug_PrintWarning2Console", PrintWarning);
            foreach (Type type in typeof(SRServiceResourceModule).Assembly.GetTypes()
                         .Where(t => t.GetCustomAttribute<Tomato.Modularity.ModuleAttribute>() != null))
            {
                ((Tomato.Modularity.IModule)Activator.CreateInstance(type)).Initialize(null);
            }
        }

        // The host console listener for blueprint warnings.
        private static void PrintWarning(string msg) => Console.WriteLine("Warning: " + msg);

        public void Load(string sceneJson)
        {
            JObject scene = JObject.Parse(sceneJson);
            // If "deltaTime" is absent, the current value is kept (0.1 unless changed).
            DeltaTime = scene.Value<float?>("deltaTime") ?? DeltaTime;
            // Each Load replaces the event list. If "events" is missing, Tick only runs frames.
            _events = scene["events"] as JArray ?? new JArray();
            ApplyInput(scene["input"]);
            // Wrappers are gathered per object so that OnStart and Init run only after every
            // object exists. Every OnStart also runs before any Init.
            var created = new List<(GameObject go, List<AgentComponent_ACBase> wrappers)>();
            foreach (JObject o in scene["objects"] ?? new JArray())
            {
                var go = new GameObject(o.Value<string>("name"));
                // A parent must appear earlier in "objects", or the lookup throws. With
                // worldPositionStays false, the values below are local to the parent.
                if (o["parent"] != null) go.transform.SetParent(Objects[o.Value<string>("parent")].transform, false);
                go.transform.localPosition = Vec(o["position"], Vector3.zero);
                go.transform.localEulerAngles = Vec(o["rotation"], Vector3.zero);
                go.transform.localScale = Vec(o["scale"], Vector3.one);
                go.layer = o.Value<int?>("layer") ?? 0;
                // A repeated name overwrites the earlier entry, so later parent lookups and events
                // reach the last object with that name.
                Objects[go.name] = go;
                // A missing guid gets a fresh one. Enum.Parse throws on a node type name it does
                // not know.
                SceneMgr.SceneManager.Instance.DefaultScene.AddSceneNode(go, o.Value<string>("guid") ?? Guid.NewGuid().ToString(),
                    Enum.Parse<SceneMgr.SceneNodeType>(o.Value<string>("nodeType") ?? "Model"));
                var wrappers = new List<AgentComponent_ACBase>();
                foreach (JObject c in o["components"] ?? new JArray())
                {
                    // The type is matched by simple name, and the first match wins. First throws
                    // if no type has that name.
                    Type type = typeof(SRServiceResourceModule).Assembly.GetTypes().First(t => t.Name == c.Value<string>("type"));
                    // Passing true allows a non-public parameterless constructor.
                    var wrapper = (AgentComponent_ACBase)Activator.CreateInstance(type, true);
                    wrapper.Owner.agentObj = go;
                    // Awake runs before the scene's property values are set, so it sees the
                    // defaults.
                    wrapper.Awake();
                    foreach (var p in (c["properties"] as JObject ?? new JObject()).Properties())
                    {
                        // Property setters take strings. Non-string JSON is passed as compact JSON
                        // text, e.g. 3 becomes "3" and [1,2,3] becomes "[1,2,3]".
                        string value = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None);
                        type.GetProperty(p.Name).SetValue(wrapper, value);
                    }
                    wrappers.Add(wrapper);
                }
                Wrappers.AddRange(wrappers);
                created.Add((go, wrappers));
            }
            created.ForEach(c => c.wrappers.ForEach(w => w.OnStart()));
            created.ForEach(c => c.wrappers.ForEach(w => w.Init()));
        }

        /// <summary>Ticks the frame loop; scene events due at a frame move objects or set the input device first.</summary>
        public void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                _frame++;
                // Events match the exact frame number. The count starts at 1 on the first tick and
                // carries across Tick calls. Events sharing a frame apply in array order.
                foreach (JObject e in _events.Where(e => e.Value<int>("frame") == _frame))
                {
                    if (e["object"] != null)
                    {
                        Transform tf = Objects[e.Value<string>("object")].transform;
                        // Events set world-space values, while Load sets local ones.
                        if (e["position"] != null) tf.position = Vec(e["position"], tf.position);
                        if (e["rotation"] != null) tf.eulerAngles = Vec(e["rotation"], tf.eulerAngles);
                    }
                    ApplyInput(e["input"]);
                }
                // The frame runs after that frame's events, so it already sees the moved objects
                // and the new input.
                FrameLoop.Tick(DeltaTime);
                // As the host: the wrappers of an object the frame destroyed run their OnDestroy (as in DestroyAll) and are forgotten.
                foreach (var wrapper in Enumerable.Reverse(Wrappers).Where(w => w.Owner.agentObj == null).ToList())
                {
                    // ToList takes a snapshot so Remove can change Wrappers during the loop.
                    // Unity's == reports destroyed objects as null.
                    wrapper.OnDestroy();
                    Wrappers.Remove(wrapper);
                }
            }
        }

        /// <summary>Gets an inspector property of a wrapper on an object, as the host's inspector reads it.</summary>
        public string GetProperty(string objectName, string wrapperType, string property)
        {
            // First throws when no wrapper of that type sits on the named object.
            var wrapper = Wrappers.First(w => w.Owner.agentObj == Objects[objectName] && w.GetType().Name == wrapperType);
            return (string)wrapper.GetType().GetProperty(property).GetValue(wrapper);
        }

        public void DestroyAll()
        {
            // Wrappers are destroyed in reverse creation order.
            foreach (var wrapper in Enumerable.Reverse(Wrappers)) wrapper.OnDestroy();
            // Only root objects are destroyed, because destroying a root also destroys its
            // children. The null check skips objects a frame already destroyed.
            foreach (var go in Objects.Values.Where(g => g != null && g.transform.parent == null)) UnityEngine.Object.DestroyImmediate(go);
            // This must run before Objects.Clear, because it matches nodes against the dictionary.
            SceneMgr.SceneManager.Instance.DefaultScene.Root.SceneNodes.RemoveAll(n => Objects.ContainsValue(n.RealObject));
            Wrappers.Clear();
            Objects.Clear();
        }

        private static void ApplyInput(JToken input)
        {
            // A missing input, "axes" or "keys" section does nothing. Key names must parse as
            // KeyCode, or Enum.Parse throws.
            foreach (var axis in (input?["axes"] as JObject ?? new JObject()).Properties()) Input.SetAxis(axis.Name, (float)axis.Value);
            foreach (var key in (input?["keys"] as JObject ?? new JObject()).Properties()) Input.SetKey(Enum.Parse<KeyCode>(key.Name), (bool)key.Value);
        }

        private static Vector3 Vec(JToken t, Vector3 def)
        {
            // Any non-array token yields def. An array needs at least three numbers.
            return t is JArray a ? new Vector3((float)a[0], (float)a[1], (float)a[2]) : def;
        }
    }
}
