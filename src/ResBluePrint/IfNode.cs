/*
 * Routes execution to TrueNode or FalseNode from a boolean Condition, which defaults to false. At
 * most one branch runs per Process.
 */
namespace ResBluePrint
{
    public class IfNode : CBaseBluePrintNode
    {
        public CInputProperty Condition;
        /// <summary>
        /// 输出节点
        /// </summary>
        public CBaseBluePrintNode TrueNode;

        /// <summary>
        /// 输出节点
        /// </summary>
        public CBaseBluePrintNode FalseNode;
        public IfNode(string nodeGuid) : base(nodeGuid)
        {
            type = BluePrintType.Control_IF;
            Condition =new CInputProperty()
            {
                ObjectProperty = false
            };
        }

        public override void Process()
        {
            // Condition must hold a bool for the casts to succeed. A null condition runs neither
            // branch, and a missing branch node makes that outcome do nothing.
            if (Condition.ObjectProperty != null && ((bool)Condition.ObjectProperty))
            {
                if (TrueNode != null)
                    TrueNode.Process();
            }
            else if (Condition.ObjectProperty != null && !(bool)Condition.ObjectProperty)
            {
                if (FalseNode != null)
                    FalseNode.Process();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            Condition = null;
        }
    }
}
