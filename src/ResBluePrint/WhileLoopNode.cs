/*
 * Repeats the loop body while Condition is true, then runs the completed node once.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class WhileLoopNode : CBaseBluePrintNode
    {
        public CInputProperty Condition;
        /// <summary>
        /// 循环体主体
        /// </summary>
        public CBaseBluePrintNode LoopBodyNode;
        /// <summary>
        /// 循环体完成后输出的节点
        /// </summary>
        public CBaseBluePrintNode CompletedNode;
        /// <summary>
        /// Caps iterations at 50 per Process, so a condition the body never clears ends the loop
        /// after 50 runs of the body.
        /// </summary>
        readonly int MaxLoopCount = 50;
        public WhileLoopNode(string nodeGuid) : base(nodeGuid)
        {
            type = BluePrintType.Control_WhileLoop;
            Condition = new CInputProperty()
            {
                ObjectProperty = false
            };
        }

        public override void Process()
        {
            // Condition is re-read before each pass and must hold a bool. The body has to change
            // it for the loop to stop early.
            for (int i = 0; ((bool)Condition.ObjectProperty) && LoopBodyNode != null && i < MaxLoopCount; i++)
            {
                LoopBodyNode.Process();
            }
            if (CompletedNode != null)
                CompletedNode.Process();
        }

        public override void Destroy()
        {
            base.Destroy();
            Condition = null;
        } 
    }
}
