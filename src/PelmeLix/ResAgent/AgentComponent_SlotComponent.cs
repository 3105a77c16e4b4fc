/*
 * Inspector-facing agent component that binds the slot interface nested in SlotComponent and
 * SlotComponentProperty to the generic base, exposing slot data as one string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_SlotComponent", name = "插槽组件")]
    class AgentComponent_SlotComponent : AgentComponent_ComponentACBase<SlotComponent.ISlotComponent, SlotComponentProperty>
    {

        /// <summary>
        /// Setter stores under "SlotInfo" and then raises a change notification for it.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "插槽组件变量")]
        public string SlotInfo { get { return GetProperty("SlotInfo"); } set { SetProperty("SlotInfo", value); NotifyPropertyChanged("SlotInfo"); } }

    }
}
