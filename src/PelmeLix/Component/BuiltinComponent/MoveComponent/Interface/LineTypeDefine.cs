/*
 * Holds the line type name strings; BezierCurve's value equals its name.
 */
namespace PelmeLix
{
    public static class LineTypeDefine
    {
        public const string BezierCurve = "BezierCurve";
    }
}
