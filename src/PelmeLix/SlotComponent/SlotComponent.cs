/*
 * Slot component of a resource agent. It keeps the slots the agent offers, the bind points by
 * which it can be attached, and the bindings between them. The work goes to three helpers:
 * SlotDataMgr for slots, BindDataMgr for bind points, and BindAction for binding, each given the
 * agent's scene object in Init. Saved data flows from the SlotList in the component property into
 * the helpers during Init, and back into that property through SetPropertyData. Most public
 * methods forward a single call; the name-based bind methods first turn names into IDs.
 */
using System.Collections.Generic;
using Autofac;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽组件（插槽、绑定点、绑定操作）
    /// </summary>
    [RegisterAttribute()]
    public class SlotComponent : SRComponentBase, ISlotComponent
    {
        private readonly SlotDataMgr _slotDataMgr = new SlotDataMgr();
        private readonly BindDataMgr _bindDataMgr = new BindDataMgr();
        /// <summary>
        /// Built in the constructor because it takes this component as an argument, which a field
        /// initializer cannot reference.
        /// </summary>
        private readonly BindAction _bindAction;

        /// <summary>
        /// Null when the property object is not a SlotComponentProperty; GetPropertyData and
        /// SetPropertyData then do nothing.
        /// </summary>
        public SlotComponentProperty SlotData => Propertys as SlotComponentProperty;

        public SlotComponent()
        {
            _bindAction = new BindAction(this);
        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }

        /// <summary>
        /// The order matters: the helpers get the agent's object first, then the saved slot and
        /// bind point data, and only after that are slots initialised from that data.
        /// </summary>
        public override void Init()
        {
            base.Init();
            GameObject agentObj = GetRealObject();
            _slotDataMgr.SetAgentObj(agentObj);
            _bindDataMgr.SetAgentObj(agentObj);
            _bindAction.SetAgentObj(agentObj);
            GetPropertyData();
            InitAllSlotData();
        }

        public override void Destroy()
        {
            // Bindings are removed before the slot and bind point data they refer to is cleared,
            // and the base class is torn down last.
            _bindAction.RemoveAllBind();
            _slotDataMgr.Destroy();
            _bindDataMgr.Destroy();
            base.Destroy();
        }

        public GameObject GetRealObject()
        {
            // Null when the component has no agent.
            return Agent?.AgentRealObj;
        }

        public T GetComponent<T>() where T : ISRServiceResComponent
        {
            return Agent.GetComponent<T>();
        }

        /// <summary>
        /// 从属性读取插槽、绑定点数据
        /// </summary>
        public void GetPropertyData()
        {
            // Without a saved SlotList, the helpers keep whatever data they already hold.
            SlotList slotList = SlotData?.SlotInfo;
            if (slotList == null)
            {
                return;
            }
            _slotDataMgr.SetSlotData(slotList.SlotInfos);
            _bindDataMgr.SetBindPointData(slotList.BindPointInfos);
        }

        /// <summary>
        /// 把插槽、绑定点数据写入属性
        /// </summary>
        public void SetPropertyData()
        {
            SlotList slotList = SlotData?.SlotInfo;
            if (slotList == null)
            {
                return;
            }
            // The helpers' arrays are copied into new lists that replace the property's lists
            // rather than editing them.
            slotList.SlotInfos = new List<SlotInfo>(GetAllSlotArray());
            slotList.BindPointInfos = new List<BindPointInfo>(GetAllBindPointArray());
        }

        #region /* 插槽相关 */

        public void InitAllSlotData()
        {
            _slotDataMgr.InitAllSlotData();
        }

        public bool SetSlotData(List<SlotInfo> infos)
        {
            return _slotDataMgr.SetSlotData(infos);
        }

        public string AddSlot(string slotName, Transform parent, Vector3 localPosition, Quaternion localRotation)
        {
            return _slotDataMgr.AddSlot(slotName, parent, localPosition, localRotation);
        }

        public bool DeleteSlot(string slotID)
        {
            return _slotDataMgr.DeleteSlot(slotID);
        }

        public void UpdateSlot(string slotID, Vector3 localPosition, Quaternion localRotation)
        {
            // Each slot update first records the new pose and then applies it to the slot's
            // Transform through UpdateSlotTrans.
            _slotDataMgr.UpdateSlot(slotID, localPosition, localRotation);
            _slotDataMgr.UpdateSlotTrans(slotID);
        }

        public void UpdateSlotLocalPos(string slotID, Vector3 localPosition)
        {
            _slotDataMgr.UpdateSlotLocalPos(slotID, localPosition);
            _slotDataMgr.UpdateSlotTrans(slotID);
        }

        public void UpdateSlotLocalRot(string slotID, Quaternion localRotation)
        {
            _slotDataMgr.UpdateSlotLocalRot(slotID, localRotation);
            _slotDataMgr.UpdateSlotTrans(slotID);
        }

        public void UpdateSlotName(string slotID, string name)
        {
            _slotDataMgr.UpdateSlotName(slotID, name);
        }

        public List<string> GetAllSlotName()
        {
            return _slotDataMgr.GetAllSlotName();
        }

        public bool ContainsSlotKey(string slotID)
        {
            return _slotDataMgr.ContainsKey(slotID);
        }

        public SlotInfo GetSlot(string slotID)
        {
            return _slotDataMgr.GetSlot(slotID);
        }

        public SlotInfo GetSlotByName(string name)
        {
            return _slotDataMgr.GetSlotByName(name);
        }

        public SlotObject GetSlotObject(string slotID)
        {
            return _slotDataMgr.GetSlotObject(slotID);
        }

        public SlotObject GetSlotObjectByName(string name)
        {
            return _slotDataMgr.GetSlotObjectByName(name);
        }

        public SlotObject[] GetAllSlotObjectArray()
        {
            return _slotDataMgr.GetAllSlotObjectArray();
        }

        public List<string> GetAllSlotID()
        {
            return _slotDataMgr.GetAllSlotID();
        }

        public SlotInfo[] GetAllSlotArray()
        {
            return _slotDataMgr.GetAllSlotArray();
        }

        #endregion

        #region /* 绑定点相关 */

        public void SetBindPointData(List<BindPointInfo> datas)
        {
            _bindDataMgr.SetBindPointData(datas);
        }

        public string AddBindPoint(string bindName, Vector3 localPosition, Quaternion localRotation)
        {
            return _bindDataMgr.AddBindPoint(bindName, localPosition, localRotation);
        }

        public bool DeleteBindPoint(string bindID)
        {
            return _bindDataMgr.DeleteBindPoint(bindID);
        }

        public void UpdateBindPoint(string bindID, Vector3 localPosition, Quaternion localRotation)
        {
            _bindDataMgr.UpdateBindPoint(bindID, localPosition, localRotation);
        }

        public void UpdateBindPointLocalPos(string bindID, Vector3 localPosition)
        {
            _bindDataMgr.UpdateBindPointLocalPos(bindID, localPosition);
        }

        public void UpdateBindPointLocalRot(string bindID, Quaternion localRotation)
        {
            _bindDataMgr.UpdateBindPointLocalRot(bindID, localRotation);
        }

        public void UpdateBindName(string bindID, string name)
        {
            _bindDataMgr.UpdateBindName(bindID, name);
        }

        public List<string> GetAllBindName()
        {
            return _bindDataMgr.GetAllBindName();
        }

        public bool ContainsBindKey(string bindID)
        {
            return _bindDataMgr.ContainsKey(bindID);
        }

        public List<string> GetAllBindPointID()
        {
            return _bindDataMgr.GetAllBindPointID();
        }

        public BindPointInfo[] GetAllBindPointArray()
        {
            return _bindDataMgr.GetAllBindPointArray();
        }

        public BindPointObject[] GetAllBindObjectArray()
        {
            return _bindDataMgr.GetAllBindObjectArray();
        }

        public BindPointInfo GetBindPoint(string bindID)
        {
            return _bindDataMgr.GetBindPoint(bindID);
        }

        public BindPointObject GetBindPointObject(string bindID)
        {
            return _bindDataMgr.GetBindPointObject(bindID);
        }

        public BindPointInfo GetBindPointByName(string name)
        {
            return _bindDataMgr.GetBindPointByName(name);
        }

        public BindPointObject GetBindPointObjectByName(string name)
        {
            return _bindDataMgr.GetBindPointObjectByName(name);
        }

        public void SetBindParent(BindParent parent)
        {
            _bindAction.SetBindParent(parent);
        }

        public BindParent GetBindParent()
        {
            return _bindAction.GetBindParent();
        }

        #endregion

        #region /* 绑定操作 */

        public bool BindAction(string slotID, GameObject objRoot, string guid, string bindID)
        {
            // Forwards the slot ID, target object, guid and bind point ID unchanged; the result is
            // whatever the bind helper reports.
            return _bindAction.Bind(slotID, objRoot, guid, bindID);
        }

        public bool BindActionByName(string slotName, GameObject objRoot, string guid, string bindName)
        {
            // The bind point is looked up by name on the slot component found under objRoot with
            // this guid, or under this agent's own object when objRoot is null.
            ISlotComponent subSlotCom = SlotUtility.GetSlotComponent(objRoot ?? GetRealObject(), guid);
            string bindID = subSlotCom?.GetBindPointByName(bindName)?.BindID;
            // A slot or bind point name that cannot be found becomes a null ID, which is still
            // passed on for the bind helper to handle.
            return _bindAction.Bind(GetSlotByName(slotName)?.SlotID, objRoot, guid, bindID);
        }

        public bool RemoveBindByName(string slotName, GameObject objRoot, string guid, string bindName)
        {
            // Same name-to-ID lookup as BindActionByName, but it removes one binding.
            ISlotComponent subSlotCom = SlotUtility.GetSlotComponent(objRoot ?? GetRealObject(), guid);
            string bindID = subSlotCom?.GetBindPointByName(bindName)?.BindID;
            return _bindAction.RemoveBind(GetSlotByName(slotName)?.SlotID, objRoot, guid, bindID);
        }

        public bool RemoveAllBind(string slotID)
        {
            return _bindAction.RemoveAllBind(slotID);
        }

        public bool RemoveAllBindByName(string slotName)
        {
            // An unknown slot name returns false without reaching the bind helper.
            SlotInfo slotInfo = GetSlotByName(slotName);
            if (slotInfo == null)
            {
                return false;
            }
            return _bindAction.RemoveAllBind(slotInfo.SlotID);
        }

        #endregion
    }
}
