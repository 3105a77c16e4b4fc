namespace PelmeLix
{
    /// <summary>
    /// RPG控制器默认配置接口
    /// </summary>
    public interface ISRRPGControllerDefaultConfig
    {
        /// <summary>
        /// 配置名称
        /// </summary>
        string ConfigName { get; set; }

        /// <summary>
        /// 获取状态配置
        /// </summary>
        /// <returns></returns>
        RpgAnimatorStateInfo GetStateConfig();

        /// <summary>
        /// 获取状态转移配置
        /// </summary>
        /// <returns></returns>
        RpgStateTransitionInfo GetStateTransitionConfig();

        /// <summary>
        /// 获取参数配置
        /// </summary>
        /// <returns></returns>
        SRParamManagerInfo GetParamManagerConfig();

        /// <summary>
        /// 获取输入轴配置
        /// </summary>
        /// <returns></returns>
        RpgPlayerInputAxisInfo GetInputAxisConfig();
    }
}
