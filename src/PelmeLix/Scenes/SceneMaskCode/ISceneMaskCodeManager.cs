using System.Collections.Generic;
using LitJson;
using PelmeLix;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// One int id addresses both a GridData and the tree loaded from it.
    /// </summary>
    public interface ISceneMaskCodeManager : IScenesManager
    {
        /// <summary>
        /// 生成网格
        /// </summary>
        /// <param name="anchor">锚点（网格根节点位置）</param>
        /// <param name="length">长</param>
        /// <param name="detail">网格大小密度（单位：米）</param>
        /// <returns></returns>
        int CreateGridBounds(Vector3 anchor, float length, float detail);

        /// <summary>
        /// 获得遮罩码列表属性
        /// </summary>
        /// <returns></returns>
        MaskCodeListInfo GetMarkCodeListInfo();

        /// <summary>
        /// 获得网格数据集
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        GridData GetGridContain(int id);

        /// <summary>
        /// 获得所有Grid集
        /// </summary>
        /// <returns></returns>
        List<GridData> GetAllGridContain();

        /// <summary>
        /// 删除对应的网格集
        /// </summary>
        /// <param name="gridData"></param>
        /// <returns></returns>
        bool RemoveGridData(GridData gridData);

        /// <summary>
        /// 通过包含包围盒生成对应四叉树数据
        /// </summary>
        /// <param name="gridContainId"></param>
        /// <returns></returns>
        int LoadTreeByGrids(int gridContainId);
        /// <summary>
        /// 获取指定的空间数据属性
        /// <param name="pos">位置信息</param>
        /// </summary>
        GridNode GetNode(Vector3 pos);

        /// <summary>
        /// 清除所有数据
        /// </summary>
        void ClearData();   
        /// <summary>
        /// Uses Gizmos, so call it from a gizmo drawing callback.
        /// </summary>
        void OnDrawGizmos();
    }
}
