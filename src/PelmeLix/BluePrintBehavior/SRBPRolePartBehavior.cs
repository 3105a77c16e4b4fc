/*
 * Blueprint nodes that work on an object's IRolePartsComponent. They bind and unbind slot points,
 * add and remove part aliases, manage part groups, play or stop part animations, and look up parts
 * by name or object. Each node resolves the component through a null-conditional chain. When it is
 * absent, the void nodes do nothing, the object lookup returns null and the name lookup returns an
 * empty string. Binding records the bind data before binding, and unbinding reverses that order.
 */
using ResBluePrint;
using UnityEngine;
namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// RolePart蓝图
    /// </summary>
    public class SRBPRolePartBehavior : SRBPBehaviorBase
    {
        /// <summary>
        /// 绑定绑点
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="slotObjName">绑定物体名称</param>
        /// <param name="slotName">绑点名</param>
        /// <param name="bindObjName">被绑物体名称</param>
        /// <param name="bindName">被绑点名称</param>
        [BluePrint("SlotBindAction", "SlotBindAction", "业务资源/部件组件/SlotBindAction", "绑定绑点（playerObj  目标物体，slotObjName 绑定物体名称，slotName 绑点名，bindObjName 被绑物体名称， bindName被绑点名称）")]
        public void SlotBindAction(GameObject playerObj, string slotObjName, string slotName, string bindObjName, string bindName)
        {
            // The data call takes both object names first and then both point names, while
            // SlotBindAction takes slot object, slot point, bound object and bound point. Keep
            // each argument order when editing.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.AddBindActionData( slotObjName, bindObjName, slotName, bindName);
                component.SlotBindAction( slotObjName, slotName, bindObjName, bindName);
            }
        }

        /// <summary>
        /// 解除绑定
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="slotObjName">绑定物体名称</param>
        /// <param name="slotName">绑点名</param>
        /// <param name="bindObjName">被绑物体名称</param>
        /// <param name="bindName">被绑点名称</param>
        [BluePrint("RemoveBindAction", "RemoveBindAction", "业务资源/部件组件/RemoveBindAction", "解除绑定（playerObj  目标物体，slotObjName 绑定物体名称，slotName 绑点名，bindObjName 被绑物体名称， bindName被绑点名称）")]
        public void RemoveBindAction(GameObject playerObj, string slotObjName, string slotName, string bindObjName, string bindName)
        {
            // RemoveBindAction runs before its data is removed, the reverse of the binding order,
            // with the same two argument layouts.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.RemoveBindAction(slotObjName, slotName, bindObjName, bindName);
                component.RemoveBindActionData(slotObjName, bindObjName, slotName, bindName);
            }
        }

        /// <summary>
        /// 添加对象别名
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="objGuid">物体guid</param>
        /// <param name="rolePartName">设置别名</param>
        [BluePrint("AddRolePartName", "AddRolePartName", "业务资源/部件组件/AddRolePartName", "添加对象别名（playerObj 目标物体，objGuid 物体guid，objName 添加的别名）")]
        public void AddRolePartName(GameObject playerObj, string objGuid, string rolePartName)
        {
            // Maps objGuid to the alias rolePartName on this object's parts component.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.AddRolePartName(objGuid, rolePartName);
            }
        }

        /// <summary>
        /// 移除对象别名
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartName">添加的别名</param>
        [BluePrint("RemoveRolePartName", "RemoveRolePartName", "业务资源/部件组件/RemoveRolePartName", "移除对象别名（playerObj 目标物体，rolePartName 物体部件名）")]
        public void RemoveRolePartName(GameObject playerObj, string rolePartName)
        {
            // Removal is by alias name only; no guid is needed.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.RemoveRolePartByName(rolePartName);
            }
        }

        /// <summary>
        /// 添加部件集
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartGroupName">部件集名称</param>
        /// <param name="rolePartName">部件名称</param>
        [BluePrint("AddRolePartToRolePartsGroup", "AddRolePartToRolePartsGroup", "业务资源/部件组件/AddRolePartToRolePartsGroup", "添加部件集（playerObj 目标物体，rolePartGroupName 部件集名称，rolePartName 部件名称）")]
        public void AddRolePartToRolePartsGroup(GameObject playerObj, string rolePartGroupName, string rolePartName)
        {
            // The group is added before the part is put into it, so adding to a group that did not
            // yet exist still works.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.AddRolePartGroup(rolePartGroupName);

                component.AddRolePartToRolePartsGroup(rolePartGroupName, rolePartName);
            }
        }

        /// <summary>
        /// 删除部件集
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartGroupName">部件集名称</param>
        /// <param name="rolePartName">部件名称</param>
        [BluePrint("DeleteRolePartInRolePartsGroup", "DeleteRolePartInRolePartsGroup", "业务资源/部件组件/DeleteRolePartInRolePartsGroup", "删除部件集（playerObj 目标物体，rolePartGroupName 部件集名称，rolePartName 部件名称）")]
        public void DeleteRolePartInRolePartsGroup(GameObject playerObj, string rolePartGroupName, string rolePartName)
        {
            // Only the part is taken out of the group; the group itself is not deleted here.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.DeleteRolePartInRolePartsGroup(rolePartGroupName, rolePartName);
            }
        }

        /// <summary>
        /// 播放部件动画
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartName">部件组名</param>
        /// <param name="animationName">动画名</param>
        [BluePrint("RolePartsAnimationPlay", "RolePartsAnimationPlay", "业务资源/部件组件/RolePartsAnimationPlay", "播放部件动画（playerObj 目标物体，rolePartName 部件组名，animationName 动画名）")]
        public void RolePartsAnimationPlay(GameObject playerObj, string rolePartName, string animationName)
        {
            // rolePartName is forwarded as the first argument, which the parameter docs describe
            // as a part group name.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.Play(rolePartName, animationName);
            }
        }

        /// <summary>
        /// 停止部件动画
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartName">部件组名</param>
        /// <param name="animationName">动画名</param>
        [BluePrint("RolePartsAnimationStop", "RolePartsAnimationStop", "业务资源/部件组件/RolePartsAnimationStop", "停止播放部件动画（playerObj 目标物体，rolePartName 部件组名，animationName 动画名）")]
        public void RolePartsAnimationStop(GameObject playerObj, string rolePartName, string animationName)
        {
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                component.Stop(rolePartName, animationName);
            }
        }

        /// <summary>
        /// 通过部件名称获取对象
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartName">部件名称</param>
        /// <returns></returns>
        [BluePrint("GetRolePartGameObject", "GetRolePartGameObject", "业务资源/部件组件/GetRolePartGameObject", "通过部件名称获取对象")]
        public GameObject GetRolePartGameObject(GameObject playerObj, string rolePartName)
        {
            // Takes the group list for rolePartName and returns the first agent's real object.
            // Example: a list of 3 agents gives list[0]; a null or empty list gives null.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                var list = component.GetRolePartAgentsByRolePartsGroup(rolePartName);
                if (list != null && list.Count > 0) return list[0]?.AgentRealObj;
            }
            return null;
        }

        /// <summary>
        /// 通过部件对象获取部件名称
        /// </summary>
        /// <param name="playerObj"> 目标物体</param>
        /// <param name="rolePartObj">部件对象</param>
        /// <returns></returns>
        [BluePrint("GetRolePartNameByRolePartObj", "GetRolePartNameByRolePartObj", "业务资源/部件组件/GetRolePartNameByRolePartObj", "通过部件对象获取部件名称")]
        public string GetRolePartNameByRolePartObj(GameObject playerObj, GameObject rolePartObj)
        {
            // A null or empty name from the component is turned into "", so callers never receive
            // null.
            var component = SRServiceResAgentMgr.Ins?.GetAgent(playerObj)?.GetComponent<IRolePartsComponent>();
            if (component != null)
            {
                var rolepartName = component.GetRolePartNameByRolePartObj(rolePartObj);
                if (!string.IsNullOrEmpty(rolepartName))
                    return rolepartName;
            }
            return "";
        }
    }
}
