/*
 * Inspector-facing agent component that binds ICharacterComponent and CharacterComponentProperty
 * to the generic base, exposing its data as one editable string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_CharacterComponent", name = "Unity CC组件")]
    class AgentComponent_CharacterComponent : AgentComponent_ComponentACBase<ICharacterComponent, CharacterComponentProperty>
    {
        /// <summary>
        /// Stored under "CharacterDataInfo"; the setter raises no change notification.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "是否开启控制器")]
        public string CharacterDataInfo { get { return GetProperty("CharacterDataInfo"); } set { SetProperty("CharacterDataInfo", value); } }
    }




}
