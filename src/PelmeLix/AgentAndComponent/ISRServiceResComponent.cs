/*
 * Declares the contract for a component hosted by an ISRServiceResAgent. It holds a back-reference
 * to that agent and its own property set, and receives lifecycle calls that match the agent's. It
 * also exposes gizmo drawing controls.
 */
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 资源组件接口
    /// </summary>
    public interface ISRServiceResComponent
    {
        /// <summary>
        /// 所属代理
        /// </summary>
        ISRServiceResAgent Agent { get; set; }
        /// <summary>
        /// 组件属性
        /// </summary>
        SRPropertyBase Propertys { get; set; }
        /// <summary>
        /// 是否已销毁
        /// </summary>
        bool IsDestroyed { get; }
        /// <summary>
        /// 是否有Gizmos
        /// </summary>
        bool HaveGizmos { get; }

        void Init();
        void Active();
        void Destroy();
        void Update(float deltaTime);
        void LoadingData();
        void OnAllLoadFinish();
        /// <summary>
        /// These take the agent-level parent and child change notifications.
        /// </summary>
        void AgentParentChange();
        void AgentChildChange(ISRServiceResAgent childAgent);
        string ToString();
        /// <summary>
        /// 获取依赖的Nuget信息
        /// </summary>
        /// <returns></returns>
        string GetDependNugetInfo();
        /// <summary>
        /// These get or set whether gizmos show, and draw onto the gizmo object passed in.
        /// </summary>
        bool GetGizmosShow();
        void SetGizmosShow(bool isShow);
        void DrawGizmos(GameObject gzmObj);
    }
}
