using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// Each collider node groups the colliders on one transform. A single collider is addressed by
    /// that node plus a string id. Nodes can be looked up by Transform or by name, so a name-based
    /// lookup depends on the stored name matching the transform's current name. That is why
    /// RefreshNodeName exists. FindColliderNodesInChildren includes the node itself as well as its
    /// descendants.
    /// </summary>
    public interface IColliderComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 添加碰撞器
        /// </summary>
        /// <param name="nodeTransform"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        ColliderInfoBase AddCollider(Transform nodeTransform, int type);
        /// <summary>
        /// 删除碰撞器通过id
        /// </summary>
        /// <param name="nodeTransform"></param>
        /// <param name="colliderId"></param>
        void DeleteColliderById(Transform nodeTransform,string colliderId);

        /// <summary>
        /// 修改碰撞器信息
        /// </summary>
        /// <param name="nodeTransform"></param>
        /// <param name="colliderId"></param>
        /// <param name="colliderInfoBase"></param>
        /// <returns></returns>
        ColliderInfoBase ModifyColliderInfo(Transform nodeTransform,string colliderId, ColliderInfoBase colliderInfoBase);

        /// <summary>
        /// 通过id获取碰撞器结点的碰撞器信息
        /// </summary>
        /// <param name="nodeTransform"></param>
        /// <param name="colliderId"></param>
        /// <returns></returns>
        ColliderInfoBase FindColliderById(Transform nodeTransform,string colliderId);

        /// <summary>
        /// 通过结点获取碰撞器结点
        /// </summary>
        /// <param name="nodeTransform"></param>
        /// <returns></returns>
        ColliderNode FindColliderNode(Transform nodeTransform);

        /// <summary>
        /// 通过结点名字获取碰撞器结点
        /// </summary>
        /// <param name="nodeTransformName"></param>
        /// <returns></returns>
        ColliderNode FindColliderNode(string nodeTransformName);

        /// <summary>
        /// 获取所有碰撞器结点
        /// </summary>
        /// <returns></returns>
        List<ColliderNode> FindAllColliderNodes();

        /// <summary>
        /// 获取本身及子孙的碰撞器结点
        /// </summary>
        /// <param name="nodeTransform"></param>
        List<ColliderNode> FindColliderNodesInChildren(Transform nodeTransform);

        /// <summary>
        /// 删除碰撞器结点
        /// </summary>
        /// <param name="nodeTransformName"></param>
        void DeleteColliderNode(string nodeTransformName);
        /// <summary>
        /// 删除碰撞器结点
        /// </summary>
        /// <param name="nodeTransform"></param>
        void DeleteColliderNode(Transform nodeTransform);

        /// <summary>
        /// 刷新结点的名字
        /// </summary>
        /// <param name="nodeTransform"></param>
        void RefreshNodeName(Transform nodeTransform);
    }
}
