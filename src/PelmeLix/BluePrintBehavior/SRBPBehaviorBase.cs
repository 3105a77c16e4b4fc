using ResBluePrint;
using UnityEngine;
namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// 业务蓝图基类
    /// </summary>
    public abstract class SRBPBehaviorBase : IBluePrintCom, INextNode
    {
        /// <summary>
        /// 输出数据
        /// </summary>
        public virtual COutputProperty OutData { get; set; }
        /// <summary>
        /// 输入数据
        /// </summary>
        public virtual CInputProperty InputData { get; set ; }
        /// <summary>
        /// 下一个节点
        /// </summary>
        public virtual CBaseBluePrintNode nextNode { get; set ; }
    }
}
