namespace SRAIPlanner
{
    /// <summary>
    /// 操作行为状态枚举
    /// </summary>
    public enum OperationalActionStatus
    {
        /// <summary>
        /// The members have no explicit values, so reordering them changes their integers.
        /// InProgress is 0, which makes a default-initialised status read as in progress rather
        /// than completed or no longer valid.
        /// </summary>
        InProgress,
        NoLongerValid,
        Completed,
    }

    /// <summary>
    /// 操作行为接口
    /// </summary>
    public interface ISROperationalAction
    {
        /// <summary>
        /// 行为名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 初始化，在行为被创建后被调用
        /// </summary>
        /// <param name="agent">行为对应的角色代理</param>
        void Init(ISRBaseAgent agent);

        /// <summary>
        /// 行为开始
        /// </summary>
        /// <param name="agent">行为对应的角色代理</param>
        void Begin(ISRBaseAgent agent);

        /// <summary>
        /// 行为继续，行为被暂停后继续执行被调用
        /// </summary>
        /// <param name="agent">行为对应的角色代理</param>
        void Continue(ISRBaseAgent agent);

        /// <summary>
        /// 行为结束
        /// </summary>
        /// <param name="agent">行为对应的角色代理</param>
        void End(ISRBaseAgent agent);

        /// <summary>
        /// 设置行为状态
        /// </summary>
        /// <param name="status">行为状态</param>
        void SetStatus(OperationalActionStatus status);

        /// <summary>
        /// 获取当前行为状态
        /// </summary>
        /// <returns></returns>
        OperationalActionStatus Status();

        /// <summary>
        /// 行为删除，当行为从行为集中被移除之前被调用
        /// </summary>
        void Destroy();
    }
}
