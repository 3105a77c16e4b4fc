/*
 * Saved record of one slot: its ID, parent ID, name, position among its siblings, whether it came
 * with the model, and its local position and rotation as separate doubles. The setters are
 * private, so values change only through the constructor, DeSerialize, SetName, SetTransIndex and
 * the Update methods. Serialize and DeSerialize use literal key strings, so renaming a property
 * leaves the saved format unchanged.
 */
using System;
using LitJson;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽信息
    /// </summary>
    [Serializable]
    public class SlotInfo : SRPropertyBase
    {
        /// <summary>
        /// 插槽ID
        /// </summary>
        public string SlotID { get; private set; }

        /// <summary>
        /// 父插槽ID（根插槽为"root"）
        /// </summary>
        public string ParentSlotID { get; private set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 节点在父节点下的序号索引
        /// </summary>
        public int SiblingIndex { get; private set; }

        /// <summary>
        /// 是否模型自带插槽 0:false 1:true
        /// </summary>
        public int IsOwnSlot { get; private set; }

        /// <summary>
        /// 相对位置X
        /// </summary>
        public double LocalPositionX { get; private set; }

        /// <summary>
        /// 相对位置Y
        /// </summary>
        public double LocalPositionY { get; private set; }

        /// <summary>
        /// 相对位置Z
        /// </summary>
        public double LocalPositionZ { get; private set; }

        /// <summary>
        /// 相对四元数X
        /// </summary>
        public double LocalRotationX { get; private set; }

        /// <summary>
        /// 相对四元数Y
        /// </summary>
        public double LocalRotationY { get; private set; }

        /// <summary>
        /// 相对四元数Z
        /// </summary>
        public double LocalRotationZ { get; private set; }

        /// <summary>
        /// 相对四元数W
        /// </summary>
        public double LocalRotationW { get; private set; }

        public SlotInfo() { }

        /// <summary>
        /// Position and rotation go through UpdateData, so the Unity float components are widened
        /// to double the same way as in later updates.
        /// </summary>
        public SlotInfo(string slotID, string parentSlotID, string name, int siblingIndex, int isOwnSlot,
            UnityEngine.Vector3 localPos, UnityEngine.Quaternion localRot)
        {
            SlotID = slotID;
            ParentSlotID = parentSlotID;
            Name = name;
            SiblingIndex = siblingIndex;
            IsOwnSlot = isOwnSlot;
            UpdateData(localPos, localRot);
        }

        public override void Serialize(JsonData json)
        {
            // These key strings must match the ones in DeSerialize exactly; a key written under
            // another name would read back as its default.
            WriteValue(json, "SlotID", SlotID);
            WriteValue(json, "ParentSlotID", ParentSlotID);
            WriteValue(json, "Name", Name);
            WriteValue(json, "SiblingIndex", SiblingIndex);
            WriteValue(json, "IsOwnSlot", IsOwnSlot);
            WriteValue(json, "LocalPositionX", LocalPositionX);
            WriteValue(json, "LocalPositionY", LocalPositionY);
            WriteValue(json, "LocalPositionZ", LocalPositionZ);
            WriteValue(json, "LocalRotationX", LocalRotationX);
            WriteValue(json, "LocalRotationY", LocalRotationY);
            WriteValue(json, "LocalRotationZ", LocalRotationZ);
            WriteValue(json, "LocalRotationW", LocalRotationW);
        }

        public override void DeSerialize(JsonData json)
        {
            // Missing keys fall back to defaults: empty strings, index 0, zero position, and
            // rotation (0, 0, 0, 1), the identity quaternion. An entry saved without a rotation
            // therefore loads unrotated.
            SlotID = ReadString(json, "SlotID", "");
            ParentSlotID = ReadString(json, "ParentSlotID", "");
            Name = ReadString(json, "Name", "");
            SiblingIndex = ReadInteger(json, "SiblingIndex", 0);
            IsOwnSlot = ReadInteger(json, "IsOwnSlot", 0);
            LocalPositionX = ReadDouble(json, "LocalPositionX", 0);
            LocalPositionY = ReadDouble(json, "LocalPositionY", 0);
            LocalPositionZ = ReadDouble(json, "LocalPositionZ", 0);
            LocalRotationX = ReadDouble(json, "LocalRotationX", 0);
            LocalRotationY = ReadDouble(json, "LocalRotationY", 0);
            LocalRotationZ = ReadDouble(json, "LocalRotationZ", 0);
            LocalRotationW = ReadDouble(json, "LocalRotationW", 1);
        }

        /// <summary>
        /// Changes only the stored name; this record holds no link to a scene node.
        /// </summary>
        public void SetName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Sets only the stored index; no Transform is moved here.
        /// </summary>
        public void SetTransIndex(int index)
        {
            SiblingIndex = index;
        }

        public void UpdateData(UnityEngine.Vector3 localPosition, UnityEngine.Quaternion localRotation)
        {
            UpdateLocalPosition(localPosition);
            UpdateLocalRotation(localRotation);
        }

        public void UpdateLocalPosition(UnityEngine.Vector3 localPosition)
        {
            LocalPositionX = localPosition.x;
            LocalPositionY = localPosition.y;
            LocalPositionZ = localPosition.z;
        }

        public void UpdateLocalRotation(UnityEngine.Quaternion localRotation)
        {
            // Quaternion components are copied as they are, without normalizing.
            LocalRotationX = localRotation.x;
            LocalRotationY = localRotation.y;
            LocalRotationZ = localRotation.z;
            LocalRotationW = localRotation.w;
        }
    }
}
