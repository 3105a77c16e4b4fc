/*
 * Generic bridge between an inspector agent component and a service component resolved from the
 * Autofac container. The constructor creates the T2 property, and Awake resolves T1 and hands it
 * that property. OnStart attaches the component to the agent found for Owner.agentObj, or adopts a
 * T1 that agent already has along with its property. OnDestroy destroys the component unless the
 * service's ComponentLock is set.
 */
using System;
using Autofac;
using InspectorAttribute;
using UnityEngine;
using AgentAttributeInCSharp;
using LuaInterface;

namespace PelmeLix
{
    public class AgentComponent_ComponentACBase<T1, T2> : AgentComponent_ACBase
        where T1 : ISRServiceResComponent
        where T2 : SRPropertyBase
    {
        public T1 Component;

        public AgentComponent_ComponentACBase()
        {
            // An abstract T2 cannot be instantiated, so Propertys is then left as it was.
            if (!typeof(T2).IsAbstract)
            {
                Propertys = Activator.CreateInstance(typeof(T2)) as T2;
            }
        }

        public override void Awake()
        {
            base.Awake();
            // Resolved by interface type; the component and property are linked now, before
            // OnStart decides whether this instance is used at all.
            Component = (T1)DependencyInjection.Container.Resolve(typeof(T1));

            if (Component != null)
            {
                Component.Propertys = Propertys;
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            DebugUtil.Log("添加组件" + this.GetType().Name, "#72ddddff");
            ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(Owner.agentObj);
            if (agent != null)
            {
                // If the agent already has a T1, this wrapper adopts that component and its
                // property instead of adding a duplicate, dropping the one resolved in Awake.
                T1 c = agent.GetComponent<T1>();
                if (c == null)
                {
                    // Init runs only after the component is added to the agent with its property.
                    agent.AddComponent(Component, Propertys);
                    Component.Init();
                    // The back-reference is set only when T2 derives from SRComponentProperty<T1>,
                    // as AirWallComponentProperty does.
                    SRComponentProperty<T1> componentProperty = Propertys as SRComponentProperty<T1>;
                    if (componentProperty != null)
                    {
                        componentProperty.Component = Component;
                    }
                }
                else
                {
                    Component = c;
                    Propertys = Component.Propertys;
                }
            }
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
            // While ComponentLock is set, the service component stays alive and this reference is
            // kept.
            if (SRSingleton<SRServiceResService>.Instance.ComponentLock)
            {
                return;
            }
            DebugUtil.Log("删除组件" + this.GetType().Name, "#72ddddff");
            if (Component != null && !Component.IsDestroyed)
            {
                Component.Destroy();
            }
            // Cleared even when the component was already destroyed, so this wrapper no longer
            // reaches it.
            Component = default(T1);
        }
    }
}
