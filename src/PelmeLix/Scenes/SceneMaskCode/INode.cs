using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 四叉树节点接口
    /// </summary>
    public interface INode
    {
        /// <summary>
        /// 节点包围范围
        /// </summary>
        RectBound bound { get; set; }

        /// <summary>
        /// 插入地图数据
        /// </summary>
        /// <param name="obj"></param>
        void InsertMapData(MapData obj);

        /// <summary>
        /// 获取位置所在的节点
        /// </summary>
        /// <param name="pos">位置信息</param>
        /// <returns></returns>
        Node GetNode(Vector3 pos);

        /// <summary>
        /// 绘制包围范围
        /// </summary>
        void DrawBound();
    }
}
