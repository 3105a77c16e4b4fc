using System.Collections.Generic;
using UnityEngine;

namespace SRAIPlanner
{
    /// <summary>
    /// 扫描行为接口
    /// </summary>
    public interface IScanAction
    {
        /// <summary>
        /// 实际物体
        /// </summary>
        GameObject RealObject { get; set; }

        /// <summary>
        /// 对应的AI代理
        /// </summary>
        ISRBaseAgent AIAgent { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        void Init();

        /// <summary>
        /// 设置扫描物体
        /// </summary>
        /// <param name="obj"></param>
        void SetScanObject(GameObject obj);

        /// <summary>
        /// 获取扫描到的物体
        /// </summary>
        /// <returns></returns>
        List<GameObject> GetScanGameObjects();

        /// <summary>
        /// 获取扫描到的物体GUID
        /// </summary>
        /// <returns></returns>
        List<string> GetScanObjGUID();

        /// <summary>
        /// 获取最近的物体
        /// </summary>
        /// <returns></returns>
        GameObject GetNearestGameObject();

        /// <summary>
        /// 获取最近物体的GUID
        /// </summary>
        /// <returns></returns>
        string GetNearestObjGUID();

        /// <summary>
        /// 更新
        /// </summary>
        void Update();
    }
}
