/*
 * Inspector component that registers its owning scene object as a service agent. OnStart looks up
 * the agent for Owner.agentObj in SRServiceResAgentMgr. If none exists it adds one with the Guid
 * and property from ResAgentComponentProperty, stamping the scene node type when the agent reports
 * −1. Editing the object data pushes the new Guid to the live agent, Init activates it, and
 * OnDestroy destroys it unless ComponentLock is set.
 */
using System;
using UnityEngine;
using InspectorAttribute;
using AgentAttributeInCSharp;
using LuaInterface;

namespace PelmeLix
{
    [CustomInspectorWindowItem(CustomWindowItemClassName = "AgentComponent_ResAgentObj", name = "业务对象")]
    class AgentComponent_ResAgentObj : AgentComponent_ACBase
    {
        /// <summary>
        /// Bound in OnStart; null before that and after OnDestroy.
        /// </summary>
        private ISRServiceResAgent _agent;

        /// <summary>
        /// Null when Propertys is not a ResAgentComponentProperty; the ?. chains below then yield a
        /// null Guid.
        /// </summary>
        public ResAgentComponentProperty ResAgentProperty => Propertys as ResAgentComponentProperty;

        /// <summary>
        /// Exposed as resAgentObjPropertyData but stored under the key "AgentObjData".
        /// </summary>
        [CustomInspectorProperty(CustomPropertyUIClassName = "string", name = "对象数据")]
        public string resAgentObjPropertyData
        {
            get { return GetProperty("AgentObjData"); }
            set
            {
                SetProperty("AgentObjData", value);
                if (_agent != null)
                {
                    // Guid is re-read after SetProperty so the live agent gets the new value, or
                    // null when the property or its data is null.
                    _agent.AgentGuid = ResAgentProperty?.AgentObjData?.Guid;
                }
            }
        }

        public AgentComponent_ResAgentObj()
        {
            if (!typeof(ResAgentComponentProperty).IsAbstract)
            {
                // Creates the property instance that GetProperty, SetProperty and ResAgentProperty
                // all go through.
                Propertys = Activator.CreateInstance(typeof(ResAgentComponentProperty)) as ResAgentComponentProperty;
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.WRITEABLE, FuncNetPro = FUNCNETPRO.CLIENT)]
        public override void Init()
        {
            // Does nothing until OnStart has bound an agent.
            _agent?.Active();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // While locked, the agent is neither destroyed nor released.
            if (SRSingleton<SRServiceResService>.Instance.ComponentLock)
            {
                DebugUtil.Log("组件已锁定", "#72ddddff");
                return;
            }
            DebugUtil.Log($"Agent {Owner.agentObj.name} 销毁！", "#72ddddff");
            _agent?.Destroy();
            _agent = null;
        }

        public override void OnStart()
        {
            base.OnStart();
            DebugUtil.Log($"Agent {Owner.agentObj.name}初始化", "#72ddddff");
            
            //获取受控对象的类型信息
            var sceneNode = SceneMgr.SceneManager.Instance.FindSceneNode(Owner.agentObj);

            //1.在mgr里添加agent
            _agent = SRServiceResAgentMgr.Ins.GetAgent(Owner.agentObj);
            // An agent already registered for this object is reused as is, without touching its
            // scene node type.
            if (_agent == null)
            {
                _agent = SRServiceResAgentMgr.Ins.AddAgent(this.Owner.agentObj, this.ResAgentProperty?.AgentObjData?.Guid, this.ResAgentProperty);
                // −1 marks an unset type; the value comes from the scene node found above and is
                // set through the concrete SRServiceResAgent type.
                if (_agent.SceneNodeType == -1)
                {
                    (_agent as SRServiceResAgent).SceneNodeType = (int)sceneNode.Type;
                }
            }
        }
    }
}
