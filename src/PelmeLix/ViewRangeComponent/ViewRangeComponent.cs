/*
 * Detects other resource agents inside a view range around an agent and raises enter and leave
 * callbacks with their GUIDs. Settings are loaded from the component property by GetPropertyData
 * during Init and saved back through SetPropertyData. A sensor built by SensorFactory does the
 * physical range test, with sphere-specific handling for radius and data. After Active clears edit
 * mode, each Update with an enabled sensor moves and turns the sensor with a target transform. It
 * keeps in-range agents that also pass a distance band and field-of-view angle test, then diffs
 * that set against the previous frame's. In the editor, DrawGizmos lazily creates a ViewRangeBrush
 * and redraws the view volume from the current fov, clip planes and offset.
 */
using System;
using System.Collections.Generic;
using Autofac;
using ResBluePrint;
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    [RegisterAttribute]
    class ViewRangeComponent : SRComponentBase, IViewRangeComponent, ISRServiceResComponent
    {
        private bool _enable = true;
        private ESensorType _sensorType;
        private EDetectType _detectType;
        private LayerMask _layer;
        private float _fov = 60;
        private float _nearClipPlane = 0.03f;
        private float _farClipPlane = 1;
        private Vector3 _eulerAngle;
        private Vector3 _offset;
        private string _transPath;
        private SolidDataBase _data;
        /// <summary>
        /// _preResAgents holds last frame's accepted agents and _curResAgents this frame's; their
        /// difference drives the enter and out events.
        /// </summary>
        private readonly List<ISRServiceResAgent> _preResAgents = new List<ISRServiceResAgent>();
        private readonly List<ISRServiceResAgent> _curResAgents = new List<ISRServiceResAgent>();
        /// <summary>
        /// _allResAgents, _nearestResAgents and _targetResAgents are reused result buffers, so a
        /// list returned by a public query is overwritten by the next call.
        /// </summary>
        private readonly List<ISRServiceResAgent> _allResAgents = new List<ISRServiceResAgent>();
        private readonly List<ISRServiceResAgent> _nearestResAgents = new List<ISRServiceResAgent>();
        private readonly Dictionary<ISRServiceResAgent, float> _distances = new Dictionary<ISRServiceResAgent, float>();
        private readonly List<ISRServiceResAgent> _targetResAgents = new List<ISRServiceResAgent>();

        private bool _init = false;

        /// <summary>
        /// True until Active runs, and Init sets it back to true; while it is true, Update does no
        /// detection.
        /// </summary>
        private bool _blInEdit = true;

        private Action<string> _onObjEnter;
        private Action<string> _onObjOut;

        private ISensorBase _sensor;

        public override bool HaveGizmos { get; } = true;

        private Transform _targetTrans;
        /// <summary>
        /// Lazily falls back to the agent's own real object; SetTransPath can replace it with a
        /// child transform.
        /// </summary>
        private Transform targetTrans
        {
            get
            {
                if (_targetTrans == null)
                {
                    _targetTrans = Agent.AgentRealObj.transform;
                }
                return _targetTrans;
            }
        }

        private ViewRangeComponentProperty ViewRangeData => Propertys as ViewRangeComponentProperty;

        private ViewRangeBrush _brush;
        bool gizmosInit;

        /// <summary>
        /// Only the first call loads the property data and starts updating; later calls just return
        /// to edit mode.
        /// </summary>
        public override void Init()
        {
            _blInEdit = true;
            if (_init)
            {
                return;
            }
            base.Init();
            GetPropertyData();
            _init = true;
            StartUpdate();
        }

        public override void Active()
        {
            _blInEdit = false;
            base.Active();
        }

        /// <summary>
        /// Resets settings, clears the current and result lists and disposes the sensor; _enable
        /// ends false rather than the initial true.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            if (_brush != null)
            {
                _brush.Destroy();
                _brush = null;
            }
            _enable = false;
            _sensorType = ESensorType.Sphere;
            _detectType = EDetectType.U3D_Trigger;
            _layer = 0;
            _fov = 60;
            _nearClipPlane = 0.03f;
            _farClipPlane = 1;
            _eulerAngle = Vector3.zero;
            _offset = Vector3.zero;
            _transPath = null;
            _data?.Reset();
            _curResAgents.Clear();
            _nearestResAgents.Clear();
            _distances.Clear();
            _targetResAgents.Clear();
            _onObjEnter = null;
            _onObjOut = null;
            _sensor?.Dispose();
            _targetTrans = null;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (!_blInEdit)
            {
                if (_sensor == null || !_enable)
                {
                    return;
                }
                // Position follows targetTrans every frame, with the offset from _data applied
                // along the target's local axes.
                Vector3 posOffset = _data.GetOffset();
                Vector3 realTimePos = GetSensorPosRealTime(this.targetTrans, posOffset);
                _sensor.SetPosition(realTimePos);
                // Rotation also follows the target, and SetRotation writes it into _eulerAngle and
                // _data, overwriting any rotation set earlier.
                Vector3 eulerAngle = targetTrans.eulerAngles;
                SetRotation(eulerAngle);
                _sensor.Process(deltaTime);
                _curResAgents.Clear();
                var inRangeObjs = _sensor.GetAllObjectInRange();
                for (int i = 0; i < inRangeObjs.Count; i++)
                {
                    GameObject go = inRangeObjs[i];
                    // A detected GameObject may be a child of an agent's object, so GetResObject
                    // walks up the parents to the owning agent.
                    var resAgent = GetResObject(go.transform);
                    // Drops this component's own agent, and any agent outside the near/far
                    // distance band or the fov angle measured from the agent's root object.
                    if (resAgent != null && resAgent != Agent && InFovAngle(go.transform, _nearClipPlane, _farClipPlane, _fov))
                    {
                        var isExist = _curResAgents.Contains(resAgent);
                        // Agents whose real object has no parent are skipped, as are repeats when
                        // several detected objects map to one agent.
                        var is3DPRoot = Is3DPRoot(resAgent);
                        if (!isExist && !is3DPRoot)
                        {
                            _curResAgents.Add(resAgent);
                        }
                    }
                }
                //  减少
                for (int i = 0; i < _preResAgents.Count; i++)
                {
                    // An agent in last frame's set but missing from this frame's has left. All out
                    // events are raised before any enter event, comparing agents by reference.
                    var resAgent = _preResAgents[i];
                    if (!_curResAgents.Contains(resAgent))
                    {
                        OutSensorEvent(resAgent);
                    }
                }
                //  新增
                for (int i = 0; i < _curResAgents.Count; i++)
                {
                    var resAgent = _curResAgents[i];
                    if (!_preResAgents.Contains(resAgent))
                    {
                        EnterSensorEvent(resAgent);
                    }
                }
                // This frame's set becomes the baseline for the next diff.
                _preResAgents.Clear();
                for (int i = 0; i < _curResAgents.Count; i++)
                {
                    var resAgent = _curResAgents[i];
                    _preResAgents.Add(resAgent);
                }
            }
        }
        /// <summary>
        /// Applies the offset along the transform's local axes, so offset (0,1,2) gives the
        /// position plus 1 along up and 2 along forward. A null transform yields the world origin.
        /// </summary>
        private Vector3 GetSensorPosRealTime(Transform trans, Vector3 offset)
        {
            if (trans == null)
            {
                return Vector3.zero;
            }
            Vector3 origin = trans.position;
            Vector3 targetPos = trans.right * offset.x + trans.up * offset.y + trans.forward * offset.z;
            return origin + targetPos;
        }

        /// <summary>
        /// Logs and invokes every listener added through AddAgentObjEnterListener with the agent's
        /// GUID.
        /// </summary>
        private void EnterSensorEvent(ISRServiceResAgent agent)
        {
            if (agent == null)
            {
                return;
            }
            DebugUtil.Log("---------Enter Sensor Event: " + agent.AgentGuid, "#72ddddff");
            _onObjEnter?.Invoke(agent.AgentGuid);
        }

        private void OutSensorEvent(ISRServiceResAgent agent)
        {
            if (agent == null)
            {
                return;
            }
            DebugUtil.Log("---------Out Sensor Event: " + agent.AgentGuid, "#72ddddff");
            _onObjOut?.Invoke(agent.AgentGuid);
        }

        /// <summary>
        /// Pushes the values into the brush and redraws; with no brush, as before the first
        /// DrawGizmos, nothing happens.
        /// </summary>
        private void DrawViewRange(float fov, float near, float far, Vector3 offset)
        {
            if (_brush == null)
            {
                return;
            }
            _brush.SetOffset(offset);
            _brush.SetFov(fov);
            _brush.SetNearPlane(near);
            _brush.SetFarPlane(far);
            _brush.Refresh();
        }

        #region 外部接口

        public void SetEnable(bool enable)
        {
            _enable = enable;
        }

        /// <summary>
        /// Disposes the old sensor and creates a new one, giving it the current detect type,
        /// position, rotation and layer, so those should be set first. For Sphere it sets the
        /// radius to the far clip plane and builds fresh SphereData from the stored path, offset
        /// and rotation, replacing the previous _data. If the factory returns null, _sensor stays
        /// null and Update does nothing.
        /// </summary>
        public void SetSensorType(ESensorType type)
        {
            if (_sensor != null)
            {
                _sensor.Dispose();
            }
            _sensorType = type;
            _sensor = SensorFactory.Inst.Create(type);
            if (_sensor == null)
            {
                return;
            }

            _sensor.SetDetectType(_detectType);
            var realTimePos = GetSensorPosRealTime(targetTrans, _offset);
            _sensor.SetPosition(realTimePos);
            _sensor.SetRotation(_eulerAngle);
            _sensor.SetDetectLayer(_layer);
            switch (type)
            {
                case ESensorType.Sphere:
                    (_sensor as ISphereSensor).SetRadius(_farClipPlane);
                    _data = new SphereData();
                    _data.SetTransPath(_transPath);
                    _data.SetOffset(_offset);
                    _data.SetEulerAngle(_eulerAngle);
                    break;
            }
        }

        public void SetDetectType(EDetectType type)
        {
            _detectType = type;
            if (_sensor == null)
            {
                return;
            }
            _sensor.SetDetectType(_detectType);
        }

        public void SetLayerMask(LayerMask layer)
        {
            _layer = layer;
            if (_sensor == null)
            {
                return;
            }
            _sensor.SetDetectLayer(layer);
        }

        public void SetFov(float fov)
        {
            _fov = fov;
        }

        /// <summary>
        /// Values above the far plane are ignored, keeping near no greater than far.
        /// </summary>
        public void SetNearClipPlane(float nearClipPlane)
        {
            if (nearClipPlane > _farClipPlane)
            {
                return;
            }
            _nearClipPlane = nearClipPlane;
        }

        /// <summary>
        /// Values below the near plane are ignored. The field updates first, and the sphere radius
        /// in _data and the sensor changes only when a sensor exists.
        /// </summary>
        public void SetFarClipPlane(float farClipPlane)
        {
            if (farClipPlane < _nearClipPlane)
            {
                return;
            }
            _farClipPlane = farClipPlane;
            
            switch (_sensorType)
            {
                case ESensorType.Sphere:
                    if (_sensor == null)
                    {
                        return;
                    }
                    (_data as SphereData).SetRadius(farClipPlane);
                    (_sensor as SphereSensor).SetRadius(farClipPlane);
                    break;
            }
        }

        /// <summary>
        /// Null or empty paths are ignored. The path reaches _data only once a target transform has
        /// been resolved. The target then becomes the named child of the agent's real object,
        /// falling back to the object itself if the lookup throws.
        /// </summary>
        public void SetTransPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            _transPath = path;
            if (_targetTrans != null)
            {
                _data.SetTransPath(path);
            }
            try
            {
                _targetTrans = Agent.AgentRealObj.transform.Find(path);
            }
            catch (Exception)
            {
                DebugUtil.Log("Useless path!", "red");
                _targetTrans = Agent.AgentRealObj.transform;
            }
        }

        public void SetOffset(Vector3 offset)
        {
            _offset = offset;
            if (_brush != null)
            {
                _brush.SetOffset(offset);
            }
            if (_data != null)
            {
                _data.SetOffset(offset);
            }
        }

        /// <summary>
        /// Update calls this each frame with the target's world rotation, so values set from
        /// outside hold only until the next detection frame.
        /// </summary>
        public void SetRotation(Vector3 eulerAngle)
        {
            _eulerAngle = eulerAngle;
            if (_data != null)
            {
                _data.SetEulerAngle(eulerAngle);
            }
            if (_sensor == null)
            {
                return;
            }
            _sensor.SetRotation(eulerAngle);
        }

        /// <summary>
        /// Applies only while a sensor exists. For Sphere, the data becomes _data and sets the
        /// path, position, rotation and radius. The offset here is added in world axes, unlike
        /// Update, which applies it along the target's local axes.
        /// </summary>
        public void SetData(SolidDataBase data)
        {
            if (_sensor == null || data == null)
            {
                return;
            }
            switch (_sensorType)
            {
                case ESensorType.Sphere:
                    // Direct cast, so data must be SphereData whenever the sensor type is Sphere.
                    SphereData sphereData = (SphereData)data;
                    var sensor = _sensor as ISphereSensor;
                    _data = data;
                    SetTransPath(data.TransPath);
                    var agentPos = targetTrans.position;
                    var posOffset = sphereData.GetOffset();
                    sensor.SetPosition(agentPos + posOffset);
                    var rot = sphereData.GetEulerAngle();
                    sensor.SetRotation(rot);
                    var radius = sphereData.Radius;
                    sensor.SetRadius((float)radius);
                    break;
            }
        }

        public bool enable => _enable;
        public ESensorType sensorType => _sensorType;
        public EDetectType detectType => _detectType;
        public LayerMask layerMask => _layer;
        public float fov => _fov;
        public float nearClipPlane => _nearClipPlane;
        public float farClipPlane => _farClipPlane;
        public Vector3 offset => _offset;

        /// <summary>
        /// Keeps the current agents that SRAIPlannerObjMgr returns an interactive object for. It
        /// scans from the end of the list, so results come in reverse detection order.
        /// </summary>
        public List<ISRServiceResAgent> GetAllResAgentInRange()
        {
            _allResAgents.Clear();
            for (int i = _curResAgents.Count - 1; i >= 0; i--)
            {
                var resAgent = _curResAgents[i];
                if (resAgent != null && SRAIPlanner.SRAIPlannerObjMgr.Instance.GetInteractiveObject(resAgent.AgentRealObj) != null && !_allResAgents.Contains(resAgent))
                {
                    _allResAgents.Add(resAgent);
                }
            }
            return _allResAgents;
        }

        /// <summary>
        /// Applies the same filter as GetAllResAgentInRange, then keeps only the closest agents.
        /// </summary>
        public List<ISRServiceResAgent> GetNearestResAgent()
        {
            _nearestResAgents.Clear();
            for (int i = _curResAgents.Count - 1; i >= 0; i--)
            {
                var resAgent = _curResAgents[i];
                if (resAgent != null && SRAIPlanner.SRAIPlannerObjMgr.Instance.GetInteractiveObject(resAgent.AgentRealObj) != null && !_nearestResAgents.Contains(resAgent))
                {
                    _nearestResAgents.Add(resAgent);
                }
            }
            return GetNearestResAgentInList(_nearestResAgents);
        }

        public void AddAgentObjEnterListener(Action<string> callback)
        {
            _onObjEnter += callback;
        }

        public void AddAgentObjOutListener(Action<string> callback)
        {
            _onObjOut += callback;
        }

        public void RemoveAgentObjEnterListener(Action<string> callback)
        {
            _onObjEnter -= callback;
        }

        public void RemoveAgentObjOutListener(Action<string> callback)
        {
            _onObjOut -= callback;
        }

        #endregion

        #region 属性参数设置

        /// <summary>
        /// Builds a SolidInfo snapshot of the current settings and stores it in the property.
        /// Offset and far plane are also written into the solid data as offset and sphere radius,
        /// which are the values GetPropertyData reads back.
        /// </summary>
        public void SetPropertyData()
        {
            var info = new SolidInfo();
            info.SetEnable(_enable);
            info.SetSensorType(_sensorType);
            info.SetDetectType(_detectType);
            info.SetLayer(_layer);
            info.SetFOV(_fov);
            info.SetNearClipPlane(_nearClipPlane);
            info.SetFarClipPlane(_farClipPlane);
            info.SetSensorData(_data);
            //  自定义数据赋值
            info.SolidData?.SetOffset(_offset);
            (info.SolidData as SphereData)?.SetRadius(_farClipPlane);
            ViewRangeData.SetComponentData(info);
        }

        /// <summary>
        /// Order matters: offset, detect type and layer are set before SetSensorType so the new
        /// sensor and SphereData pick them up, and SetData then overrides them from the saved data.
        /// The far plane is set before the near plane because each setter rejects values that cross
        /// the other. For example, with current near 0.03 and far 1 and saved near 2 and far 5, far
        /// becomes 5 first and near 2 then passes. In the reverse order, near 2 would exceed far 1
        /// and be dropped.
        /// </summary>
        public void GetPropertyData()
        {
            var info = ViewRangeData.GetComponentData();
            if (info == null)
            {
                return;
            }
            bool b = info.GetEnable();
            SetEnable(b);
            Vector3 pos = info.SolidData?.GetOffset() ?? Vector3.zero;
            SetOffset(pos);
            var detect = info.GetDetectType();
            SetDetectType(detect);
            var layer = info.GetLayerMask();
            SetLayerMask(layer);
            var type = info.GetSensorType();
            SetSensorType(type);
            var solidData = info.SolidData;
            SetData(solidData);
            SetFov((float)info.FOV);
            SetFarClipPlane((float)info.FarClipPlane);
            SetNearClipPlane((float)info.NearClipPlane);
        }

        #endregion

        #region 工具

        /// <summary>
        /// Rejects targets nearer than minDistance or farther than maxDistance, then compares the
        /// direction to the target with the root object's rotation per Euler axis. Both the x
        /// (pitch) and y (yaw) differences must lie within ±FOV/2. For example, own yaw 350 and
        /// target yaw 10 differ by −340, which normalises to 20 and passes for FOV 60.
        /// </summary>
        private bool InFovAngle(Transform target, float minDistance, float maxDistance, float FOV)
        {
            Transform me = Agent.AgentRealObj.transform;  //自己
            var dis = Vector3.Distance(me.position, target.position);
            if (dis < minDistance || dis > maxDistance)
            {
                return false;
            }
            Quaternion targetRotation = Quaternion.LookRotation(target.position - me.position, Vector3.up);
            Vector3 myRotation = me.eulerAngles;
            Vector3 angle = targetRotation.eulerAngles - myRotation;
            var normAngle = NormalizeAngle(angle);
            float direcX = normAngle.x;
            float direcY = normAngle.y;
            if (direcY <= FOV * 0.5f && direcY >= -(FOV * 0.5f) && direcX <= FOV * 0.5f && direcX >= -(FOV * 0.5f))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both angles in each difference lie in 0 to 360, so the difference lies strictly between
        /// −360 and 360, and one ±360 step brings each component into −180 to 180.
        /// </summary>
        private Vector3 NormalizeAngle(Vector3 eulerAngle)
        {
            Vector3 normAngle = eulerAngle;
            if (normAngle.x > 180f)
            {
                normAngle.x -= 360f;
            }
            else if (normAngle.x < -180f)
            {
                normAngle.x += 360f;
            }
            if (normAngle.y > 180f)
            {
                normAngle.y -= 360f;
            }
            else if (normAngle.y < -180f)
            {
                normAngle.y += 360f;
            }
            if (normAngle.z > 180f)
            {
                normAngle.z -= 360f;
            }
            else if (normAngle.z < -180f)
            {
                normAngle.z += 360f;
            }
            return new Vector3(normAngle.x, normAngle.y, normAngle.z);
        }

        /// <summary>
        /// Starts at the given transform and walks up through parents until SRServiceResAgentMgr
        /// knows an object; returns null if none up to the root does.
        /// </summary>
        public ISRServiceResAgent GetResObject(Transform trans)
        {
            if (trans == null)
            {
                return null;
            }
            var t = trans;
            var resAgent = SRServiceResAgentMgr.Ins.GetAgent(t.gameObject);
            if (resAgent == null)
            {
                bool found = false;
                while (t.parent != null && !found)
                {
                    t = t.parent;
                    resAgent = SRServiceResAgentMgr.Ins.GetAgent(t.gameObject);
                    if (resAgent != null)
                    {
                        found = true;
                    }
                }
            }
            return resAgent;
        }

        /// <summary>
        /// True when the agent's real object sits at scene root; Update excludes such agents from
        /// detection.
        /// </summary>
        private bool Is3DPRoot(ISRServiceResAgent resAgent)
        {
            if (resAgent == null)
            {
                return false;
            }
            var realObj = resAgent.AgentRealObj;
            if (realObj == null)
            {
                return false;
            }
            if (realObj.transform.parent == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns every agent tied for the smallest distance from the own root object; distances
        /// 3, 5 and 3 return both agents at 3. An empty or null input gives an empty list.
        /// Dictionary.Add needs the input to hold no duplicates, which both callers ensure with
        /// Contains.
        /// </summary>
        private List<ISRServiceResAgent> GetNearestResAgentInList(List<ISRServiceResAgent> agents)
        {
            _targetResAgents.Clear();
            if (agents == null || agents.Count == 0)
            {
                return _targetResAgents;
            }
            var myPos = Agent.AgentRealObj.transform.position;
            _distances.Clear();
            for (int i = 0; i < agents.Count; i++)
            {
                var agent = agents[i];
                var dis = Vector3.Distance(agent.AgentRealObj.transform.position, myPos);
                _distances.Add(agent, dis);
            }
            bool isFirst = true;
            float minDis = 0;
            foreach (var pair in _distances)
            {
                if (isFirst)
                {
                    minDis = pair.Value;
                    isFirst = !isFirst;
                    continue;
                }
                if (pair.Value < minDis)
                {
                    minDis = pair.Value;
                }
            }
            foreach (var pair in _distances)
            {
                // Exact equality works because minDis is itself one of the stored values.
                if (pair.Value == minDis)
                {
                    _targetResAgents.Add(pair.Key);
                }
            }
            return _targetResAgents;
        }

        #endregion

        #region 依赖包

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }

        /// <summary>
        /// Creates the brush once, attached to the gizmo object, then redraws on every call so
        /// changed settings show at once.
        /// </summary>
        public override void DrawGizmos(GameObject gzmObj)
        {
            base.DrawGizmos(gzmObj);
            if (!gizmosInit)
            {
                if (_brush == null)
                {
                    _brush = new ViewRangeBrush();
                    _brush.Init(gzmObj);
                }
                gizmosInit = true;
            }
            DrawViewRange(_fov, _nearClipPlane, _farClipPlane, _offset);
        }
        
        #endregion
    }
}
