/*
 * Runs each linked output in list order, skipping entries with no link; an empty list does
 * nothing.
 */
using System.Collections.Generic;

namespace ResBluePrint
{
    public class SequenceNode : CBaseBluePrintNode
    {
        public List<COutputProperty> OutputNodeList;
        public SequenceNode(string nodeGuid) : base(nodeGuid)
        {
            this.type = BluePrintType.Control_Sequence;
            OutputNodeList = new List<COutputProperty>();
        }

        public override void Process()
        {
            // Each Process call returns before the next entry starts, so later outputs see the
            // effects of earlier ones.
            for (int i = 0; i < OutputNodeList.Count; i++)
            {
                var outputNode = OutputNodeList[i];
                if (outputNode.LinkedObject != null)
                {
                    outputNode.LinkedObject.Process();
                }
            }
        }
    }
}
