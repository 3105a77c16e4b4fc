/*
 * Runs the loop body node Count times, then runs the completed node once. Both are direct node
 * links, not output slots.
 */
using System;

namespace ResBluePrint
{
    public class ForLoopNode : CBaseBluePrintNode
    {
        public CInputProperty Count;
        /// <summary>
        /// 输出节点字段
        /// </summary>
        public CBaseBluePrintNode LoopBodyNode;
        /// <summary>
        /// 循环体完成后输出的节点
        /// </summary>
        public CBaseBluePrintNode CompletedNode;
        public ForLoopNode(string nodeGuid) : base(nodeGuid)
        {
            type = BluePrintType.Control_ForLoop;
            Count = new CInputProperty()
            {
                ObjectProperty = 0
            };
        }

        public override void Process()
        {
            // Convert.ToInt32 accepts numbers and numeric strings, so "3" runs the body three
            // times. A zero or negative count skips the body but still runs CompletedNode.
            int count = Convert.ToInt32(Count.ObjectProperty);
            for (int i = 0; i < count; i++)
            {
                if (LoopBodyNode != null)
                    LoopBodyNode.Process();
            }

            if (CompletedNode != null)
                CompletedNode.Process();
        }

        public override void Destroy()
        {
            base.Destroy();
            Count = null;
        }
    }
}
