/*
 * Runs a state machine for a character agent from RPGAnimatorComponentProperty data: named
 * parameters, states with an optional action (animation, play count, timings, movement rules) and,
 * per state, transitions guarded by conditions. Active copies the parameter list into runtime
 * dictionaries, enters the default state and starts updates. Each Update advances the state timer,
 * ends the action once ContinueTime passes, checks transitions while state changes are enabled,
 * and moves or rotates the object until the action ends. Animations play and stop through
 * IRolePartsComponent when a role part name is set, otherwise through IAnimationComponent, and
 * their finish callbacks can also end the state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// RPG角色状态组件：参数、状态、状态转移条件与状态行为，每帧检查当前状态的转移
    /// </summary>
    [Autofac.Register]
    public class RPGAnimatorComponent : SRComponentBase, IRPGAnimatorComponent
    {
        /// <summary>
        /// 重力加速度（TransformXZ/TransformXZByParam开启重力时）
        /// </summary>
        private const float GRAVITY = 9.8f;

        /// <summary>
        /// The edit methods below change this shared property data directly, so their changes stay
        /// in the component's stored data.
        /// </summary>
        public RPGAnimatorComponentProperty RPGAnimatorData => Propertys as RPGAnimatorComponentProperty;

        /// <summary>
        /// 运行时参数值（Bool/Trigger为0或1）
        /// </summary>
        private readonly Dictionary<string, float> _paramValues = new Dictionary<string, float>();
        /// <summary>
        /// 运行时参数类型（小写）
        /// </summary>
        private readonly Dictionary<string, string> _paramTypes = new Dictionary<string, string>();

        /// <summary>
        /// Multicast listeners; Destroy drops them before the base teardown.
        /// </summary>
        private Action<string> _playFinishCallBack;
        private Action<string> _playBeginCallBack;

        /// <summary>
        /// 当前状态
        /// </summary>
        private SRStateInfo _curState;
        /// <summary>
        /// 当前状态已持续时间
        /// </summary>
        private float _stateTime;
        /// <summary>
        /// 当前状态行为已结束（播放次数或持续时间到达）
        /// </summary>
        private bool _stateEnd;
        /// <summary>
        /// 下落速度
        /// </summary>
        private float _fallSpeed;

        public override string GetDependNugetInfo()
        {
            return "";
        }

        public override void Active()
        {
            base.Active();
            // Parameters load before the default state is entered, so the first transition check
            // sees their values.
            LoadParams();
            // Cleared first, so a missing default state leaves the component idle: Update returns
            // early.
            _curState = null;
            SRStateInfo state = GetState(RPGAnimatorData.DefaultState);
            if (state != null)
            {
                EnterState(state);
            }
            StartUpdate();
        }

        public override void Destroy()
        {
            _playFinishCallBack = null;
            _playBeginCallBack = null;
            base.Destroy();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_curState == null)
            {
                return;
            }
            // Counts seconds of deltaTime since the state was entered.
            _stateTime += deltaTime;

            SRStateAction action = _curState.StateAction;
            // A negative ContinueTime means no time limit, and the _stateEnd guard makes the timer
            // end the action at most once. Example: ContinueTime 2 with deltaTime 0.5 ends it on
            // the fourth update.
            if (!_stateEnd && action != null && action.ContinueTime >= 0 && _stateTime >= action.ContinueTime)
            {
                EndState();
            }

            if (RPGAnimatorData.AnimatorStateData.Enable)
            {
                // With Enable off no automatic transitions run, though ChangeStateByName still
                // works.
                CheckTransition();
            }

            // Checked after the transitions, so a state just entered by a transition moves in this
            // same update, since EnterState clears _stateEnd.
            if (!_stateEnd)
            {
                DoStateTransform(deltaTime);
            }
        }

        #region 参数

        /// <summary>
        /// 读取参数列表到运行时参数
        /// </summary>
        private void LoadParams()
        {
            // Cleared first, so activating again discards any runtime values set since the last
            // load.
            _paramValues.Clear();
            _paramTypes.Clear();
            foreach (SRParamManager param in RPGAnimatorData.SRParamManagerInfoData.ParamManager)
            {
                SetRuntimeParam(param);
            }
        }

        private void SetRuntimeParam(SRParamManager param)
        {
            string type = NormalizeType(param.ParamType);
            // If the list repeats a name, its last entry wins.
            _paramTypes[param.ParamName] = type;
            _paramValues[param.ParamName] = ParseValue(type, param.ParamValue);
        }

        private static string NormalizeType(string type)
        {
            type = (type ?? "").ToLower();
            // The spelling "trriger" is also read as a trigger.
            return type == "trriger" ? "trigger" : type;
        }

        private static float ParseValue(string type, string value)
        {
            if (type == "bool" || type == "trigger")
            {
                // Only a case-insensitive "true" gives 1; anything else, null included, gives 0.
                return bool.TryParse(value, out bool b) && b ? 1 : 0;
            }
            // The invariant culture reads "1.5" the same on any system locale; unparsable text
            // gives 0.
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
        }

        private float GetParam(string name)
        {
            // An unknown or empty name reads as 0, so movement driven by an undefined parameter
            // stays still.
            return !string.IsNullOrEmpty(name) && _paramValues.TryGetValue(name, out float value) ? value : 0;
        }

        private void SetParam(string name, float value)
        {
            // Unknown names are ignored, and the type is not checked, so SetBoolParam on a float
            // parameter stores 0 or 1.
            if (_paramValues.ContainsKey(name))
            {
                _paramValues[name] = value;
            }
        }

        public void AddParamManager(string paramName, string paramType, string paramValue)
        {
            AddParamManager(new SRParamManager() { ParamName = paramName, ParamType = paramType, ParamValue = paramValue });
        }

        public void AddParamManager(SRParamManager param)
        {
            List<SRParamManager> list = RPGAnimatorData.SRParamManagerInfoData.ParamManager;
            // Names must be unique; the runtime value is set at once, so the parameter works
            // without activating again.
            if (list.Exists(x => x.ParamName == param.ParamName))
            {
                return;
            }
            list.Add(param);
            SetRuntimeParam(param);
        }

        public void RemoveParam(SRParamManager param)
        {
            RemoveParam(param.ParamName);
        }

        public void RemoveParam(string paramName)
        {
            RPGAnimatorData.SRParamManagerInfoData.ParamManager.RemoveAll(x => x.ParamName == paramName);
            _paramValues.Remove(paramName);
            _paramTypes.Remove(paramName);
        }

        public void SetBoolParam(string name, bool value)
        {
            SetParam(name, value ? 1 : 0);
        }

        public void SetFloatParam(string name, float value)
        {
            SetParam(name, value);
        }

        public void SetIntParam(string name, int value)
        {
            SetParam(name, value);
        }

        public void SetTriggerParam(string name)
        {
            // The trigger stays at 1 until a transition that uses it fires and resets it.
            SetParam(name, 1);
        }

        #endregion

        #region 状态转移

        private SRStateTransitionProperty GetStateTransition(string stateName)
        {
            return RPGAnimatorData.RpgStateTransitionData.StateTransitionsProperty.Find(x => x.CurrentStateName == stateName);
        }

        public void AddStateTransition(string stateName)
        {
            if (GetStateTransition(stateName) == null)
            {
                // Creates an empty transition entry for the state.
                RPGAnimatorData.RpgStateTransitionData.StateTransitionsProperty.Add(new SRStateTransitionProperty() { CurrentStateName = stateName });
            }
        }

        public void RemoveStateTransition(string stateName)
        {
            RPGAnimatorData.RpgStateTransitionData.StateTransitionsProperty.RemoveAll(x => x.CurrentStateName == stateName);
        }

        public void AddStateTransitionData(string stateName, SRStateTransitionData stateTransition)
        {
            AddStateTransition(stateName);
            List<SRStateTransitionData> list = GetStateTransition(stateName).StateTransitionsData;
            // Each source state has at most one transition per target; a second one with the same
            // target is ignored, not merged.
            if (!list.Exists(x => x.NextStateName == stateTransition.NextStateName))
            {
                list.Add(stateTransition);
            }
        }

        public void RemoveStateTransitionData(string stateName, SRStateTransitionData stateTransition)
        {
            GetStateTransition(stateName)?.StateTransitionsData.RemoveAll(x => x.NextStateName == stateTransition.NextStateName);
        }

        public void AddTransitionCondition(string stateName, string nextStateName, SRNextStateTransitionCondition condition)
        {
            SRStateTransitionData data = GetStateTransition(stateName)?.StateTransitionsData.Find(x => x.NextStateName == nextStateName);
            if (data != null && !data.NextStateTransitionCondition.Contains(condition))
            {
                data.NextStateTransitionCondition.Add(condition);
            }
        }

        public void RemoveTransitionCondition(string stateName, string nextStateName, SRNextStateTransitionCondition condition)
        {
            SRStateTransitionData data = GetStateTransition(stateName)?.StateTransitionsData.Find(x => x.NextStateName == nextStateName);
            data?.NextStateTransitionCondition.Remove(condition);
        }

        /// <summary>
        /// 按目标状态优先级检查当前状态的转移，满足条件则切换
        /// </summary>
        private bool CheckTransition()
        {
            // _curState is never null here, because Update returns early when it is.
            SRStateTransitionProperty transition = GetStateTransition(_curState.StateName);
            if (transition == null)
            {
                return false;
            }
            IEnumerable<SRStateTransitionData> datas = transition.StateTransitionsData
                .OrderByDescending(x => GetState(x.NextStateName)?.Priority ?? 0);
            foreach (SRStateTransitionData data in datas)
            {
                SRStateInfo next = GetState(data.NextStateName);
                // Transitions to missing states are skipped; NextStateForce bypasses the leave
                // rules for that transition alone.
                if (next == null || !CanLeaveState(data.NextStateForce))
                {
                    continue;
                }
                // TrueForAll is true on an empty list, so a transition without conditions fires as
                // soon as leaving is allowed.
                if (data.NextStateTransitionCondition.TrueForAll(CheckCondition))
                {
                    //触发器被使用后复位
                    foreach (SRNextStateTransitionCondition condition in data.NextStateTransitionCondition)
                    {
                        // Only triggers are reset, and only once every condition has passed;
                        // triggers in a failing transition stay set.
                        if (GetParamType(condition) == "trigger")
                        {
                            SetParam(condition.ParamName, 0);
                        }
                    }
                    // The first passing transition wins, so the state changes at most once per
                    // update.
                    EnterState(next);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 当前状态能否被切掉：强制切换总是可以；退出时间点之前不可以；不允许切掉的状态须到退出时间点或行为结束
        /// </summary>
        private bool CanLeaveState(bool force)
        {
            if (force)
            {
                return true;
            }
            SRStateAction action = _curState.StateAction;
            // Example: ExitTime 0.5 and AllowCoercion false: at 0.3 s leaving is refused, at 0.6 s
            // it is allowed. With a negative ExitTime and AllowCoercion false, only an ended
            // action permits leaving.
            bool exitReached = action != null && action.ExitTime >= 0 && _stateTime >= action.ExitTime;
            if (action != null && action.ExitTime >= 0 && !exitReached)
            {
                return false;
            }
            return _curState.AllowCoercion || exitReached || _stateEnd;
        }

        private string GetParamType(SRNextStateTransitionCondition condition)
        {
            if (!string.IsNullOrEmpty(condition.ConditionParamType))
            {
                return NormalizeType(condition.ConditionParamType);
            }
            // A type on the condition takes precedence over the parameter's type; if neither is
            // known the result is empty.
            return _paramTypes.TryGetValue(condition.ParamName ?? "", out string type) ? type : "";
        }

        /// <summary>
        /// 条件比较，ConditionType与SRAIPlanner.CompareType同序：0不等于 1等于 2大于 3小于
        /// </summary>
        private bool CheckCondition(SRNextStateTransitionCondition condition)
        {
            if (!_paramValues.TryGetValue(condition.ParamName ?? "", out float value))
            {
                // A condition on an unknown parameter is always false.
                return false;
            }
            string type = GetParamType(condition);
            if (type == "trigger")
            {
                // Triggers ignore ConditionType and CompareValue.
                return value != 0;
            }
            // Parsed by the parameter's type, so for a bool "true" compares as 1.
            float compare = ParseValue(type, condition.CompareValue);
            switch (condition.ConditionType)
            {
                case (int)CompareType.NOEQUAL:
                    // Equality uses a 1e-4 tolerance, so 0.99995 counts as equal to 1.
                    return Math.Abs(value - compare) >= 1e-4;
                case (int)CompareType.EQUAL:
                    return Math.Abs(value - compare) < 1e-4;
                case (int)CompareType.GREATE:
                    return value > compare;
                case (int)CompareType.LESS:
                    return value < compare;
            }
            // Any other ConditionType is false.
            return false;
        }

        #endregion

        #region 状态

        private SRStateInfo GetState(string stateName)
        {
            return RPGAnimatorData.AnimatorStateData.StateInfo.Find(x => x.StateName == stateName);
        }

        public void AddState(string stateName)
        {
            if (GetState(stateName) == null)
            {
                RPGAnimatorData.AnimatorStateData.StateInfo.Add(new SRStateInfo() { StateName = stateName });
            }
        }

        public void RemoveState(string stateName)
        {
            // Transitions naming the removed state stay, but CheckTransition skips them because
            // GetState returns null.
            RPGAnimatorData.AnimatorStateData.StateInfo.RemoveAll(x => x.StateName == stateName);
        }

        public void AddStateAction(string stateName, SRStateAction stateAction)
        {
            SRStateInfo state = GetState(stateName);
            if (state != null)
            {
                state.StateAction = stateAction;
            }
        }

        public void RemoveStateAction(string stateName)
        {
            SRStateInfo state = GetState(stateName);
            if (state != null)
            {
                state.StateAction = null;
            }
        }

        public void AddStateActionTransform(string stateName, SRTransformRoot transformRoot)
        {
            SRStateAction action = GetState(stateName)?.StateAction;
            // An action must already exist; the same transform is not added twice.
            if (action != null && !action.TransformRoot.Contains(transformRoot))
            {
                action.TransformRoot.Add(transformRoot);
            }
        }

        public void RemoveStateActionTransform(string stateName, SRTransformRoot transformRoot)
        {
            GetState(stateName)?.StateAction?.TransformRoot.Remove(transformRoot);
        }

        public bool SetStateEnableChange(bool IsTrue)
        {
            RPGAnimatorData.AnimatorStateData.Enable = IsTrue;
            return true;
        }

        /// <summary>
        /// 改变状态：当前状态不允许切掉时，须目标优先级更高或当前状态可退出
        /// </summary>
        public bool ChangeStateByName(string name)
        {
            SRStateInfo state = GetState(name);
            if (state == null)
            {
                return false;
            }
            // Example: the current state cannot be left and has priority 1; a target of priority 1
            // is refused, one of priority 2 is entered. The current state itself can be entered
            // again, which restarts its timer and animation.
            if (_curState != null && !CanLeaveState(false) && state.Priority <= _curState.Priority)
            {
                return false;
            }
            EnterState(state);
            return true;
        }

        private void EnterState(SRStateInfo state)
        {
            _curState = state;
            _stateTime = 0;
            _stateEnd = false;
            // Every entry resets the timer, the end flag and the fall speed, then starts the
            // state's animation.
            _fallSpeed = 0;
            DebugUtil.Log(Agent.AgentName + " 进入状态 " + state.StateName + " 位置 " + Agent.AgentRealObj.transform.position, "#72ddddff");
            PlayStateAnimation(state);
        }

        /// <summary>
        /// 播放状态动画：有部件名时通过角色部件组件，否则通过动画组件
        /// </summary>
        private void PlayStateAnimation(SRStateInfo state)
        {
            string animationName = state.StateAction?.StateAnimation;
            if (string.IsNullOrEmpty(animationName))
            {
                return;
            }
            string stateName = state.StateName;
            // The state name is captured, so callbacks from an earlier state's animation are
            // ignored once the state has changed.
            Action<string, int> finish = (name, count) => OnStateAnimationFinish(stateName, name, count);
            Action<string> begin = name =>
            {
                if (_curState?.StateName == stateName)
                {
                    _playBeginCallBack?.Invoke(name);
                }
            };
            if (!string.IsNullOrEmpty(RPGAnimatorData.DefaultRolePartName))
            {
                Agent.GetComponent<IRolePartsComponent>()?.Play(RPGAnimatorData.DefaultRolePartName, animationName, finish, begin);
            }
            else
            {
                Agent.GetComponent<IAnimationComponent>()?.Play(animationName, finish, begin);
            }
        }

        private void OnStateAnimationFinish(string stateName, string animationName, int count)
        {
            // A finish that comes after a state change or after the action has ended is ignored.
            if (_curState?.StateName != stateName || _stateEnd)
            {
                return;
            }
            int playCount = _curState.StateAction.PlayCount;
            // A negative PlayCount never ends the state by count; each finish only notifies
            // listeners. Example: with PlayCount 2, a count of 1 is ignored and a count of 2 ends
            // the state.
            if (playCount < 0)
            {
                _playFinishCallBack?.Invoke(animationName);
            }
            else if (count >= playCount)
            {
                EndState();
            }
        }

        /// <summary>
        /// 状态行为结束：停止动画与变换，通知播放结束
        /// </summary>
        private void EndState()
        {
            // Set before the early return, so a state without animation still stops moving once
            // its ContinueTime passes.
            _stateEnd = true;
            string animationName = _curState.StateAction?.StateAnimation;
            if (string.IsNullOrEmpty(animationName))
            {
                return;
            }
            if (!string.IsNullOrEmpty(RPGAnimatorData.DefaultRolePartName))
            {
                Agent.GetComponent<IRolePartsComponent>()?.Stop(RPGAnimatorData.DefaultRolePartName, animationName);
            }
            else
            {
                Agent.GetComponent<IAnimationComponent>()?.Stop();
            }
            // Listeners hear the end once per state, since the callers check _stateEnd first.
            _playFinishCallBack?.Invoke(animationName);
        }

        public void AddStateAnimationPlayFinishCallBack(Action<string> callback)
        {
            _playFinishCallBack += callback;
        }

        public void DelStateAnimationPlayFinishCallBack(Action<string> callback)
        {
            _playFinishCallBack -= callback;
        }

        public void AddStateAnimationPlayBeginCallBack(Action<string> callback)
        {
            _playBeginCallBack += callback;
        }

        public void DelStateAnimationPlayBeginCallBack(Action<string> callback)
        {
            _playBeginCallBack -= callback;
        }

        #endregion

        #region 状态变换

        private CharacterController GetCharacterController()
        {
            ICharacterComponent character = Agent.GetComponent<ICharacterComponent>();
            // The character component's controller is preferred, then the object's own
            // CharacterController; with neither, only rotations have an effect.
            return character != null ? character.GetCharacterController() : Agent.AgentRealObj.GetComponent<CharacterController>();
        }

        /// <summary>
        /// 执行当前状态的变换行为，位移通过CharacterController
        /// </summary>
        private void DoStateTransform(float deltaTime)
        {
            List<SRTransformRoot> roots = _curState.StateAction?.TransformRoot;
            if (roots == null || roots.Count == 0)
            {
                return;
            }
            Transform tf = Agent.AgentRealObj.transform;
            CharacterController controller = GetCharacterController();
            Vector3 motion = Vector3.zero;
            bool gravity = false;
            float gravityValue = GRAVITY;
            foreach (SRTransformRoot root in roots)
            {
                switch (root)
                {
                    case SRTransformPositionXZ xz:
                        {
                            // MoveDir is local: it is rotated into world space, flattened and
                            // normalized, so the speed is MoveSpeed per second whatever MoveDir's
                            // length is.
                            Vector3 dir = tf.rotation * xz.MoveDir;
                            dir.y = 0;
                            motion += dir.normalized * xz.MoveSpeed * deltaTime;
                            gravity |= xz.EnableGravity;
                        }
                        break;
                    case SRTransformPositionXZByParam xzParam:
                        {
                            Vector3 forward = tf.forward;
                            Vector3 right = tf.right;
                            if (!xzParam.EnableYMove)
                            {
                                forward.y = 0;
                                right.y = 0;
                            }
                            // The parameter values scale right and forward without normalizing:
                            // Horizontal 1, Vertical 1, speed 2 and deltaTime 0.1 move 0.2 right
                            // and 0.2 forward, about 0.28 in all.
                            Vector3 dir = right.normalized * GetParam(xzParam.Horizontal) + forward.normalized * GetParam(xzParam.Vertical);
                            motion += dir * xzParam.MoveSpeed * deltaTime;
                            gravity |= xzParam.EnableGravity;
                        }
                        break;
                    case SRTransformPositionY y:
                        {
                            // Up is checked before down, and either one cancels the fall speed;
                            // otherwise this entry turns gravity on with its own Gravity value.
                            if (GetParam(y.FlyUpParam) != 0)
                            {
                                motion.y += y.UpOrDownSpeed * deltaTime;
                                _fallSpeed = 0;
                            }
                            else if (GetParam(y.FlyDownParam) != 0)
                            {
                                motion.y -= y.UpOrDownSpeed * deltaTime;
                                _fallSpeed = 0;
                            }
                            else if (y.EnableGravity)
                            {
                                gravity = true;
                                gravityValue = y.Gravity;
                            }
                        }
                        break;
                    case SRTransformRotation rotation:
                        {
                            // Without a parameter name the rotation is constant;
                            // RotationEularSpeed is degrees per second in world space.
                            float value = string.IsNullOrEmpty(rotation.RotateParamName) ? 1 : GetParam(rotation.RotateParamName);
                            tf.Rotate(rotation.RotationEularSpeed * value * deltaTime, Space.World);
                        }
                        break;
                    case SRTransformRotationEX rotationEX:
                        {
                            // The parameter values are applied as degrees on each update with no
                            // deltaTime factor: yaw about world up, pitch about the local X axis
                            // with the sign flipped.
                            tf.Rotate(0, GetParam(rotationEX.RotateHorizontalParamName), 0, Space.World);
                            tf.Rotate(-GetParam(rotationEX.RotateVerticalParamName), 0, 0, Space.Self);
                        }
                        break;
                }
            }
            if (gravity && controller != null && !controller.isGrounded)
            {
                // Fall speed builds up while airborne: gravity 9.8 and deltaTime 0.1 give a fall
                // speed of 0.98 and a drop of 0.098 on the first update, then 1.96 and 0.196.
                // Being grounded or having no gravity resets it.
                _fallSpeed += gravityValue * deltaTime;
                motion.y -= _fallSpeed * deltaTime;
            }
            else
            {
                _fallSpeed = 0;
            }
            // Move is skipped for zero motion, and without a controller all translation is
            // dropped.
            if (controller != null && motion != Vector3.zero)
            {
                controller.Move(motion);
            }
        }

        #endregion
    }
}
