using System;

namespace PelmeLix
{
    /// <summary>
    /// Runtime parameters, states, transitions and state actions of a character, plus callbacks for
    /// its state animations. Names are the keys: adding a name that already exists is ignored in
    /// RPGAnimatorComponent.
    /// </summary>
    public interface IRPGAnimatorComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 增加传参
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramType"></param>
        /// <param name="paramValue"></param>
        void AddParamManager(string paramName, string paramType, string paramValue);
        /// <summary>
        /// 增加传参
        /// </summary>
        /// <param name="param"></param>
        void AddParamManager(SRParamManager param);
        /// <summary>
        /// 移除传参
        /// </summary>
        /// <param name="param"></param>
        void RemoveParam(SRParamManager param);
        /// <summary>
        /// 移除传参
        /// </summary>
        /// <param name="paramName"></param>
        void RemoveParam(string paramName);
        /// <summary>
        /// 增加状态转移
        /// </summary>
        /// <param name="stateName"></param>
        void AddStateTransition(string stateName);
        /// <summary>
        /// 移除状态转移
        /// </summary>
        /// <param name="stateName"></param>
        void RemoveStateTransition(string stateName);
        /// <summary>
        /// 增加状态转移数据
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="stateTransition"></param>
        void AddStateTransitionData(string stateName, SRStateTransitionData stateTransition);
        /// <summary>
        /// 移除状态转移数据
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="stateTransition"></param>
        void RemoveStateTransitionData(string stateName, SRStateTransitionData stateTransition);
        /// <summary>
        /// 添加状态转移条件
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="nextStateName"></param>
        /// <param name="condition"></param>
        void AddTransitionCondition(string stateName,string nextStateName, SRNextStateTransitionCondition condition);
        /// <summary>
        /// 移除状态转移条件
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="nextStateName"></param>
        /// <param name="condition"></param>
        void RemoveTransitionCondition(string stateName, string nextStateName, SRNextStateTransitionCondition condition);

        /// <summary>
        /// 设置Bool参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetBoolParam(string name, bool value);
        /// <summary>
        /// 设置Float参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetFloatParam(string name, float value);

        /// <summary>
        /// 设置int参数
        /// </summary>
        /// <param name="name">参数名</param>
        /// <param name="value">参数值</param>
        void SetIntParam(string name, int value);

        /// <summary>
        /// 设置Trigger参数
        /// </summary>
        /// <param name="name">参数名</param>
        void SetTriggerParam(string name);


        #region /* 状态相关 */

        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="stateName">状态名</param>
        void AddState(string stateName);
        /// <summary>
        /// 移除状态
        /// </summary>
        /// <param name="stateName">状态名</param>
        void RemoveState(string stateName);
        /// <summary>
        /// 向状态添加动作
        /// </summary>
        /// <param name="stateName">状态名</param>
        /// <param name="stateAction">动作</param>
        void AddStateAction(string stateName, SRStateAction stateAction);
        /// <summary>
        /// 移除状态下的动作
        /// </summary>
        /// <param name="stateName">状态名</param>
        void RemoveStateAction(string stateName);
        /// <summary>
        /// 增加状态对应的变换参数
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="transformRoot"></param>
        void AddStateActionTransform(string stateName, SRTransformRoot transformRoot);
        /// <summary>
        /// 移除状态对应的变换参数
        /// </summary>
        /// <param name="stateName"></param>
        /// <param name="transformRoot"></param>
        void RemoveStateActionTransform(string stateName, SRTransformRoot transformRoot);
        /// <summary>
        /// 当前状态是否可以进行跳转
        /// </summary>
        /// <param name="IsTrue"></param>
        /// <returns></returns>
        bool SetStateEnableChange(bool IsTrue);
        /// <summary>
        /// 改变动画状态
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool ChangeStateByName(string name);

        /// <summary>
        /// 增加动画播放结束回调
        /// </summary>
        /// <param name="callback"></param>
        void AddStateAnimationPlayFinishCallBack(Action<string> callback);
        /// <summary>
        /// Removes a callback added with AddStateAnimationPlayFinishCallBack. In
        /// RPGAnimatorComponent these callbacks get the animation name when a state's action ends.
        /// For a state whose PlayCount is negative, they are called after every reported play
        /// instead.
        /// </summary>
        void DelStateAnimationPlayFinishCallBack(Action<string> callback);

        /// <summary>
        /// 增加动画播放开始回调
        /// </summary>
        /// <param name="callback"></param>
        void AddStateAnimationPlayBeginCallBack(Action<string> callback);
        /// <summary>
        /// Removes a callback added with AddStateAnimationPlayBeginCallBack. In
        /// RPGAnimatorComponent begin callbacks fire only while the state that started the
        /// animation is still current, so begins reported after a switch are dropped.
        /// </summary>
        void DelStateAnimationPlayBeginCallBack(Action<string> callback);

        #endregion
    }
}
