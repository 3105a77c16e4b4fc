using System.Collections.Generic;
using UnityEngine;
using LitJson;


namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// Bind points keyed by ID. Each has a BindPointInfo record and a BindPointObject placed
    /// relative to the agent set with SetAgentObj, which must be called before any point is added.
    /// </summary>
    public interface IBindDataMgr
    {
        /// <summary>
        /// BindDataMgr's init is empty; its state comes from SetAgentObj, SetBindPointData and the
        /// add methods.
        /// </summary>
        void init();
        /// <summary>
        /// In BindDataMgr this clears both point dictionaries and drops the agent, so SetAgentObj
        /// is needed again before reuse.
        /// </summary>
        void Destroy();
        /// <summary>
        /// 设置代理集物体
        /// </summary>
        /// <param name="agentObj"></param>
        void SetAgentObj(GameObject agentObj);

        /// <summary>
        /// 设置绑定点数据集
        /// </summary>
        void SetBindPointData(List<BindPointInfo> datas);

        /// <summary>
        /// 添加绑定点
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        bool AddBindPoint(string bindID, BindPointInfo info);
        /// <summary>
        /// 通过到槽位局部参数的方式添加绑定点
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
        /// 清除所有数据
        /// </summary>
        void Clear();

        /// <summary>
        /// 更新绑定点局部坐标相对于父节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localPosition"></param>
        /// <param name="localRotation"></param>
        void UpdateBindPoint(string bindID, Vector3 localPosition, Quaternion localRotation);

        /// <summary>
        /// 更新BindTransform局部坐标相对于父节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localPosition"></param>
        void UpdateBindPointLocalPos(string bindID, Vector3 localPosition);

        /// <summary>
        /// 更新BindTransform局部坐标相对于父节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="localRotation"></param>
        void UpdateBindPointLocalRot(string bindID, Quaternion localRotation);

        /// <summary>
        /// 本地数据更新绑定点
        /// </summary>
        /// <param name="bindID"></param>
        void UpdateBindTrans(string bindID);

        /// <summary>
        /// 更新绑定点名字
        /// </summary>
        /// <param name="bindID"></param>
        /// <param name="name"></param>
        void UpdateBindName(string bindID, string name);
        /// <summary>
        /// 是否包含已知槽位点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool ContainsKey(string bindID);
        /// <summary>
        /// 得到绑定点ID的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllBindPointID();
        /// <summary>
        /// 得到绑定点名称的列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllBindName();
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
        /// 通过绑定点名字查找绑定点数据
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        BindPointInfo GetBindPointByName(string name);

        /// <summary>
        /// 获取绑定点节点
        /// </summary>
        /// <param name="bindID"></param>
        /// <returns></returns>
        BindPointObject GetBindPointObject(string bindID);

        /// <summary>
        /// 通过绑定点名字查找绑定点节点
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        BindPointObject GetBindPointObjectByName(string name);
    }
}
