namespace PelmeLix
{
    /// <summary>
    /// 移动模式
    /// </summary>
    public enum MoveTypeState
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        Editor,
        /// <summary>
        /// 目标点跟随模式
        /// </summary>
        TargetVector
    }
}
