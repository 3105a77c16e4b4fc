/*
 * Stateless geometry nodes: containment tests for a point in an axis-aligned box, a sphere and an
 * infinite line, plus distance and vector angles. IsPointOnLine builds on PointToLineDist, which
 * builds on ProjectPointOnLine. Vector2Angle lifts its inputs to 3D and reuses Vector3Angle.
 * Angles come back in radians.
 */
using System;
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 几何工具类
    /// </summary>
    public class BPGeometry : IBluePrintCom, IBluePrintMath
    {
        public string bpMngGuid { get; set; }

        [BluePrintAttribute("IsPointInBounds", "075F5269-909D-4048-B5A6-0CEDE80671AF"
            , "工具类/几何运算类/IsPointInBounds"
            , "判断点是否在长方体内（aabb）")]
        public bool IsPointInBounds(Vector3 point, Vector3 center, Vector3 size)
        {
            // size holds the full edge lengths, not half-extents, e.g. center (0,0,0) and size
            // (2,2,2) span -1 to 1 on each axis.
            var bound = new Bounds(center, size);
            return bound.Contains(point);
        }

        [BluePrintAttribute("IsPointInSphere", "0080C4ED-9FAB-4196-8954-D38C4374E909"
            , "工具类/几何运算类/IsPointInSphere"
            , "判断点是否在球体内")]
        public bool IsPointInSphere(Vector3 point, Vector3 center, float radius = 0)
        {
            // A point on the surface passes, since distance minus radius is 0. With the default
            // radius 0, only a point at the center passes.
            return (Vector3.Distance(point, center) - radius) < Single.Epsilon;
        }

        [BluePrintAttribute("IsPointOnLine", "6FAB1404-EB4F-4F64-907D-0A24A74F3752"
            , "工具类/几何运算类/IsPointOnLine"
            , "判断点是否在线上")]
        public bool IsPointOnLine(Vector3 point, Vector3 linePt, Vector3 lineDir, float tolerance = 0.0001f)
        {
            // The line runs without end in both directions through linePt. A point beyond linePt
            // in either direction still counts if it lies within tolerance.
            float dist = PointToLineDist(point, linePt, lineDir);
            if (dist > tolerance)
            {
                return false;
            }

            return true;
        }

        [BluePrintAttribute("Distance", "55DCD2F9-C889-4DA9-BB72-CC0F6156D758"
            , "工具类/几何运算类/Distance"
            , "计算两点之间距离")]
        public float Distance(Vector3 point1, Vector3 point2)
        {
            return Vector3.Distance(point1, point2);
        }

        [BluePrintAttribute("Vector3Angle", "087BE917-69A5-4348-AA3C-2CC2418A18FD"
            , "工具类/几何运算类/Vector3Angle"
            , "计算Vector3的夹角")]
        public float Vector3Angle(Vector3 vector1, Vector3 vector2)
        {
            if (vector1 == Vector3.zero || vector2 == Vector3.zero)
            {
                var warnmsg = "向量角度计算错误：参数中存在零向量，请重新输入参数。";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_Print2Console", warnmsg);
                Debug.LogWarning(warnmsg);
                return 0;
            }

            // Vector3 is a struct, so normalizing changes only these local copies, never the
            // caller's values.
            vector1.Normalize();
            vector2.Normalize();
            float dot = Vector3.Dot(vector1, vector2);
            // When the dot product is exactly ±1, the result is picked directly: 0 for the same
            // direction, π for opposite ones. For e.g. (1,0,0) and (0,1,0), the dot is 0 and Acos
            // gives π/2 ≈ 1.5708.
            if (Math.Abs(Math.Abs(dot) - 1f) < Single.Epsilon)
            {
                if (dot > 0)
                {
                    return 0;
                }
                else
                {
                    return (float)Math.PI;
                }
            }

            return (float)Math.Acos(dot);
        }

        [BluePrintAttribute("Vector2Angle", "B575E7C5-0792-48DF-8CB1-CA083DC8DA23"
            , "工具类/几何运算类/Vector2Angle"
            , "计算Vector2的夹角")]
        public float Vector2Angle(Vector2 vector1, Vector2 vector2)
        {
            // The inputs get z = 0 so the 3D angle equals the plane angle. Zero Vector2 inputs hit
            // the same warning path.
            return this.Vector3Angle(new Vector3(vector1.x, vector1.y, 0), new Vector3(vector2.x, vector2.y, 0));
        }

        public float PointToLineDist(Vector3 point, Vector3 linePt, Vector3 lineDir)
        {
            Vector3 projectedPoint = ProjectPointOnLine(point, linePt, lineDir);
            return Vector3.Distance(point, projectedPoint);
        }

        public Vector3 ProjectPointOnLine(Vector3 point, Vector3 linePt, Vector3 lineDir)
        {
            // Example: point (1,2,0), linePt origin, lineDir (2,0,0) normalizes to (1,0,0). The
            // dot product is 1, so the projection is (1,0,0) and PointToLineDist gives 2. A zero
            // lineDir stays zero, so the projection is linePt.
            lineDir.Normalize();
            float distanceAlongLine = Vector3.Dot(point - linePt, lineDir);
            return (linePt + lineDir * distanceAlongLine);
        }
    }
}
