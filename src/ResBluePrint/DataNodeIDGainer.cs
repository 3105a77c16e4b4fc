namespace ResBluePrint
{
    public class DataNodeIDGainer : CBaseBluePrintNode, IBluePrintData
    {
        public DataNode Refence;
        public COutputProperty Data { get; set; }
        public DataNodeIDGainer(DataNode dataNode, string nodeGuid,BPManager bpMng) : base(nodeGuid)
        {
            type = BluePrintType.NodeID_Gainer;
            Refence = dataNode;
            Data = new COutputProperty();
            Data.ObjectProperty = Refence?.NodeId;
            this.bpManager = bpMng;
        }
    }
}
