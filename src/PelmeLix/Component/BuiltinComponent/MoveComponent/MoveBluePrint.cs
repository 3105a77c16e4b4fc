using ResBluePrint;
namespace PelmeLix
{
    /// <summary>
    /// Blueprint node for the move component. nextNode holds the node that follows it.
    /// </summary>
    public class MoveBluePrint : IBluePrintCom, INextNode
    {
        public CBaseBluePrintNode nextNode { get; set; }
    }
}
