using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 路径数据接口
    /// </summary>
    public interface IPathBase
    {
        /// <summary>
        /// 关键点刷新Action
        /// </summary>
        System.Action DataUpdate { get; set; }

        /// <summary>
        /// 类别
        /// </summary>
        string lineType { get; }

        /// <summary>
        /// 路径类型
        /// </summary>
        int PathType { get; set; }

        /// <summary>
        /// 关键点数
        /// </summary>
        int count { get; }

        /// <summary>
        /// 路径是否框起来
        /// </summary>
        bool close { get; set; }

        /// <summary>
        /// 路径精细度
        /// </summary>
        int resolution { get; set; }

        /// <summary>
        /// 设置开始点
        /// </summary>
        /// <param name="point"></param>
        void SetStartPoint(KeyPoint point);

        /// <summary>
        /// 设置结束点
        /// </summary>
        /// <param name="point"></param>
        void SetEndPoint(KeyPoint point);

        /// <summary>
        /// 从末端添加一个关键点
        /// </summary>
        /// <param name="point"></param>
        void AddPoint(KeyPoint point);

        /// <summary>
        /// 从指定位置开始插入多个关键点
        /// </summary>
        /// <param name="points"></param>
        /// <param name="index"></param>
        void AddPoint(List<KeyPoint> points, int index = -1);

        /// <summary>
        /// 在指定位置插入一个关键点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="index"></param>
        void InsertPoint(KeyPoint point, int index = -1);

        /// <summary>
        /// 替换指定位置关键点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="index"></param>
        void ReplacePointAt(KeyPoint point, int index);

        /// <summary>
        /// 删除关键点
        /// </summary>
        /// <param name="index"></param>
        void RemoveAt(int index);

        /// <summary>
        /// 删除关键点
        /// </summary>
        /// <param name="point"></param>
        void Remove(KeyPoint point);

        /// <summary>
        /// 获得关键点列
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        KeyPoint GetKeyPoint(int index);

        /// <summary>
        /// 获取关键点集
        /// </summary>
        /// <returns></returns>
        List<KeyPoint> GetAllKeyPoint();

        /// <summary>
        /// 清除所有关键点
        /// </summary>
        void Clear();

        /// <summary>
        /// 得到指定步长的位置
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        Vector3 GetPointAt(float t);

        /// <summary>
        /// 获得指定关键点范围的插点
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        List<Vector3> GetPoints(int startIndex, int endIndex);

        /// <summary>
        /// 得到路线总长
        /// </summary>
        /// <returns></returns>
        float GetLength();

        /// <summary>
        /// 得到所有路径上的插值点
        /// </summary>
        /// <returns></returns>
        List<Vector3> GetPoints();

        /// <summary>
        /// 重置组件
        /// </summary>
        void Reset();

        /// <summary>
        /// 获得两关键点之间的路径点
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        List<Vector3> GetLineByIndex(int segment);
    }
}
