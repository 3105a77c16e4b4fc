/*
 * Attaches other resource objects to the slots of one owner and detaches them again. Bind finds
 * the slot transform through the owner's slot component and finds the child's slot component by
 * root object and GUID. It then parents either the child's bind-point transform or its real object
 * under the slot, and records the owner's agent GUID, slot ID and bind ID on the child. Every
 * transform parented this way is kept in a list. The RemoveAllBind overloads use that list to
 * return children to their parent agent's object, and RemoveBind does the same for one child.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 绑定点动作
    /// </summary>
    internal class BindAction : IBindAction
    {
        /// <summary>
        /// Owner slot component: its slots receive the children, and its agent GUID is written into
        /// each child's BindParent.
        /// </summary>
        private ISlotComponent _slotCom;
        /// <summary>
        /// Root used to look up the child's slot component whenever a caller passes a null root.
        /// </summary>
        private GameObject _agentObj;

        /// <summary>
        /// Transforms this instance has parented under its slots, each listed at most once; an
        /// entry leaves only when its transform is handed back to a parent agent.
        /// </summary>
        private readonly List<Transform> _childrenTrans = new List<Transform>();

        /// <summary>
        /// Where this owner itself is bound; starts as a BindParent whose fields are null and is
        /// only read or replaced through the two accessors.
        /// </summary>
        private BindParent _parent = new BindParent();

        public BindAction(ISlotComponent slotCom)
        {
            this._slotCom = slotCom;
        }

        public void SetAgentObj(GameObject agentObj)
        {
            _agentObj = agentObj;
        }

        public BindParent GetBindParent()
        {
            return _parent;
        }

        public void SetBindParent(BindParent parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Returns false for a null slot ID, an unknown slot or a missing child slot component. An
        /// unknown bindID does not fail: it falls back to the child's whole real object with zero
        /// offset and identity rotation.
        /// </summary>
        public bool Bind(string slotID, GameObject objRoot, string guid, string bindID)
        {
            if (objRoot == null)
            {
                objRoot = _agentObj;
            }

            Vector3 localPosition = Vector3.zero;
            Quaternion localRotation = Quaternion.identity;

            if (slotID == null) return false;
            SlotObject slotObj = _slotCom.GetSlotObject(slotID);
            if (slotObj == null) return false;
            Transform slotTrans = slotObj.SlotTransform;

            Transform t = null;
            ISlotComponent subSlotCom = SlotUtility.GetSlotComponent(objRoot, guid);

            BindPointObject bindPointObj = null;

            //检测是否含有绑定点
            if (subSlotCom != null)
            {
                List<string> bindPointIDs = subSlotCom.GetAllBindPointID();
                if (bindPointIDs != null && bindPointIDs.Contains(bindID))
                {
                    bindPointObj = subSlotCom.GetBindPointObject(bindID);
                }
            }
            else
            {
                return false;
            }

            if (bindPointObj != null)
            {
                t = bindPointObj.BindTrans;
                localPosition = bindPointObj.LocalPosition;
                localRotation = bindPointObj.LocalRotation;
            }
            else
            {
                t = subSlotCom.GetRealObject().transform;
            }

            // SetParent runs first and the local pose is then overwritten, so the child's previous
            // world pose is discarded.
            t.SetParent(slotTrans);
            // The pose inverts the bind point's offset so the bind point lands on the slot origin.
            // With LocalPosition (0,1,0) and identity rotation, t gets localPosition (0,-1,0), and
            // the point at (0,1,0) in t's space ends at (0,0,0) in the slot. A rotation R likewise
            // becomes R⁻¹, which aligns the bind point's axes with the slot's.
            t.localPosition = -(Quaternion.Inverse(localRotation) * localPosition);
            t.localRotation = Quaternion.Inverse(localRotation);
            // Binding the same transform again, for example to another slot, does not list it
            // twice.
            if (!_childrenTrans.Contains(t))
            {
                _childrenTrans.Add(t);
            }

            // The child keeps this record of where it hangs: the owner's agent GUID plus the slot
            // and bind IDs used here.
            var parent = new BindParent
            {
                Guid = _slotCom.Agent.AgentGuid,
                SlotID = slotID,
                BindID = bindID
            };
            subSlotCom.SetBindParent(parent);

            return true;
        }

        /// <summary>
        /// Fails when no slot component matches the root and GUID or when it lacks bindID.
        /// Otherwise the child's real object moves under its parent agent's real object, or to the
        /// scene root when there is no parent agent, because SetParent(null) detaches it.
        /// </summary>
        public bool RemoveBind(string slotID, GameObject objRoot, string guid, string bindID)
        {
            if (objRoot == null)
            {
                objRoot = _agentObj;
            }
            ISlotComponent subSlotCom = SlotUtility.GetSlotComponent(objRoot, guid);
            if (subSlotCom == null || !subSlotCom.ContainsBindKey(bindID))
            {
                return false;
            }

            Transform pt = subSlotCom.Agent.ParentAgent?.AgentRealObj?.transform;
            subSlotCom.Agent.AgentRealObj.transform.SetParent(pt);
            Transform t = subSlotCom.Agent.AgentRealObj.transform;
            if (_childrenTrans.Contains(t))
            {
                _childrenTrans.Remove(t);
            }
            return true;
        }

        /// <summary>
        /// Returns false for an unknown slot. Only tracked transforms still directly under this
        /// slot are released; those moved elsewhere, or whose GameObject has no registered agent,
        /// stay in the list.
        /// </summary>
        public bool RemoveAllBind(string slotID)
        {
            if (!_slotCom.ContainsSlotKey(slotID))
            {
                return false;
            }
            SlotObject slotObj = _slotCom.GetSlotObject(slotID);
            if (slotObj == null)
            {
                return false;
            }
            Transform slotTrans = slotObj.SlotTransform;

            // Walking backwards lets entries be removed inside the loop without skipping the next
            // one.
            for (int i = _childrenTrans.Count - 1; i >= 0; i--)
            {
                Transform trans = _childrenTrans[i];
                // The null test also filters transforms whose GameObject was destroyed, since
                // destroyed Unity objects compare equal to null.
                if (trans != null && trans.parent == slotTrans)
                {
                    ISRServiceResAgent subAgent = SRServiceResAgentMgr.Ins.GetAgent(trans.gameObject);
                    if (subAgent != null)
                    {
                        Transform pt = subAgent.ParentAgent?.AgentRealObj?.transform;
                        trans.SetParent(pt);
                        _childrenTrans.Remove(trans);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Releases every tracked transform, whichever slot currently holds it; transforms without
        /// a registered agent remain tracked.
        /// </summary>
        public void RemoveAllBind()
        {
            for (int i = _childrenTrans.Count - 1; i >= 0; i--)
            {
                Transform trans = _childrenTrans[i];
                if (trans == null) continue;
                ISRServiceResAgent subAgent = SRServiceResAgentMgr.Ins.GetAgent(trans.gameObject);
                if (subAgent != null)
                {
                    Transform pt = subAgent.ParentAgent?.AgentRealObj?.transform;
                    trans.SetParent(pt);
                    _childrenTrans.Remove(trans);
                }
            }
        }
    }
}
