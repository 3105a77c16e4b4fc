using System;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 路劲能力移动接口
    /// </summary>
    public interface IPathAbilityMove
    {
        /// <summary>
        /// 运动状态标识
        /// </summary>
        bool IsMoving { get; }
        /// <summary>
        /// 运动路径
        /// </summary>
        IPathBase Path { get; }
        /// <summary>
        /// 当前移动类别
        /// </summary>
        MoveTypeState MoveTypeState { get; }
        /// <summary>
        /// 设置目标,跟随路径
        /// </summary>
        /// <param name="target"></param>
        void SetTarget(GameObject target);

        /// <summary>
        /// 设置当前移动参数
        /// </summary>
        /// <param name="data"></param>
        void SetMoveData(MoveComponentProperty data);
        /// <summary>
        /// 路径能力移动开始
        /// </summary>
        void Start();
        /// <summary>
        /// 路径能力移动暂停
        /// </summary>
        void Pause();
        /// <summary>
        /// 路径能力移动停止
        /// </summary>
        void Stop();
        /// <summary>
        /// 设置路径移动结束事件
        /// </summary>
        /// <param name="movePathCallBack"></param>
        void SetMovePathEndAction(Action movePathCallBack);
        /// <summary>
        /// 移动到指定位置
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="BeginCallBack"></param>
        /// <param name="ProcessAction"></param>
        /// <param name="EndAction"></param>
        /// <param name="distance"></param>
        void MoveToPosition(Vector3 Target, Action BeginCallBack = null,Action ProcessAction = null, 
            Action EndAction = null,float distance = 1.0f);
        /// <summary>
        /// 路径移动到终点
        /// </summary>
        /// <param name="BeginCallBack"></param>
        /// <param name="ProcessAction"></param>
        /// <param name="EndAction"></param>
        void ReturnPath(Action BeginCallBack = null, Action ProcessAction = null, Action EndAction = null);

        /// <summary>
        /// 路劲移动帧更新
        /// </summary>
        void Update(float deltaTime);
    }
}
