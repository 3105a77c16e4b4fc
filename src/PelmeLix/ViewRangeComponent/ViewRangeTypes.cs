using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    /// <summary>
    /// 听觉代理类型
    /// </summary>
    public enum EViewObjectType
    {
        Agent, //该代理
        Container, //所有容器列表
        AIAgent //与自己等级相同的AI列表（兄弟节点中的AI列表）
    }

    /// <summary>
    /// 感知类型 
    /// 标识听觉组件的监听类型
    /// </summary>
    public enum ESensorType
    {
        /// <summary>
        /// None is -1 so that Sphere keeps 0. A default-initialised ESensorType is therefore
        /// Sphere, not None.
        /// </summary>
        None = -1,
        Sphere = 0,
        Cone = 1,
        Cube = 2,
        Custom = 3 //自定义类型
    }

    /// <summary>
    /// 检测类型：
    /// 标识当前听觉模式是引擎监听还是逻辑自己监听
    /// 引擎的辅助碰撞器添加
    /// </summary>
    public enum EDetectType
    {
        /// <summary>
        /// U3D_Trigger is 0, so it is the default detect type.
        /// </summary>
        U3D_Trigger = 0,
        Custom_Trigger  = 1
    }
}
