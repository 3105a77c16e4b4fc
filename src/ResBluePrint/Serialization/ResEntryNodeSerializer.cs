/*
 * Serializes a ResEntryNode with a fixed layout: inputs are startPath, endPath, then the node's
 * own input parameters, and outputs are startNode, updateNode, endNode and Data. GetNode reads the
 * same positions back, so the two methods must change together.
 */
using System.Collections.Generic;
using Autofac;

namespace ResBluePrint
{
    class ResEntryNodeSerializer : BaseBPNodeSerializer
    {
        public ResEntryNodeSerializer(BPManager manager) : base(manager)
        {
        }
        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            if (node == null)
            {
                return null;
            }
            BPNodeData data = new BPNodeData { nodeID = node.NodeId, type = node.type };
            ResEntryNode resNode = node as ResEntryNode;

            // Stores the method id from BPAttributeCache rather than the MethodInfo itself.
            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(resNode.Method).MethodId;
            List<CInputProperty> inputs = new List<CInputProperty>();
            inputs.Add(resNode.startPath);
            inputs.Add(resNode.endPath);
            inputs.AddRange(node.InputParameters);
            data.inputParams = CInputProperties2Array(inputs);
            List<COutputProperty> outputs = new List<COutputProperty>();
            outputs.Add(resNode.startNode);
            outputs.Add(resNode.updateNode);
            outputs.Add(resNode.endNode);
            outputs.Add(resNode.Data);
            data.outputParams = COutPutProperties2Array(outputs);
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            if (data == null)
            {
                return null;
            }
            ResEntryNode bpNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as ResEntryNode;

            // With no saved inputs the cached node is returned as it stands, outputs included.
            if (data.inputParams == null) return bpNode;
            List<CInputProperty> inputParams = Array2CInputProperties(data.inputParams);
            bpNode.startPath = inputParams[0];
            bpNode.endPath = inputParams[1];
            // Removing index 0 twice drops startPath and endPath and leaves only the node's own
            // parameters, so five saved inputs leave three.
            inputParams.RemoveAt(0);
            inputParams.RemoveAt(0);
            bpNode.InputParameters = inputParams;
            List<COutputProperty> outputs = Array2COutputProperties(data.outputParams);
            // Any output count other than four leaves the outputs unlinked and unassigned,
            // although the inputs have already been restored.
            if (outputs.Count != 4)
                return bpNode;
            //链接连线
            for (int i = 0; i < outputs.Count; i++)
            {
                // Each output's ObjectProperty holds the id of the linked node, which is resolved
                // through the cache, so linked nodes must be registered before this runs.
                outputs[i].LinkedObject = BPAttributeCache.Instance.GetNodeByNodeID(outputs[i].ObjectProperty.ToString());
            }
            bpNode.startNode = outputs[0];
            bpNode.updateNode = outputs[1];
            bpNode.endNode = outputs[2];
            bpNode.Data = outputs[3];
            return bpNode;
        }
    }
}
