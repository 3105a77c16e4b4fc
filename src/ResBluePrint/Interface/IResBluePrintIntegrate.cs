/*
 * Two small contracts: one carries a BPManager, and the other a CustomFinished callback.
 */
namespace ResBluePrint
{
    public  interface INodeManager 
    {
        BPManager BpManager { get; set; }
    }

    public  interface IBluePrintAsyn
    {
        CustomFinished FinishedDelegate { get; set; }
    }
}
