/*
 * Blueprint nodes that drive the IMoveComponent on an object's agent. They can start, pause or
 * stop it, send it to a point, or run it along a path by time or by speed. MoveToPos and the path
 * nodes add a move component when none exists. They then configure it through a series of setters
 * before it runs. The path nodes share MoveAlongThePath, which sets the common options, starts the
 * move and registers an end callback. Each caller then applies its own time or speed settings
 * afterwards. End callbacks broadcast a message only when a name was given.
 */
using System.Timers;
using UnityEngine;
using ResBluePrint;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// Behaior蓝图
    /// </summary>
   public class SRBPMoveBehaior: SRBPBehaviorBase
    {
        /// <summary>
        /// 开始移动
        /// </summary>
        /// <param name="targetObj"></param>
        [BluePrint("MoveStart", "091345B1-C8EB-490B-A6C4-5F79ABCB4FCE", "业务资源/移动组件/StartMove", "开始移动对象")]
        public void MoveStart(GameObject targetObj)
        {
            // Same guard chain as the other nodes: no manager, agent or component means no
            // movement change.
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var moveComponent = agent.GetComponent<IMoveComponent>();
            if (moveComponent == null) { return; }
            moveComponent.StartMove();
        }

        /// <summary>
        /// 暂停移动
        /// </summary>
        /// <param name="targetObj"></param>
        [BluePrint("MovePause", "FE50D0FC-DA92-4ED4-9274-1526E49C51D2", "业务资源/移动组件/PauseMove", "暂停移动对象")]
        public void MovePause(GameObject targetObj)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var moveComponent = agent.GetComponent<IMoveComponent>();
            if (moveComponent == null) { return; }
            moveComponent.PauseMove();
        }

        /// <summary>
        /// 停止移动
        /// </summary>
        /// <param name="targetObj"></param>
        [BluePrint("MoveStop", "BE438E59-C0A4-428F-A1E7-150DB4CBECFA", "业务资源/移动组件/StopMove", "停止移动对象")]
        public void MoveStop(GameObject targetObj)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var moveComponent = agent.GetComponent<IMoveComponent>();
            if (moveComponent == null) { return; }
            moveComponent.StopMove();
        }

        /// <summary>
        /// 移动到指定位置
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="posVector3"></param>
        [BluePrint("MoveToPos", "A06FC3EB-2F89-44B8-903D-93E4396B713E", "业务资源/移动组件/MoveToPos", "移动对象到指定坐标;isRotateTargetObj-设置跟随移动方向旋转;speed - 设置移动速度; count -设置移动次数（-1为无限循环）;ControllerType -设置移动控制类型（0为坐标，1为角色控制器）")]
        public void MoveToPos(GameObject targetObj, Vector3 posVector3, float distance, bool isRotateTargetObj, float speed, int count, int ControllerType,string endMsgName)
        {
            // Unlike the start, pause and stop nodes, a missing move component here is created
            // instead of aborting.
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            IMoveComponent moveComponent = null;
            if (agent == null)
            {
                return;
            }
            else
            {
                moveComponent = agent.GetComponent<IMoveComponent>();
                if (moveComponent == null)
                {
                    // The concrete MoveComponent is added so that the move can proceed on agents
                    // that had no mover.
                    moveComponent = agent.AddComponent<MoveComponent>();
                }
            }
            moveComponent?.SetFollowRotationState(isRotateTargetObj);
            moveComponent?.SetMoveSpeed(speed);
            moveComponent?.SetMoveCount(count);
            // The int is cast to EMoveControllerType without checking. The node description gives
            // 0 for coordinates and 1 for character controller.
            moveComponent?.SetMoveControllerType((EMoveControllerType)ControllerType);
            // The move consult is always Speed here, so the speed set above is the value used.
            moveComponent?.SetMoveConsult(EMoveConsult.Speed);
            moveComponent?.ManualActiveComponent();
            moveComponent?.SetTarget(targetObj);
            // The end action sends targetObj.ToString() as the payload, and distance is forwarded
            // by name unchanged.
            moveComponent?.MoveToPosition(posVector3, EndAction: () =>
            {
                if(!string.IsNullOrEmpty(endMsgName))
                {
                    MessageHelper.MessageHelper.BroadcastMsg(endMsgName, targetObj.ToString());
                }
            }, distance: distance);

        }

        /// <summary>
        /// 路径移动按照设置时间移动
        /// </summary>
        /// <param name="pathGuid">寻路烘培数据</param>
        /// <param name="moveEndMsgName">结束时发送的消息</param>
        /// <param name="time">移动时间</param>
        /// <param name="count">移动次数（-1为无限次）</param>
        [BluePrint("MoveAlongThePathByTime", "moveAlongThePathByTime", "业务资源/移动组件/MoveAlongThePathByTime", "按照指定时间在路径上移动;isRotateTargetObj-设置跟随移动方向旋转;time -设置移动时间; count -设置移动次数（-1为无限循环）;ControllerType -设置移动控制类型（0为坐标，1为角色控制器）; IsInstantlyGotoPath 是否即刻移动到路径")]
        public void MoveAlongThePathByTime(GameObject target, string pathGuid, string moveEndMsgName,bool isRotateTargetObj=true, float time = 0, int count = -1, int controllerType = 0, bool isInstantlyGotoPath = true)
        {
            // A missing agent leaves moveComponent null. Every later call is null-conditional, so
            // the whole node then does nothing.
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(target);

            IMoveComponent moveComponent = agent?.GetComponent<IMoveComponent>();
            if (moveComponent == null) moveComponent = agent?.AddComponent<IMoveComponent>();

            // The helper sets the consult to Speed. SetMoveConsult(Time) below must come after it
            // to take effect.
            MoveAlongThePath(target, moveComponent, pathGuid, moveEndMsgName, isInstantlyGotoPath, isRotateTargetObj, count, controllerType);

            // Time and consult are applied after the helper has already called StartMove.
            moveComponent?.SetMoveTime(time);
            moveComponent?.SetMoveConsult(EMoveConsult.Time);
        }

        /// <summary>
        /// 路径移动按照设置速度移动
        /// </summary>
        /// <param name="pathGuid">寻路烘培数据</param>
        /// <param name="moveEndMsgName">结束时发送的消息</param>
        /// <param name="speed">移动速度</param>
        /// <param name="count">移动次数（-1为无限次）</param>
        [BluePrint("MoveAlongThePathBySpeed", "moveAlongThePathBySpeed", "业务资源/移动组件/MoveAlongThePathBySpeed", "按照指定速度在路径上移动;isRotateTargetObj-设置跟随移动方向旋转;time -设置移动时间; count -设置移动次数（-1为无限循环）;ControllerType -设置移动控制类型（0为坐标，1为角色控制器),IsInstantlyGotoPath 是否即刻移动到路径")]
        public void MoveAlongThePathBySpeed(GameObject target, string pathGuid, string moveEndMsgName,bool isRotateTargetObj=true, float speed = 2, int count = -1, int controllerType = 0, bool isInstantlyGotoPath = true)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(target);

            IMoveComponent moveComponent = agent?.GetComponent<IMoveComponent>();
            if (moveComponent == null) moveComponent = agent?.AddComponent<IMoveComponent>();
            // The speed is applied after the helper has already called StartMove; the helper's
            // consult is already Speed.
            MoveAlongThePath(target, moveComponent, pathGuid, moveEndMsgName, isInstantlyGotoPath, isRotateTargetObj, count, controllerType);

            moveComponent?.SetMoveSpeed(speed);
        }

        /// <summary>
        /// Sets target, rotation, count, controller type, Speed consult and path ID, then activates
        /// and starts the component before registering the path-end callback. Every call tolerates
        /// a null component.
        /// </summary>
        void MoveAlongThePath(GameObject target, IMoveComponent moveComponent, string pathGuid, string moveEndMsgName, bool isInstantlyGotoPath,bool isRotateTargetObj,int count,int controllerType)
        {
            moveComponent?.SetTarget(target);
            moveComponent?.SetFollowRotationState(isRotateTargetObj);
            moveComponent?.SetMoveCount(count);
            moveComponent?.SetMoveControllerType((EMoveControllerType)controllerType);
            moveComponent?.SetMoveConsult(EMoveConsult.Speed);
            moveComponent?.SetPathID(pathGuid);
            moveComponent?.ManualActiveComponent();
            moveComponent?.StartMove();
            // The path-end callback is registered after StartMove has been called.
            moveComponent?.SetMovePathEndCallback(() =>
            {
                if (!string.IsNullOrEmpty(moveEndMsgName))
                {
                    MessageHelper.MessageHelper.BroadcastMsg(moveEndMsgName);
                }
            });
            // GotoOwnPath runs when the mover reports TargetVector or when instant placement is
            // off. Example: isInstantlyGotoPath true and any other state skips it. With a null
            // component the comparison is false.
            if (moveComponent?.GetMoveTypeState() == MoveTypeState.TargetVector || !isInstantlyGotoPath)
            {
                moveComponent?.GotoOwnPath();
            }
        }
    }
}
