/*
 * Shares a DataNode's COutputProperty instance, taken at construction, so later writes to it show
 * through. A null node gives null Data.
 */
namespace ResBluePrint
{
    public class DataNodeGainer : CBaseBluePrintNode, IBluePrintData
    {
        public DataNode Reference;
        public COutputProperty Data { get; set; }

        public DataNodeGainer(DataNode dataNode, string nodeGuid,BPManager bpMng) : base(nodeGuid)
        {
            type = BluePrintType.Data_Gainer;
            Reference = dataNode;
            Data = dataNode?.Data;
            this.bpManager = bpMng;
        }
    }
}
