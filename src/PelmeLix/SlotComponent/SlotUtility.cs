/*
 * Helpers for slot lookups: one walks a transform's ancestors up to a given root, the other finds
 * the ISlotComponent of an agent by guid. The search starts at the agent that owns an object and
 * falls back to one of its child agents.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽工具
    /// </summary>
    public static class SlotUtility
    {
        /// <summary>
        /// 获取节点的所有父节点（从根节点开始，包含根节点，不包含自己）
        /// </summary>
        /// <param name="trans">当前节点</param>
        /// <param name="root">根节点</param>
        /// <returns></returns>
        public static List<Transform> GetParents(Transform trans, Transform root)
        {
            var result = new List<Transform>();
            Transform parent = trans.parent;
            while (parent != null)
            {
                // Inserting at index 0 keeps the list ordered from the topmost ancestor down to
                // the direct parent; for root/A/B/trans the result is [root, A, B].
                result.Insert(0, parent);
                // If root is null or not an ancestor, this never matches and the loop climbs to
                // the hierarchy top. An object with no parent gives an empty list.
                if (parent == root)
                {
                    break;
                }
                parent = parent.parent;
            }
            return result;
        }

        /// <summary>
        /// 在物体所属代理及其子代理中查找Guid对应代理的插槽组件
        /// </summary>
        /// <param name="objRoot">查找的根物体</param>
        /// <param name="guid">代理Guid或场景Guid</param>
        /// <returns></returns>
        public static ISlotComponent GetSlotComponent(GameObject objRoot, string guid)
        {
            ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(objRoot);
            if (agent == null)
            {
                return null;
            }
            // The owning agent is kept when either its agent guid or its scene guid matches.
            // Otherwise its child agent for that guid is used, and a missing child yields null.
            if (agent.AgentGuid != guid && agent.SceneGuid != guid)
            {
                agent = agent.GetChildAgent(guid);
            }
            return agent?.GetComponent<ISlotComponent>();
        }
    }
}
