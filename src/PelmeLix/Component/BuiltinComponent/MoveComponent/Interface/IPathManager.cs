using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 路径集合接口
    /// </summary>
    public interface IPathManager:IScenesManager
    {
        /// <summary>
        /// 获取所有路径列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllPathID();
        /// <summary>
        /// 创建路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        IPathBase CreatePath(string type);
        /// <summary>
        /// 添加路径
        /// </summary>
        /// <param name="path"></param>
        /// <param name="pathID"></param>
        /// <returns></returns>
        bool AddPath(IPathBase path,out string pathID);
        /// <summary>
        /// 移除路径
        /// </summary>
        /// <param name="pathID"></param>
        /// <returns></returns>
        bool Remove(string pathID);
        /// <summary>
        /// 重置路径
        /// </summary>
        void Reset();

        /// <summary>
        /// 获取路径
        /// </summary>
        /// <param name="pathID"></param>
        /// <returns></returns>
        IPathBase GetPath(string pathID);
    }
}
