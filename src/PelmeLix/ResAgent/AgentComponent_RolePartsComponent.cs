/*
 * Inspector-facing agent component that binds IRolePartsComponent and RolePartsComponentProperty
 * to the generic base, exposing parts data as one editable string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_RolePartsComponent", name = "部件组件")]
    class AgentComponent_RolePartsComponent : AgentComponent_ComponentACBase<IRolePartsComponent, RolePartsComponentProperty>
    {

        /// <summary>
        /// Setter stores under "RolePartsProperty" and raises a change notification for it.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "部件信息")]
        public string RolePartsProperty { get { return GetProperty("RolePartsProperty"); } set { SetProperty("RolePartsProperty", value); NotifyPropertyChanged("RolePartsProperty"); } }


    }
}
