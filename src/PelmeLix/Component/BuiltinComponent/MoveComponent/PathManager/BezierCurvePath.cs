/*
 * Keeps an ordered list of KeyPoints and evaluates a cubic Bézier segment between each adjacent
 * pair, with close adding a segment from the last point back to the first. Changes made through
 * its members fire DataUpdate (Remove only when a point was actually removed), but edits to the
 * list returned by GetAllKeyPoint do not. GetPoints samples each segment at resolution steps and
 * appends the final end point; GetLength sums the straight distances between those samples, so it
 * approximates the curve length more closely at higher resolution. Serialize and DeSerialize store
 * the flags, resolution and points through SRPropertyBase helpers.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 贝塞尔曲线路径：相邻关键点之间为三次贝塞尔曲线，每段按resolution插点
    /// </summary>
    public class BezierCurvePath : SRPropertyBase, IPathBase
    {
        private List<KeyPoint> _points = new List<KeyPoint>();

        private bool _close;

        /// <summary>
        /// Always at least 1: the setter and DeSerialize both raise lower values to 1.
        /// </summary>
        private int _resolution = 10;

        public Action DataUpdate { get; set; }

        public string lineType => LineTypeDefine.BezierCurve;

        public int PathType { get; set; }

        public int count => _points.Count;

        public bool close
        {
            get => _close;
            set
            {
                _close = value;
                DataUpdate?.Invoke();
            }
        }

        public int resolution
        {
            get => _resolution;
            set
            {
                _resolution = Mathf.Max(1, value);
                DataUpdate?.Invoke();
            }
        }

        /// <summary>
        /// 曲线段数
        /// </summary>
        private int SegmentCount => _points.Count < 2 ? 0 : (_close ? _points.Count : _points.Count - 1);

        public void SetStartPoint(KeyPoint point)
        {
            // An empty list gets the point appended; otherwise index 0 is overwritten.
            if (_points.Count == 0)
                _points.Add(point);
            else
                _points[0] = point;
            DataUpdate?.Invoke();
        }

        public void SetEndPoint(KeyPoint point)
        {
            // With fewer than two points the point is appended: on an empty list it becomes the
            // only point, on a one-point list the second.
            if (_points.Count < 2)
                _points.Add(point);
            else
                _points[_points.Count - 1] = point;
            DataUpdate?.Invoke();
        }

        public void AddPoint(KeyPoint point)
        {
            _points.Add(point);
            DataUpdate?.Invoke();
        }

        public void AddPoint(List<KeyPoint> points, int index = -1)
        {
            // An out-of-range index, including the default -1, appends instead.
            if (index < 0 || index > _points.Count)
                _points.AddRange(points);
            else
                _points.InsertRange(index, points);
            DataUpdate?.Invoke();
        }

        public void InsertPoint(KeyPoint point, int index = -1)
        {
            if (index < 0 || index > _points.Count)
                _points.Add(point);
            else
                _points.Insert(index, point);
            DataUpdate?.Invoke();
        }

        public void ReplacePointAt(KeyPoint point, int index)
        {
            // An invalid index throws ArgumentOutOfRangeException from the List indexer.
            _points[index] = point;
            DataUpdate?.Invoke();
        }

        public void RemoveAt(int index)
        {
            _points.RemoveAt(index);
            DataUpdate?.Invoke();
        }

        public void Remove(KeyPoint point)
        {
            if (_points.Remove(point))
                DataUpdate?.Invoke();
        }

        public KeyPoint GetKeyPoint(int index)
        {
            return _points[index];
        }

        public List<KeyPoint> GetAllKeyPoint()
        {
            return _points;
        }

        public void Clear()
        {
            _points.Clear();
            DataUpdate?.Invoke();
        }

        /// <summary>
        /// 第segment段上t(0~1)处的点
        /// </summary>
        private Vector3 GetSegmentPoint(int segment, float t)
        {
            KeyPoint a = _points[segment];
            // The modulo only matters for a closed path, whose last segment wraps back to point 0.
            KeyPoint b = _points[(segment + 1) % _points.Count];
            Vector3 p0 = a.position;
            Vector3 p1 = a.position + a.outTangent;
            Vector3 p2 = b.position + b.inTangent;
            Vector3 p3 = b.position;
            float u = 1 - t;
            // The cubic Bernstein form: t = 0 gives the segment's start point and t = 1 its end
            // point.
            return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
        }

        public Vector3 GetPointAt(float t)
        {
            if (_points.Count == 0)
                return Vector3.zero;
            if (SegmentCount == 0)
                return _points[0].position;
            // Example: 3 points, open, so 2 segments; t = 0.75 gives f = 1.5, so segment 1 at
            // local 0.5. At t = 1, f = 2 is clamped to segment 1 at local 1, which is the last
            // point.
            float f = Mathf.Clamp01(t) * SegmentCount;
            int segment = Mathf.Min(Mathf.FloorToInt(f), SegmentCount - 1);
            return GetSegmentPoint(segment, f - segment);
        }

        public List<Vector3> GetPoints(int startIndex, int endIndex)
        {
            List<Vector3> list = new List<Vector3>();
            // Segments past SegmentCount are ignored. Each segment gives resolution samples from t
            // = 0 up to but not including 1, so the next segment's start is not doubled.
            for (int segment = startIndex; segment < endIndex && segment < SegmentCount; segment++)
            {
                for (int i = 0; i < _resolution; i++)
                {
                    list.Add(GetSegmentPoint(segment, (float)i / _resolution));
                }
            }
            if (endIndex > startIndex && _points.Count > 0)
            {
                // Adds the closing point. With 3 open points and resolution 10, GetPoints(0, 2)
                // yields 20 samples plus point 2, 21 in all; a closed path ends on point 0 through
                // the modulo.
                list.Add(_points[Mathf.Min(endIndex, SegmentCount) % _points.Count].position);
            }
            return list;
        }

        public float GetLength()
        {
            List<Vector3> list = GetPoints();
            float length = 0;
            // Fewer than two samples give a length of 0.
            for (int i = 0; i < list.Count - 1; i++)
            {
                length += Vector3.Distance(list[i], list[i + 1]);
            }
            return length;
        }

        public List<Vector3> GetPoints()
        {
            // With fewer than two points the raw positions come back, so the list is empty or
            // holds one point.
            if (SegmentCount == 0)
            {
                List<Vector3> list = new List<Vector3>();
                _points.ForEach(p => list.Add(p.position));
                return list;
            }
            return GetPoints(0, SegmentCount);
        }

        public void Reset()
        {
            // The fields are set directly, so DataUpdate fires just once, at the end.
            _points.Clear();
            _close = false;
            _resolution = 10;
            PathType = 0;
            DataUpdate?.Invoke();
        }

        public List<Vector3> GetLineByIndex(int segment)
        {
            // One segment's samples plus its end point.
            return GetPoints(segment, segment + 1);
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "PathType", PathType);
            WriteValue(json, "Close", _close);
            WriteValue(json, "Resolution", _resolution);
            WriteClassArray(json, "KeyPoints", _points);
        }

        public override void DeSerialize(JsonData json)
        {
            PathType = ReadInteger(json, "PathType");
            _close = ReadBoolean(json, "Close");
            // A stored resolution below 1 becomes 1, and a missing one defaults to 10.
            _resolution = Mathf.Max(1, ReadInteger(json, "Resolution", 10));
            // The list is replaced rather than refilled, so a list obtained earlier from
            // GetAllKeyPoint no longer tracks the path.
            _points = ReadClassArray<KeyPoint>(json, "KeyPoints");
            DataUpdate?.Invoke();
        }
    }
}
