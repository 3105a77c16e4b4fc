/*
 * Duplicates a blueprint node inside a manager. GetCopyNode turns the original into a BPNodeData
 * through the serializer for its type. It then creates a fresh node of the same type and method
 * through BPManager.CreateBPNode, which also adds the node to the manager's list. SetBPNode hands
 * that data to the matching serializer's GetNode and then re-links data reference nodes. These
 * calls must run in that order after construction, because SetBPNode reads the data and the copy
 * made by GetCopyNode. BluePrintAttributeData is a node id and value pair mapped to JSON under the
 * given property names.
 */
using UnityEngine;

namespace ResBluePrint
{   /*蓝图节点拷贝类，只拷贝数据，具体的小组件需要指向node进行添加*/
    public class BluePrintAttributeData
    {
        [Newtonsoft.Json.JsonProperty("NodeId")]
        public string NodeId;

        [Newtonsoft.Json.JsonProperty("value")]
        public object value;
    }

    public class BPNodeCopy
    {
        /*包含一个拷贝函数，能够有针对性的拷贝*/
        private CBaseBluePrintNode m_OriNode;
        private CBaseBluePrintNode m_CopyNode;
        private BPNodeData m_NodeData;

        private BPManager manager;
        
        /// <summary>
        /// manager is effectively required: Init may read its node list, and the copy is created
        /// through it.
        /// </summary>
        public BPNodeCopy(CBaseBluePrintNode node, BPManager manager = null)
        {
            this.m_OriNode = node;
            this.manager = manager;
            Init();
        }
        /// <summary>
        /// 数据拷贝接口
        /// </summary>
        public void GetCopyNode()
        {
            // Takes a snapshot of the original's values; calling this again takes a new snapshot
            // and creates another node.
            m_NodeData = GetNodeData(m_OriNode);
            m_CopyNode = this.CreateCopyNode(m_NodeData);

        }

        /// <summary>
        /// 根据数据来写节点
        /// </summary>
        public void SetBPNode()
        {
            // Each serializer writes the stored values back. Math, Convert and util types have no
            // case here, so nothing is written for them.
            switch (m_NodeData.type)
            {
                case BluePrintType.ResEntry:
                    {
                        new ResEntryNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.ResExtendEntry:
                    {
                        new ResExtendEntryNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.Entry:
                    {
                        new EntryNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.Action:
                    {
                        new ActionNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.AsynAction:
                    {
                        new AsynActionNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.DATA:
                    {
                        new DATANodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.Data_Gainer:
                    {
                        new DataNodeGainerSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.Data_Setter:
                    {
                        new DataNodeSetterSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.NodeID_Gainer:
                    {
                        new NodeIDGainerSerializer(manager).GetNode(m_NodeData);
                        break;
                    }

                case BluePrintType.Data_Control:
                    {
                        new DataControlSerializer(manager).GetNode(m_NodeData);
                        break;
                    }
                case BluePrintType.Control_IF:
                case BluePrintType.Control_WhileLoop:
                case BluePrintType.Control_ForLoop:
                case BluePrintType.Control_Switch:
                case BluePrintType.Control_Sequence:
                    {
                        new ControlNodeSerializer(manager).GetNode(m_NodeData);
                        break;
                    }

                default:
                    break;
            }
            // Reference nodes are re-linked after the values are written. Gainer and setter copies
            // take their referenced node's Data, or null when there is no reference, and the node
            // id gainer stores the referenced node's id.
            switch (m_NodeData.type)
            {
                case BluePrintType.Data_Gainer:
                    {
                        DataNodeGainer node = m_CopyNode as DataNodeGainer;
                        node.Data = node.Reference?.Data;
                        break;
                    }
                case BluePrintType.Data_Setter:
                    {
                        DataNodeSetter node = m_CopyNode as DataNodeSetter;
                        node.Data = node.Reference?.Data;
                        break;
                    }
                case BluePrintType.NodeID_Gainer:
                    {
                        DataNodeIDGainer node = m_CopyNode as DataNodeIDGainer;
                        node.Data.ObjectProperty = node.Reference?.NodeId;
                        break;
                    }
                default:
                    break;
            }

        }
        private CBaseBluePrintNode CreateCopyNode(BPNodeData data)
        {
            // The copy must be creatable: CreateBPNode returns null, for example, when a second
            // OnStart, OnUpdate or OnExit entry is refused, and a null node cannot be read below.
            CBaseBluePrintNode node = this.manager.CreateBPNode(data.type, data.mehtodID);
            // The data now carries the copy's id instead of the original's, and this is the data
            // SetBPNode passes on.
            data.nodeID = node.NodeId;
            node.context = data.context;
            return node;
        }

        private void Init()
        {
            // The cache's node list is set only once, so it stays bound to the first manager that
            // copies a node. The template dictionary is refreshed on every construction whenever
            // the pool has one.
            if (BPAttributeCache.Instance.BPNodes == null)
            {
                BPAttributeCache.Instance.BPNodes = this.manager.BPNodes;
            }
            if (BluePrintManagerPool.Instance.TemplateDic != null)
            {
                BPAttributeCache.Instance.TemplateDic = BluePrintManagerPool.Instance.TemplateDic;
            }
        }

        private BPNodeData GetNodeData(CBaseBluePrintNode node)
        {
            BPNodeData data = null;
            switch (node.type)
            {
                case BluePrintType.ResExtendEntry:
                    {
                        data = new ResExtendEntryNodeSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.ResEntry:
                    {
                        data = new ResEntryNodeSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.Entry:
                    {
                        data = new EntryNodeSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.Action:
                    {
                        data = new ActionNodeSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.AsynAction:
                    {
                        data = new AsynActionNodeSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.DATA:
                    {
                        // The DATA serializer is built without a manager, unlike all the others
                        // here.
                        data = new DATANodeSerializer(null).GetData(node);
                        break;
                    }
                case BluePrintType.Data_Gainer:
                    {
                        data = new DataNodeGainerSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.Data_Setter:
                    {
                        data = new DataNodeSetterSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.NodeID_Gainer:
                    {
                        data = new NodeIDGainerSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.Data_Control:
                    {
                        data = new DataControlSerializer(manager).GetData(node);
                        break;
                    }
                case BluePrintType.Control_IF:
                case BluePrintType.Control_WhileLoop:
                case BluePrintType.Control_ForLoop:
                case BluePrintType.Control_Switch:
                case BluePrintType.Control_Sequence:
                    {
                        data = new ControlNodeSerializer(manager).GetData(node);
                        break;
                    }
                // Unlisted types return null data.
                default:
                    break;
            }
            return data;
        }

        /// <summary>
        /// Exposes the snapshot so it can be read or replaced before SetBPNode runs.
        /// </summary>
        public BPNodeData CopyNodeData
        {
            get
            {
                return m_NodeData;
            }
            set
            {
                m_NodeData = value;
            }
        }
        /// <summary>
        /// Holds the node created by GetCopyNode; it is null before that call.
        /// </summary>
        public CBaseBluePrintNode CopyNode
        {
            get
            {
                return m_CopyNode;
            }
            set
            {
                m_CopyNode = value;
            }
        }

    }
}
