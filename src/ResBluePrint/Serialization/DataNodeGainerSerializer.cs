/*
 * Saves a data-getter node as its id, its type, a one-element input array holding the referenced
 * DataNode's id, and its Data output. GetNode resolves that id back to the DataNode and takes the
 * first saved output as Data.
 */
namespace  ResBluePrint
{
    class DataNodeGainerSerializer : BaseBPNodeSerializer
    {
        public DataNodeGainerSerializer(BPManager manager) : base(manager)
        {
        }
        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            DataNodeGainer dni = node as DataNodeGainer;
            // The reference is stored as a bare id, not through the input helpers. Reference must
            // be set, because its NodeId is read here.
            data.inputParams = new object[1] { dni.Reference.NodeId };
            data.outputParams = COutPutProperties2Array(dni.Data);

            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            DataNodeGainer dni = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataNodeGainer;
            string dataNodeId = data.inputParams[0] as string;
            dni.Reference = BPAttributeCache.Instance.GetNodeByNodeID(dataNodeId) as DataNode;
            dni.Data = Array2COutputProperties(data.outputParams)[0];
            return dni;
        }
    }

}
