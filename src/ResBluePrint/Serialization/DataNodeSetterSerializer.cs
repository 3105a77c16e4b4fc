/*
 * Saves a data-setter node with a fixed two-slot input array, its Data output, the input value and
 * its next node id, then restores them into the registered instance. Slot 0 holds the input value
 * or link, and slot 1 holds the referenced DataNode's id.
 */
using UnityEngine;

namespace  ResBluePrint
{
    class DataNodeSetterSerializer : BaseBPNodeSerializer
    {
        public DataNodeSetterSerializer(BPManager manager) : base(manager)
        {
        }

        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            DataNodeSetter nodeSetter = node as DataNodeSetter;
            // The order is fixed: slot 0 is InputData and slot 1 is a temporary property holding
            // Reference's id. GetNode reads both back by these positions.
            data.inputParams = CInputProperties2Array(nodeSetter.InputData, new CInputProperty() { ObjectProperty = nodeSetter.Reference.NodeId });
            data.outputParams = COutPutProperties2Array(nodeSetter.Data);
            // A GameObject input is not copied into value, since only its guid in slot 0 can be
            // stored.
            if (!(nodeSetter.InputData.ObjectProperty is GameObject))
            {
                data.value = nodeSetter.InputData.ObjectProperty;
            }
           
            if (nodeSetter.nextNode != null)
            {
                data.nextNodeID = nodeSetter.nextNode.NodeId;
            }
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            DataNodeSetter nodeSetter = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataNodeSetter;
            string inputNodeId = data.inputParams[0] as string;
            string refNodeId = data.inputParams[1] as string;
            nodeSetter.Reference  = BPAttributeCache.Instance.GetNodeByNodeID(refNodeId) as DataNode;
            nodeSetter.Data = Array2COutputProperties(data.outputParams)[0];
            // This check uses the type of the live InputData value, not the saved one.
            if (!(nodeSetter.InputData.ObjectProperty is GameObject))
            {
                nodeSetter.InputData.ObjectProperty = data.value;
            }

            if (data.nextNodeID != null)
            {
                nodeSetter.nextNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nextNodeID);
            }
            // The input link is restored only when slot 0 matches the GUID pattern, so it depends
            // on linked node ids having that form.
            if (IsValidGuid(inputNodeId))
            {
                nodeSetter.InputData.LinkedObject = BPAttributeCache.Instance.GetNodeByNodeID(inputNodeId);
            }
            return nodeSetter;
        }
    }

}
