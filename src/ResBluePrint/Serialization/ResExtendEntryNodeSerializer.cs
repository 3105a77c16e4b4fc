/*
 * Serializes a CResExtendEntryNode as its method id, input and output arrays and next-node id, and
 * on load merges the saved inputs into the existing node's parameter list by position. Empty
 * parameter lists and a missing next node are left null in the data.
 */
using System.Collections.Generic;

namespace ResBluePrint
{
    class ResExtendEntryNodeSerializer : BaseBPNodeSerializer
    {
        public ResExtendEntryNodeSerializer(BPManager manager) : base(manager)
        {
        }

        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            CResExtendEntryNode resNode = node as CResExtendEntryNode;
            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(resNode.Method).MethodId;
            if (resNode.InputParameters.Count > 0)
            {
                data.inputParams = CInputProperties2Array(resNode.InputParameters);
            }

            if (resNode.OutputParameters.Count > 0)
            {
                data.outputParams = COutPutProperties2Array(resNode.OutputParameters);
            }

            if (resNode.nextNode != null)
            {
                data.nextNodeID = resNode.nextNode.NodeId;
            }
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            CBaseBluePrintNode bpNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID);
            CResExtendEntryNode resEx = bpNode as CResExtendEntryNode;
            // Restores the MethodInfo from the saved method id through BPAttributeCache.
            resEx.Method = BPAttributeCache.Instance.GetBPAttributeBymethodID(data.mehtodID).MethodInfoCache;
            if (data.nextNodeID != null)
            {
                resEx.nextNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nextNodeID);
            }
            List<CInputProperty> listInputParams = Array2CInputProperties(data.inputParams);
            // Walks the node's current parameters and replaces only those that have a saved entry
            // at the same index, so four current and two saved parameters change indexes 0 and 1
            // only.
            for (int i = 0; i < resEx.InputParameters.Count; i++)
            {
                if (listInputParams.Count > i)
                {
                    CInputProperty property = listInputParams[i];
                    if (i == 0)
                    {
                        // Index 0 ignores the saved value and copies the first input of the node
                        // with the same id in the manager's serializer node list, if such a node
                        // is there.
                        CBaseBluePrintNode node = bpManager.Serializer.BPnodes.Find(x => x.NodeId == resEx.NodeId);
                        if (node != null)
                        {
                            resEx.InputParameters[0] = node.InputParameters[0];
                        }
                    }
                    else
                    {
                        // Later indexes take the saved value but keep the current OriginalObject
                        // and OriginalType.
                        property.OriginalObject = resEx.InputParameters[i].OriginalObject;
                        property.OriginalType = resEx.InputParameters[i].OriginalType;
                        resEx.InputParameters[i] = property;
                    }
                }
            }
            return resEx;
        }
    }
}
