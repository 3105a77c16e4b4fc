/*
 * Inspector-facing agent component that binds IResScenesComponent and ResScenesComponentProperty
 * to the generic base, exposing scene data as one editable string.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ResScenesComponent", name = "业务场景组件")]
    public class AgentComponent_ResScenesComponent : AgentComponent_ComponentACBase<IResScenesComponent, ResScenesComponentProperty>
    {

        /// <summary>
        /// Reads and writes go through the "SceneDatas" key, not the private field below; the
        /// setter raises a change notification.
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "场景信息")]
        public string SceneDatas { get { return GetProperty("SceneDatas"); } set {  SetProperty("SceneDatas",value); NotifyPropertyChanged("SceneDatas"); } }

        /// <summary>
        /// 场景json数据
        /// </summary>
        private string _sceneDatas = "";

      

    }
}
