/*
 * Outputs the node id of a referenced DataNode, fixed at construction. With no reference, the
 * output value is null.
 */
namespace ResBluePrint
{
    public class DataNodeIDGainer : CBaseBluePrintNode, IBluePrintData
    {
        public DataNode Reference;
        public COutputProperty Data { get; set; }
        public DataNodeIDGainer(DataNode dataNode, string nodeGuid,BPManager bpMng) : base(nodeGuid)
        {
            type = BluePrintType.NodeID_Gainer;
            Reference = dataNode;
            Data = new COutputProperty();
            Data.ObjectProperty = Reference?.NodeId;
            this.bpManager = bpMng;
        }
    }
}
