/*
 * Exposes slot and bind-point lookups as blueprint nodes that read world positions and Euler
 * angles from a GameObject's slot component. Each node resolves the object to its registered
 * resource agent through SRServiceResAgentMgr, asks that agent for its ISlotComponent, then looks
 * up a slot by ID or by name, or a bind point by ID. In the slot nodes, any missing link returns
 * Vector3.zero rather than an error: a null object, no agent, no component, an unknown slot, or a
 * slot without a transform. This means zero doubles as the not-found result. The bind-point node
 * checks the same chain up to the bind point.
 */
using ResBluePrint;
using UnityEngine;
namespace PelmeLix.SlotComponent
{
    public class SlotBluePrint : IBluePrintCom, INextNode
    {
        public CBaseBluePrintNode nextNode { get; set; }

        #region 节点

        /// <summary>
        /// 获取插槽位置(输入ID)
        /// </summary>
        [BluePrint("GetSlotPosition", "DDDAC6A1-8BC4-4074-A6E2-E6F0C620D02A", "业务资源/绑点组件/GetSlotPosition", "获取插槽位置(输入ID)")]
        public Vector3 GetSlotPosition(GameObject obj, string slotID)
        {
            var slotCom = GetSlotCom(obj);
            if (slotCom == null)
            {
                return Vector3.zero;
            }
            // Lookup here is by slot ID; the ByName variants use GetSlotObjectByName but keep the
            // same fallback chain.
            var slotObj = slotCom.GetSlotObject(slotID);
            // The transform is checked separately from the slot entry, so a slot found without a
            // transform also falls through to zero.
            if (slotObj != null && slotObj.SlotTransform != null)
            {
                return slotObj.SlotTransform.position;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 获取插槽欧拉角(输入ID)
        /// </summary>
        [BluePrint("GetSlotRotation", "SSSAC6A1-8BC4-4074-A6E2-E6F0C620D02A", "业务资源/绑点组件/GetSlotRotation", "获取插槽欧拉角(输入ID)")]
        public Vector3 GetSlotRotation(GameObject obj, string slotID)
        {
            var slotCom = GetSlotCom(obj);
            if (slotCom == null)
            {
                return Vector3.zero;
            }
            var slotObj = slotCom.GetSlotObject(slotID);
            if (slotObj != null && slotObj.SlotTransform != null)
            {
                // eulerAngles is the world rotation in degrees, each component in Unity's 0 to 360
                // range.
                return slotObj.SlotTransform.eulerAngles;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 获取插槽位置(输入名称)
        /// </summary>
        [BluePrint("GetSlotPositionByName", "DDDAC6A1-8BC9-4074-A6E2-E6F0C620D02A", "业务资源/绑点组件/GetSlotPositionByName", "获取插槽位置(输入名称)")]
        public Vector3 GetSlotPositionByName(GameObject obj, string slotName)
        {
            var slotCom = GetSlotCom(obj);
            if (slotCom == null)
            {
                return Vector3.zero;
            }
            var slotObj = slotCom.GetSlotObjectByName(slotName);
            if (slotObj != null && slotObj.SlotTransform != null)
            {
                return slotObj.SlotTransform.position;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 获取插槽欧拉角(输入名称)
        /// </summary>
        [BluePrint("GetSlotRotationByName", "SSSAG6A1-8BC4-4074-A6E2-E6F0C620D02A", "业务资源/绑点组件/GetSlotRotationByName", "获取插槽欧拉角(输入名称)")]
        public Vector3 GetSlotRotationByName(GameObject obj, string slotName)
        {
            var slotCom = GetSlotCom(obj);
            if (slotCom == null)
            {
                return Vector3.zero;
            }
            var slotObj = slotCom.GetSlotObjectByName(slotName);
            if (slotObj != null && slotObj.SlotTransform != null)
            {
                return slotObj.SlotTransform.eulerAngles;
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 获取被动点位置
        /// </summary>
        [BluePrint("GetBindPosition", "41D22830-059B-4AEC-8C57-7F43360FD372", "业务资源/绑点组件/GetBindPosition", "获取被动点位置")]
        public Vector3 GetBindPosition(GameObject obj, string bindID)
        {
            if (obj == null)
            {
                return Vector3.zero;
            }

            // Resolves the agent inline rather than through GetSlotCom, with the same null checks.
            var agent = SRServiceResAgentMgr.Ins.GetAgent(obj);
            if (agent == null)
            {
                return Vector3.zero;
            }

            var slotCom = agent.GetComponent<ISlotComponent>();
            if (slotCom == null)
            {
                return Vector3.zero;
            }
            var bindPointObj = slotCom.GetBindPointObject(bindID);

            if (bindPointObj != null)
            {
                var localPosition = bindPointObj.LocalPosition;
                // LocalPosition is added to the world position as is, without being rotated or
                // scaled by BindTrans. For example, BindTrans at (1,0,0) with LocalPosition
                // (0,2,0) gives (1,2,0) whichever way BindTrans faces.
                return bindPointObj.BindTrans.position + localPosition;
            }
            return Vector3.zero;
        }
        #endregion

        /// <summary>
        /// Shared first half of the four slot nodes: returns null when the object is null, has no
        /// registered agent, or the agent has no ISlotComponent.
        /// </summary>
        private ISlotComponent GetSlotCom(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            var agent = SRServiceResAgentMgr.Ins.GetAgent(obj);
            if (agent == null)
            {
                return null;
            }
            return agent.GetComponent<ISlotComponent>();
        }
    }
}
