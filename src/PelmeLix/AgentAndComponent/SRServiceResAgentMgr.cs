/*
 * Keeps one agent for each GameObject and links the agents into a parent/child tree as they are
 * added. AddAgent stores the agent and hangs it under its parent's agent. It then moves existing
 * agents whose parent resolves to it under itself, and only then calls Init. RemoveAgent drops an
 * entry only while it still maps to that agent, and Update ticks a snapshot of all agents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 资源代理管理器
    /// </summary>
    public class SRServiceResAgentMgr
    {
        private static SRServiceResAgentMgr _ins;

        public static SRServiceResAgentMgr Ins => _ins ??= new SRServiceResAgentMgr();

        /// <summary>
        /// Keys are compared by reference, so any overridden equality on GameObject cannot merge
        /// two objects.
        /// </summary>
        private readonly Dictionary<GameObject, ISRServiceResAgent> _agents = new Dictionary<GameObject, ISRServiceResAgent>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// 获取物体的代理，未注册时为空
        /// </summary>
        public ISRServiceResAgent GetAgent(GameObject obj)
        {
            // Only a true null reference returns early, since a dictionary lookup throws on a null
            // key.
            if (ReferenceEquals(obj, null))
            {
                return null;
            }
            _agents.TryGetValue(obj, out var agent);
            return agent;
        }

        public ISRServiceResAgent AddAgent(GameObject obj, string guid, ResAgentComponentProperty property)
        {
            var agent = new SRServiceResAgent
            {
                AgentRealObj = obj,
                AgentName = obj.name,
                AgentGuid = guid,
                Propertys = property,
                SceneNodeType = property?.AgentObjData?.SceneNodeType ?? -1
            };
            // A second AddAgent for the same object overwrites the stored agent.
            _agents[obj] = agent;

            agent.GetParentAgent(obj)?.AddChildAgent(agent);
            // The list copy keeps the loop valid while the tree is rewired, and the new agent
            // itself is skipped.
            foreach (var other in _agents.Values.ToList())
            {
                if (other != agent && agent.GetParentAgent(other.AgentRealObj) == agent)
                {
                    other.ParentAgent?.RemoveChildAgent(other);
                    agent.AddChildAgent(other);
                }
            }

            agent.Init();
            DebugUtil.Log($"添加代理 {agent.AgentName} Guid:{agent.AgentGuid}", "#72ddddff");
            return agent;
        }

        public void RemoveAgent(ISRServiceResAgent agent)
        {
            // The identity check keeps an older agent from removing a newer one registered for the
            // same object.
            if (agent?.AgentRealObj is GameObject obj && _agents.TryGetValue(obj, out var a) && a == agent)
            {
                _agents.Remove(obj);
            }
        }

        public void Update(float deltaTime)
        {
            // The snapshot lets agents add or remove agents during their own Update.
            foreach (var agent in _agents.Values.ToList())
            {
                agent.Update(deltaTime);
            }
        }
    }
}
