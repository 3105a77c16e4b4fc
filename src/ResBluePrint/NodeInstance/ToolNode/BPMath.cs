/*
 * Stateless math nodes: int and float arithmetic, trigonometry, rounding, interpolation and
 * power-of-two helpers. Most wrap System.Math, casting its double results to float, or call
 * UnityEngine.Mathf directly. Only the two division nodes and CreateRandom check their inputs. The
 * others pass through NaN or infinities as the wrapped function gives them. The one piece of state
 * is a static Random that every instance shares.
 */
using System;
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 数学运算类
    /// </summary>
    public class BPMath : IBluePrintCom, IBluePrintMath
    {
        public string bpMngGuid { get; set; }
        /// <summary>
        /// One static generator for all instances, so nodes created in the same moment do not get
        /// equal seeds and repeat the same sequence.
        /// </summary>
        private static readonly System.Random random = new System.Random();

        [BluePrintAttribute("IntAddInt", "intaddint", BPContextType.BothSides, CodeComments = "A+B")]
        public int IntAddInt(int A = 0, int B = 0)
        {
            // In an unchecked context int.MaxValue + 1 wraps to int.MinValue. The same goes for
            // the subtract and multiply nodes.
            return A + B;
        }

        [BluePrintAttribute("FloatAddFloat", "floataddfloat", BPContextType.BothSides, CodeComments = "A+B")]
        public float FloatAddFloat(float A = 0, float B = 0)
        {
            return A + B;
        }
        [BluePrintAttribute("IntSubtractInt", "intsubtractint", BPContextType.BothSides, CodeComments = "A-B")]
        public int IntSubtractInt(int A = 0, int B = 0)
        {
            return A - B;
        }
        [BluePrintAttribute("FloatSubtractFloat", "floatSubtractfloat", BPContextType.BothSides, CodeComments = "A-B")]
        public float FloatSubtractFloat(float A = 0, float B = 0)
        {
            return A - B;
        }

        [BluePrintAttribute("IntMultiplyInt", "intmultiplyint", BPContextType.BothSides, CodeComments = "A*B")]
        public int IntMultiplyInt(int A = 0, int B = 0)
        {
            return A * B;
        }

        [BluePrintAttribute("FloatMultiplyFloat", "floatmultiplyfloat", BPContextType.BothSides, CodeComments = "A*B")]
        public float FloatMultiplyFloat(float A = 0, float B = 0)
        {
            return A * B;
        }

        [BluePrintAttribute("IntDivideInt", "intdivideint", BPContextType.BothSides, CodeComments = "A/B")]
        public float IntDivideInt(int A = 0, int B = 1)
        {
            // Division by zero logs an error and returns 0, not an exception.
            if (B == 0)
            {
                Debug.LogError("除数不能为零");
                return 0;
            }

            // A is cast to float first, so 7 / 2 gives 3.5, not the int result 3.
            return (float)A / B;
        }

        [BluePrintAttribute("FloatDivideFloat", "floatdividefloat", BPContextType.BothSides, CodeComments = "A/B")]
        public float FloatDivideFloat(float A = 0, float B = 1)
        {
            // Only an exact zero is rejected; a tiny divisor such as 1e-30 still divides and can
            // give a huge or infinite result.
            if (B == 0f)
            {
                Debug.LogError("除数不能为零");
                return 0;
            }

            return A / B;
        }

        [BluePrintAttribute("BPSin", "bpsin", BPContextType.BothSides, CodeComments = "正弦运算")]
        public float BPSin(float f)
        {
            // The trig nodes take and return radians, e.g. BPSin(π/2) = 1, so degrees must be
            // converted first.
            return (float)Math.Sin(f);
        }

        [BluePrintAttribute("BPCos", "bpcos", BPContextType.BothSides, CodeComments = "余弦运算")]
        public float BPCos(float f)
        {
            return (float)Math.Cos(f);
        }

        [BluePrintAttribute("BPTan", "bptan", BPContextType.BothSides, CodeComments = "正切运算")]
        public float BPTan(float f)
        {
            return (float)Math.Tan(f);
        }

        [BluePrintAttribute("BPAsin", "bpasin", BPContextType.BothSides, CodeComments = "反正弦运算")]
        public float BPAsin(float f)
        {
            // Inputs outside -1 to 1 give NaN, for Asin as for Acos.
            return (float)Math.Asin(f);
        }

        [BluePrintAttribute("BPAcos", "bpacos", BPContextType.BothSides, CodeComments = "反余弦运算")]
        public float BPAcos(float f)
        {
            return (float)Math.Acos(f);
        }

        [BluePrintAttribute("BPAtan", "bpatan", BPContextType.BothSides, CodeComments = "反正切运算")]
        public float BPAtan(float f)
        {
            return (float)Math.Atan(f);
        }

        [BluePrintAttribute("BPAtan2", "bpatan2", BPContextType.BothSides, CodeComments = "反正切运算")]
        public float BPAtan2(float y, float x)
        {
            // Unlike BPAtan, Atan2 uses both signs to pick the quadrant, e.g. (1, -1) gives 3π/4,
            // not -π/4.
            return (float)Math.Atan2(y, x);
        }

        [BluePrintAttribute("BPSqurt", "bpsqurt", BPContextType.BothSides, CodeComments = "求平方根")]
        public float BPSqurt(float f)
        {
            // A negative input gives NaN.
            return (float)Math.Sqrt(f);
        }

        [BluePrintAttribute("BPAbs", "bpabs", BPContextType.BothSides, CodeComments = "求绝对值")]
        public float BPAbs(float f)
        {
            return Math.Abs(f);
        }

        [BluePrintAttribute("BPMinInt", "bpminint", BPContextType.BothSides, CodeComments = "int比较，求a,b之间的最小值")]
        public int BPMin(int a, int b)
        {
            // The two BPMin overloads share a C# name and differ only by parameter types and their
            // attribute ids.
            return Math.Min(a, b);
        }

        [BluePrintAttribute("BPMinFloat", "bpminfloat", BPContextType.BothSides, CodeComments = "float比较，求a,b之间的最小值")]
        public float BPMin(float a, float b)
        {
            return Math.Min(a, b);
        }

        [BluePrintAttribute("BPMaxInt", "bpmaxint", BPContextType.BothSides, CodeComments = "int比较，求a,b之间的最大值")]
        public int BPMaxInt(int a, int b)
        {
            return Math.Max(a, b);
        }

        [BluePrintAttribute("BPMaxFloat", "bpmaxfloat", BPContextType.BothSides, CodeComments = "float比较，求a,b之间的最大值")]
        public float BPMaxFloat(float a, float b)
        {
            return Math.Max(a, b);
        }

        [BluePrintAttribute("BPPow", "bppow", BPContextType.BothSides, CodeComments = "计算f的p次方")]
        public float BPPow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        [BluePrintAttribute("BPExp", "bpexp", BPContextType.BothSides, CodeComments = "返回自然对数e的次方")]
        public float BPExp(float f)
        {
            return (float)Math.Exp(f);
        }

        [BluePrintAttribute("BPLog", "bplog", BPContextType.BothSides, CodeComments = "以e为底的对数运算")]
        public float BPLog(float f)
        {
            // 0 gives negative infinity and a negative input gives NaN. The same holds for
            // BPLog10.
            return (float)Math.Log(f);
        }

        [BluePrintAttribute("BPLog10", "bplog10", BPContextType.BothSides, CodeComments = "以10为底的对数运算")]
        public float BPLog10(float f)
        {
            return (float)Math.Log10(f);
        }

        [BluePrintAttribute("BPCeil", "bpceil", BPContextType.BothSides, CodeComments = "向上取整（返回float类型）,只要有小数就增取整")]
        public float BPCeiling(float f)
        {
            // Rounds toward positive infinity, e.g. 1.2 to 2 and -1.2 to -1.
            return (float)Math.Ceiling(f);
        }

        [BluePrintAttribute("BPFloor", "bpfloor", BPContextType.BothSides, CodeComments = "向下取整（返回float类型）")]
        public float BPFloor(float f)
        {
            // Rounds toward negative infinity, e.g. -1.2 to -2.
            return (float)Math.Floor(f);
        }

        [BluePrintAttribute("BPRound", "bpround", BPContextType.BothSides, CodeComments = "加0.5，进行下取整")]
        public float BPRound(float f)
        {
            // Math.Round with no mode rounds a half to the nearest even value: 2.5 gives 2 and 3.5
            // gives 4.
            return (float)Math.Round(f);
        }

        [BluePrintAttribute("BPSign", "bpsign", BPContextType.BothSides, CodeComments = "返回参数的符号，正数和0返回1，负数返回-1")]
        public float BPSign(float f)
        {
            // Math.Sign gives 1, -1 or 0, with 0 for an input of 0. A NaN input throws
            // ArithmeticException.
            return (float)Math.Sign(f);
        }

        [BluePrintAttribute("BPLerp", "bplerp", BPContextType.Client, CodeComments = "插值（每次返回参数c在参数ab之间的比例值）")]
        public float BPLerp(float a, float b, float t)
        {
            // Mathf.Lerp clamps t to 0..1, e.g. (0, 10, 0.25) gives 2.5 and (0, 10, 2) gives 10.
            return Mathf.Lerp(a, b, t);
        }

        [BluePrintAttribute("BPLerpAngle", "bplerpangle", BPContextType.Client, CodeComments = "针对角度的插值运算")]
        public float BPLerpAngle(float a, float b, float t)
        {
            // Works in degrees and takes the short way round, e.g. (350, 10, 0.5) gives 360, not
            // 180.
            return Mathf.LerpAngle(a, b, t);
        }

        [BluePrintAttribute("BPMoveTowards", "bpmovetowards", CodeComments = "从起点按比例增加一直到终点为止，第一次返回current+maxDelta")]
        public float BPMoveTowards(float current, float target, float maxDelta)
        {
            // Steps by at most maxDelta and never overshoots, e.g. (0, 10, 3) gives 3 and (9, 10,
            // 3) gives 10.
            return Mathf.MoveTowards(current, target, maxDelta);
        }

        [BluePrintAttribute("BPMoveTowardsAngle", "bpmovetowardsangle", CodeComments = "角度匀速增加")]
        public float BPMoveTowardsAngle(float current, float target, float maxDelta)
        {
            return Mathf.MoveTowardsAngle(current, target, maxDelta);
        }

        [BluePrintAttribute("BPSmoothStep", "bpsmoothstep", CodeComments = "平滑插值：和lerp类似，在最小和最大值之间的插值，并在限制处渐入渐出")]
        public float BPSmoothStep(float from, float to, float t)
        {
            return Mathf.SmoothStep(from, to, t);
        }

        [BluePrintAttribute("BPApproximately", "bpapproximately", CodeComments = "比较两个浮点数的相似度")]
        public bool BPApproximately(float a, float b)
        {
            return Mathf.Approximately(a, b);
        }

        [BluePrintAttribute("BPRepeat", "bprepeat", CodeComments = "在t和length之间来回循环")]
        public float BPRepeat(float t, float length)
        {
            // Wraps t into 0 up to length, e.g. (7, 5) gives 2.
            return Mathf.Repeat(t, length);
        }

        [BluePrintAttribute("BPPingPong", "bppingpong", CodeComments = "在t和length之间来回循环,需在update中使用")]
        public float BPPingPong(float t, float length)
        {
            // Bounces t between 0 and length, e.g. (7, 5) gives 3. Feeding a growing time value
            // each frame moves the result back and forth.
            return Mathf.PingPong(t, length);
        }

        [BluePrintAttribute("BPInverseLerp", "bpinverselerp", CodeComments = "反插值（返回参数value在参数a、b之间的比例）")]
        public float BPInverseLerp(float a, float b, float value)
        {
            // The result is clamped to 0..1, e.g. (0, 10, 2.5) gives 0.25 and (0, 10, 20) gives 1.
            return Mathf.InverseLerp(a, b, value);
        }

        [BluePrintAttribute("BPIsPowerOfTwo", "bpispoweroftwo", CodeComments = "检测是否为2的N次方数")]
        public bool BPIsPowerOfTwo(int value)
        {
            return Mathf.IsPowerOfTwo(value);
        }

        [BluePrintAttribute("BPNextPowerOfTwo", "bpnextpoweroftwo", CodeComments = "输出下一个最近的2的N次方数")]
        public int BPNextPowerOfTwo(int value)
        {
            // Returns the smallest power of two at or above value, e.g. 5 gives 8 and 8 gives 8.
            return Mathf.NextPowerOfTwo(value);
        }

        [BluePrintAttribute("BPClosestPowerOfTwo", "bpclosestpoweroftwo", CodeComments = "返回距离value最近的2的次方数")]
        public int BPClosestPowerOfTwo(int value)
        {
            // e.g. 5 gives 4 and 7 gives 8.
            return Mathf.ClosestPowerOfTwo(value);
        }

        [BluePrintAttribute("BPDeltaAngle", "bpdeltaangle", CodeComments = "计算两个角度的最短距离")]
        public float BPDeltaAngle(float current, float target)
        {
            // Signed shortest turn in degrees, e.g. (350, 10) gives 20.
            return Mathf.DeltaAngle(current, target);
        }

        [BluePrintAttribute("CreateRandom", "createrandom", BPContextType.BothSides, CodeComments = "创建一个min和max之间的随机数")]
        public int CreateRandom(int min, int max)
        {
            // Reversed bounds log and return 0, which is also a value the node can really draw.
            if (min > max)
            {
                Debug.Log("bound error.");
                return 0;
            }

            // NextInt64's upper bound is exclusive, so max + 1 makes max itself reachable, e.g.
            // (1, 3) yields 1, 2 or 3. Widening to long first keeps int.MaxValue + 1 from
            // overflowing, and the result always fits back into int.
            return (int)random.NextInt64(min, (long)max + 1);
        }

        [BluePrintAttribute("Vector3AddVector3", "Vector3AddVector3", CodeComments = "A+B")]
        public Vector3 Vector3AddVector3(Vector3 A, Vector3 B)
        {
            // Adds each component separately, the same result as Unity's A + B operator.
            return new Vector3(A.x + B.x, A.y + B.y, A.z + B.z);
        }

        [BluePrintAttribute("Vector3SubtractVector3", "Vector3SubtractVector3", CodeComments = "A-B")]
        public Vector3 Vector3SubtractVector3(Vector3 A, Vector3 B)
        {
            return new Vector3(A.x - B.x, A.y - B.y, A.z - B.z);
        }
    }
}
