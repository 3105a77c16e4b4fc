/*
 * Declares the contract for a scene resource agent. An agent ties a GameObject, a property set, a
 * guid and a layer together, and sits in a parent/child tree of other agents. It also hosts
 * ISRServiceResComponent instances. Its lifecycle methods (Init, Active, Update, LoadingData,
 * OnAllLoadFinish, Destroy) share their names with the component interface, and several take a
 * flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 资源代理接口
    /// </summary>
    public interface ISRServiceResAgent
    {
        /// <summary>
        /// 代理名称
        /// </summary>
        string AgentName { get; set; }
        /// <summary>
        /// 代理对应的实际物体
        /// </summary>
        GameObject AgentRealObj { get; set; }
        /// <summary>
        /// 代理属性
        /// </summary>
        SRPropertyBase Propertys { get; set; }
        /// <summary>
        /// 父代理
        /// </summary>
        ISRServiceResAgent ParentAgent { get; set; }
        /// <summary>
        /// 代理Guid
        /// </summary>
        string AgentGuid { get; set; }
        /// <summary>
        /// 场景Guid
        /// </summary>
        string SceneGuid { get; }
        /// <summary>
        /// 场景节点类型
        /// </summary>
        int SceneNodeType { get; }
        /// <summary>
        /// 层
        /// </summary>
        int Layer { get; set; }

        void AddChildAgent(ISRServiceResAgent child);
        void RemoveChildAgent(ISRServiceResAgent child);
        List<ISRServiceResAgent> GetChildAgents();
        ISRServiceResAgent GetChildAgent(string guid);

        void Init();
        void Active();
        void Update(float deltaTime);
        /// <summary>
        /// childLoading defaults to false, so a call without it passes false. OnAllLoadFinish has
        /// the same default, and UpdateGuid has it through childUpdate.
        /// </summary>
        void LoadingData(bool childLoading = false);
        void RefreshLayer();
        void ChangeObjChildrenLayer(GameObject obj);
        void OnAllLoadFinish(bool childLoading = false);
        void Destroy();
        void UpdateGuid(bool childUpdate = false);
        void ParentChange();
        void ChildChange(ISRServiceResAgent childAgent);
        GameObject GetGizmosObj();

        #region /* 组件相关 */

        /// <summary>
        /// The non-generic overload reports success as a bool. The generic overload returns the
        /// typed component and lets property default to null.
        /// </summary>
        bool AddComponent(ISRServiceResComponent component, SRPropertyBase property);
        T AddComponent<T>(SRPropertyBase property = null) where T : ISRServiceResComponent;
        /// <summary>
        /// Components can be removed and fetched three ways: by generic type, by Type, or by name
        /// string.
        /// </summary>
        void RemoveComponent<T>() where T : ISRServiceResComponent;
        void RemoveComponent(string name);
        void RemoveComponent(Type type);
        T GetComponent<T>() where T : ISRServiceResComponent;
        List<ISRServiceResComponent> GetComponents();
        ISRServiceResComponent GetComponent(Type type);
        ISRServiceResComponent GetComponent(string name);
        /// <summary>
        /// The InChildren variants return matches of type T as a list or as a single result, rather
        /// than only the agent's own components.
        /// </summary>
        List<T> GetComponentsInChildren<T>() where T : ISRServiceResComponent;
        T GetComponentInChildren<T>() where T : ISRServiceResComponent;
        void RemoveAllComponent();

        #endregion

        /// <summary>
        /// 获取物体所属的父代理
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        ISRServiceResAgent GetParentAgent(GameObject obj);
    }
}
