
/*
 * Converts a DataNodeIDGainer to and from BPNodeData, storing its reference node's id as the only
 * input parameter and its Data as the only output parameter.
 */
namespace ResBluePrint
{
    class NodeIDGainerSerializer : BaseBPNodeSerializer
    {
        public NodeIDGainerSerializer(BPManager manager) : base(manager)
        {
        }
        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;

            DataNodeIDGainer dataGain = node as DataNodeIDGainer;
            data.inputParams = new object[] { dataGain.Reference.NodeId };
            data.outputParams = COutPutProperties2Array(new COutputProperty[] { dataGain.Data });
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            // The node instance must already be registered in BPAttributeCache under data.nodeID;
            // only its reference, looked up by the saved id, and its Data are restored.
            DataNodeIDGainer bpNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataNodeIDGainer;
            //获取输入参数了
            string refID = data.inputParams[0] as string;
            bpNode.Reference = BPAttributeCache.Instance.GetNodeByNodeID(refID) as DataNode;
            bpNode.Data = Array2COutputProperties(data.outputParams)[0];
            return bpNode;
        }
    }
}
