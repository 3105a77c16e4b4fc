/*
 * Defines JSON-persisted data for an RPG animator state machine, for player camera and input
 * control and for AI-planner actions, plus blueprint nodes that finish the current planner action
 * or change agent trait properties. Each data class derives from SRPropertyBase and overrides
 * Serialize/DeSerialize, which write fields under fixed string keys and read them back with
 * defaults. Nested objects go through WriteClassArray/WriteClassToJson and are rebuilt by
 * ReadClassArray/ReadClassFrJson, so the two component property classes are the roots of whole
 * data trees. The blueprint nodes resolve a target GameObject, find its agent through
 * SRServiceResAgentMgr and call that agent's ISRAIPlannerDomainComponent. The timer nodes return
 * the updated elapsed time, and the caller passes that value back in on the next call.
 */
using System;
using System.Collections.Generic;
using LitJson;
using ResBluePrint;
using SRAIPlanner;
using UnityEngine;


namespace PelmeLix
{


    #region RPG 状态机

    #region 状态机及编辑器

    /// <summary>
    /// Root of the transition graph: one SRStateTransitionProperty per source state, plus a
    /// performance key.
    /// </summary>
    public class RpgStateTransitionInfo : SRPropertyBase
    {
        /// <summary>
        /// Exposed through Version only; Serialize does not write it, so it is not stored in the
        /// JSON.
        /// </summary>
        private const string VERSION = "1.0.0";

        public string Version
        {
            get { return VERSION; }
            // Assignments are discarded, so Version always reads the constant.
            set { }
        }

        public override void Serialize(JsonData data) {
            
            WriteClassArray(data, "StateTransitionsProperty", StateTransitionsProperty);
            
            // PerformanceKey is stored under "Performance", not under its property name;
            // DeSerialize must read the same key.
            WriteValue(data, "Performance", PerformanceKey);
        }

        public override void DeSerialize(JsonData data) {
            
            StateTransitionsProperty = ReadClassArray<SRStateTransitionProperty>(data, "StateTransitionsProperty");
            // A missing "Performance" key gives an empty string, not the "Default" initializer, so
            // data saved without that key loads with PerformanceKey == "".
            PerformanceKey = ReadString(data, "Performance", "");
            
        }

        

        /// <summary>
        /// Replaced as a whole by DeSerialize rather than filled in, so references held to the old
        /// list do not see loaded data.
        /// </summary>
        public List<SRStateTransitionProperty> StateTransitionsProperty { get; set; } = new List<SRStateTransitionProperty>();

        //当前性能模式
        public string PerformanceKey { get; set; } = "Default";
    }



    /// <summary>
    /// Outgoing transitions of the one state named by CurrentStateName.
    /// </summary>
    public class SRStateTransitionProperty : SRPropertyBase
    {
        //当前状态
        public string CurrentStateName { get; set; }
        
        public override void Serialize(JsonData data) {
            WriteValue(data, "CurrentStateName", CurrentStateName);
            // The list is a public field rather than a property, but it is written and read under
            // its own name like the others.
            WriteClassArray(data, "StateTransitionsData", StateTransitionsData);
        }

        public override void DeSerialize(JsonData data) {
            CurrentStateName = ReadString(data, "CurrentStateName", "");
            StateTransitionsData = ReadClassArray<SRStateTransitionData>(data, "StateTransitionsData");
        }

        //状态转换条件
        public List<SRStateTransitionData> StateTransitionsData = new List<SRStateTransitionData>();
    }




    /// <summary>
    /// One outgoing edge: target state, force flag, timeout, the conditions that guard it and a
    /// performance key.
    /// </summary>
    public class SRStateTransitionData : SRPropertyBase
    {
        //下一个状态
        public string NextStateName { get; set; }

        //强制状态切换
        public bool NextStateForce { get; set; }

        
        //超时时间
        public double ExcessiveTime { get; set; }

        /// <summary>
        /// Replaced as a whole by DeSerialize.
        /// </summary>
        public List<SRNextStateTransitionCondition> NextStateTransitionCondition = new List<SRNextStateTransitionCondition>();
        
        //当前性能模式
        public string PerformanceKey { get; set; } = "Default";

        public override void Serialize(JsonData data) {
            WriteValue(data, "NextStateName", NextStateName);
            WriteValue(data, "NextStateForce", NextStateForce);
            WriteValue(data, "ExcessiveTime", ExcessiveTime);
            WriteClassArray(data, "NextStateTransitionCondition", NextStateTransitionCondition);
            WriteValue(data, "Performance", PerformanceKey);
        }

        public override void DeSerialize(JsonData data) {
            NextStateName = ReadString(data, "NextStateName", "");
            NextStateForce = ReadBoolean(data, "NextStateForce", false);
            NextStateTransitionCondition = ReadClassArray<SRNextStateTransitionCondition>(data, "NextStateTransitionCondition");
            // ExcessiveTime becomes 0 when the key is absent.
            ExcessiveTime = ReadFloat(data, "ExcessiveTime", 0);
            // As in RpgStateTransitionInfo, an absent "Performance" key yields "" instead of
            // "Default".
            PerformanceKey = ReadString(data, "Performance", "");
        }
    }


    /// <summary>
    /// One guard on a transition: the parameter it reads, that parameter's type, a comparison kind
    /// held as an int, and the comparison operand kept as a string whatever the parameter type.
    /// </summary>
    public class SRNextStateTransitionCondition : SRPropertyBase
    {
        //type
        public string ConditionParamType { get; set; }

        //compareType
        public int ConditionType { get; set; }

        //CompareValue
        public string CompareValue { get; set; }

        //ParamName
        public string ParamName { get; set; }

        public override void Serialize(JsonData json) {
            WriteValue(json, "ConditionParamType", ConditionParamType);
            WriteValue(json, "ConditionType", ConditionType);
            WriteValue(json, "CompareValue", CompareValue);
            WriteValue(json, "ParamName", ParamName);
        }

        public override void DeSerialize(JsonData json) {
            ConditionParamType = ReadString(json, "ConditionParamType", "");
            // An absent key maps to comparison kind 0.
            ConditionType = ReadInteger(json, "ConditionType", 0);
            CompareValue = ReadString(json, "CompareValue", "");
            ParamName = ReadString(json, "ParamName", "");
        }
    }



    #endregion
    
    
    
    #region 状态机属性管理器
    
    /// <summary>
    /// Container for the parameter list that the transition conditions refer to by name.
    /// </summary>
    public class SRParamManagerInfo : SRPropertyBase
    {
        
        //状态转换所属的参数列表
        public List<SRParamManager> ParamManager { get; set; } =new List<SRParamManager>();
        
        public override void Serialize(JsonData data) {
            WriteClassArray(data, "ParamManager", ParamManager);
        }

        public override void DeSerialize(JsonData data) {
            ParamManager = ReadClassArray<SRParamManager>(data, "ParamManager");
        }
    }

    /// <summary>
    /// One state machine parameter; its value is kept as a string and ParamType names how to
    /// interpret it.
    /// </summary>
    public class SRParamManager : SRPropertyBase
    {
        //参数名
        public string ParamName { get; set; }

        //参数类型
        public string ParamType { get; set; }

        //参数值
        public string ParamValue { get; set; }

        //当前性能模式
        public string PerformanceKey { get; set; } = "Default";
        public override void Serialize(JsonData json) {
            WriteValue(json, "ParamName", ParamName);
            WriteValue(json, "ParamType", ParamType);
            WriteValue(json, "ParamValue", ParamValue);
            WriteValue(json, "Performance", PerformanceKey);
        }

        public override void DeSerialize(JsonData json) {
            ParamName = ReadString(json, "ParamName", "");
            ParamType = ReadString(json, "ParamType", "");
            ParamValue = ReadString(json, "ParamValue", "");
            // Same "Performance" key and "" default as the other performance-key classes.
            PerformanceKey = ReadString(json, "Performance", "");
        }
    }
    #endregion

    #region 状态机管理组件

    /// <summary>
    /// Root property of the animator component: transition graph, animator state data, parameter
    /// list and the default state and role part.
    /// </summary>
    public class RPGAnimatorComponentProperty : SRComponentProperty<IRPGAnimatorComponent>
    {
        /// <summary>
        /// Written under "Version" on save; DeSerialize does not read it, so this field keeps its
        /// initializer after loading.
        /// </summary>
        private string _version = "0.2";
        
        //[属性管理器]
        public SRParamManagerInfo SRParamManagerInfoData { get; set; } = new SRParamManagerInfo();
        
        //[状态机信息]
        public string RpgAnimatorInfo { get; set; }

        //[状态转换图信息]
        public RpgStateTransitionInfo RpgStateTransitionData { get; set; } = new RpgStateTransitionInfo();

        /// <summary>
        /// Nested object written with WriteClassToJson and rebuilt with ReadClassFrJson, like the
        /// other two nested members.
        /// </summary>
        public RpgAnimatorStateInfo AnimatorStateData { get; set; }  = new RpgAnimatorStateInfo();

        public string DefaultState { get; set; }

        //对应着 对应Role  partname的名字但是不用全部对应 只需要输入一个就行了
        public string DefaultRolePartName { get; set; }

        /// <summary>
        /// RpgAnimatorInfo is not among the written keys, so its value does not survive a save and
        /// load.
        /// </summary>
        public override void Serialize(JsonData json) {
            WriteValue(json, "Version", _version);
            WriteClassToJson(json, "RpgStateTransitionData", RpgStateTransitionData);
            WriteClassToJson(json, "AnimatorStateData", AnimatorStateData);
            WriteClassToJson(json, "SRParamManagerInfoData", SRParamManagerInfoData);
            WriteValue(json, "DefaultState", DefaultState);
            WriteValue(json, "DefaultRolePartName", DefaultRolePartName);
        }

        /// <summary>
        /// Each ReadClassFrJson result replaces the instance created by the property initializer.
        /// </summary>
        public override void DeSerialize(JsonData json) {
            RpgStateTransitionData = ReadClassFrJson<RpgStateTransitionInfo>(json, "RpgStateTransitionData");
            AnimatorStateData = ReadClassFrJson<RpgAnimatorStateInfo>(json, "AnimatorStateData");
            SRParamManagerInfoData = ReadClassFrJson<SRParamManagerInfo>(json, "SRParamManagerInfoData");
            DefaultState = ReadString(json, "DefaultState", "");
            DefaultRolePartName = ReadString(json, "DefaultRolePartName", "");
        }
    }

    #endregion

    #endregion


    #region 角色控制

    #region 信息类

    //摄像机跟随信息
    public class CameraControllInfo : SRPropertyBase
    {
        //摄像机模式
        public int Model=1;

        //摄像机避障层
        public List<int> FilterLayers = new List<int>();

        /// <summary>
        /// Lower and upper bounds for the camera distance; neither method checks that MinDistance
        /// &lt;= MaxDistance.
        /// </summary>
        public double MinDistance=5;

        public double MaxDistance=15;

        public double ZoomSpeed=10;

        public double RotateUpSpeed = 10;

        public double RotateRightSpeed = 10;

        /// <summary>
        /// Stored as a string through WriteVector3FrString, under the key "ThridOffset".
        /// </summary>
        public Vector3 RootOffset = Vector3.zero;

        public bool Enable = true;

        /// <summary>
        /// Several keys differ from the field names ("FilteLayers", "RootateUpSpeed",
        /// "RootateRightSpeed", "ThridOffset"); both methods must keep exactly these strings, or
        /// previously saved data no longer loads.
        /// </summary>
        public override void Serialize(JsonData json) {
            WriteValue(json, "Model", Model);
            WriteBaseArray(json, "FilteLayers", FilterLayers);
            WriteValue(json, "MinDistance", MinDistance);
            WriteValue(json, "MaxDistance", MaxDistance);
            WriteValue(json, "ZoomSpeed", ZoomSpeed);
            WriteValue(json, "RootateUpSpeed",RotateUpSpeed);
            WriteValue(json, "RootateRightSpeed", RotateRightSpeed);
            WriteVector3FrString(json, "ThridOffset",RootOffset);
            WriteValue(json, "Enable",Enable);
        }

        public override void DeSerialize(JsonData json) {
            // Read defaults differ from the initializers: Model 1 becomes 0, MinDistance 5 becomes
            // 0, MaxDistance 15 becomes 0 and Enable true becomes false. JSON lacking
            // "MinDistance", for example, loads as 0, not 5.
            Model = ReadInteger(json, "Model", 0);
            FilterLayers = ReadBaseIntArray(json, "FilteLayers");
            MinDistance = ReadFloat(json, "MinDistance", 0);
            MaxDistance = ReadFloat(json, "MaxDistance", 0);
            ZoomSpeed = ReadFloat(json, "ZoomSpeed", 0);
            RotateUpSpeed = ReadFloat(json, "RootateUpSpeed", 0);
            RotateRightSpeed = ReadFloat(json, "RootateRightSpeed", 0);
            RootOffset = ReadVector3FrString(json, "ThridOffset", default(Vector3));
            // A missing "Enable" key disables the camera control.
            Enable = ReadBoolean(json, "Enable", false);
        }
    }

    /// <summary>
    /// Marked [Serializable] for Unity's own serializer as well; the JSON path below does not
    /// depend on it.
    /// </summary>
    [Serializable]
    public class RpgPlayerInputAxisInfo : SRPropertyBase
    {
        /// <summary>
        /// Becomes false on load when the "Enable" key is absent, unlike the true initializer.
        /// </summary>
        public bool Enable = true;

        public List<InputAxisParamInfo> InputAxisParamList = new List<InputAxisParamInfo>();

        public override void Serialize(JsonData json) {
            WriteClassArray(json, "InputAxisParamList", InputAxisParamList);
            WriteValue(json, "Enable", Enable);
        }

        public override void DeSerialize(JsonData json) {
            InputAxisParamList = ReadClassArray<InputAxisParamInfo>(json, "InputAxisParamList");
            Enable = ReadBoolean(json, "Enable", false);
        }
    }

    /// <summary>
    /// One input mapping: the axes it listens to, the manager parameters it drives, how the
    /// parameter is set and the value used.
    /// </summary>
    [Serializable]
    public class InputAxisParamInfo : SRPropertyBase
    {
        //参数值
        public string ConditionValue;

        //是否为触发器
        public bool IsTrigger;
        /// <summary>
        /// Axis names are wrapped in AxisNameInfo objects so they can go through WriteClassArray.
        /// </summary>
        public List<AxisNameInfo> AxisNameInfoList = new List<AxisNameInfo>();

        //输入类型
        public int InputType;

        /// <summary>
        /// Parameter names are wrapped in ManagerParamNameInfo objects for the same reason.
        /// </summary>
        public List<ManagerParamNameInfo> ManagerParamNameInfoList = new List<ManagerParamNameInfo>();

        //参数设置类型
        public string ParamSettingType;

        public override void Serialize(JsonData json) {
            WriteClassArray(json, "AxisNameInfoList", AxisNameInfoList);
            WriteClassArray(json, "ManagerParamNameInfoList", ManagerParamNameInfoList);
            WriteValue(json, "ConditionValue", ConditionValue);
            WriteValue(json, "ParamSettingType", ParamSettingType);
            WriteValue(json, "IsTrigger", IsTrigger);
            WriteValue(json, "InputType", InputType);
        }

        public override void DeSerialize(JsonData json) {
            AxisNameInfoList = ReadClassArray<AxisNameInfo>(json, "AxisNameInfoList");
            ManagerParamNameInfoList = ReadClassArray<ManagerParamNameInfo>(json, "ManagerParamNameInfoList");
            ConditionValue = ReadString(json, "ConditionValue", "");
            ParamSettingType = ReadString(json, "ParamSettingType", "");
            IsTrigger = ReadBoolean(json, "IsTrigger", false);
            // InputType defaults to 0 and ParamSettingType to "" when the keys are absent.
            InputType = ReadInteger(json, "InputType", 0);
        }
    }

    /// <summary>
    /// Single-string wrapper; the key "axisName" keeps the field's lower-case spelling.
    /// </summary>
    public class AxisNameInfo : SRPropertyBase
    {
        public string axisName;

        public override void Serialize(JsonData json) {
            WriteValue(json, "axisName", axisName);
        }

        public override void DeSerialize(JsonData json) {
            axisName = ReadString(json, "axisName", "");
        }
    }

    /// <summary>
    /// Single-string wrapper holding a name from the state machine parameter list.
    /// </summary>
    public class ManagerParamNameInfo : SRPropertyBase
    {
        public string ManagerParamName;

        public override void Serialize(JsonData json) {
            WriteValue(json, "ManagerParamName", ManagerParamName);
        }

        public override void DeSerialize(JsonData json) {
            ManagerParamName = ReadString(json, "ManagerParamName", "");
        }
    }

    #endregion

    //角色主控信息
    public class RPGPlayerComponentProperty : SRComponentProperty<IRPGPlayerComponent>
    {
        /// <summary>
        /// Written on save but not read back, like the animator component's version.
        /// </summary>
        private string _version = "0.2";

        public CameraControllInfo CameraCharactorControlData { get; set; } = new CameraControllInfo();

        /// <summary>
        /// Not among the keys Serialize writes, so it is not persisted.
        /// </summary>
        public string RPGPlayerInfo { get; set; }

        public string RPGPlayerGuid { get; set; }

        public RpgPlayerInputAxisInfo InputAxisInfos { get; set; } = new RpgPlayerInputAxisInfo();

        public string RPGRolePartName { get; set; }

        /// <summary>
        /// Nested camera and input objects are written as JSON objects; the GUID and role part name
        /// as plain values.
        /// </summary>
        public override void Serialize(JsonData json) {
            WriteValue(json, "Version", _version);
            WriteClassToJson(json, "CameraCharactorControlData", CameraCharactorControlData);
            WriteClassToJson(json, "InputAxisInfos", InputAxisInfos);
            WriteValue(json, "RPGPlayerGuid", RPGPlayerGuid);
            WriteValue(json, "RPGRolePartName", RPGRolePartName);
        }

        /// <summary>
        /// ReadClassFrJson results replace the default instances created by the initializers.
        /// </summary>
        public override void DeSerialize(JsonData json) {
            CameraCharactorControlData = ReadClassFrJson<CameraControllInfo>(json, "CameraCharactorControlData");
            InputAxisInfos = ReadClassFrJson<RpgPlayerInputAxisInfo>(json, "InputAxisInfos");
            RPGPlayerGuid = ReadString(json, "RPGPlayerGuid", "");
            RPGRolePartName = ReadString(json, "RPGRolePartName", "");
        }
    }

    #endregion
    
}

namespace PelmeLix
{

    #region AIPlanner蓝图
    
/// <summary>
/// 关于Action的蓝图
/// </summary>
public class SROperationalActionBP : IResBluePrintCom, IBluePrintCom
{
    /// <summary>
    /// Plain label string; nothing in these methods reads it.
    /// </summary>
    public string Info { get; set; } = "SROperationalActionBP";
    /// <summary>
    /// Must be set before OwnerGameObject is read; with BPMgr null, the getter throws a
    /// NullReferenceException.
    /// </summary>
    public BPManager BPMgr { get; set; }
    /// <summary>
    /// Cached owner object, filled on first access by OwnerGameObject.
    /// </summary>
    private GameObject _ownerObject;
    public GameObject OwnerGameObject
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as false, so a destroyed cached
            // owner is looked up again.
            if (!_ownerObject)
            {
                // The 'as' cast yields null when the blueprint agent is not an ISRServiceResAgent;
                // the cache then stays empty and the lookup repeats on the next access.
                var agent = BPMgr.BlueAgent as ISRServiceResAgent;
                _ownerObject = agent != null ? agent.AgentRealObj : null;
            }
            return _ownerObject;
        }
    }

    [BluePrint("ActionFinish", "SROperationalActionBP.ActionFinish", "AIPlanner/ActionFinish", "Action结束")]
    public void ActionFinish(GameObject obj,string actionName)
    {
        // A null obj falls back to the blueprint's owner; with no owner either, the call logs an
        // error and does nothing.
        if (obj==null)
        {
            obj = OwnerGameObject;
            if (obj == null)
            {
                DebugUtil.LogError("结束Action失败");
                return;
            }
        }
        // With no registered agent for obj, nothing happens and nothing is logged.
        ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(obj);
        if (agent!=null)
        {
            // The null-conditional call makes a missing domain component behave like having no
            // current action.
            var v = agent.GetComponent<ISRAIPlannerDomainComponent>()?.GetCurOperationalAction();
            if (v==null)
            {
                return;
            }
            // Marks whichever operational action is current as Completed.
            v.SetStatus(OperationalActionStatus.Completed);
        }
    }

    [BluePrint("SetTraitProperty", "SROperationalActionBP.SetTraitProperty", "AIPlanner/SetTraitProperty", "Agent特征数据修改")]
    public void SetTraitProperty(GameObject obj,string domainName,string traitName,string propertyName,object value)
    {
        // Logs the incoming value on every call, before obj is resolved.
        DebugUtil.Log(value?.ToString());
        if (obj == null)
        {
            obj = OwnerGameObject;
            if (obj == null)
            {
                DebugUtil.LogError("设置定义属性失败");
                return;
            }
        }
        ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(obj);
        if (agent != null)
        {
            // Silently does nothing when no agent or no domain component is found.
            agent.GetComponent<ISRAIPlannerDomainComponent>()?.SetTraitProperty(domainName,traitName,propertyName,value);
        }
    }
    
    [BluePrint("GetTraitProperty", "SROperationalActionBP.GetTraitProperty", "AIPlanner/GetTraitProperty", "Agent特征数据获取")]
    public object GetTraitProperty(GameObject obj,string domainName,string traitName,string propertyName)
    {
        if (obj == null)
        {
            obj = OwnerGameObject;
            if (obj == null)
            {
                DebugUtil.LogError("获取定义属性失败");
                return null;
            }
        }
        ISRServiceResAgent agent = SRServiceResAgentMgr.Ins.GetAgent(obj);
        // Stays null when the agent or its component is missing, so callers cannot tell that case
        // from a property whose value is null.
        object v = null;
        if (agent != null)
        {
           v = agent.GetComponent<ISRAIPlannerDomainComponent>()?.GetTraitProperty(domainName,traitName,propertyName);
            
        }
        return v;
    }
    
    /// <summary>
    /// Frame-driven timer: the caller stores the return value and passes it back as curTime. With
    /// curTime 0.9, totalTime 1 and deltaTime 0.2, the sum 1.1 exceeds 1, so the action finishes
    /// and 0 is returned. The test is strict, so exactly 1.0 keeps counting.
    /// </summary>
    [BluePrint("ActionFinishByDeltaTime", "SROperationalActionBP.ActionFinishByDeltaTime", "AIPlanner/ActionFinishByDeltaTime", "根据时间结束action")]
    public float ActionFinishByDeltaTime(float curTime,float totalTime,GameObject obj,string actionName)
    {
        curTime += Time.deltaTime;
        if (curTime>totalTime)
        {
            ActionFinish(obj, actionName);
            return 0f;
        }
        else
        {
            return curTime;
        }
    }
    
    /// <summary>
    /// On each expiry of the timer, adds changingValue to the trait property, caps it at MaxValue,
    /// writes it back and restarts from 0, giving a repeated stepwise change. Example: trait 8,
    /// change 3, max 10 gives 11, which is capped to 10.
    /// </summary>
    [BluePrint("SetTraitPropertyByDeltaTime", "SROperationalActionBP.SetTraitPropertyByDeltaTime", "AIPlanner/SetTraitPropertyByDeltaTime", "根据时间改变参数,curTime当前计时，totalTime设定总时间，obj对象，domainName特征域，traitName特征，propertyName属性，changingValue变化量,MaxValue最大值")]
    public float SetTraitPropertyByDeltaTime(float curTime, float totalTime, GameObject obj, string domainName, string traitName, string propertyName,object changingValue,object MaxValue)
    {
        curTime += Time.deltaTime;
        if (curTime>totalTime)
        {
            // changingValue must not be null, since GetType is called on it directly.
            Type t = changingValue.GetType();
            // The type of changingValue picks the branch; traitValue and MaxValue are then unboxed
            // to that same type, and unboxing a value of another type (for example a boxed int as
            // double) throws InvalidCastException.
            TypeCode tc = Type.GetTypeCode(t);
            object traitValue = GetTraitProperty(obj, domainName, traitName, propertyName);
            if (traitValue==null)
            {
                // Returned as the next curTime, so the following period starts from -1 and lasts
                // about totalTime + 1 seconds.
                return -1f;
            }
            // For type codes other than Int32, Double and Single no case matches, value stays
            // null, and null is written to the trait.
            object value = null;
            switch (tc)
            {
                case TypeCode.Int32:
                {
                    int v = (int)traitValue + (int)changingValue;
                    
                    if (MaxValue!=null)
                    {
                        int valueM = (int)MaxValue;
                        // Both branches are int, so value is a boxed int equal to the capped sum.
                        value = (v > valueM) ? valueM : v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
                case TypeCode.Double:
                {
                    double v = (double)traitValue + (double)changingValue;
                    if (MaxValue!=null)
                    {
                        double valueM = (double)MaxValue;
                        value = (v > valueM) ? valueM : v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
                case TypeCode.Single:
                {
                    float v = (float)traitValue + (float)changingValue;
                    if (MaxValue!=null)
                    {
                        float valueM = (float)MaxValue;
                        value = (v > valueM) ? valueM : v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
            }
            // Writes through SetTraitProperty, which resolves obj again the same way
            // GetTraitProperty did.
            SetTraitProperty(obj, domainName, traitName, propertyName, value);
            return 0f;
        }
        else
        {
            return curTime;
        }
    }
    
    /// <summary>
    /// Same stepwise change as SetTraitPropertyByDeltaTime, and it also finishes the action once
    /// the value has reached MaxValue. Example: trait 7, change 3, max 10 gives 10, which is not
    /// above 10, so value is a boxed 10, which equals MaxValue, and the action finishes.
    /// </summary>
    [BluePrint("ActionFinishByMaxTraitProperty", "SROperationalActionBP.ActionFinishByMaxTraitProperty", "AIPlanner/ActionFinishByMaxTraitProperty", "最大参数结束Action,curTime当前计时，totalTime设定总时间，obj对象，domainName特征域，traitName特征，propertyName属性，changingValue变化量,MaxValue最大值")]
    public float ActionFinishByMaxTraitProperty(float curTime, float totalTime, GameObject obj, string domainName, string traitName, string propertyName,object changingValue,object MaxValue,string actionName)
    {
        curTime += Time.deltaTime;
        if (curTime>totalTime)
        {
            Type t = changingValue.GetType();
            TypeCode tc = Type.GetTypeCode(t);
            object traitValue = GetTraitProperty(obj, domainName, traitName, propertyName);
            if (traitValue==null)
            {
                return -1f;
            }
            object value = null;
            switch (tc)
            {
                case TypeCode.Int32:
                {
                    int v = (int)traitValue + (int)changingValue;
                    
                    if (MaxValue!=null)
                    {
                        int valueM = (int)MaxValue;
                        // The cap stores the MaxValue object itself, so the later Equals check is
                        // certain to match when the cap applies.
                        value = (v > valueM) ? MaxValue : (object)v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
                case TypeCode.Double:
                {
                    double v = (double)traitValue + (double)changingValue;
                    if (MaxValue!=null)
                    {
                        double valueM = (double)MaxValue;
                        value = (v > valueM) ? MaxValue : (object)v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
                case TypeCode.Single:
                {
                    float v = (float)traitValue + (float)changingValue;
                    if (MaxValue!=null)
                    {
                        float valueM = (float)MaxValue;
                        value = (v > valueM) ? MaxValue : (object)v;
                    }
                    else
                    {
                        value = v;
                    }
                    break;
                }
            }
            SetTraitProperty(obj, domainName, traitName, propertyName, value);
            if (MaxValue!=null)
            {
                // Boxed Equals compares both type and value, so a sum that lands exactly on the
                // maximum also matches, while a MaxValue of a different numeric type never does.
                if (MaxValue.Equals(value))
                {
                    ActionFinish(obj,actionName);
                }
            }
            
            return 0f;
        }
        else
        {
            return curTime;
        }
    }
    
    /// <summary>
    /// When obj is closer than distance to targetPos (strict test), snaps it to the target position
    /// and rotation, finishes the current action and returns true.
    /// </summary>
    [BluePrint("ActionFinishByPositionCompare", "SROperationalActionBP.ActionFinishByPositionCompare", "AIPlanner/ActionFinishByPositionCompare", "是否在目标地点")]
    public bool ActionFinishByPositionCompare(GameObject obj,Vector3 targetPos,Vector3 targetRot, float distance,string actionName)
    {
        // obj is dereferenced here, so the owner fallback in ActionFinish never applies to this
        // node; a null obj throws.
        if (Vector3.Distance(obj.transform.position, targetPos)<distance)
        {
            obj.transform.position = targetPos;
            obj.transform.eulerAngles = targetRot;
            ActionFinish(obj,actionName);
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// Stateless helper nodes for frame timing.
/// </summary>
public class AIPlannerFun : IBluePrintCom,IBluePrintConvert
{
    [BluePrint("GetDeltaTime", "AIPlannerFun.GetDeltaTime", "AIPlanner/GetDeltaTime", "获取DeltaTime")]
    public float GetDeltaTime()
    {
        return Time.deltaTime;
    }
    
    /// <summary>
    /// Same timer pattern as ActionFinishByDeltaTime without finishing anything: returns beginTime
    /// + deltaTime, or 0 once that exceeds time.
    /// </summary>
    [BluePrint("CountDeltaTime", "AIPlannerFun.CountDeltaTime", "AIPlanner/CountDeltaTime", "计算时间")]
    public float CountDeltaTime(float beginTime, float time)
    {
        beginTime += Time.deltaTime;
        if (beginTime>time)
        {
            return 0f;
        }
        else
        {
            return beginTime;
        }
        
    }

}

    #endregion
   

    //Action服务资源==================================================
public class SPreConditionValue : SRPropertyBase
{
    /// <summary>
    /// Tag that says how Value is boxed; Serialize and DeSerialize both switch on it.
    /// </summary>
    public PropertyType ValueType;
    /// <summary>
    /// Its boxed type must match ValueType exactly: int for Int32, float for Float, Vector3 for
    /// Vector3.
    /// </summary>
    public object Value;
        

    public override void Serialize(JsonData json)
    {
        // The type tag is written as an int before the value, and DeSerialize reads it first to
        // choose the reader.
        WriteValue(json, "ValueType",(int)ValueType);
        switch (ValueType)
        {
            case PropertyType.String:
                WriteValue(json, "Value",(string)Value);
                break;
            case PropertyType.Int32:
            {
                // Unboxing needs an int here; a boxed long or a null Value throws.
                int v = (int) Value;
                WriteValue(json, "Value",v);
            }
                break;
            case PropertyType.Float:
            {
                // Value must be a boxed float; it is widened to double for the JSON writer.
                double v = (float) Value;
                WriteValue(json, "Value",v);
            }
                break;
            case PropertyType.Vector3:
                // A null or wrongly typed Value makes the unboxing throw; the catch stores a zero
                // vector instead.
                try
                {
                    WriteVector3FrString(json, "Value",(Vector3)Value);
                }
                catch (Exception)
                {
                    WriteVector3FrString(json, "Value", Vector3.zero);
                }
                break;
        }
    }

    public override void DeSerialize(JsonData json)
    {
        // The enum is rebuilt from its stored int; an absent key gives the member with value 0.
        ValueType = (PropertyType) ReadInteger(json, "ValueType", 0);

        switch (ValueType)
        {
            case PropertyType.String:
                Value = ReadString(json, "Value", "");
                break;
            case PropertyType.Int32:
                Value = ReadInteger(json, "Value", 0);
                break;
            case PropertyType.Float:
                // Read as double and narrowed back to float, so the loaded Value has the same
                // boxed type Serialize expects.
                Value = (float) ReadDouble(json, "Value", 0d);
                break;
            case PropertyType.Vector3:
                Value = ReadVector3FrString(json, "Value", default(Vector3));
                // For a ValueType matched by no case, Value keeps whatever it held before.
                break;
        }
    }
}

/// <summary>
/// One planner action definition: its name, priority, typed parameters, preconditions and effects.
/// </summary>
public class SRActionData : SRPropertyBase
{
    public string ActionName = "";
    /// <summary>
    /// Written last by Serialize; an absent key loads as 0.
    /// </summary>
    public int Priority = 0;
    public List<SRActionParameter> ListActionParameters = new List<SRActionParameter>();
    public List<SRPreCondition> ListPreConditions = new List<SRPreCondition>();
    public List<SREffectProperty> ListEffects = new List<SREffectProperty>();

    public override void Serialize(JsonData json)
    {
        WriteValue(json, "ActionName",ActionName);
        WriteClassArray(json, "ListActionParameters", ListActionParameters);
        WriteClassArray(json, "ListPreConditions", ListPreConditions);
        WriteClassArray(json, "ListEffects", ListEffects);
        WriteValue(json, "Priority", Priority);
    }

    public override void DeSerialize(JsonData json)
    {
        ActionName = ReadString(json, "ActionName", "");
        ListActionParameters = ReadClassArray<SRActionParameter>(json, "ListActionParameters");
        ListPreConditions = ReadClassArray<SRPreCondition>(json, "ListPreConditions");
        ListEffects = ReadClassArray<SREffectProperty>(json, "ListEffects");
        Priority = ReadInteger(json, "Priority", 0);
    }
}

/// <summary>
/// A named action parameter with the trait names that apply to it, stored as a plain string array.
/// </summary>
public class SRActionParameter : SRPropertyBase
{
    public string Name;

    public List<string> TraitName = new List<string>();

    public override void Serialize(JsonData json)
    {
        WriteValue(json, "Name",Name);
        WriteBaseArray(json, "TraitName",TraitName);
    }

    public override void DeSerialize(JsonData json)
    {
        Name = ReadString(json, "Name", "");
        // Replaces the list wholesale with the strings read from "TraitName".
        TraitName = ReadBaseStringArray(json, "TraitName");
    }
}

/// <summary>
/// A comparison between two parameters, with a constant operand in ConditionValue, under the
/// comparison kind CmpType.
/// </summary>
public class SRPreCondition : SRPropertyBase
{
    public SPreConditionParam ValueA = new SPreConditionParam();
    public SPreConditionParam ValueB = new SPreConditionParam();
    public SPreConditionValue ConditionValue = new SPreConditionValue();
    public SRCompareType CmpType;

    public override void Serialize(JsonData json)
    {
        WriteClassToJson(json, "ValueA",ValueA);
        WriteClassToJson(json, "ValueB",ValueB);
        WriteClassToJson(json, "ConditionValue",ConditionValue);
        // The comparison enum is stored as its int value and cast back on load, where an absent
        // key gives 0.
        WriteValue(json, "CmpType",(int)CmpType);
    }

    public override void DeSerialize(JsonData json)
    {
        ValueA = ReadClassFrJson<SPreConditionParam>(json, "ValueA");
        ValueB = ReadClassFrJson<SPreConditionParam>(json, "ValueB");
        ConditionValue = ReadClassFrJson<SPreConditionValue>(json, "ConditionValue");
        CmpType = (SRCompareType)ReadInteger(json, "CmpType", 0);
    }
}
}
