/*
 * Draws a camera-style view volume as six world-space LineRenderers under a LineGroup child of a
 * target object. The lines are a closed rectangle at the near distance, another at the far
 * distance, and four edges joining matching corners. Init builds the objects and point lists, and
 * the setters only store fov, distances and offset. Refresh recomputes every corner from the
 * target's current transform and redraws. Init must precede Refresh, Show and Hide, and after
 * Destroy Init is needed again because Destroy drops the lists and renderers. LineRendererHelper
 * supplies the Clear and DrawLine extensions the brush uses.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PelmeLix.ViewRangeComponent
{
    public class ViewRangeBrush
    {
        #region 变量声明

        /// <summary>
        /// 视野角度
        /// </summary>
        private float m_fov = 60f;

        /// <summary>
        /// 摄像机可见范围最小距离
        /// </summary>
        private float m_nearPlane = 5f;

        /// <summary>
        /// 摄像机可见范围最大距离
        /// </summary>
        private float m_farPlane = 10f;

        /// <summary>
        /// 控制范围线条分组
        /// </summary>
        private GameObject m_lineGroup;
        private GameObject m_nearLineObj;
        private GameObject m_farLineObj;
        private GameObject m_LineObj1;
        private GameObject m_LineObj2;
        private GameObject m_LineObj3;
        private GameObject m_LineObj4;

        /// <summary>
        /// 绘制范围线条
        /// </summary>
        private LineRenderer m_nearLine;
        private LineRenderer m_farLine;
        private LineRenderer m_line1;
        private LineRenderer m_line2;
        private LineRenderer m_line3;
        private LineRenderer m_line4;

        /// <summary>
        /// 目标游戏物体
        /// </summary>
        private GameObject gameObject;
        /// <summary>
        /// Closed near and far outlines (five points, first repeated) and the four bare corners of
        /// each plane, rebuilt on every DrawViewRange.
        /// </summary>
        private List<Vector3> m_nearPlanePointList;
        private List<Vector3> m_farPlanePointList;
        private List<Vector3> m_listNear;
        private List<Vector3> m_listFar;
        private Vector3 _offset;

        #endregion

        /// <summary>
        /// Returns null while gameObject is null, such as before Init or after Destroy.
        /// </summary>
        Transform transform
        {
            get
            {
                if (gameObject == null)
                {
                    return null;
                }
                return gameObject.transform;
            }
        }

        #region Editor 静态事件

        /// <summary>
        /// Each call creates a new LineGroup with six child line objects and stores them in the
        /// fields. If target is null, transform is null and the group is placed at scene root.
        /// </summary>
        public void Init(GameObject target)
        {
            gameObject = target;
            m_lineGroup = new GameObject("LineGroup");
            m_lineGroup.transform.parent = transform;
            m_nearLineObj = new GameObject("NearLine");
            m_nearLineObj.transform.parent = m_lineGroup.transform;
            m_nearLine = m_nearLineObj.AddComponent<LineRenderer>();
            InitLineRender(m_nearLine);
            m_farLineObj = new GameObject("FarLine");
            m_farLineObj.transform.parent = m_lineGroup.transform;
            m_farLine = m_farLineObj.AddComponent<LineRenderer>();
            InitLineRender(m_farLine);
            m_LineObj1 = new GameObject("Line1");
            m_LineObj1.transform.parent = m_lineGroup.transform;
            m_line1 = m_LineObj1.AddComponent<LineRenderer>();
            InitLineRender(m_line1);
            m_LineObj2 = new GameObject("Line2");
            m_LineObj2.transform.parent = m_lineGroup.transform;
            m_line2 = m_LineObj2.AddComponent<LineRenderer>();
            InitLineRender(m_line2);
            m_LineObj3 = new GameObject("Line3");
            m_LineObj3.transform.parent = m_lineGroup.transform;
            m_line3 = m_LineObj3.AddComponent<LineRenderer>();
            InitLineRender(m_line3);
            m_LineObj4 = new GameObject("Line4");
            m_LineObj4.transform.parent = m_lineGroup.transform;
            m_line4 = m_LineObj4.AddComponent<LineRenderer>();
            InitLineRender(m_line4);
            // The lists are created only when missing, so they survive repeated Init calls but not
            // Destroy, which sets them to null.
            if (m_nearPlanePointList == null)
            {
                m_nearPlanePointList = new List<Vector3>();
            }
            if (m_farPlanePointList == null)
            {
                m_farPlanePointList = new List<Vector3>();
            }
            if (m_listNear == null)
            {
                m_listNear = new List<Vector3>();
            }
            if (m_listFar == null)
            {
                m_listFar = new List<Vector3>();
            }
        }

        /// <summary>
        /// Thin 0.05 white lines drawn in world space, matching the world positions GetViewPoints
        /// produces.
        /// </summary>
        private void InitLineRender(LineRenderer lineRenderer)
        {
            if (lineRenderer == null)
            {
                return;
            }
            lineRenderer.Clear();
            lineRenderer.startWidth = 0.05f;
            lineRenderer.endWidth = 0.05f;
            lineRenderer.startColor = Color.white;
            lineRenderer.endColor = Color.white;
            lineRenderer.useWorldSpace = true;
        }

        public void SetOffset(Vector3 offset)
        {
            _offset = offset;
        }

        public void SetFov(float fov)
        {
            m_fov = fov;
        }

        public void SetNearPlane(float nearPlane)
        {
            m_nearPlane = nearPlane;
        }
        
        public void SetFarPlane(float farPlane)
        {
            m_farPlane = farPlane;
        }

        public void Refresh()
        {
            DrawViewRange(m_nearLine, m_farLine, m_line1, m_line2, m_line3, m_line4);
        }
        
        public void Destroy()
        {
            if (m_lineGroup != null)
            {
                // Destroying the group also destroys the six line objects parented under it in
                // Init. DestroyImmediate removes them at once, which also works outside play mode.
                GameObject.DestroyImmediate(m_lineGroup);
            }
            m_nearLineObj = null;
            m_farLineObj = null;
            m_LineObj1 = null;
            m_LineObj2 = null;
            m_LineObj3 = null;
            m_LineObj4 = null;

            m_nearLine = null;
            m_farLine = null;
            m_line1 = null;
            m_line2 = null;
            m_line3 = null;
            m_line4 = null;

            gameObject = null;

            // Restores the same defaults as the field initialisers.
            m_fov = 60f;
            m_nearPlane = 5f;
            m_farPlane = 10f;
            
            m_nearPlanePointList?.Clear();
            m_listNear?.Clear();
            m_farPlanePointList?.Clear();
            m_listFar?.Clear();

            m_nearPlanePointList = null;
            m_listNear = null;
            m_farPlanePointList = null;
            m_listFar = null;
        }

        public void DrawViewRange(LineRenderer near, LineRenderer far, LineRenderer l1, LineRenderer l2, LineRenderer l3, LineRenderer l4)
        {
            m_nearPlanePointList.Clear();
            m_listNear.Clear();
            m_farPlanePointList.Clear();
            m_listFar.Clear();
            // GetViewPoints returns new lists, so the ones just cleared are replaced rather than
            // filled. The out lists always hold four corners, which the index 0 to 3 reads below
            // rely on.
            m_nearPlanePointList = GetViewPoints(m_nearPlane, _offset, 1, out m_listNear);
            m_farPlanePointList = GetViewPoints(m_farPlane, _offset, 1, out m_listFar);
            near.DrawLine(m_nearPlanePointList);
            far.DrawLine(m_farPlanePointList);
            // Each edge joins the same corner on both planes; index 0 is the left-top corner at
            // the near and at the far distance.
            l1.DrawLine(new List<Vector3> { m_listNear[0], m_listFar[0] });
            l2.DrawLine(new List<Vector3> { m_listNear[1], m_listFar[1] });
            l3.DrawLine(new List<Vector3> { m_listNear[2], m_listFar[2] });
            l4.DrawLine(new List<Vector3> { m_listNear[3], m_listFar[3] });
        }

        /// <summary>
        /// Computes a view rectangle at distance radius, returned as a closed five-point outline,
        /// with the four corners also given through vertexPoints. The same half angle is used
        /// horizontally and vertically, so the shape is symmetric. With fov 60 and radius 10: half
        /// angle 30°, cos 0.866, sin 0.5, xDir 8.66, yDir 5. Each corner then sits 4.33 along
        /// ±right, 7.5 along forward and 5 along ±up from position plus offset.
        /// </summary>
        public List<Vector3> GetViewPoints(float radius, Vector3 offset, int segment, out List<Vector3> vertexPoints)
        {
            vertexPoints = new List<Vector3>();
            float halfFovH = (m_fov / 2) * Mathf.Deg2Rad;
            float cosHalfFovH = Mathf.Cos(halfFovH);
            float sinHalfFovH = Mathf.Sin(halfFovH);
            float xDir = cosHalfFovH * radius;
            float yDir = sinHalfFovH * radius;
            // p1 is left-top, p2 right-top, p3 right-bottom and p4 left-bottom relative to the
            // target's right and up axes. The offset is added in world axes, not rotated by the
            // target.
            Vector3 p1 = transform.position + offset - xDir * sinHalfFovH * transform.right + xDir * cosHalfFovH * transform.forward + yDir * transform.up;
            Vector3 p2 = transform.position + offset + xDir * sinHalfFovH * transform.right + xDir * cosHalfFovH * transform.forward + yDir * transform.up;
            Vector3 p3 = transform.position + offset + xDir * sinHalfFovH * transform.right + xDir * cosHalfFovH * transform.forward - yDir * transform.up;
            Vector3 p4 = transform.position + offset - xDir * sinHalfFovH * transform.right + xDir * cosHalfFovH * transform.forward - yDir * transform.up;
            vertexPoints.Add(p1);
            vertexPoints.Add(p2);
            vertexPoints.Add(p3);
            vertexPoints.Add(p4);
            // Repeating p1 closes the rectangle when it is drawn as one line strip.
            return new List<Vector3>() { p1, p2, p3, p4, p1 };
        }

        #endregion

        /// <summary>
        /// Needs Init to have created m_lineGroup.
        /// </summary>
        internal void Hide()
        {
            m_lineGroup.SetActive(false);
        }

        internal void Show()
        {
            m_lineGroup.SetActive(true);
        }
    }

    public static class LineRendererHelper
    {
        /// <summary>
        /// Sets positionCount to 0, emptying the drawn line; a null renderer throws instead of
        /// being ignored.
        /// </summary>
        public static void Clear(this LineRenderer o)
        {
            if (o == null)
            {
                throw new Exception("The LineRender component is null.");
            }
            o.positionCount = 0;
        }
        public static void DrawLine(this LineRenderer line, List<Vector3> points)
        {
            if (line == null)
            {
                throw new Exception("The LineRender component is null.");
            }

            // Null or empty point lists leave the existing line unchanged, because Clear is never
            // reached.
            if (points == null || points.Count == 0)
            {
                return;
            }

            line.Clear();

            // positionCount grows by one each step so every SetPosition index is in range; the
            // final count equals points.Count.
            for (int i = 0; i < points.Count; i++)
            {
                line.positionCount = i + 1;
                line.SetPosition(i, points[i]);
            }

        }
    }
}
