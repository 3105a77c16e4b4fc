/*
 * Keeps the bind points of one agent object in two dictionaries keyed by bind ID: serializable
 * BindPointInfo records and the runtime BindPointObject instances built from them. The add and
 * delete methods write both dictionaries under the same key. The update methods check the info
 * dictionary and then index the object dictionary. SetAgentObj must run before any bind point is
 * added, because both AddBindPoint overloads build their BindPointObject around the agent object's
 * transform. Pose edits reach that transform only when UpdateBindTrans is called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 绑定管理器
    /// </summary>
    internal class BindDataMgr : IBindDataMgr
    {
        /// <summary>
        /// The agent object whose transform becomes each new bind point's BindTrans; null until
        /// SetAgentObj.
        /// </summary>
        private GameObject _agentObj;

        /// <summary>
        /// Serializable pose and name data per bind ID.
        /// </summary>
        private readonly Dictionary<string, BindPointInfo> _bindPointInfoDic = new Dictionary<string, BindPointInfo>();

        /// <summary>
        /// Runtime counterparts of the records above, under the same keys.
        /// </summary>
        private readonly Dictionary<string, BindPointObject> _bindPointObjectDic =
            new Dictionary<string, BindPointObject>();

        public BindDataMgr() { }

        public void init() { }

        /// <summary>
        /// Unlike Clear, this also drops the agent object, so SetAgentObj is needed again before
        /// bind points can be added. Neither method unregisters IDs from IDConfigMgr.
        /// </summary>
        public void Destroy()
        {
            _bindPointInfoDic.Clear();
            _bindPointObjectDic.Clear();
            _agentObj = null;
        }

        public void SetAgentObj(GameObject agentObj)
        {
            _agentObj = agentObj;
        }

        /// <summary>
        /// A null list leaves the current bind points untouched; any other list replaces them all.
        /// Entries with a null or repeated bind ID are rejected by AddBindPoint, so the first
        /// occurrence of an ID wins.
        /// </summary>
        public void SetBindPointData(List<BindPointInfo> datas)
        {
            if (datas == null) return;
            _bindPointInfoDic.Clear();
            _bindPointObjectDic.Clear();
            foreach (var item in datas)
            {
                var id = item.BindID;
                AddBindPoint(id, item);
            }
        }

        /// <summary>
        /// Returns false for null or already present IDs. An accepted ID is registered with
        /// IDConfigMgr, and DeleteBindPoint undoes that registration.
        /// </summary>
        public bool AddBindPoint(string bindID, BindPointInfo info)
        {
            if (bindID == null) return false;
            if (_bindPointInfoDic.ContainsKey(bindID))
            {
                return false;
            }
            _bindPointInfoDic.Add(bindID, info);
            BindPointObject bindPointObject = CreateBindPointObject(info, _agentObj.transform);
            _bindPointObjectDic.Add(bindID, bindPointObject);

            IDConfigMgr.Inst.Add(bindID);
            return true;
        }

        /// <summary>
        /// Returns the generated bind ID, or null when the name is null or exactly matches a name
        /// from GetAllBindName. Name uniqueness is enforced only here.
        /// </summary>
        public string AddBindPoint(string bindName, Vector3 localPosition, Quaternion localRotation)
        {
            if (bindName == null) return null;
            List<string> names = GetAllBindName();
            if (names == null || names.Contains(bindName))
            {
                DebugUtil.LogWarning("Repetition of bind name, adding bind is invalid!", "red");
                return null;
            }

            // The new point's Guid is the agent GUID of the managed object, so that object must be
            // known to the agent manager.
            string agentGuid = SRServiceResAgentMgr.Ins.GetAgent(_agentObj).AgentGuid;
            string bindID = IDConfigMgr.Inst.GetNewGuid();

            var bindPointData = new BindPointInfo(agentGuid, bindID, bindName, localPosition, localRotation);
            _bindPointInfoDic.Add(bindID, bindPointData);

            BindPointObject bindPointObject = CreateBindPointObject(bindPointData, _agentObj.transform);
            _bindPointObjectDic.Add(bindID, bindPointObject);
            return bindID;
        }

        public BindPointObject CreateBindPointObject(BindPointInfo bindInfo, Transform bindTrans)
        {
            if (bindInfo == null) return null;

            string guid = bindInfo.Guid;
            string bindID = bindInfo.BindID;
            string name = bindInfo.Name;

            // BindPointInfo stores doubles, which are narrowed back to float here, so a pose
            // round-trips at float precision.
            Vector3 localPos = new Vector3((float)bindInfo.LocalPositionX, (float)bindInfo.LocalPositionY, (float)bindInfo.LocalPositionZ);
            Quaternion localRot = new Quaternion((float)bindInfo.LocalRotationX, (float)bindInfo.LocalRotationY,
                (float)bindInfo.LocalRotationZ, (float)bindInfo.LocalRotationW);
            return new BindPointObject(guid, bindID, name, bindTrans, localPos, localRot);
        }

        /// <summary>
        /// Removes the ID from both dictionaries and from IDConfigMgr; returns false for null or
        /// unknown IDs.
        /// </summary>
        public bool DeleteBindPoint(string bindID)
        {
            if (bindID == null) return false;

            if (!_bindPointInfoDic.ContainsKey(bindID))
            {
                return false;
            }
            _bindPointInfoDic.Remove(bindID);
            _bindPointObjectDic.Remove(bindID);

            IDConfigMgr.Inst.Remove(bindID);

            return true;
        }

        /// <summary>
        /// Empties both dictionaries but keeps the agent object and leaves the IDs registered with
        /// IDConfigMgr.
        /// </summary>
        public void Clear()
        {
            _bindPointInfoDic.Clear();
            _bindPointObjectDic.Clear();
        }

        /// <summary>
        /// Updates both the stored data and the runtime object; the transform itself moves only
        /// after UpdateBindTrans.
        /// </summary>
        public void UpdateBindPoint(string bindID, Vector3 localPosition, Quaternion localRotation)
        {
            if (bindID == null) return;
            if (!_bindPointInfoDic.ContainsKey(bindID))
            {
                return;
            }
            _bindPointInfoDic[bindID].UpdateData(localPosition, localRotation);
            _bindPointObjectDic[bindID].UpdateData(localPosition, localRotation);
        }

        /// <summary>
        /// Only the runtime object changes. The BindPointInfo keeps its old position, so serialized
        /// data reflects this edit only after UpdateBindPoint.
        /// </summary>
        public void UpdateBindPointLocalPos(string bindID, Vector3 localPosition)
        {
            if (bindID == null) return;
            if (!_bindPointInfoDic.ContainsKey(bindID))
            {
                return;
            }
            _bindPointObjectDic[bindID].UpdateLocalPosition(localPosition);
        }

        /// <summary>
        /// Same split as above, for rotation.
        /// </summary>
        public void UpdateBindPointLocalRot(string bindID, Quaternion localRotation)
        {
            if (bindID == null) return;
            if (!_bindPointInfoDic.ContainsKey(bindID))
            {
                return;
            }
            _bindPointObjectDic[bindID].UpdateLocalRotation(localRotation);
        }

        /// <summary>
        /// Applies the runtime pose to BindTrans. For example, a stored position of (0,0.5,0)
        /// places the transform at local (0,-0.5,0).
        /// </summary>
        public void UpdateBindTrans(string bindID)
        {
            if (bindID == null) return;
            if (!_bindPointObjectDic.ContainsKey(bindID))
            {
                return;
            }
            _bindPointObjectDic[bindID].UpdateTrans();
        }

        /// <summary>
        /// Renames both records and silently ignores unknown IDs. No uniqueness check is made, so
        /// two points can end up with the same name.
        /// </summary>
        public void UpdateBindName(string bindID, string name)
        {
            if (!_bindPointInfoDic.ContainsKey(bindID)
                || !_bindPointObjectDic.ContainsKey(bindID))
            {
                return;
            }
            var bindInfo = _bindPointInfoDic[bindID];
            var bindObj = _bindPointObjectDic[bindID];
            if (bindInfo == null || bindObj == null) return;
            bindInfo.SetName(name);
            bindObj.SetName(name);
        }

        public bool ContainsKey(string bindID)
        {
            return _bindPointInfoDic.Keys.Contains(bindID);
        }

        public List<string> GetAllBindPointID()
        {
            return _bindPointInfoDic.Keys.ToList();
        }

        /// <summary>
        /// Collects names of non-null records in dictionary enumeration order. Duplicates can
        /// appear after SetBindPointData or UpdateBindName, since neither checks names.
        /// </summary>
        public List<string> GetAllBindName()
        {
            var keys = _bindPointInfoDic.Keys.ToList();
            var result = new List<string>();
            for (int i = 0, count = keys.Count; i < count; i++)
            {
                var data = _bindPointInfoDic[keys[i]];
                if (data != null)
                {
                    result.Add(data.Name);
                }
            }

            return result;
        }

        public BindPointInfo[] GetAllBindPointArray()
        {
            return _bindPointInfoDic.Values.ToArray();
        }

        public BindPointObject[] GetAllBindObjectArray()
        {
            return _bindPointObjectDic.Values.ToArray();
        }

        public BindPointInfo GetBindPoint(string bindID)
        {
            if (bindID == null) return null;
            if (!_bindPointInfoDic.ContainsKey(bindID)) return null;
            return _bindPointInfoDic[bindID];
        }

        /// <summary>
        /// Linear scan that returns the first record with exactly this name, in enumeration order,
        /// or null.
        /// </summary>
        public BindPointInfo GetBindPointByName(string name)
        {
            foreach (var item in _bindPointInfoDic)
            {
                var bindPt = item.Value;
                if (bindPt.Name == name)
                {
                    return bindPt;
                }
            }
            return null;
        }

        public BindPointObject GetBindPointObject(string bindID)
        {
            if (bindID == null) return null;
            if (!_bindPointObjectDic.ContainsKey(bindID)) return null;
            return _bindPointObjectDic[bindID];
        }

        /// <summary>
        /// Same scan over the runtime objects, so the match may differ from GetBindPointByName only
        /// if the two dictionaries' names diverge.
        /// </summary>
        public BindPointObject GetBindPointObjectByName(string name)
        {
            foreach (var item in _bindPointObjectDic)
            {
                var bindPt = item.Value;
                if (bindPt.Name == name)
                {
                    return bindPt;
                }
            }
            return null;
        }
    }
}
