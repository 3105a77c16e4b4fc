using System.Collections.Generic;
using NDAnimationSystem;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 角色部件组件接口
    /// </summary>
    public interface IRolePartsComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 指定角色部件下指定动画播放
        /// </summary>
        /// <param name="rolePartName"></param>
        /// <param name="animationName"></param>
        /// <param name="playFinishcallback"></param>
        /// <param name="playBeginCallBack"></param>
        void Play(string rolePartName, string animationName,
            System.Action<string,int> playFinishcallback = null,
            System.Action<string> playBeginCallBack = null);
        /// <summary>
        /// 动画暂停
        /// </summary>
        /// <param name="rolePartName"></param>
        /// <param name="animationName"></param>
        void Pause(string rolePartName, string animationName);
        /// <summary>
        /// 动画继续
        /// </summary>
        /// <param name="rolePartName"></param>
        /// <param name="animationName"></param>
        void Resume(string rolePartName, string animationName);
        /// <summary>
        /// 动画停止
        /// </summary>
        /// <param name="rolePartName"></param>
        /// <param name="animationName"></param>
        void Stop(string rolePartName, string animationName);
        /// <summary>
        /// 动画组播放停止
        /// </summary>
        void StopAll();
        /// <summary>
        /// 获得角色部件动画列表
        /// </summary>
        /// <param name="agent"></param>
        /// <param name="rolePartName"></param>
        /// <param name="animationName"></param>
        /// <returns></returns>
        List<AnimationInfo> GetRolePartAnimationInfo(ISRServiceResAgent agent, 
            string rolePartName, string animationName);
        /// <summary>
        /// 角色部件添加至部件组
        /// </summary>
        /// <param name="rolePartGroupName"></param>
        /// <param name="rolePartName"></param>
        /// <returns></returns>
        ISRServiceResAgent AddRolePartToRolePartsGroup(string rolePartGroupName, string rolePartName);
        /// <summary>
        /// 从角色部件组移除角色部件
        /// </summary>
        /// <param name="rolePartGroupName"></param>
        /// <param name="rolePartName"></param>
        void DeleteRolePartInRolePartsGroup(string rolePartGroupName, string rolePartName);
        /// <summary>
        /// 添加部件组
        /// </summary>
        /// <param name="rolePartGroupName"></param>
        void AddRolePartGroup(string rolePartGroupName);
        /// <summary>
        /// 移除角色部件组
        /// </summary>
        /// <param name="rolePartGroupName"></param>
        void DeleteRolePartsGroup(string rolePartGroupName);
        /// <summary>
        /// 获得所有的角色部件组名列表
        /// </summary>
        /// <returns></returns>
        List<string> GetAllRolePartsGroupName();
        /// <summary>
        /// 获得部件组列表中包含的角色代理
        /// </summary>
        /// <param name="rolePartName"></param>
        /// <returns></returns>
        List<ISRServiceResAgent> GetRolePartAgentsByRolePartsGroup(string rolePartName);
        /// <summary>
        /// 得到角色部件的名字
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        string GetRolePartNameByRolePartObj(GameObject gameObject);
        /// <summary>
        /// 角色部件是否自动播放
        /// </summary>
        bool IsAutoPlay { get; set; }
        /// <summary>
        /// 角色部件动画名设置
        /// </summary>
        string AnimationName { get; set; }
        /// <summary>
        /// 角色部件名称设置
        /// </summary>
        string RolePartsName { get; set; }
        /// <summary>
        /// 角色部件自动播放
        /// </summary>
        void AutoPlay();
        /// <summary>
        /// 角色部件组件重加载数据
        /// </summary>
        void ReLoadComponentData();
        /// <summary>
        /// 角色绑定关系
        /// </summary>
        /// <param name="slotObjName"></param>
        /// <param name="slotName"></param>
        /// <param name="bindObjName"></param>
        /// <param name="bindName"></param>
        void SlotBindAction(string slotObjName,string slotName, string bindObjName, string bindName);
        /// <summary>
        /// 移除绑定
        /// </summary>
        /// <param name="slotObjName"></param>
        /// <param name="slotName"></param>
        /// <param name="bindObjName"></param>
        /// <param name="bindName"></param>
        void RemoveBindAction(string slotObjName, string slotName, string bindObjName, string bindName);
        /// <summary>
        /// 通过数据增加绑定关系
        /// </summary>
        /// <param name="data"></param>
        void AddBindActionData(SRRolePartBindActionData data);
        /// <summary>
        /// 通过名称增加绑定关系
        /// </summary>
        /// <param name="slotObjName"></param>
        /// <param name="bindSlotObjName"></param>
        /// <param name="slotName"></param>
        /// <param name="slotBindName"></param>
        void AddBindActionData(string slotObjName, string bindSlotObjName, string slotName, string slotBindName);
        /// <summary>
        /// 通过名称移除绑定关系
        /// </summary>
        /// <param name="slotObjName"></param>
        /// <param name="bindSlotObjName"></param>
        /// <param name="slotName"></param>
        /// <param name="slotBindName"></param>
        void RemoveBindActionData(string slotObjName, string bindSlotObjName, string slotName, string slotBindName);
        /// <summary>
        /// 通过数据移除绑定关系
        /// </summary>
        /// <param name="data"></param>
        void RemoveBindActionData(SRRolePartBindActionData data);
        /// <summary>
        /// 添加角色部件
        /// </summary>
        /// <param name="objGuid"></param>
        /// <param name="rolePartName"></param>
        void AddRolePartName(string objGuid, string rolePartName);
        /// <summary>
        /// This overload takes the part as one SRRolePartName instead of an object guid and a name.
        /// The binding methods above order their four names differently. SlotBindAction and
        /// RemoveBindAction take slot object, slot, bind object, bind name. The string forms of
        /// AddBindActionData and RemoveBindActionData take slot object, bind slot object, slot,
        /// slot bind name. Positional arguments must follow each signature.
        /// </summary>
        void AddRolePartName(SRRolePartName RolePart);
        /// <summary>
        /// Removal goes by part name alone, with no guid, so the name identifies a part within this
        /// component. It is the same rolePartName that Play, Pause, Resume and Stop take.
        /// </summary>
        void RemoveRolePartByName(string rolePartName);
        /// <summary>
        /// Same name and shape as IAnimationComponent.RolePartPlayFlag. A class implementing both
        /// interfaces can back them with one field.
        /// </summary>
        bool RolePartPlayFlag { get; set; }

    }
}
