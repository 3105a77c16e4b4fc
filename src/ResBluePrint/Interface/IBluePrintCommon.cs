namespace ResBluePrint
{
    /// <summary>
    /// 蓝图编辑器相关
    /// </summary>
    public interface IBluePrintData
    {
        /// <summary>
        /// 输出数据
        /// </summary>
        COutputProperty Data { get; set; }
    }

    /// <summary>
    /// 用于蓝图执行的时候，指向下一个节点
    /// </summary>
    public interface INextNode
    {
        /// <summary> 当前蓝图起始节点 </summary>
        CBaseBluePrintNode nextNode { get; set; }
    }
}
