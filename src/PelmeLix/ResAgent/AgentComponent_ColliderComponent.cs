/*
 * Inspector-facing agent component that binds IColliderComponent and ColliderComponentProperty to
 * the generic base, exposing the collider node data as one string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ColliderComponent", name = "碰撞体组件")]
    class AgentComponent_ColliderComponent : AgentComponent_ComponentACBase<IColliderComponent, ColliderComponentProperty>
    {
        /// <summary>
        /// Setter stores under "ColliderNodeList" and then raises a change notification for it.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "碰撞体组件变量")]
        public string ColliderNodeList { get { return GetProperty("ColliderNodeList"); } set { SetProperty("ColliderNodeList", value); NotifyPropertyChanged("ColliderNodeList"); } }

    }
}
