// Stand-in for the host's scene manager (SceneMgr): the scene nodes the host creates for its scene objects.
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

    public partial class SceneDescriptor
    {
        public List<SceneNode> SceneNodes = new List<SceneNode>();

        public SceneNode GetSceneNode(string guid)
        {
            return SceneNodes.Find(n => n.Guid == guid);
        }
    }

    public partial class Scene
    {
        public SceneDescriptor Root = new SceneDescriptor();
        private readonly Dictionary<string, string> _infos = new Dictionary<string, string>();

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

    public partial class SceneManager
    {
        public static SceneManager Instance { get; } = new SceneManager();

        public Scene DefaultScene { get; set; } = new Scene();

        public SceneNode FindSceneNode(GameObject obj)
        {
            return DefaultScene?.Root.SceneNodes.Find(n => n.RealObject == obj);
        }
    }
}
