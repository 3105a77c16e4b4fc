/*
 * Binds to one controlled scene object, looked up by guid or given directly, and each update maps
 * Unity input onto parameters of that object's animator component, then places a camera around it.
 * Active copies the camera settings from the property data into fields before updating starts, and
 * UpdateCamera reads only those fields, so after the data changes the matching Refresh method must
 * be called again. Trigger entries are tracked in a set so each press fires once. The set is
 * cleared whenever the controlled object or the input switch changes. The camera is Camera.main,
 * or one created here, and only a created one is destroyed in Destroy.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// RPG角色控制组件：输入轴映射到受控对象的状态机参数，摄像机第一/第三人称跟随
    /// </summary>
    [Autofac.Register]
    public class RPGPlayerComponent : SRComponentBase, IRPGPlayerComponent
    {
        /// <summary>
        /// Cast with "as", so this is null when the property object is of another type, and every
        /// member that reads it would then throw.
        /// </summary>
        public RPGPlayerComponentProperty RPGPlayerData => Propertys as RPGPlayerComponentProperty;

        /// <summary>
        /// 受控对象
        /// </summary>
        private GameObject _playerObj;
        /// <summary>
        /// 跟随摄像机
        /// </summary>
        private Camera _camera;
        /// <summary>
        /// 摄像机由本组件创建
        /// </summary>
        private bool _cameraCreated;

        /// <summary>
        /// Cached copies of the camera settings, filled by the Refresh methods.
        /// </summary>
        private SRCameraType _cameraType;
        private float _minDistance;
        private float _maxDistance;
        private float _distance;
        private float _zoomSpeed;
        private float _rotateUpSpeed;
        private float _rotateRightSpeed;
        private Vector3 _offset;
        /// <summary>
        /// 摄像机相对角色的水平与垂直旋转角
        /// </summary>
        private float _yaw;
        /// <summary>
        /// Kept within -89..89 by UpdateCamera, so the camera never reaches straight up or straight
        /// down.
        /// </summary>
        private float _pitch;

        /// <summary>
        /// 上一帧处于按下状态的触发器输入
        /// </summary>
        private readonly HashSet<InputAxisParamInfo> _activeTriggers = new HashSet<InputAxisParamInfo>();

        /// <summary>
        /// Looked up again through the agent on every access and never cached, so a removed or
        /// replaced agent is seen at once.
        /// </summary>
        private IRPGAnimatorComponent PlayerAnimator => GetAnimator(_playerObj);

        public override string GetDependNugetInfo()
        {
            return "";
        }

        public override void Active()
        {
            base.Active();
            // The stored guid is looked up again on every activation, so an object missing earlier
            // can be found now.
            if (!string.IsNullOrEmpty(RPGPlayerData.RPGPlayerGuid))
            {
                ChangeRPGPlayerObjByGuid(RPGPlayerData.RPGPlayerGuid);
            }
            RefreshZoomRange();
            // RefreshZoomRange clamps the old distance, and this line then resets it so the camera
            // starts at the nearest zoom.
            _distance = _minDistance;
            RefreshRotateSpeed();
            RefreshZoomSpeed();
            RefreshCameraModel();
            RefreshOffset();
            StartUpdate();
        }

        public override void Destroy()
        {
            // A borrowed Camera.main is left alone; only a camera this component created is
            // destroyed.
            if (_cameraCreated && _camera != null)
            {
                GameObject.Destroy(_camera.gameObject);
            }
            _camera = null;
            base.Destroy();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // With no controlled object, neither input nor the camera is processed.
            if (_playerObj == null)
            {
                return;
            }
            if (RPGPlayerData.InputAxisInfos.Enable)
            {
                UpdateInput();
            }
            if (RPGPlayerData.CameraCharactorControlData.Enable)
            {
                UpdateCamera(deltaTime);
            }
        }

        #region 受控对象

        private static IRPGAnimatorComponent GetAnimator(GameObject obj)
        {
            return obj == null ? null : SRServiceResAgentMgr.Ins.GetAgent(obj)?.GetComponent<IRPGAnimatorComponent>();
        }

        /// <summary>
        /// 按场景Guid或代理Guid查找有代理的对象
        /// </summary>
        private static GameObject FindObjByGuid(string guid)
        {
            // The first root-level node whose object has an agent and whose scene guid or agent
            // guid matches wins; a matching node without an agent is skipped.
            foreach (SceneMgr.SceneNode node in SceneMgr.SceneManager.Instance.DefaultScene.Root.SceneNodes)
            {
                ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(node.RealObject);
                if (agent != null && (node.Guid == guid || agent.AgentGuid == guid))
                {
                    return node.RealObject;
                }
            }
            return null;
        }

        public void AddRPGPlayerObj(string guid)
        {
            ChangeRPGPlayerObjByGuid(guid);
        }

        public void AddRPGPlayerObj(GameObject gameObject)
        {
            ChangeRPGPlayerObjByGameObject(gameObject);
        }

        public void ChangeRPGPlayerObjByGuid(string guid)
        {
            // If nothing is found, the object becomes null but the guid is still stored for a
            // later Active.
            _playerObj = FindObjByGuid(guid);
            RPGPlayerData.RPGPlayerGuid = guid;
            _activeTriggers.Clear();
        }

        public void ChangeRPGPlayerObjByGameObject(GameObject gameObject)
        {
            _playerObj = gameObject;
            // The guid becomes null when the object has no scene node.
            RPGPlayerData.RPGPlayerGuid = SceneMgr.SceneManager.Instance.FindSceneNode(gameObject)?.Guid;
            _activeTriggers.Clear();
        }

        public bool DeleteAnimator(GameObject obj)
        {
            // Any object other than the current one is refused, and nothing changes.
            if (obj == null || obj != _playerObj)
            {
                return false;
            }
            _playerObj = null;
            RPGPlayerData.RPGPlayerGuid = "";
            return true;
        }

        #endregion

        #region 状态机参数

        public void SetBoolParam(string name, bool value)
        {
            PlayerAnimator?.SetBoolParam(name, value);
        }

        public void SetFloatParam(string name, float value)
        {
            PlayerAnimator?.SetFloatParam(name, value);
        }

        public void SetIntParam(string name, int value)
        {
            PlayerAnimator?.SetIntParam(name, value);
        }

        public void SetTriggerParam(string name)
        {
            PlayerAnimator?.SetTriggerParam(name);
        }

        public bool SetStateEnableChange(bool IsTrue)
        {
            IRPGAnimatorComponent animator = PlayerAnimator;
            // False when there is no controlled object or it has no animator.
            return animator != null && animator.SetStateEnableChange(IsTrue);
        }

        /// <summary>
        /// These act on the given object, not on the controlled one.
        /// </summary>
        public void SetAnimatorCallBack(GameObject animatorObj, Action<string> callback)
        {
            GetAnimator(animatorObj)?.AddStateAnimationPlayFinishCallBack(callback);
        }

        public void RemoveAnimatorCallBack(GameObject animatorObj, Action<string> callback)
        {
            GetAnimator(animatorObj)?.DelStateAnimationPlayFinishCallBack(callback);
        }

        #endregion

        #region 输入

        public bool SetInputManagerEnableChange(bool IsTrue)
        {
            RPGPlayerData.InputAxisInfos.Enable = IsTrue;
            // Clearing lets a key that is still held fire its trigger again once input is
            // re-enabled.
            _activeTriggers.Clear();
            return IsTrue;
        }

        /// <summary>
        /// 读取输入值：InputType 0为输入轴，1为按键；多个轴时取其合成长度
        /// </summary>
        private static float ReadInput(InputAxisParamInfo info)
        {
            // One axis keeps its signed value. Several axes are combined as a vector length
            // clamped to 0..1, so the sign is lost: 0.6 and 0.8 give 1.0, and 1 and 1 give 1.41,
            // clamped to 1. An empty list gives 0.
            if (info.AxisNameInfoList.Count == 1)
            {
                return ReadAxis(info.InputType, info.AxisNameInfoList[0].axisName);
            }
            float sqr = 0;
            foreach (AxisNameInfo axis in info.AxisNameInfoList)
            {
                float value = ReadAxis(info.InputType, axis.axisName);
                sqr += value * value;
            }
            return Mathf.Clamp((float)Math.Sqrt(sqr), 0, 1);
        }

        private static float ReadAxis(int inputType, string axisName)
        {
            if (inputType == 1)
            {
                // The name must parse as a KeyCode member name such as "Space". A name that
                // doesn't parse reads as 0.
                return Enum.TryParse(axisName, out KeyCode key) && Input.GetKey(key) ? 1 : 0;
            }
            return Input.GetAxis(axisName);
        }

        /// <summary>
        /// 输入映射到受控对象的状态机参数
        /// </summary>
        private void UpdateInput()
        {
            IRPGAnimatorComponent animator = PlayerAnimator;
            if (animator == null)
            {
                return;
            }
            foreach (InputAxisParamInfo info in RPGPlayerData.InputAxisInfos.InputAxisParamList)
            {
                float value = ReadInput(info);
                // Any nonzero value, negative included, counts as pressed.
                bool active = value != 0;
                bool hasCondition = !string.IsNullOrEmpty(info.ConditionValue);
                if (info.IsTrigger)
                {
                    //按下时触发一次
                    if (active && _activeTriggers.Add(info))
                    {
                        info.ManagerParamNameInfoList.ForEach(x => animator.SetTriggerParam(x.ManagerParamName));
                    }
                    else if (!active)
                    {
                        _activeTriggers.Remove(info);
                    }
                    continue;
                }
                foreach (ManagerParamNameInfo param in info.ManagerParamNameInfoList)
                {
                    // The type is matched case-insensitively; null or any other text is treated as
                    // float.
                    switch ((info.ParamSettingType ?? "").ToLower())
                    {
                        case "bool":
                            // With a condition, the result is active == condition. For "false",
                            // pressed sets false and released sets true. bool.Parse throws on text
                            // that isn't a boolean.
                            animator.SetBoolParam(param.ManagerParamName, hasCondition ? active == bool.Parse(info.ConditionValue) : active);
                            break;
                        case "int":
                            // With a condition, the condition number is used while pressed and 0
                            // otherwise. Without one, the value is rounded half-to-even: 0.6 gives
                            // 1, 0.5 gives 0 and 1.5 gives 2.
                            animator.SetIntParam(param.ManagerParamName, hasCondition ? (active ? int.Parse(info.ConditionValue) : 0) : (int)Math.Round(value));
                            break;
                        default:
                            // Parsed with the invariant culture, so "0.5" means one half whatever
                            // the locale.
                            animator.SetFloatParam(param.ManagerParamName, hasCondition ? (active ? float.Parse(info.ConditionValue, CultureInfo.InvariantCulture) : 0) : value);
                            break;
                    }
                }
            }
        }

        #endregion

        #region 摄像机

        public bool SetCameraEnableChange(bool IsTrue)
        {
            RPGPlayerData.CameraCharactorControlData.Enable = IsTrue;
            return IsTrue;
        }

        public void RefreshZoomRange()
        {
            _minDistance = (float)RPGPlayerData.CameraCharactorControlData.MinDistance;
            _maxDistance = (float)RPGPlayerData.CameraCharactorControlData.MaxDistance;
            // The current distance is pulled into the new range.
            _distance = Mathf.Clamp(_distance, _minDistance, _maxDistance);
        }

        public void RefreshRotateSpeed()
        {
            _rotateUpSpeed = (float)RPGPlayerData.CameraCharactorControlData.RotateUpSpeed;
            _rotateRightSpeed = (float)RPGPlayerData.CameraCharactorControlData.RotateRightSpeed;
        }

        public void RefreshZoomSpeed()
        {
            _zoomSpeed = (float)RPGPlayerData.CameraCharactorControlData.ZoomSpeed;
        }

        public void RefreshCameraModel()
        {
            // Only FirstPerson is checked later, so any other value places the camera
            // third-person.
            _cameraType = (SRCameraType)RPGPlayerData.CameraCharactorControlData.Model;
        }

        public void RefreshOffset()
        {
            _offset = RPGPlayerData.CameraCharactorControlData.RootOffset;
        }

        private Camera GetCamera()
        {
            if (_camera == null)
            {
                // The existing main camera is reused when there is one.
                _camera = Camera.main;
                if (_camera == null)
                {
                    GameObject obj = new GameObject("RPGPlayerCamera");
                    // Tagged so later Camera.main lookups find this camera.
                    obj.tag = "MainCamera";
                    _camera = obj.AddComponent<Camera>();
                    _cameraCreated = true;
                }
            }
            return _camera;
        }

        /// <summary>
        /// 摄像机跟随：鼠标旋转与滚轮缩放，第一人称在偏移点，第三人称在偏移点后方距离处
        /// </summary>
        private void UpdateCamera(float deltaTime)
        {
            // Scrolling forward (a positive axis value) moves the camera closer. Zoom is not
            // scaled by deltaTime, while rotation is.
            _distance = Mathf.Clamp(_distance - Input.GetAxis("Mouse ScrollWheel") * _zoomSpeed, _minDistance, _maxDistance);
            _yaw += Input.GetAxis("Mouse X") * _rotateRightSpeed * deltaTime;
            _pitch = Mathf.Clamp(_pitch - Input.GetAxis("Mouse Y") * _rotateUpSpeed * deltaTime, -89, 89);

            Transform player = _playerObj.transform;
            Vector3 root = player.position + _offset;
            // Yaw is added to the player's heading, so the camera turns with the player; pitch
            // does not follow the player.
            Quaternion rotation = Quaternion.Euler(_pitch, player.eulerAngles.y + _yaw, 0);
            Transform cameraTf = GetCamera().transform;
            cameraTf.rotation = rotation;
            if (_cameraType == SRCameraType.FirstPerson)
            {
                cameraTf.position = root;
            }
            else
            {
                // The camera is pushed back along its own forward by the distance. With identity
                // rotation, root (0,1.5,0) and distance 5, it sits at (0,1.5,-5).
                cameraTf.position = root - rotation * Vector3.forward * _distance;
            }
        }

        #endregion
    }
}
