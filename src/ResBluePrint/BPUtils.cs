/*
 * Static helpers for blueprint code that map between GameObjects and scene-node guids through
 * SceneManager's default scene, read a member by name through reflection, and check guid text. An
 * object with no scene node gets an id built from its name plus GameObjectTag, so callers should
 * not assume every id returned here passes IsValidGuid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SceneMgr;
using System.Text.RegularExpressions;
using System.Linq;

namespace ResBluePrint
{
    public static class BPUtils
    {
        public static string GameObjectTag = "_GameObject";
        public static string GameObjectGuidTag = "_GOGuid";
        public static string BluePrintMessageTag = "_BluePrintMessage";
        public static string BPActionRoute = "BluePrintAction";
        public static string BPAttributeRoute = "BluePrintAttribute";
        public static string BPNetMessageTag = "BPNetMessage";
        /// <summary>
        /// Returns null when there is no default scene or no node with this guid, otherwise that
        /// node's RealObject; the node lookup is done twice.
        /// </summary>
        public static GameObject FindGoByGuid(string guid)
        {
            if (SceneManager.Instance.DefaultScene?.Root.GetSceneNode(guid) == null)
                return null;
            return SceneManager.Instance.DefaultScene?.Root.GetSceneNode(guid).RealObject;
        }

        /// <summary>
        /// Falls back to the object's name plus GameObjectTag when it has no scene node, so an
        /// unregistered object named "Cube" gives "Cube_GameObject".
        /// </summary>
        public static string FindGuidByGo(GameObject go)
        {
            string guid = string.Empty;
            if (SceneManager.Instance.FindSceneNode(go) == null)
            {
                guid = go.name + GameObjectTag;
                return guid;
            }
            guid = SceneManager.Instance.FindSceneNode(go).Guid;
            return guid;
        }

        /// <summary>
        /// Tries a public field first and reads a public property of the same name only when no
        /// field is found, both on the runtime type of target, so target must not be null.
        /// </summary>
        public static object GetValueByReflect(string variableName, object target)
        {
            Type type = target.GetType();
            var field = type.GetField(variableName);
            object value = field?.GetValue(target);
            if (field == null)
            {
                var property = type.GetProperty(variableName);
                value = property.GetValue(target, new List<object>().ToArray());
            }
            return value;
        }

        /// <summary>
        /// Returns an empty list when there is no default scene; names are matched by
        /// culture-sensitive comparison, and several nodes may share a name.
        /// </summary>
        public static List<GameObject> FindGosByName(string name)
        {
            List<GameObject> ret = new List<GameObject>();
            if (SceneManager.Instance.DefaultScene == null) return ret;
            SceneDescriptor sceneRoot = SceneManager.Instance.DefaultScene.Root;
            for (int i = 0; i < sceneRoot.SceneNodes.Count; i++)
            {
                GameObject go = sceneRoot.SceneNodes[i].RealObject;
                if (go.name.CompareTo(name) == 0)
                {
                    ret.Add(go);
                }
            }
            return ret;
        }

        /// <summary>
        /// Null or empty text returns false first; otherwise only the 8-4-4-4-12 hex pattern in any
        /// letter case passes, so 0a1b2c3d-4e5f-6a7b-8c9d-0e1f2a3b4c5d is accepted and the same
        /// text in braces is not.
        /// </summary>
        public static bool IsValidGuid(string resID)
        {
            if (string.IsNullOrEmpty(resID))
            {
                return false;
            }
            return Regex.Match(resID, "^[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}$", RegexOptions.IgnoreCase).Success;
        }

        public static bool IsCloseCircle(List<CBaseBluePrintNode> bpNodes)
        {
            return false;
        }
    }
}
