/*
 * Stores one path point and two handles kept as offsets from the position. BezierCurvePath adds
 * outTangent to this point, and the next point's inTangent to that point, to get a segment's inner
 * control points, so zero handles leave the segment on a straight line.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 路径关键点
    /// </summary>
    public class KeyPoint : SRPropertyBase
    {
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// 入切线（相对位置的控制柄，零为直线）
        /// </summary>
        public Vector3 inTangent;

        /// <summary>
        /// 出切线（相对位置的控制柄，零为直线）
        /// </summary>
        public Vector3 outTangent;

        public KeyPoint() { }

        public KeyPoint(Vector3 position)
        {
            this.position = position;
        }

        public override void Serialize(JsonData json)
        {
            WriteVector3FrString(json, "Position", position);
            WriteVector3FrString(json, "InTangent", inTangent);
            WriteVector3FrString(json, "OutTangent", outTangent);
        }

        public override void DeSerialize(JsonData json)
        {
            // Missing fields read as zero vectors.
            position = ReadVector3FrString(json, "Position", Vector3.zero);
            inTangent = ReadVector3FrString(json, "InTangent", Vector3.zero);
            outTangent = ReadVector3FrString(json, "OutTangent", Vector3.zero);
        }
    }
}
