/*
 * Lists easing curves: Unset, Linear, then Sine, Quad, Cubic, Quart, Quint, Expo and Circ, each in
 * In, Out and InOut forms. Unset is first, so it is the default value 0.
 */
namespace PelmeLix
{
    /// <summary>
    /// 缓动类型
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc
    }
}
