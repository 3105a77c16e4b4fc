/*
 * Inspector wrapper that binds IResBluePrintComponent and ResBluePrintComponentProperty to the
 * generic base. It exposes bpInfo as one string. Its Init, marked as a Lua-writable client
 * function, runs base Init and then plays the property's named default blueprint manager, if any.
 */
using System;
using AgentAttributeInCSharp;
using InspectorAttribute;
using LuaInterface;
using UnityEngine;
using Autofac;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ResBluePrintComponent", name = "特效组件")]
    class AgentComponent_ResBluePrintComponent : AgentComponent_ComponentACBase<IResBluePrintComponent, ResBluePrintComponentProperty>
    {
        [CustomInspectorProperty(CustomPropertyUIClassName = "String", name = "业务资源蓝图节点数据")]
        public string bpInfo { get { return GetProperty("bpInfo"); } set { SetProperty("bpInfo", value); NotifyPropertyChanged("bpInfo"); } }

        /// <summary>
        /// Only forwards to base, so attaching or adopting the component still happens there.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.WRITEABLE, FuncNetPro = FUNCNETPRO.CLIENT)]
        public override void Init()
        {
            base.Init();
            InitComponent();
        }

        public void InitComponent()
        {
            ResBluePrintComponentProperty property = Propertys as ResBluePrintComponentProperty;
            // A null or empty default name skips Play; Component is the one resolved in Awake or
            // adopted in OnStart.
            if (!string.IsNullOrEmpty(property.bpInfo.defaultBlueManager))
            {
                Component.Play(property.bpInfo.defaultBlueManager);
            }
        }

    }
}
