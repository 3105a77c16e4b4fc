/*
 * Base serializer for blueprint nodes. Its default GetData and GetNode return empty objects, and
 * the node-specific serializers here override both. The shared helpers flatten property lists into
 * object arrays: a link becomes the linked node's NodeId, a GameObject becomes its guid from
 * BPUtils.FindGuidByGo, null or DBNull becomes null, and other values are stored as they are. The
 * reverse helpers rebuild property lists from those arrays. They resolve strings through
 * BPAttributeCache and the manager's own GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace ResBluePrint
{
    class BaseBPNodeSerializer : IBPNodeSerializer
    {
        /// <summary>
        /// Subclasses and Array2CInputProperties read this field. It may be null through the
        /// constructor default, but then Array2CInputProperties throws on any non-null value that
        /// is not a node id.
        /// </summary>
        protected BPManager bpManager;
        public BaseBPNodeSerializer(BPManager manager = null)
        {
            bpManager = manager;
        }

        /// <summary>
        /// 把input节点的各个节点解析到 object[]中
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected virtual object[] CInputProperties2Array(List<CInputProperty> list)
        {
            // Each property adds exactly one element, in list order. LinkedObject must be a
            // CBaseBluePrintNode, because the cast result is dereferenced.
            List<object> objs = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].LinkedObject != null)
                {
                    CBaseBluePrintNode node = list[i].LinkedObject as CBaseBluePrintNode;
                    objs.Add(node.NodeId);
                }
                else if (list[i].ObjectProperty == null || list[i].ObjectProperty is DBNull)
                {
                    // A DBNull value is also cleared on the source property itself, so serializing
                    // changes the node being saved.
                    list[i].ObjectProperty = null;
                    objs.Add(list[i].ObjectProperty);

                }
                else if (list[i].ObjectProperty.GetType() == typeof(GameObject))
                {
                    GameObject go = list[i].ObjectProperty as GameObject;
                    objs.Add(BPUtils.FindGuidByGo(go));

                }
                else
                {
                    objs.Add(list[i].ObjectProperty);
                }
            }
            return objs.ToArray();
        }

        /// <summary>
        /// 把output节点的各个节点解析到 object[]中
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected virtual object[] COutPutProperties2Array(List<COutputProperty> list)
        {
            // Same mapping as the input version but without the DBNull case, so a DBNull output
            // value is stored as it is.
            List<object> objs = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].LinkedObject != null)
                {
                    CBaseBluePrintNode node = list[i].LinkedObject as CBaseBluePrintNode;
                    objs.Add(node.NodeId);
                }
                else if (list[i].ObjectProperty == null)
                {
                    objs.Add(list[i].ObjectProperty);

                }
                else if (list[i].ObjectProperty.GetType() == typeof(GameObject))
                {
                    GameObject go = list[i].ObjectProperty as GameObject;
                    objs.Add(BPUtils.FindGuidByGo(go));

                }
                else
                {
                    objs.Add(list[i].ObjectProperty);
                }
            }
            return objs.ToArray();
        }

        /// <summary>
        /// 把input节点的各个节点解析到 object[]中
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected virtual object[] CInputProperties2Array(params CInputProperty[] list)
        {
            // These params overloads let callers pass single properties, such as a control node's
            // Condition. C# picks the List overloads for List arguments and these for everything
            // else.
            List<object> objs = new List<object>();
            foreach (CInputProperty property in list)
            {
               if (property.LinkedObject != null)
                {
                    CBaseBluePrintNode node = property.LinkedObject as CBaseBluePrintNode;
                    objs.Add(node.NodeId);
                }
                else if (property.ObjectProperty == null || property.ObjectProperty is DBNull)
                {
                    property.ObjectProperty = null;
                    objs.Add(property.ObjectProperty);

                }
                else if (property.ObjectProperty.GetType() == typeof(GameObject))
                {
                    GameObject go = property.ObjectProperty as GameObject;
                    objs.Add(BPUtils.FindGuidByGo(go));

                }
                else
                {
                    objs.Add(property.ObjectProperty);
                }
            }
            return objs.ToArray();
        }

        /// <summary>
        /// 把output节点的各个节点解析到 object[]中
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected virtual object[] COutPutProperties2Array(params COutputProperty[] list)
        {
            List<object> objs = new List<object>();
            foreach (COutputProperty property in list)
            {
                ArrayList objArray = new ArrayList();
                if (property.ObjectProperty is ArrayList)
                {
                    objArray = property.ObjectProperty as ArrayList;
                }
                if (property.LinkedObject != null)
                {
                    CBaseBluePrintNode node = property.LinkedObject as CBaseBluePrintNode;
                    objs.Add(node.NodeId);
                }
                else if (property.ObjectProperty == null)
                {
                    objs.Add(property.ObjectProperty);

                }
                else if (property.ObjectProperty is GameObject)
                {
                    GameObject go = property.ObjectProperty as GameObject;
                    objs.Add(BPUtils.FindGuidByGo(go));
                }
                else if (property.ObjectProperty is ArrayList && objArray.Count > 0 && objArray[0] is GameObject)
                {
                    objArray = property.ObjectProperty as ArrayList;
                    foreach (object obj in objArray)
                    {
                        GameObject go = obj as GameObject;
                        objs.Add(BPUtils.FindGuidByGo(go));
                    }
                }
                else
                {
                    objs.Add(property.ObjectProperty);
                }
            }
            return objs.ToArray();
        }

        /// <summary>
        /// 把input存储的ObjectProperty 解析到  List中
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        protected virtual List<CInputProperty> Array2CInputProperties(object[] array)
        {
            // The array must not be null, since foreach over null throws; the output version
            // instead returns an empty list for null.
            List<CInputProperty> inputParams = new List<CInputProperty>();
            foreach (object itemValue in array)
            {
                // Each saved value is tested in order. A string naming a node registered in
                // BPAttributeCache becomes a link. A string equal to the manager's InstanceGO name
                // plus BPUtils.GameObjectTag becomes that GameObject. Everything else, including
                // null, becomes a plain value.
                if (itemValue != null && BPAttributeCache.Instance.GetNodeByNodeID(itemValue.ToString()) != null)
                {
                    CInputProperty inputProperty = new CInputProperty();
                    inputProperty.LinkedObject = BPAttributeCache.Instance.GetNodeByNodeID(itemValue.ToString());
                    inputParams.Add(inputProperty);
                }
                else if (itemValue != null && itemValue.ToString() == bpManager.InstanceGO.name + BPUtils.GameObjectTag)
                {
                    CInputProperty inputProperty = new CInputProperty();
                    inputProperty.ObjectProperty = bpManager.InstanceGO;
                    inputParams.Add(inputProperty);
                }
                else
                {
                    CInputProperty inputProperty = new CInputProperty();
                    inputProperty.ObjectProperty = itemValue;
                    inputParams.Add(inputProperty);
                }
            }
            return inputParams;
        }

        /// <summary>
        /// 把output存储的ObjectProperty 解析到  List中
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        protected virtual List<COutputProperty> Array2COutputProperties(object[] array)
        {
            List<COutputProperty> outputParams = new List<COutputProperty>();

            // A null array gives an empty list, so callers that index [0] still need at least one
            // saved value.
            if (array == null)
            {
                return outputParams;
            }

            foreach (object itemValue in array)
            {
                // Output values are restored only as plain values. The control node serializer
                // resolves links afterwards from the stored ids.
                COutputProperty inputProperty = new COutputProperty();
                inputProperty.ObjectProperty = itemValue;
                outputParams.Add(inputProperty);
            }
            return outputParams;
        }

        //判定是否是uid
        protected virtual bool IsValidGuid(string resID)
        {
            if (string.IsNullOrEmpty(resID))
            {
                return false;
            }
            // The text must be the 8-4-4-4-12 hex form, with case ignored. For example,
            // "12345678-abcd-ef01-2345-6789ABCDEF01" matches. Because of the anchors, a value
            // wrapped in braces or missing its hyphens fails.
            Regex regex = new Regex(@"^[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}$", RegexOptions.IgnoreCase);
            Match m = regex.Match(resID);
            return m.Success;
        }

        /// <summary>
        /// Returns an empty record. The node-specific serializers here override both this method
        /// and GetNode.
        /// </summary>
        public virtual BPNodeData GetData(CBaseBluePrintNode node)
        {
            return new BPNodeData();
        }

        public virtual CBaseBluePrintNode GetNode(BPNodeData data)
        {
            return new CBaseBluePrintNode();
        }
    }

}
