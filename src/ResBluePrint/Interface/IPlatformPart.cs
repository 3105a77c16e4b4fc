namespace ResBluePrint
{
    /// <summary>
    /// 蓝图上下文接口
    /// </summary>
    public  interface IPlatformPart
    {
        /// <summary>
        /// 蓝图上下文类型
        /// </summary>
        PlantformType PlantformType { get; set; }
    }
}
