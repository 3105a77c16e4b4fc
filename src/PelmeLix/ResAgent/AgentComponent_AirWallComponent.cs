/*
 * Inspector-facing agent component for the air wall, binding IAirWallComponent and
 * AirWallComponentProperty to the generic base that resolves the service component and creates its
 * property.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    /// <summary>
    /// 空气墙组件
    /// </summary>
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_AirWallComponent", name = "空气墙组件")]
    public class AgentComponent_AirWallComponent : AgentComponent_ComponentACBase<IAirWallComponent, AirWallComponentProperty>
    {
        /// <summary>
        /// Edited as one string under the key "AirWallData", the same name as the info property on
        /// AirWallComponentProperty.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "空气墙信息列表")]
        public string AirWallData { get { return GetProperty("AirWallData"); } set { SetProperty("AirWallData", value); } }

        public AgentComponent_AirWallComponent()
        {
        }

    }
}
