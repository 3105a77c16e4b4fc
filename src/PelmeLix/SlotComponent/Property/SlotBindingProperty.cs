/*
 * Defines the data model for slot bindings and bind points. SlotBinding, BindingData, BindPoint
 * and BindPointInfo derive from SRPropertyBase and read and write LitJson through its helpers.
 * SlotBinding holds BindingData entries per slot, and each entry lists the BindPoint records
 * (object GUID, bind point ID and name) bound into that slot. BindPointInfo stores a bind point's
 * name and local pose as doubles for saving. BindPointObject holds the same pose as Unity types
 * together with the Transform it drives. BindParent is a plain, non-serialized record of where an
 * object hangs: parent GUID, slot ID and bind ID.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽绑定属性
    /// </summary>
    [Serializable]
    public class SlotBinding : SRPropertyBase
    {
        /// <summary>
        /// 绑定信息
        /// </summary>
        public List<BindingData> Infos { get; internal set; }

        /// <summary>
        /// Infos starts empty so the add and query methods work before any DeSerialize.
        /// </summary>
        public SlotBinding()
        {
            Infos = new List<BindingData>();
        }

        public override void Serialize(JsonData json)
        {
            WriteClassArray(json, "Infos", Infos);
        }

        public override void DeSerialize(JsonData json)
        {
            // Replaces the list outright, so entries added before loading are lost. The
            // one-entry-per-slot check in AddBindingData is not reapplied to loaded data.
            Infos = ReadClassArray<BindingData>(json, "Infos");
        }

        /// <summary>
        /// A second entry for a slot ID that is already present is silently dropped, even if its
        /// bind points differ. New bind points for that slot must go into the existing entry
        /// returned by GetBindingData.
        /// </summary>
        public void AddBindingData(BindingData data)
        {
            string slotID = data.SlotID;
            if (Contains(slotID))
            {
                return;
            }
            Infos.Add(data);
        }

        public void RemoveBindingData(BindingData data)
        {
            Infos.Remove(data);
        }

        /// <summary>
        /// Removes every entry with this slot ID, not just the first. Walking from the end keeps
        /// the indices of entries not yet visited valid as items are removed.
        /// </summary>
        public void RemoveBindingData(string slotID)
        {
            for (int i = Infos.Count - 1; i >= 0; i--)
            {
                if (Infos[i].SlotID == slotID)
                {
                    Infos.Remove(Infos[i]);
                }
            }
        }

        /// <summary>
        /// Null entries are skipped; returns false on an empty list.
        /// </summary>
        public bool Contains(string slotID)
        {
            for (int i = 0, count = Infos.Count; i < count; i++)
            {
                var data = Infos[i];
                if (data != null && data.SlotID == slotID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the slot of the first entry whose bind points include the GUID, or null. When an
        /// object is bound in several slots, only the earliest in list order is reported.
        /// </summary>
        public string GetSlotIDByBindObjID(string guid)
        {
            for (int i = 0, count = Infos.Count; i < count; i++)
            {
                var data = Infos[i];
                if (data != null)
                {
                    if (data.GetAllBindObjID().Contains(guid))
                    {
                        return data.SlotID;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Distinct slot IDs in first-seen order; this differs from the raw list only when loaded
        /// data repeats a slot.
        /// </summary>
        public List<string> GetAllBindSlotID()
        {
            var result = new List<string>();

            for (int i = 0, count = Infos.Count; i < count; i++)
            {
                var slotID = Infos[i].SlotID;
                if (!result.Contains(slotID))
                {
                    result.Add(slotID);
                }
            }

            return result;
        }

        /// <summary>
        /// First entry for the slot ID, or null when there is none.
        /// </summary>
        public BindingData GetBindingData(string slotID)
        {
            for (int i = 0, count = Infos.Count; i < count; i++)
            {
                if (Infos[i].SlotID == slotID)
                {
                    return Infos[i];
                }
            }
            return null;
        }

        /// <summary>
        /// List.Find returns the first entry with this exact name, or null when none matches.
        /// </summary>
        public BindingData GetBindingDataByName(string slotName)
        {
            return Infos.Find(x => x.SlotName == slotName);
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clears in place, so any other holder of the same Infos list also sees it empty.
            Infos.Clear();
        }
    }

    /// <summary>
    /// 插槽绑定信息
    /// </summary>
    [Serializable]
    public class BindingData : SRPropertyBase
    {
        /// <summary>
        /// 绑定的插槽ID
        /// </summary>
        public string SlotID { get; internal set; }

        /// <summary>
        /// 绑定的插槽名称
        /// </summary>
        public string SlotName { get; internal set; }

        /// <summary>
        /// 绑定点信息
        /// </summary>
        public List<BindPoint> BindInfo { get; internal set; }

        /// <summary>
        /// Fields start as empty strings rather than null, so comparisons and serialization work on
        /// a fresh instance.
        /// </summary>
        public BindingData()
        {
            SlotID = "";
            SlotName = "";
            BindInfo = new List<BindPoint>();
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "SlotID", SlotID);
            WriteValue(json, "SlotName", SlotName);
            WriteClassArray(json, "BindInfo", BindInfo);
        }

        public override void DeSerialize(JsonData json)
        {
            // Missing keys fall back to empty strings, matching the constructor's defaults.
            SlotID = ReadString(json, "SlotID", "");
            SlotName = ReadString(json, "SlotName", "");
            BindInfo = ReadClassArray<BindPoint>(json, "BindInfo");
        }

        /// <summary>
        /// True when any bind point in this slot carries the GUID. GetBindPoint below runs the same
        /// scan but returns the first match instead of a flag.
        /// </summary>
        public bool GetBindSituByGuid(string guid)
        {
            for (int i = 0, count = BindInfo.Count; i < count; i++)
            {
                BindPoint data = BindInfo[i];
                if (data != null && data.Guid == guid)
                {
                    return true;
                }
            }
            return false;
        }

        public BindPoint GetBindPoint(string guid)
        {
            for (int i = 0, count = BindInfo.Count; i < count; i++)
            {
                var data = BindInfo[i];
                if (data != null && data.Guid == guid)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Distinct object GUIDs in first-seen order; several bind points of one object give a
        /// single entry.
        /// </summary>
        public List<string> GetAllBindObjID()
        {
            var result = new List<string>();
            for (int i = 0, count = BindInfo.Count; i < count; i++)
            {
                BindPoint data = BindInfo[i];
                if (data != null)
                {
                    string guid = data.Guid;
                    if (!result.Contains(guid))
                    {
                        result.Add(guid);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// No duplicate check is made, so the same point can be added twice. List.Remove in
        /// RemoveBindPoint takes out only the first occurrence.
        /// </summary>
        public void AddBindPoint(BindPoint data)
        {
            BindInfo.Add(data);
        }

        public void RemoveBindPoint(BindPoint data)
        {
            BindInfo.Remove(data);
        }
    }

    /// <summary>
    /// 绑定点
    /// </summary>
    [Serializable]
    public class BindPoint : SRPropertyBase
    {
        /// <summary>
        /// 绑定点GUID
        /// </summary>
        public string Guid { get; internal set; }

        /// <summary>
        /// 绑定点ID
        /// </summary>
        public string BindPointID { get; internal set; }

        /// <summary>
        /// 绑定点名称
        /// </summary>
        public string BindPointName { get; internal set; }

        public BindPoint()
        {
            // Empty strings rather than null, so IsEqual and serialization see defined values on a
            // fresh instance.
            Guid = "";
            BindPointID = "";
            BindPointName = "";
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "Guid", Guid);
            WriteValue(json, "BindPointID", BindPointID);
            WriteValue(json, "BindPointName", BindPointName);
        }

        public override void DeSerialize(JsonData json)
        {
            // Missing keys read as empty strings, the same as the constructor.
            Guid = ReadString(json, "Guid", "");
            BindPointID = ReadString(json, "BindPointID", "");
            BindPointName = ReadString(json, "BindPointName", "");
        }

        /// <summary>
        /// Compares all three strings by value, so two separately loaded entries describing the
        /// same point count as equal.
        /// </summary>
        public bool IsEqual(BindPoint data)
        {
            if (Guid == data.Guid
                && BindPointID == data.BindPointID
                && BindPointName == data.BindPointName)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 绑定父节点
    /// </summary>
    public class BindParent
    {
        public string Guid { get; internal set; }
        public string SlotID { get; internal set; }
        public string BindID { get; internal set; }

        /// <summary>
        /// A new instance has null fields until this runs; afterwards all three are empty strings,
        /// so an unbound record can look either way.
        /// </summary>
        public void Reset()
        {
            Guid = "";
            SlotID = "";
            BindID = "";
        }
    }

    /// <summary>
    /// 绑定点信息
    /// </summary>
    [Serializable]
    public class BindPointInfo : SRPropertyBase
    {
        /// <summary>
        /// 绑定ID
        /// </summary>
        public string BindID { get; private set; }

        /// <summary>
        /// 绑定点对应资源的GUID
        /// </summary>
        public string Guid { get; private set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; private set; }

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

        /// <summary>
        /// Leaves every field null or zero until DeSerialize or the update methods fill it.
        /// </summary>
        public BindPointInfo() { }

        /// <summary>
        /// The float components widen to double exactly; CreateBindPointObject narrows them back to
        /// float.
        /// </summary>
        public BindPointInfo(string guid, string bindID, string name,
            UnityEngine.Vector3 localPos, UnityEngine.Quaternion localRot)
        {
            Guid = guid;
            BindID = bindID;
            Name = name;
            LocalPositionX = localPos.x;
            LocalPositionY = localPos.y;
            LocalPositionZ = localPos.z;
            LocalRotationX = localRot.x;
            LocalRotationY = localRot.y;
            LocalRotationZ = localRot.z;
            LocalRotationW = localRot.w;
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "BindID", BindID);
            WriteValue(json, "Guid", Guid);
            WriteValue(json, "Name", Name);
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
            // Missing keys read as empty strings, and every pose component reads as 0, W included.
            BindID = ReadString(json, "BindID", "");
            Guid = ReadString(json, "Guid", "");
            Name = ReadString(json, "Name", "");
            LocalPositionX = ReadFloat(json, "LocalPositionX", 0);
            LocalPositionY = ReadFloat(json, "LocalPositionY", 0);
            LocalPositionZ = ReadFloat(json, "LocalPositionZ", 0);
            LocalRotationX = ReadFloat(json, "LocalRotationX", 0);
            LocalRotationY = ReadFloat(json, "LocalRotationY", 0);
            LocalRotationZ = ReadFloat(json, "LocalRotationZ", 0);
            LocalRotationW = ReadFloat(json, "LocalRotationW", 0);
        }

        /// <summary>
        /// All setters are private, so SetName and the Update methods are the only ways to change a
        /// record after construction or loading.
        /// </summary>
        public void SetName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Overwrites all seven pose components at once; the two methods below each change only
        /// position or only rotation.
        /// </summary>
        public void UpdateData(UnityEngine.Vector3 localPosition, UnityEngine.Quaternion localRotation)
        {
            LocalPositionX = localPosition.x;
            LocalPositionY = localPosition.y;
            LocalPositionZ = localPosition.z;

            LocalRotationX = localRotation.x;
            LocalRotationY = localRotation.y;
            LocalRotationZ = localRotation.z;
            LocalRotationW = localRotation.w;
        }

        public void UpdateLocalPosition(UnityEngine.Vector3 localPosition)
        {
            LocalPositionX = localPosition.x;
            LocalPositionY = localPosition.y;
            LocalPositionZ = localPosition.z;
        }

        public void UpdateLocalRotation(UnityEngine.Quaternion localRotation)
        {
            LocalRotationX = localRotation.x;
            LocalRotationY = localRotation.y;
            LocalRotationZ = localRotation.z;
            LocalRotationW = localRotation.w;
        }
    }

    /// <summary>
    /// 绑定点实体
    /// </summary>
    public class BindPointObject
    {
        public string BindID { get; private set; }
        public string Name { get; private set; }
        public string Guid { get; private set; }

        /// <summary>
        /// Transform that UpdateTrans writes; Bind in BindAction also uses it as the transform
        /// parented under a slot.
        /// </summary>
        public UnityEngine.Transform BindTrans { get; private set; }
        /// <summary>
        /// Offset of the bind point in BindTrans space. It is stored as given and negated only when
        /// UpdateTrans applies it.
        /// </summary>
        public UnityEngine.Vector3 LocalPosition { get; private set; }
        public UnityEngine.Quaternion LocalRotation { get; private set; }

        public BindPointObject() { }

        public BindPointObject(string guid, string bindID, string name,
            UnityEngine.Transform bindTrans,
            UnityEngine.Vector3 localPos, UnityEngine.Quaternion localRot)
        {
            Guid = guid;
            BindID = bindID;
            Name = name;

            BindTrans = bindTrans;
            LocalPosition = localPos;
            LocalRotation = localRot;
        }

        public void SetName(string name)
        {
            Name = name;
        }

        public void UpdateData(UnityEngine.Vector3 localPosition, UnityEngine.Quaternion localRotation)
        {
            LocalPosition = localPosition;
            LocalRotation = localRotation;
        }

        public void UpdateLocalPosition(UnityEngine.Vector3 localPosition)
        {
            LocalPosition = localPosition;
        }

        public void UpdateLocalRotation(UnityEngine.Quaternion localRotation)
        {
            LocalRotation = localRotation;
        }

        /// <summary>
        /// Writes the negated position and the unchanged rotation. For example, LocalPosition
        /// (1,0,0) sets localPosition to (-1,0,0). Setting the pose fields alone never moves the
        /// transform.
        /// </summary>
        public void UpdateTrans()
        {
            BindTrans.localPosition = -LocalPosition;
            BindTrans.localRotation = LocalRotation;
        }
    }
}
