using System;
using AgentAttributeInCSharp;
using EditorDecorate;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using EditorCustomInspector;
using GameData;
using Autofac;
using SRInputSystem;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ResScenesComponent", name = "业务场景组件")]
    public class AgentComponent_ResScenesComponent : AgentComponent_ComponentACBase<IResScenesComponent, ResScenesComponentProperty>
    {

        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "场景信息")]
        public string SceneDatas { get { return GetProperty("SceneDatas"); } set {  SetProperty("SceneDatas",value); NotifyPropertyChanged("SceneDatas"); } }

        /// <summary>
        /// 场景json数据
        /// </summary>
        private string _sceneDatas = "";

      

    }
}
