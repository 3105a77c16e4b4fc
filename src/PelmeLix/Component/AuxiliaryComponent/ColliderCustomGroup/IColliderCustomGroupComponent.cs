using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// Named custom types, each holding node paths. AddCustomType and the AddColliderPath overloads
    /// return the type. AddCustomType creates the type when it is missing, and DeleteCustomType
    /// acts only if the type exists. Paths are stored as relative strings derived from Transforms.
    /// Call ModifyNodePath after a node's relative path changes, or the stored path no longer
    /// matches.
    /// </summary>
    public interface IColliderCustomGroupComponent:ISRServiceResComponent
    {

        #region Add / Delete CustomType操作
        /// <summary>
        /// 添加类型,如不存在则创建
        /// </summary>
        /// <param name="customName"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        ColliderCustomType AddCustomType(string customName, Action<string> msg = null);

        /// <summary>
        /// 删除碰撞器的类型,如存在则删除
        /// </summary>
        /// <param name="customName"></param>
        void DeleteCustomType(string customName);
        #endregion

        #region Add / Delete NodePath操作
        /// <summary>
        /// 添加结点路径
        /// </summary>
        /// <param name="customName"></param>
        /// <param name="node"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        ColliderCustomType AddColliderPath(string customName, Transform node, Action<string> msg = null);


        /// <summary>
        /// 添加结点路径 - 可以不需要创建，对孩子也有效
        /// </summary>
        /// <param name="customName"></param>
        /// <param name="path"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        ColliderCustomType AddColliderPath(string customName, string path,Action<string> msg = null);

        /// <summary>
        /// 删除碰撞器的节点路径
        /// </summary>
        /// <param name="customName"></param>
        /// <param name="path"></param>
        /// <returns></returns> 
        ColliderCustomType DeleteColliderPath(string customName,string path);

        /// <summary>
        /// 删除CustomType中的路径
        /// </summary>
        /// <param name="node"></param>
        void DeleteNodePath(Transform node);

        /// <summary>
        /// 刷新CustomType中的路径,通过Transform获取相对路径，如相对路径有变，需要刷新一下
        /// </summary>
        /// <param name="node"></param>
        void ModifyNodePath(Transform node);

        /// <summary>
        /// 删除CustomType中的路径
        /// </summary>
        /// <param name="nodeName"></param>
        void DeleteNodePath(string nodeName);

        #endregion

        /// <summary>
        /// 获得所有类型列表
        /// </summary>
        /// <returns></returns>
        List<ColliderCustomType> GetCustomTypeList();
    }
}
