/*
 * Internal contract that converts between runtime blueprint nodes and their BPNodeData, in both
 * directions.
 */
namespace ResBluePrint
{
    internal interface IBPNodeSerializer
    {
        CBaseBluePrintNode GetNode(BPNodeData data);
        BPNodeData GetData(CBaseBluePrintNode node);
    }
}
