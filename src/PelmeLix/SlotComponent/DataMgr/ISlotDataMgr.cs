using System.Collections.Generic;
using UnityEngine;
using LitJson;
using PelmeLix;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// Slots form a tree rooted at the agent. Primary slots (IsOwnSlot == 1) sit on existing model
    /// transforms. Non-native slots (IsOwnSlot == 0) are GameObjects the manager creates under a
    /// parent slot.
    /// </summary>
    public interface ISlotDataMgr
    {
        /// <summary>
        /// SlotDataMgr's init is empty; slots are built by InitAllSlotData or SetSlotData once
        /// SetAgentObj has been called.
        /// </summary>
        void init();
        /// <summary>
        /// In SlotDataMgr this destroys the GameObjects of non-native slots, leaves primary slot
        /// transforms in place because they belong to the model, clears all data and drops the
        /// agent.
        /// </summary>
        void Destroy();
        /// <summary>
        /// 设置代理集物体
        /// </summary>
        /// <param name="agentObj"></param>
        void SetAgentObj(GameObject agentObj);

        /// <summary>
        /// 初始化槽位数据集
        /// </summary>
        void InitAllSlotData();

        /// <summary>
        /// 设置槽位数据集
        /// </summary>
        /// <param name="infos"></param>
        bool SetSlotData(List<SlotInfo> infos);

        /// <summary>
        /// 添加槽位
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="slotInfo"></param>
        bool AddSlot(string slotID, SlotInfo slotInfo);
        /// <summary>
        /// 通过槽位局部参数先关的方式添加槽位
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parent"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        /// <returns></returns>
        string AddSlot(string name, Transform parent, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 删除槽位
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        bool DeleteSlot(string slotID);
        /// <summary>
        /// 删除所有原生槽位
        /// </summary>
        void DeleteAllPrimarySlot();
        /// <summary>
        /// 删除所有非原生槽位，即用户添加的槽位
        /// </summary>
        void DeleteAllNonNativeSlot();

        /// <summary>
        /// 清除所有数据
        /// </summary>
        void Clear();

        /// <summary>
        /// 更新槽位局部坐标相对于父节点
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        void UpdateSlot(string slotID, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 更新SlotTransform局部坐标相对于父节点
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localPosition"></param>
        void UpdateSlotLocalPos(string slotID, Vector3 localPosition);

        /// <summary>
        /// 更新SlotTransform局部坐标相对于父节点
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localRotation"></param>
        void UpdateSlotLocalRot(string slotID, Quaternion localRotation);


        /// <summary>
        /// 本地数据更新槽位
        /// </summary>
        /// <param name="slotID"></param>
        void UpdateSlotTrans(string slotID);

        /// <summary>
        /// 更新槽位名字
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="name"></param>
        void UpdateSlotName(string slotID, string name);
        /// <summary>
        /// 是否包含已知槽位点
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        bool ContainsKey(string slotID);
        /// <summary>
        /// 得到槽位ID的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllSlotID();
        /// <summary>
        /// 得到槽位名称的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllSlotName();
        /// <summary>
        /// 获得所有槽位数据集
        /// </summary>
        /// <returns></returns>
        SlotInfo[] GetAllSlotArray();

        /// <summary>
        /// 获得所有槽位点集
        /// </summary>
        /// <returns></returns>
        SlotObject[] GetAllSlotObjectArray();

        /// <summary>
        /// 获取槽位
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        SlotInfo GetSlot(string slotID);

        /// <summary>
        /// 通过槽位名字查找槽位数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        SlotInfo GetSlotByName(string name);

        /// <summary>
        /// 获取槽位节点
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        SlotObject GetSlotObject(string slotID);

        /// <summary>
        /// 通过槽位名字查找槽位节点
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        SlotObject GetSlotObjectByName(string name);

        /// <summary>
        /// 通过Transform获得槽位节点
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        SlotObject GetSlotObjectByTransform(Transform tf);
        /// <summary>
        /// 通过Transform获得槽位
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        SlotInfo GetSlotByTransform(Transform tf);

        /// <summary>
        /// 得到所有原生槽位数据
        /// </summary>
        /// <returns></returns>
        List<SlotInfo> GetAllPrimarySlot();

        /// <summary>
        /// 得到所有非原生槽位数据
        /// </summary>
        /// <returns></returns>
        List<SlotInfo> GetAllNonNativeSlot();

        /// <summary>
        /// 得到所有原生槽位节点
        /// </summary>
        /// <returns></returns>
        List<SlotObject> GetAllPrimarySlotObj();
        /// <summary>
        /// 得到所有非原生槽位节点
        /// </summary>
        /// <returns></returns>
        List<SlotObject> GetAllNonNativeSlotObj();
    }
}
