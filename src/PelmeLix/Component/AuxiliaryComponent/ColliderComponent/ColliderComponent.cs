/*
 * Keeps one ColliderNode record per transform of an agent's object tree and keeps the Unity
 * collider components on those transforms in step with the records. After loading, OnAllLoadFinish
 * runs once. It fetches the slot component and rebuilds the colliders of every stored node: it
 * locates the node's object from PathToAgent, strips the colliders already there and lets each
 * record add its own. Editing calls find a node by its SlotObj, change the record and the live
 * component, and set IsHaveModify, which both ColliderComponentProperty.Serialize and Destroy use
 * to decide which nodes count.
 */
using System;
using System.Collections.Generic;
using Autofac;
using UnityEngine;

namespace PelmeLix
{
    [Register]
    public class ColliderComponent : SRComponentBase, IColliderComponent
    {
        /// <summary>
        /// Set only in OnAllLoadFinish. AddCollider, AddOriginalColliderNode and InitIDConfigData
        /// stop early while it is null, so nodes can't be created or filled before loading
        /// finishes.
        /// </summary>
        private SlotComponent.SlotComponent _slotCom;
        /// <summary>
        /// Guards OnAllLoadFinish so the collider rebuild runs once per instance.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// Prefix of each ColliderID created here, followed by a new Guid in its default text form.
        /// </summary>
        private string HEAD = "Collider";

        /// <summary>
        /// The as-cast yields null when Propertys is another type, and no member here checks for
        /// that.
        /// </summary>
        public ColliderComponentProperty ColliderData
        {
            get { return Propertys as ColliderComponentProperty; }
        }

        public ColliderComponent() : base()
        {
        }

        public override void Init()
        {
        }

        /// <summary>
        /// Only nodes flagged IsHaveModify have their colliders destroyed; colliders captured from
        /// an untouched node stay on the object. Any LineRenderer on SlotObj is removed inside the
        /// per-collider loop, so a flagged node with an empty list keeps its LineRenderer.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            foreach (var data in ColliderData.ColliderNodeList)
            {
                if (!data.IsHaveModify)
                {
                    continue;
                }

                foreach (var collider in data.ColliderInfoBaseList)
                {
                    if (data.SlotObj?.GetComponent<LineRenderer>() != null)
                    {
                        GameObject.Destroy(data.SlotObj.GetComponent<LineRenderer>());
                    }

                    GameObject.Destroy(collider.InfoBase.Collider);
                }
            }

            // The list is emptied in place, so the property object sees it empty too.
            ColliderData.ColliderNodeList.Clear();
        }

        public override void OnAllLoadFinish()
        {
            if (_init)
            {
                return;
            }

            // This calls the SRComponentBase version, not this class's empty override.
            base.Init();

            _slotCom = Agent.GetComponent<SlotComponent.SlotComponent>();
            InitIDConfigData();
            DebugUtil.Log("ColliderComponent Init", "gray");
            _init = true;
        }

        /// <summary>
        /// For each stored node it resolves SlotObj from PathToAgent: null means the agent root
        /// itself, otherwise the path is relative to it. It then records the root and the object's
        /// name, removes the colliders already on the object and lets each ColliderInfoBase.Init
        /// add its own.
        /// </summary>
        private void InitIDConfigData()
        {
            if (_slotCom == null)
            {
                Debug.Log("请添加绑点组件！");
                return;
            }

            foreach (var data in ColliderData.ColliderNodeList)
            {
                if (data.PathToAgent == null)
                {
                    data.SlotObj = Agent.AgentRealObj;
                }
                else
                {
                    // Transform.Find returns null for a missing path and the .gameObject access
                    // then throws, so the stored path must still exist under the agent.
                    data.SlotObj = Agent.AgentRealObj.transform.Find(data.PathToAgent).gameObject;
                }

                data.AgentObj = Agent.AgentRealObj;
                data.TransformName = data.SlotObj.name;
                // Object.Destroy is deferred to the end of the frame, so GetComponents returns the
                // same array on each pass and the index walk reaches every old collider.
                if (data.SlotObj.GetComponents<Collider>().Length != 0)
                {
                    for (var i = 0; i < data.SlotObj.GetComponents<Collider>().Length; i++)
                    {
                        GameObject.Destroy(data.SlotObj.GetComponents<Collider>()[i]);
                    }
                }

                // The colliders removed above are not restored, so a node stored with an empty
                // list ends with no colliders.
                if (data.ColliderInfoBaseList.Count != 0)
                {
                    foreach (var colliderInfo in data.ColliderInfoBaseList)
                    {
                        colliderInfo.InfoBase.Init(data.SlotObj);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Unity collider of the given ColliderType to a transform that already has a node.
        /// It stores a record copied from the new component's default values, so record and
        /// component agree. A transform without a node gets null, so FindColliderNode has to create
        /// the node first. MeshCollider records keep no shape values. The returned object is the
        /// stored InfoBase itself.
        /// </summary>
        public ColliderInfoBase AddCollider(Transform nodeTransform, int type)
        {
            if (_slotCom == null)
            {
                Debug.LogError("请添加绑点组件！");
                return null;
            }

            var infobase = new ColliderInfo();
            foreach (var node in ColliderData.ColliderNodeList)
            {
                if (node.SlotObj == nodeTransform.gameObject)
                {
                    // The flag is set before the type is checked, so an unknown type still leaves
                    // the node marked modified while the method returns null.
                    node.IsHaveModify = true;
                    switch (type)
                    {
                        case (int)ColliderType.BoxCollider:
                        {
                            var boxCollider = nodeTransform.gameObject.AddComponent<BoxCollider>();
                            infobase.Type = (int)ColliderType.BoxCollider;
                            infobase.InfoBase = new BoxColliderInfo();
                            (infobase.InfoBase as BoxColliderInfo).CenterX = boxCollider.center.x;
                            (infobase.InfoBase as BoxColliderInfo).CenterY = boxCollider.center.y;
                            (infobase.InfoBase as BoxColliderInfo).CenterZ = boxCollider.center.z;
                            (infobase.InfoBase as BoxColliderInfo).SizeX = boxCollider.size.x;
                            (infobase.InfoBase as BoxColliderInfo).SizeY = boxCollider.size.y;
                            (infobase.InfoBase as BoxColliderInfo).SizeZ = boxCollider.size.z;
                            infobase.InfoBase.Collider = boxCollider;
                            infobase.InfoBase.ColliderID = HEAD + Guid.NewGuid();
                            break;
                        }
                        case (int)ColliderType.SphereCollider:
                        {
                            var sphereCollider = nodeTransform.gameObject.AddComponent<SphereCollider>();
                            infobase.Type = (int)ColliderType.SphereCollider;
                            infobase.InfoBase = new SphereColliderInfo();
                            (infobase.InfoBase as SphereColliderInfo).CenterX = sphereCollider.center.x;
                            (infobase.InfoBase as SphereColliderInfo).CenterY = sphereCollider.center.y;
                            (infobase.InfoBase as SphereColliderInfo).CenterZ = sphereCollider.center.z;
                            (infobase.InfoBase as SphereColliderInfo).Radius = sphereCollider.radius;
                            infobase.InfoBase.Collider = sphereCollider;
                            infobase.InfoBase.ColliderID = HEAD + Guid.NewGuid();
                            break;
                        }
                        case (int)ColliderType.CapsuleCollider:
                        {
                            var capsuleCollider = nodeTransform.gameObject.AddComponent<CapsuleCollider>();
                            infobase.Type = (int)ColliderType.CapsuleCollider;
                            infobase.InfoBase = new CapsuleColliderInfo();
                            (infobase.InfoBase as CapsuleColliderInfo).CenterX = capsuleCollider.center.x;
                            (infobase.InfoBase as CapsuleColliderInfo).CenterY = capsuleCollider.center.y;
                            (infobase.InfoBase as CapsuleColliderInfo).CenterZ = capsuleCollider.center.z;
                            (infobase.InfoBase as CapsuleColliderInfo).Radius = capsuleCollider.radius;
                            (infobase.InfoBase as CapsuleColliderInfo).Height = capsuleCollider.height;
                            (infobase.InfoBase as CapsuleColliderInfo).Direction = capsuleCollider.direction;
                            infobase.InfoBase.Collider = capsuleCollider;
                            infobase.InfoBase.ColliderID = HEAD + Guid.NewGuid();
                            break;
                        }
                        case (int)ColliderType.MeshCollider:
                        {
                            var meshCollider = nodeTransform.gameObject.AddComponent<MeshCollider>();
                            infobase.Type = (int)ColliderType.MeshCollider;
                            infobase.InfoBase = new MeshColliderInfo();
                            infobase.InfoBase.Collider = meshCollider;
                            infobase.InfoBase.ColliderID = HEAD + Guid.NewGuid();
                            break;
                        }
                        default:
                        {
                            Debug.LogError("没有这种类型的碰撞体");
                            return null;
                        }
                    }

                    node.ColliderInfoBaseList.Add(infobase);
                    return node.ColliderInfoBaseList[node.ColliderInfoBaseList.Count - 1].InfoBase;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a node record from the colliders already on a transform without adding or
        /// removing any component. Box, sphere, capsule and mesh colliders are read in that group
        /// order, and other Collider types give no record.
        /// </summary>
        private ColliderNode AddOriginalColliderNode(Transform nodeTransform)
        {
            if (_slotCom == null)
            {
                Debug.LogError("请先添加绑点组件");
                return null;
            }

            var infoBaseList = new List<ColliderInfo>();
            if (nodeTransform.gameObject.GetComponents<Collider>().Length != 0)
            {
                for (var i = 0; i < nodeTransform.gameObject.GetComponents<BoxCollider>().Length; i++)
                {
                    var item = nodeTransform.gameObject.GetComponents<BoxCollider>()[i];
                    var info = new ColliderInfo();
                    info.Type = (int)ColliderType.BoxCollider;
                    info.InfoBase = new BoxColliderInfo();
                    var infoInfoBase = info.InfoBase as BoxColliderInfo;
                    {
                        infoInfoBase.IsTrigger = item.isTrigger;
                        infoInfoBase.Collider = item;
                        infoInfoBase.ColliderID = HEAD + Guid.NewGuid();

                        infoInfoBase.CenterX = item.center.x;
                        infoInfoBase.CenterY = item.center.y;
                        infoInfoBase.CenterZ = item.center.z;
                        infoInfoBase.SizeX = item.size.x;
                        infoInfoBase.SizeY = item.size.y;
                        infoInfoBase.SizeZ = item.size.z;
                    }
                    infoBaseList.Add(info);
                }

                for (var i = 0; i < nodeTransform.gameObject.GetComponents<SphereCollider>().Length; i++)
                {
                    var item = nodeTransform.gameObject.GetComponents<SphereCollider>()[i];
                    var info = new ColliderInfo();
                    info.Type = (int)ColliderType.SphereCollider;
                    info.InfoBase = new SphereColliderInfo();
                    var infoInfobase = info.InfoBase as SphereColliderInfo;
                    {
                        infoInfobase.IsTrigger = item.isTrigger;
                        infoInfobase.Collider = item;
                        infoInfobase.ColliderID = HEAD + Guid.NewGuid();

                        infoInfobase.CenterX = item.center.x;
                        infoInfobase.CenterY = item.center.y;
                        infoInfobase.CenterZ = item.center.z;
                        infoInfobase.Radius = item.radius;
                    }
                    infoBaseList.Add(info);
                }

                for (var i = 0; i < nodeTransform.gameObject.GetComponents<CapsuleCollider>().Length; i++)
                {
                    var item = nodeTransform.gameObject.GetComponents<CapsuleCollider>()[i];
                    var info = new ColliderInfo();
                    info.Type = (int)ColliderType.CapsuleCollider;
                    info.InfoBase = new CapsuleColliderInfo();
                    var infoInfobase = info.InfoBase as CapsuleColliderInfo;
                    {
                        infoInfobase.IsTrigger = item.isTrigger;
                        infoInfobase.Collider = item;
                        infoInfobase.ColliderID = HEAD + Guid.NewGuid();

                        infoInfobase.CenterX = item.center.x;
                        infoInfobase.CenterY = item.center.y;
                        infoInfobase.CenterZ = item.center.z;
                        infoInfobase.Radius = item.radius;
                        infoInfobase.Height = item.height;
                        infoInfobase.Direction = item.direction;
                    }
                    infoBaseList.Add(info);
                }

                for (var i = 0; i < nodeTransform.gameObject.GetComponents<MeshCollider>().Length; i++)
                {
                    var item = nodeTransform.gameObject.GetComponents<MeshCollider>()[i];
                    var info = new ColliderInfo();
                    info.Type = (int)ColliderType.MeshCollider;
                    info.InfoBase = new MeshColliderInfo();
                    var infoInfobase = info.InfoBase as MeshColliderInfo;
                    { infoInfobase.Collider = item; }
                    infoBaseList.Add(info);
                }
            }

            var colliderNode = new ColliderNode(Agent.AgentRealObj, nodeTransform.gameObject, infoBaseList);
            // Only the agent root starts flagged, so other nodes taken this way stay out of
            // serialization and Destroy until an edit flags them.
            if (Agent.AgentRealObj == nodeTransform.gameObject)
            {
                colliderNode.IsHaveModify = true;
            }

            ColliderData.ColliderNodeList.Add(colliderNode);
            return colliderNode;
        }

        /// <summary>
        /// Removes only the first node whose TransformName matches and leaves its Unity colliders
        /// in place, unlike the Transform overload.
        /// </summary>
        public void DeleteColliderNode(string nodeTransformName)
        {
            var findIndex = ColliderData.ColliderNodeList.FindIndex(x => x.TransformName == nodeTransformName);
            if (findIndex != -1)
            {
                ColliderData.ColliderNodeList.RemoveAt(findIndex);
            }
        }

        /// <summary>
        /// Removes the node for this transform and destroys the colliders its records point to. The
        /// SlotObj check uses Unity's null comparison, which also treats a destroyed GameObject as
        /// null, so components are destroyed only while the object still exists.
        /// </summary>
        public void DeleteColliderNode(Transform nodeTransform)
        {
            var findIndex = ColliderData.ColliderNodeList.FindIndex(x => x.SlotObj == nodeTransform.gameObject);
            if (findIndex != -1)
            {
                var colliderNode = ColliderData.ColliderNodeList[findIndex];
                if (colliderNode?.SlotObj != null)
                {
                    foreach (var collider in colliderNode.ColliderInfoBaseList)
                    {
                        GameObject.Destroy(collider.InfoBase.Collider);
                    }
                }

                ColliderData.ColliderNodeList.RemoveAt(findIndex);
            }
        }

        /// <summary>
        /// Destroys and removes the records on this node whose ColliderID matches. The node is
        /// flagged modified even when nothing matches.
        /// </summary>
        public void DeleteColliderById(Transform nodeTransform, string colliderId)
        {
            var findIndex = ColliderData.ColliderNodeList.FindIndex(x => x.SlotObj == nodeTransform.gameObject);
            if (findIndex != -1)
            {
                var node = ColliderData.ColliderNodeList[findIndex];
                node.IsHaveModify = true;
                for (var i = 0; i < node.ColliderInfoBaseList.Count; i++)
                {
                    if (node.ColliderInfoBaseList[i].InfoBase.ColliderID == colliderId)
                    {
                        GameObject.Destroy(node.ColliderInfoBaseList[i].InfoBase.Collider);
                        node.ColliderInfoBaseList.RemoveAt(i);
                    }
                }
            }
        }

        //同步编辑器数据 数据存储还是走编辑器的
        public ColliderInfoBase ModifyColliderInfo(Transform nodeTransform, string colliderId, ColliderInfoBase colliderInfoBase)
        {
            // Replaces the whole InfoBase object of the matching record with the one passed in and
            // returns it. The live Unity collider is not touched, and the record now refers to
            // whatever Collider the passed object holds. The node is flagged before the search, so
            // an unknown id still flags it, then the method logs and returns null.
            var findIndex = ColliderData.ColliderNodeList.FindIndex(x => x.SlotObj == nodeTransform.gameObject);
            if (findIndex != -1)
            {
                ColliderData.ColliderNodeList[findIndex].IsHaveModify = true;
                List<ColliderInfo> colliderInfoBaseList = ColliderData.ColliderNodeList[findIndex].ColliderInfoBaseList;
                for (var i = 0; i < colliderInfoBaseList.Count; i++)
                {
                    if (colliderInfoBaseList[i].InfoBase.ColliderID == colliderId)
                    {
                        colliderInfoBaseList[i].InfoBase = colliderInfoBase;
                        return colliderInfoBaseList[i].InfoBase;
                    }
                }
            }

            Debug.LogError("ColliderId有误，请重新选取");
            return null;
        }

        /// <summary>
        /// Keeps TransformName current after a rename, since the string overloads of
        /// DeleteColliderNode and FindColliderNode look nodes up by it. Every node on the transform
        /// is updated.
        /// </summary>
        public void RefreshNodeName(Transform nodeTransform)
        {
            foreach (var node in ColliderData.ColliderNodeList)
            {
                if (node.SlotObj == nodeTransform.gameObject)
                {
                    node.TransformName = nodeTransform.name;
                }
            }
        }

        /// <summary>
        /// Get-or-create: an unknown transform gets a node built from its current colliders and
        /// added to the list, or null while the slot component is missing.
        /// </summary>
        public ColliderNode FindColliderNode(Transform nodeTransform)
        {
            var nodeIndex =
                ColliderData.ColliderNodeList.FindIndex(x => x.SlotObj == nodeTransform.gameObject);

            if (nodeIndex == -1)
            {
                return AddOriginalColliderNode(nodeTransform);
            }

            return ColliderData.ColliderNodeList[nodeIndex];
        }

        /// <summary>
        /// Returns the first node in list order with this name; sibling objects can share a name,
        /// and later matches can't be reached this way.
        /// </summary>
        public ColliderNode FindColliderNode(string nodeTransformName)
        {
            foreach (var node in ColliderData.ColliderNodeList)
            {
                if (node.TransformName == nodeTransformName)
                {
                    return node;
                }
            }
            return null;
        }

        public List<ColliderNode> FindAllColliderNodes()
        {
            return FindColliderNodesInChildren(Agent.AgentRealObj.transform);
        }

        /// <summary>
        /// Gets or creates a node for the start transform and for each descendant
        /// GetAllTransDataExceptSkinMesh returns, so calling it also registers objects not seen
        /// before. Nulls, which appear while the slot component is missing, are dropped. The second
        /// loop adds any node whose SlotObj is not yet listed.
        /// </summary>
        public List<ColliderNode> FindColliderNodesInChildren(Transform nodeTransform)
        {
            var colliderNodes = new List<ColliderNode>();
            foreach (var trans in GetAllTransDataExceptSkinMesh(nodeTransform))
            {
                colliderNodes.Add(FindColliderNode(trans));
            }

            colliderNodes.RemoveAll(x => x == null);
            foreach (var item in colliderNodes)
            {
                if (ColliderData.ColliderNodeList.FindIndex(x => x.SlotObj == item.SlotObj) == -1)
                {
                    ColliderData.ColliderNodeList.Add(item);
                }
            }

            return colliderNodes;
        }

        /// <summary>
        /// Returns the root first and then its descendants depth first in child order. Example:
        /// root A has children B, which carries a SkinnedMeshRenderer, and C, and C has child D;
        /// the result is A, C, D. The root is kept even if it is skinned or is an agent.
        /// </summary>
        private static List<Transform> GetAllTransDataExceptSkinMesh(Transform root)
        {
            var listTransform = new List<Transform>();
            listTransform.Add(root);
            GetAllChildTrans(root, listTransform);
            return listTransform;
        }

        private static void GetAllChildTrans(Transform root, List<Transform> listTransform)
        {
            if (root.childCount == 0)
            {
                return;
            }

            foreach (Transform data in root)
            {
                // A child that is another agent's object or has a SkinnedMeshRenderer is skipped
                // with its whole subtree, because the recursion continues only through added
                // children.
                if (SRServiceResAgentMgr.Ins.GetAgent(data.gameObject) == null && data.GetComponent<SkinnedMeshRenderer>() == null)
                {
                    listTransform.Add(data);
                    GetAllChildTrans(data, listTransform);
                }
            }
        }

        /// <summary>
        /// Returns the first record with this ColliderID among the nodes on this transform, or null
        /// when none matches.
        /// </summary>
        public ColliderInfoBase FindColliderById(Transform nodeTransform, string colliderId)
        {
            foreach (var node in ColliderData.ColliderNodeList)
            {
                if (node.SlotObj == nodeTransform.gameObject)
                {
                    foreach (var item in node.ColliderInfoBaseList)
                    {
                        if (item.InfoBase.ColliderID == colliderId)
                        {
                            return item.InfoBase;
                        }
                    }
                }
            }

            return null;
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
