using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 槽位组件接口
    /// </summary>
    public interface ISlotComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 获取实际物体
        /// </summary>
        /// <returns></returns>
        GameObject GetRealObject();

        #region /* 槽位相关 */

        /// <summary>
        /// 初始化槽位数据集
        /// </summary>
        void InitAllSlotData();

        /// <summary>
        /// 设置槽位数据集
        /// </summary>
        /// <param name="infos"></param>
        /// <returns></returns>
        bool SetSlotData(List<SlotInfo> infos);

        /// <summary>
        /// 通过槽位局部参数的方式添加槽位
        /// </summary>
        /// <param name="slotName"></param>
        /// <param name="parent"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        /// <returns></returns>
        string AddSlot(string slotName, Transform parent, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 删除槽位
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        bool DeleteSlot(string slotID);

        /// <summary>
        /// 更新槽位局部坐标相对于父节点
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        void UpdateSlot(string slotID, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 更新槽位局部位置
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localPosition"></param>
        void UpdateSlotLocalPos(string slotID, Vector3 localPosition);

        /// <summary>
        /// 更新槽位局部旋转
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="localRotation"></param>
        void UpdateSlotLocalRot(string slotID, Quaternion localRotation);

        /// <summary>
        /// 更新槽位名字
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="name"></param>
        void UpdateSlotName(string slotID, string name);

        /// <summary>
        /// 得到槽位名称的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllSlotName();

        /// <summary>
        /// 是否包含已知槽位
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        bool ContainsSlotKey(string slotID);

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
        /// 获得所有槽位点集
        /// </summary>
        /// <returns></returns>
        SlotObject[] GetAllSlotObjectArray();

        /// <summary>
        /// 得到槽位ID的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllSlotID();

        /// <summary>
        /// 获得所有槽位数据集
        /// </summary>
        /// <returns></returns>
        SlotInfo[] GetAllSlotArray();

        #endregion

        #region /* 绑定点相关 */

        /// <summary>
        /// 设置绑定点数据集
        /// </summary>
        /// <param name="datas"></param>
        void SetBindPointData(List<BindPointInfo> datas);

        /// <summary>
        /// 通过局部参数的方式添加绑定点
        /// </summary>
        /// <param name="bindName"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        /// <returns></returns>
        string AddBindPoint(string bindName, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 删除绑定点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool DeleteBindPoint(string bindID);

        /// <summary>
        /// 更新绑定点局部坐标相对于父节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        void UpdateBindPoint(string bindID, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 更新绑定点局部位置
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localPosition"></param>
        void UpdateBindPointLocalPos(string bindID, Vector3 localPosition);

        /// <summary>
        /// 更新绑定点局部旋转
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localRotation"></param>
        void UpdateBindPointLocalRot(string bindID, Quaternion localRotation);

        /// <summary>
        /// 更新绑定点名字
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="name"></param>
        void UpdateBindName(string bindID, string name);

        /// <summary>
        /// 得到绑定点名称的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllBindName();

        /// <summary>
        /// 是否包含已知绑定点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool ContainsBindKey(string bindID);

        /// <summary>
        /// 得到绑定点ID的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllBindPointID();

        /// <summary>
        /// 获得所有绑定点数据集
        /// </summary>
        /// <returns></returns>
        BindPointInfo[] GetAllBindPointArray();

        /// <summary>
        /// 获得所有绑定点节点集
        /// </summary>
        /// <returns></returns>
        BindPointObject[] GetAllBindObjectArray();

        /// <summary>
        /// 获取绑定点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        BindPointInfo GetBindPoint(string bindID);

        /// <summary>
        /// 获取绑定点节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        BindPointObject GetBindPointObject(string bindID);

        /// <summary>
        /// 通过绑定点名字查找绑定点数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        BindPointInfo GetBindPointByName(string name);

        /// <summary>
        /// 通过绑定点名字查找绑定点节点
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        BindPointObject GetBindPointObjectByName(string name);

        /// <summary>
        /// 设置绑定父物体
        /// </summary>
        /// <param name="parent"></param>
        void SetBindParent(BindParent parent);

        /// <summary>
        /// 获取绑定父物体
        /// </summary>
        /// <returns></returns>
        BindParent GetBindParent();

        #endregion

        #region /* 绑定操作 */

        /// <summary>
        /// 向所在槽位做绑定操作
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="objRoot"></param>
        /// <param name="guid"></param>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool BindAction(string slotID, GameObject objRoot, string guid, string bindID);

        /// <summary>
        /// 通过名字向所在槽位做绑定操作
        /// </summary>
        /// <param name="slotName"></param>
        /// <param name="objRoot"></param>
        /// <param name="guid"></param>
        /// <param name="bindName"></param>
        /// <returns></returns>
        bool BindActionByName(string slotName, GameObject objRoot, string guid, string bindName);

        /// <summary>
        /// 通过名字做绑定解除操作
        /// </summary>
        /// <param name="slotName"></param>
        /// <param name="objRoot"></param>
        /// <param name="guid"></param>
        /// <param name="bindName"></param>
        /// <returns></returns>
        bool RemoveBindByName(string slotName, GameObject objRoot, string guid, string bindName);

        /// <summary>
        /// 移除槽位下所有绑定
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        bool RemoveAllBind(string slotID);

        /// <summary>
        /// 通过槽位名字移除槽位下所有绑定
        /// </summary>
        /// <param name="slotName"></param>
        /// <returns></returns>
        bool RemoveAllBindByName(string slotName);

        #endregion

        /// <summary>
        /// Looks up another component by type. T must implement ISRServiceResComponent, which this
        /// interface also extends.
        /// </summary>
        T GetComponent<T>() where T : ISRServiceResComponent;

        /// <summary>
        /// 获取属性数据
        /// </summary>
        void GetPropertyData();

        /// <summary>
        /// 设置属性数据
        /// </summary>
        void SetPropertyData();
    }
}
