/*
 * Builds blueprint nodes from a node type and a method id. For method-backed types it looks up the
 * registered BluePrintAttribute and template type in TemplateDic by MethodId, creates an instance
 * of the template, binds it to the node as BindObject, and assigns the attribute's cached
 * MethodInfo, which makes the node rebuild its parameter slots. Entry-style nodes attach the
 * template as a component to the GameObject held in the node's first input, while action-style
 * nodes create a plain instance. Templates implementing IResBluePrintCom receive the manager and
 * have their assembly info recorded on it. A failed lookup, a refused entry or an unlisted type
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


using UnityEngine;

namespace ResBluePrint
{
    class BPFactory
    {
        /// <summary>
        /// Keys are matched by MethodId through a linear scan, so when ids are duplicated the first
        /// one found in enumeration order wins.
        /// </summary>
        public Dictionary<BluePrintAttribute, Type> TemplateDic = new Dictionary<BluePrintAttribute, Type>();

        /// <summary>
        /// nodeID, dataNode and manager are passed through as given. Control and util nodes are
        /// built from the id alone, without the manager.
        /// </summary>
        public CBaseBluePrintNode CreateBPNode(string nodeID, string methodID, BluePrintType type, DataNode dataNode = null, BPManager manager = null)
        {
            CBaseBluePrintNode node = null;
            switch (type)
            {
                case BluePrintType.Entry:
                    node = CreateEntryNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.ResExtendEntry:
                    node = CreateResExtendEntryNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.ResEntry:
                    node = CreateResEntryNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.Action:
                    node = CreateActionNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.AsynAction:
                    node = CreateAsyncActionNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.DATA:
                    node = new DataNode(nodeID, manager);
                    break;
                case BluePrintType.Data_Gainer:
                    node = new DataNodeGainer(dataNode, nodeID, manager);
                    break;
                case BluePrintType.Data_Setter:
                    node = new DataNodeSetter(dataNode, nodeID, manager);
                    break;
                case BluePrintType.NodeID_Gainer:
                    node = new DataNodeIDGainer(dataNode, nodeID, manager);
                    break;
                case BluePrintType.Control_IF:
                    node = new IfNode(nodeID);
                    break;
                case BluePrintType.Control_Switch:
                    node = new SwitchNode(nodeID);
                    break;
                case BluePrintType.Control_Sequence:
                    node = new SequenceNode(nodeID);
                    break;
                case BluePrintType.Control_WhileLoop:
                    node = new WhileLoopNode(nodeID);
                    break;
                case BluePrintType.Control_ForLoop:
                    node = new ForLoopNode(nodeID);
                    break;
                case BluePrintType.Util_ArrayListGainer:
                    node = new ArrayListValueGainer(nodeID);
                    break;
                case BluePrintType.Util_HashTableGainer:
                    node = new HashTableValueGainer(nodeID);
                    break;
                case BluePrintType.Data_Control:
                    node = CreateDataControlNode(nodeID, methodID, manager);
                    break;
                // Math and Convert nodes are built exactly like data control nodes, through the
                // same method id lookup.
                case BluePrintType.Math:
                    node = CreateDataControlNode(nodeID, methodID, manager);
                    break;
                case BluePrintType.Convert:
                    node = CreateDataControlNode(nodeID, methodID, manager);
                    break;
                // An unlisted type leaves node null, which callers treat as a failed creation.
                default:
                    break;
            }

            return node;
        }
        /// <summary>
        /// 创建资源内的事件节点
        /// </summary>
        /// <param name="nodeID"></param>
        /// <param name="methodID"></param>
        /// <param name="manager"></param>
        /// <returns></returns>
        private ResEntryNode CreateResEntryNode(string nodeID, string methodID, BPManager manager = null) {
            // The incoming methodID is overwritten, so every resource entry node binds to the
            // template registered under this fixed id.
            methodID = "onupdate";
            ResEntryNode node = new ResEntryNode(nodeID, manager);
            //Find the Attribute according to methodID
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodID);
            if (attribute == null)
            {
                Debug.Log(string.Format("Can`t find method by method:{0}", methodID));
                return null;
            }
            //Find the template class according to methodID
            Type type = this.FindTemplateTypeByMethodID(methodID);
            // Relies on the node's first input holding a GameObject. Unlike the other entry
            // builders, this one sets no context, manager or assembly info.
            object com =  (node.InputParameters[0].ObjectProperty as GameObject).AddComponent(type);
            node.Method = attribute.MethodInfoCache;
            node.BindObject = com;
            return node;
        }

        private CEntryNode CreateEntryNode(string nodeID, string methodID, BPManager manager = null)
        {
            CEntryNode node = new CEntryNode(nodeID, manager);

            //Find the Attribute according to methodID
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodID);
            if (attribute == null)
            {
                Debug.Log(string.Format("Can`t find method by method:{0}", methodID));
                return null;
            }
            // manager is required here. If a plain entry node already uses the same method and
            // that method is OnUpdate, OnStart or OnExit, creation is refused, so a second such
            // entry cannot be created through this path; other events may repeat.
            for (int i = 0; i < manager.BPNodes.Count; i++)
            {
                if (manager.BPNodes[i] is CEntryNode && !(manager.BPNodes[i] is CResExtendEntryNode)
                    && (manager.BPNodes[i] as CEntryNode).Method.Name.Equals(attribute.MethodInfoCache.Name))
                {
                    if (attribute.MethodInfoCache.Name.Equals("OnUpdate")
                        || attribute.MethodInfoCache.Name.Equals("OnStart")
                        || attribute.MethodInfoCache.Name.Equals("OnExit"))
                    {
                        return null;
                    }
                      
                }
            }    
            node.context = attribute.context;
            GameObject gameobject = node.InputParameters[0].ObjectProperty as GameObject;

            //获得模板类型
            Type type = this.FindTemplateTypeByMethodID(methodID);
            object com;

            //判断是否为单例状态
            if (type.GetInterface("ResBluePrint.IPermanentCom") != null && type.IsClass)
            {
                if (manager.SingleInstanceList.ContainsKey(type))
                {
                    com = manager.SingleInstanceList[type];
                }
                else
                {
                    com = gameobject.AddComponent(type);
                    manager.SingleInstanceList.Add(type, (com as IPermanentCom));
                }
            }
            else
            {
                com = gameobject.AddComponent(type);
            }
            // Manager wiring and assembly info are applied whether the component is shared or
            // newly added.
            if(com is IResBluePrintCom) {
                (com as IResBluePrintCom).BPMgr = manager;
                manager.AddMethodAssembleInfo(methodID, (com as IResBluePrintCom).Info);
            }
            
            node.Method = attribute.MethodInfoCache;
            node.BindObject = com;
            return node;
        }

        private CResExtendEntryNode CreateResExtendEntryNode(string nodeID, string methodID, BPManager manager = null)
        {
            // Resource extend entries skip both the duplicate check and the singleton cache, so
            // each one gets its own component.
            CResExtendEntryNode node = new CResExtendEntryNode(nodeID,manager);

            //Find the Attribute according to methodID
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodID);
            if (attribute == null)
            {
                Debug.Log(string.Format("Can`t find method by method:{0}", methodID));
                return null;
            }
            node.context = attribute.context;
            //Find the template class according to methodID
            Type type = this.FindTemplateTypeByMethodID(methodID);
            object com = (node.InputParameters[0].ObjectProperty as GameObject).AddComponent(type);
            if (com is IResBluePrintCom)
            {
                (com as IResBluePrintCom).BPMgr = manager;
                manager.AddMethodAssembleInfo(methodID, (com as IResBluePrintCom).Info);
            }
            node.Method = attribute.MethodInfoCache;
            node.BindObject = com;
            return node;
        }

        private ActionNode CreateActionNode(string nodeID, string methodID, BPManager manager = null)
        {
            ActionNode node = new ActionNode(nodeID);

            //Find the Attribute according to methodID;
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodID);
            //Find the template class according to methodID;
            Type type = this.FindTemplateTypeByMethodID(methodID);
            // Only the template type is null-checked. The attribute comes from a scan over the
            // same entries with the same id test, so it is found whenever the type is.
            if (type == null)
            {
                Debug.Log("Can't Find Template By:" + methodID);
                return null;
            }
            node.context = attribute.context;
            object com;//存储类的对象
                       //判断用户创建的Type类型是否继承了IPermanentCom接口的类，继承了那么该类就是一个单例类，单例类在整个生命周期中只有一个
            if (type.GetInterface("ResBluePrint.IPermanentCom") != null && type.IsClass)
            {
                if (manager.SingleInstanceList.ContainsKey(type))
                {
                    com = manager.SingleInstanceList[type];
                }
                else
                {
                    com = Activator.CreateInstance(type);
                    manager.SingleInstanceList.Add(type, (com as IPermanentCom));
                }
                Debug.Log(string.Format("type.Name:{0},type.com:{1}", type.Name, com));
            }
            else
            {
                com = Activator.CreateInstance(type);
                if (com is IResBluePrintCom)
                {
                    (com as IResBluePrintCom).BPMgr = manager;
                    manager.AddMethodAssembleInfo(methodID, (com as IResBluePrintCom).Info);
                }
            }

            // BindObject is set before Method, and the Method setter rebuilds the node's input
            // slots from the reflected parameters.
            node.BindObject = com;
            node.Method = attribute.MethodInfoCache;
            return node;
        }

        private AsynActionNode CreateAsyncActionNode(string nodeId, string methodId, BPManager manager = null)
        {
            AsynActionNode node = new AsynActionNode(nodeId);

            //Find the Attribute according to methodID
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodId);
            //Find the template class according to methodID
            Type type = this.FindTemplateTypeByMethodID(methodId);
            if (type == null)
            {
                Debug.Log("Can't Find Template By:" + methodId);
                return null;
            }
            node.context = attribute.context;
            // Asynchronous templates are never shared: each node gets a fresh instance, so its
            // FinishedDelegate belongs to this node alone.
            object com = Activator.CreateInstance(type);
            if (com is IResBluePrintCom)
            {
                (com as IResBluePrintCom).BPMgr = manager;
                manager.AddMethodAssembleInfo(methodId, (com as IResBluePrintCom).Info);
            }
            node.BindObject = com;
            node.Method = attribute.MethodInfoCache;

            return node;
        }

        private DataControlNode CreateDataControlNode(string nodeId, string methodId, BPManager manager = null)
        {
            DataControlNode node = new DataControlNode(nodeId, manager);

            //Find the Attribute according to methodID
            BluePrintAttribute attribute = this.FindBPAttributeByMethodID(methodId);
            //Find the template class according to methodID
            Type type = this.FindTemplateTypeByMethodID(methodId);
            if (type == null)
            {
                Debug.Log("Can't Find Template By:" + methodId);
                return null;
            }
            node.context = attribute.context;
            // Data control, math and convert nodes likewise get a fresh instance every time.
            object com = Activator.CreateInstance(type);
            if (com is IResBluePrintCom)
            {
                (com as IResBluePrintCom).BPMgr = manager;
                manager.AddMethodAssembleInfo(methodId, (com as IResBluePrintCom).Info);
            }
            node.BindObject = com;
            node.Method = attribute.MethodInfoCache;

            return node;
        }

        private Type FindTemplateTypeByMethodID(string methodID)
        {
            // Linear scan using ordinal string equality, so ids are case-sensitive; returns null
            // when no key matches.
            foreach(KeyValuePair<BluePrintAttribute,Type> keyvalue in this.TemplateDic)
            {
                if (keyvalue.Key.MethodId == methodID)
                {
                    return keyvalue.Value;
                }
            }
            return null;
        }

        private BluePrintAttribute FindBPAttributeByMethodID(string methodID)
        {
            // Same scan as the type lookup, but returns the key instead of the value.
            foreach (KeyValuePair<BluePrintAttribute, Type> keyvalue in this.TemplateDic)
            {
                if (keyvalue.Key.MethodId == methodID)
                {
                    return keyvalue.Key;
                }
            }
            return null;
        }

    }
}
