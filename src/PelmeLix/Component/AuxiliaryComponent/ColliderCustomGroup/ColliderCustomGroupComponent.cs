/*
 * Keeps named groups of collider nodes under an agent's real object, and stores each group as a
 * list of node paths in the component's property data. Once all loading is done, OnAllLoadFinish
 * turns every saved path back into a Transform, but only if the agent has a SlotComponent. The
 * literal path "[Root]" stands for the agent root itself. The add, delete and modify methods all
 * edit the same ColliderCustomTypeList. They match groups by exact name, and nodes either by
 * Transform or by a slash-separated path relative to the agent root, which GetPathToAgent builds.
 * A duplicate add is refused: it returns null and passes a message to the optional callback.
 */
using Autofac;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 自定义碰撞体类型组件
    /// </summary>
    [RegisterAttribute()]
    public class ColliderCustomGroupComponent : PelmeLix.SRComponentBase, IColliderCustomGroupComponent
    {
        /// <summary>
        /// Only checked for presence here; the result gates path resolution.
        /// </summary>
        private SlotComponent.SlotComponent _slotCom = null;
        /// <summary>
        /// Makes OnAllLoadFinish resolve paths once. It stays false when the SlotComponent is
        /// missing, so a later call tries again.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// The as-cast gives null if Propertys holds some other type.
        /// </summary>
        public ColliderCustomGroupComponentProperty ColliderCustomGroupData => Propertys as ColliderCustomGroupComponentProperty;
        public override void OnAllLoadFinish()
        {
            if (_init)
            {
                return;
            }
            // The base initialisation runs here, because the Init override below is empty.
            base.Init();
            _slotCom = Agent.GetComponent<SlotComponent.SlotComponent>();
            // Returns early without setting _init, so no path is resolved and nothing is marked
            // done.
            if (_slotCom == null)
            {
                UnityEngine.Debug.Log("请添加绑点组件！");
                return;
            }
            DebugUtil.Log("ColliderCustomGroupComponent Init", "gray");
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                foreach (NodePathInfo info in type.NodePathList)
                {
                    // "[Root]" is matched literally, because Transform.Find looks for a child of
                    // that name rather than the root. Find returns null for a path that no longer
                    // exists, so Node can end up null.
                    if (info.NodePath == "[Root]")
                    {
                        info.Node = Agent.AgentRealObj.transform;
                    }
                    else
                    {
                        info.Node = Agent.AgentRealObj.transform.Find(info.NodePath);
                    }
                }
            }
            _init = true;
        }


        public override void Init()
        {
        }
        /// <summary>
        /// Clears the list in place. Any list reference handed out by GetCustomTypeList is that
        /// same list, so it also becomes empty.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            ColliderCustomGroupData.ColliderCustomTypeList.Clear();
        }

        /// <summary>
        /// 添加自定义类型
        /// </summary>
        public ColliderCustomType AddCustomType(string customName, Action<string> msg = null)
        {
            // Creates the list on demand; the other methods here use it without this check.
            if (ColliderCustomGroupData.ColliderCustomTypeList == null)
            {
                ColliderCustomGroupData.ColliderCustomTypeList = new List<ColliderCustomType>();
            }
            // Names are compared with ordinal ==, so "Wall" and "wall" count as different groups.
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (type.CustomName == customName)
                {
                    if (msg != null)
                    {
                        msg("该自定义类型已存在！");
                    }
                    return null;
                }
            }
            // A new group starts with an empty path list, and the caller gets it back so it can
            // add paths.
            ColliderCustomType customType = new ColliderCustomType();
            customType.CustomName = customName;
            customType.NodePathList = new List<NodePathInfo>();
            ColliderCustomGroupData.ColliderCustomTypeList.Add(customType);
            return customType;
        }

        /// <summary>
        /// 添加节点路径
        /// </summary>
        public ColliderCustomType AddColliderPath(string customName, Transform node, Action<string> msg = null)
        {
            // Returns the group on success. Returns null when no group has that name, when the
            // node is null, when the node has no Collider and is not named "[Root]", or when its
            // path is already listed. Only the duplicate case calls msg.
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (type.CustomName == customName)
                {
                    if (type.NodePathList == null)
                    {
                        type.NodePathList = new List<NodePathInfo>();
                    }


                    if (node != null && (node.GetComponent<Collider>() != null || node.name=="[Root]"))
                    {
                        foreach (NodePathInfo info in type.NodePathList)
                        {
                            // The candidate path is rebuilt from the current hierarchy and
                            // compared with each stored NodePath string.
                            if (info.NodePath == GetPathToAgent(node))
                            {
                                if (msg != null)
                                {
                                    msg("该节点路径已存在！");
                                }
                                return null;
                            }
                        }
                        NodePathInfo pathInfo = new NodePathInfo();
                        pathInfo.Node = node;
                        pathInfo.NodePath = GetPathToAgent(node);
                        type.NodePathList.Add(pathInfo);
                        return type;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This overload takes a path as Transform.Find accepts it, relative to the agent root, or
        /// the literal "[Root]". Unlike the Transform overload, it reports a node without a
        /// Collider through msg.
        /// </summary>
        public ColliderCustomType AddColliderPath(string customName, string path, Action<string> msg = null)
        {
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (type.CustomName == customName)
                {
                    if (type.NodePathList == null)
                    {
                        type.NodePathList = new List<NodePathInfo>();
                    }

                    if ((Agent.AgentRealObj.transform.Find(path) != null && Agent.AgentRealObj.transform.Find(path).GetComponent<Collider>() != null) || path == "[Root]")
                    {
                        foreach (NodePathInfo info in type.NodePathList)
                        {
                            if (info.NodePath == path)
                            {
                                if (msg != null)
                                {
                                    msg("该节点路径已存在！");
                                }
                                return null;
                            }
                        }
                        NodePathInfo pathInfo = new NodePathInfo();
                        // "[Root]" resolves to the agent root; any other path resolves through
                        // Find, which the check above has confirmed.
                        pathInfo.Node = path == "[Root]" ? Agent.AgentRealObj.transform : Agent.AgentRealObj.transform.Find(path);
                        pathInfo.NodePath = path;
                        type.NodePathList.Add(pathInfo);
                        return type;
                    }
                    else
                    {
                        if (msg != null)
                        {
                            msg("该节点不存在碰撞体！");
                        }
                        return null;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 删除自定义类型
        /// </summary>
        public void DeleteCustomType(string customName)
        {
            // Removes entries whose CustomName equals the given name; an unknown name leaves the
            // list untouched.
            for (int i = 0; i < ColliderCustomGroupData.ColliderCustomTypeList.Count; i++)
            {
                if (ColliderCustomGroupData.ColliderCustomTypeList[i].CustomName == customName)
                {
                    ColliderCustomGroupData.ColliderCustomTypeList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Walks up the parents collecting names until it reaches the agent root or the top of the
        /// scene, then joins them from the outermost down. For root R → A → B, passing B collects
        /// [B, A] and returns "A/B". Passing the agent root collects nothing and returns null. A
        /// node outside the agent gives a path that starts at its topmost ancestor.
        /// </summary>
        private string GetPathToAgent(Transform node)
        {
            List<string> name = new List<string>();
            while (node != Agent?.AgentRealObj.transform)
            {
                name.Add(node.name);
                if (node.parent == null)
                {
                    break;
                }
                else
                {
                    node = node.parent;
                }
            }
            if (name.Count > 0)
            {
                string path = name[name.Count - 1];
                if (name.Count > 1)
                {
                    for (int i = name.Count - 2; i >= 0; i--)
                    {
                        path += "/" + name[i];
                    }
                }
                return path;
            }
            return null;
        }
        /// <summary>
        /// 删除节点路径,根节点修改
        /// </summary>
        /// <param name="node"></param>
        public void DeleteNodePath(Transform node)
        {
            // In each group, removes the first entry whose Node is this exact Transform. Nothing
            // is removed when GetPathToAgent returns null, that is, for the agent root itself.
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (GetPathToAgent(node) != null)
                {
                    int index = type.NodePathList.FindIndex(x => x.Node == node);
                    if (index != -1)
                    {
                        type.NodePathList.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// 修改节点路径
        /// </summary>
        public void ModifyNodePath(Transform node)
        {
            // Recomputes the stored path of every entry that holds this Transform, so entries stay
            // valid after a node is renamed or moved in the hierarchy.
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (GetPathToAgent(node) != null)
                {
                    for (int i = 0; i < type.NodePathList.Count; i++)
                    {
                        if (type.NodePathList[i].Node == node)
                        {
                            type.NodePathList[i].NodePath = GetPathToAgent(node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除节点路径,只适用于非根节点修改
        /// </summary>
        public void DeleteNodePath(string nodeName)
        {
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                for (int i = 0; i < type.NodePathList.Count; i++)
                {
                    // Both strings are wrapped in slashes so only whole path segments match. Name
                    // "A" matches "A/B" and "X/A" but not "AB/C", and it removes every node below
                    // a removed "A".
                    if (("/" + type.NodePathList[i].NodePath + "/").Contains("/" + nodeName + "/"))
                    {
                        type.NodePathList.RemoveAt(i);
                        // Steps back after RemoveAt so the element that moved into slot i is still
                        // checked.
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// 删除节点路径
        /// </summary>
        public ColliderCustomType DeleteColliderPath(string customName, string path)
        {
            // Only the first group with the name is used, and only its first matching path is
            // removed. The group is returned even when the path was not found; null means there is
            // no such group.
            foreach (ColliderCustomType type in ColliderCustomGroupData.ColliderCustomTypeList)
            {
                if (type.CustomName == customName)
                {
                    int index = type.NodePathList.FindIndex(x => x.NodePath == path);
                    if (index != -1)
                    {
                        type.NodePathList.RemoveAt(index);
                    }
                    return type;
                }
            }
            return null;
        }

        public List<ColliderCustomType> GetCustomTypeList()
        {
            // Returns the live list, so changes a caller makes to it change the component's data.
            return ColliderCustomGroupData.ColliderCustomTypeList;
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
