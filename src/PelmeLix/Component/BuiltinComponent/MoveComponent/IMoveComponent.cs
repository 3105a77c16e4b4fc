using System;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// Internal run state. IDEL and PAUSE both make Update report not moving and return early. Only
    /// START lets a frame advance the target.
    /// </summary>
    internal enum EMoveType
    {
        IDEL,
        START,
        PAUSE
    }
    /// <summary>
    /// 移动时间、速度限制
    /// </summary>
    public enum EMoveConsult
    {
        /// <summary>
        /// Stored as an int in MoveComponentProperty.MoveConsult. With None, RefreshMoveSpeed
        /// leaves the current speed untouched and tries again every frame.
        /// </summary>
        None,
        /// <summary>
        /// Speed is taken straight from MoveSpeed.
        /// </summary>
        Speed,
        /// <summary>
        /// Speed becomes the path length, or the straight start-to-target distance, divided by
        /// MoveTime. A MoveTime of zero or less leaves the speed as it was.
        /// </summary>
        Time
    }
    /// <summary>
    /// 移动主体类型
    /// </summary>
    public enum EMoveControllerType
    {
        /// <summary>
        /// PathAbilityMove only treats CharactorController specially. Every other value moves the
        /// target by setting transform.position directly.
        /// </summary>
        Transfrom,
        CharactorController,
        Rigibody
    }

    /// <summary>
    /// Both MoveToPosition and GotoOwnPath read the target's position at once, so SetTarget must be
    /// called before either. GotoOwnPath returns false when no path is bound or the path has no key
    /// points.
    /// </summary>
    public interface IMoveComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 得到当前模式是普通模式还是目标点跟随模式
        /// </summary>
        /// <returns></returns>
        MoveTypeState GetMoveTypeState();
        /// <summary>
        /// 获得是否有正在移动的路劲
        /// </summary>
        /// <returns></returns>
        bool GetIsMoving();
        /// <summary>
        /// 获得当前的移动路径
        /// </summary>
        /// <returns></returns>
        IPathBase GetMoveRoute();
        /// <summary>
        /// 获得是否带角度偏移
        /// </summary>
        /// <returns></returns>
        bool GetIsFollowRotation();
        /// <summary>
        /// 获取移动时间
        /// </summary>
        /// <returns></returns>
        float GetMoveTime();
        /// <summary>
        /// 获得移动速度
        /// </summary>
        /// <returns></returns>
        float GetMoveSpeed();
        /// <summary>
        /// 获得绑定的路径id
        /// </summary>
        /// <returns></returns>
        string GetPathID();
        /// <summary>
        /// 获得移动一次后的路径索引
        /// </summary>
        /// <returns></returns>
        int GetMoveCount();
        /// <summary>
        /// 获得移动协议
        /// </summary>
        /// <returns></returns>
        EMoveConsult GetMoveConsult();
        /// <summary>
        /// 获得移动对象的类型
        /// </summary>
        /// <returns></returns>
        EMoveControllerType GetMoveControllerType();

        /// <summary>
        /// 设置移动时间
        /// </summary>
        /// <param name="time"></param>
        void SetMoveTime(float time);
        /// <summary>
        /// 设置是否带角度偏移
        /// </summary>
        /// <param name="flag"></param>
        void SetFollowRotationState(bool flag);
        /// <summary>
        /// 设置移动速度
        /// </summary>
        /// <param name="speed"></param>
        void SetMoveSpeed(float speed);
        /// <summary>
        /// 设置移动次数
        /// </summary>
        /// <param name="count"></param>
        void SetMoveCount(int count);
        /// <summary>
        /// 设置移动协议
        /// </summary>
        /// <param name="type"></param>
        void SetMoveConsult(EMoveConsult type);
        /// <summary>
        /// 设置移动对象的类型
        /// </summary>
        /// <param name="type"></param>
        void SetMoveControllerType(EMoveControllerType type);
        /// <summary>
        /// 设置绑定的路径id
        /// </summary>
        /// <param name="value"></param>
        void SetPathID(string value);
        /// <summary>
        /// 设置移动目标
        /// </summary>
        /// <param name="target"></param>
        void SetTarget(GameObject target);
        /// <summary>
        /// 设置移动回调
        /// </summary>
        /// <param name="movePathEndCallback"></param>
        void SetMovePathEndCallback(Action movePathEndCallback);
        /// <summary>
        /// 设置手工激活移动
        /// </summary>
        void ManualActiveComponent();
        /// <summary>
        /// 开始移动
        /// </summary>
        void StartMove();
        /// <summary>
        /// 暂停移动
        /// </summary>
        void PauseMove();
        /// <summary>
        /// 停止移动
        /// </summary>
        void StopMove();
        /// <summary>
        /// 移动至指定位置
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="BeginCallBack"></param>
        /// <param name="ProcessAction"></param>
        /// <param name="EndAction"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        bool MoveToPosition(Vector3 Target, Action BeginCallBack = null, Action ProcessAction = null,
            Action EndAction = null, float distance = 1.0f);
        /// <summary>
        /// 移动至归属路径起点
        /// </summary>
        /// <param name="BeginCallBack"></param>
        /// <param name="ProcessAction"></param>
        /// <param name="EndAction"></param>
        /// <returns></returns>
        bool GotoOwnPath(Action BeginCallBack = null, Action ProcessAction = null, Action EndAction = null);
    }
}
