// Stand-in for the host's scene manager (SceneMgr): the scene nodes the host creates for its scene objects, the scene's
// infos, and the scene creation and load-finished events the blueprint manager listens to.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMgr
{
    public enum SceneNodeType { Unknown, Model, Empty, Light, Camera, Effect, UI }

    public class SceneNode
    {
        public string Guid;
        public SceneNodeType Type;
        public GameObject RealObject;
        public Scene Scene;
    }

    public class SceneDescriptor
    {
        public List<SceneNode> SceneNodes = new List<SceneNode>();

        public SceneNode GetSceneNode(string guid)
        {
            return SceneNodes.Find(n => n.Guid == guid);
        }

        /// <summary>The info of the scene this descriptor is the root of (Scene.SetInfo writes them).</summary>
        public string GetInfo(string key)
        {
            Scene scene = SceneManager.Instance.DefaultScene;
            return scene != null && scene.Root == this ? scene.GetInfo(key) : null;
        }
    }

    public class Scene
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public SceneDescriptor Root = new SceneDescriptor();
        private readonly Dictionary<string, string> _infos = new Dictionary<string, string>();

        public event Action<Scene, bool> LoadSceneFinishedEvent;

        public SceneNode AddSceneNode(GameObject obj, string guid, SceneNodeType type)
        {
            var node = new SceneNode { Guid = guid, Type = type, RealObject = obj, Scene = this };
            Root.SceneNodes.Add(node);
            return node;
        }

        public void SetHierarchy(GameObject parent, GameObject child)
        {
            child.transform.SetParent(parent.transform, true);
        }

        public void SetInfo(string key, string value)
        {
            _infos[key] = value;
        }

        public string GetInfo(string key)
        {
            return _infos.TryGetValue(key, out var v) ? v : null;
        }
    }

    public class SceneManager
    {
        public static SceneManager Instance { get; } = new SceneManager();

        public Scene DefaultScene { get; set; } = new Scene();

        public event Action<string> SceneCreatedEvent;

        public SceneNode FindSceneNode(GameObject obj)
        {
            return DefaultScene?.Root.SceneNodes.Find(n => n.RealObject == obj);
        }

        public Scene GetScene(string guid)
        {
            return DefaultScene != null && DefaultScene.Guid == guid ? DefaultScene : null;
        }
    }
}
