/*
 * Runtime node of the slot tree. It ties a slot ID and name to a scene Transform, records a local
 * pose, and links to a parent and children. The pose is only stored until UpdateTrans copies it
 * onto the Transform. Parent and child links are set by separate calls, so both sides must be
 * updated to keep the tree consistent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽实体（插槽树节点）
    /// </summary>
    public class SlotObject
    {
        public string SlotID { get; private set; }
        public string Name { get; private set; }
        public Transform SlotTransform { get; private set; }
        public bool IsOwnSlot { get; private set; }

        public Vector3 LocalPosition { get; private set; }
        public Quaternion LocalRotation { get; private set; }

        private SlotObject _parent;
        private readonly List<SlotObject> _children = new List<SlotObject>();

        public SlotObject(string slotID, string name, Transform slotTransform, bool isOwnSlot,
            Vector3 localPos, Quaternion localRot)
        {
            SlotID = slotID;
            Name = name;
            SlotTransform = slotTransform;
            IsOwnSlot = isOwnSlot;
            LocalPosition = localPos;
            LocalRotation = localRot;
        }

        public void SetParent(SlotObject parent)
        {
            _parent = parent;
        }

        public SlotObject GetParent()
        {
            return _parent;
        }

        public void AddChild(SlotObject child)
        {
            // Null and a child that is already present are ignored, so adding a child twice leaves
            // one entry; the child's parent link is not set here.
            if (child != null && !_children.Contains(child))
            {
                _children.Add(child);
            }
        }

        public void RemoveChild(SlotObject child)
        {
            _children.Remove(child);
        }

        /// <summary>
        /// 直接子插槽
        /// </summary>
        public List<SlotObject> GetChildren()
        {
            // The node's own list is returned, so changes made through it change the tree.
            return _children;
        }

        /// <summary>
        /// 所有子孙插槽
        /// </summary>
        public List<SlotObject> GetAllChildren()
        {
            // Depth-first order, each child followed by all its descendants. If A has children B
            // and C, and B has D, the result is B, D, C.
            var result = new List<SlotObject>();
            for (int i = 0, count = _children.Count; i < count; i++)
            {
                result.Add(_children[i]);
                result.AddRange(_children[i].GetAllChildren());
            }
            return result;
        }

        /// <summary>
        /// 设置名字（非原生插槽同时修改节点名）
        /// </summary>
        public void SetName(string name)
        {
            Name = name;
            // Slots that came with the model keep their node name; only added slots rename their
            // Transform, and only when one is set.
            if (!IsOwnSlot && SlotTransform != null)
            {
                SlotTransform.name = name;
            }
        }

        public void UpdateData(Vector3 localPosition, Quaternion localRotation)
        {
            LocalPosition = localPosition;
            LocalRotation = localRotation;
        }

        public void UpdateLocalPosition(Vector3 localPosition)
        {
            LocalPosition = localPosition;
        }

        public void UpdateLocalRotation(Quaternion localRotation)
        {
            LocalRotation = localRotation;
        }

        /// <summary>
        /// 把记录的局部位姿应用到节点
        /// </summary>
        public void UpdateTrans()
        {
            // Without a Transform, the recorded pose stays unapplied.
            if (SlotTransform == null) return;
            SlotTransform.localPosition = LocalPosition;
            SlotTransform.localRotation = LocalRotation;
        }
    }
}
