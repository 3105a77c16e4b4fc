using UnityEngine;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 绑定点相关操作
    /// </summary>
    public interface IBindAction
    {
        /// <summary>
        /// 设置代理集物体
        /// </summary>
        /// <param name="agentObj"></param>
        void SetAgentObj(GameObject agentObj);

        /// <summary>
        /// 向所在槽位做绑定操作
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="objRoot"></param>
        /// <param name="guid"></param>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool Bind(string slotID, GameObject objRoot, string guid, string bindID);

        /// <summary>
        /// 向所在槽位做绑定解除操作
        /// </summary>
        /// <param name="slotID"></param>
        /// <param name="objRoot"></param>
        /// <param name="guid"></param>
        /// <param name="bindID"></param>
        /// <returns></returns>
        bool RemoveBind(string slotID, GameObject objRoot,string guid, string bindID);

        /// <summary>
        /// 移除槽位下所有绑定
        /// </summary>
        /// <param name="slotID"></param>
        bool RemoveAllBind(string slotID);

        /// <summary>
        /// 移除所有绑定
        /// </summary>
        void RemoveAllBind();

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
    }
}
