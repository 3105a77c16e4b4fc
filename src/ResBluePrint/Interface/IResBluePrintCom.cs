namespace ResBluePrint
{
    /// <summary>  资源蓝图接口 </summary>
    public interface IResBluePrintCom : IBluePrintCom
    {
        /// <summary> 资源蓝图的管理队列 </summary>
        BPManager BPMgr { get; set; }

        /// <summary>
        /// Free-form text carried with the component.
        /// </summary>
        string Info { get; set; }
    }
}
