/*
 * Holds shared tag strings, a scene-object interaction callback type, and enums for comparison and
 * value-change operators.
 */
namespace PelmeLix
{
    public static class TagManager
    {
        public const string PATH = "Path";

        public const string TerrainIntractactivData = "TerrainIntractactivData";
    }

    public delegate void ScenesObjectInteractiveCallBack(ScenesObject target);

    /// <summary>
    /// 联动关系条件对比方式
    /// </summary>
    public enum SRCompareType
    {
        /// <summary>
        /// Values are explicit, starting at 0 with NOEQUAL, so the stored numbers stay fixed even
        /// if members are reordered.
        /// </summary>
        NOEQUAL = 0,
        EQUAL = 1,
        GREATE = 2,
        LESS = 3
    }

    /// <summary>
    /// 联动关系数据变化类型
    /// </summary>
    public enum SRComputeType
    {
        ADD = 0,
        MINUS,
        EQUAL
    }
}
