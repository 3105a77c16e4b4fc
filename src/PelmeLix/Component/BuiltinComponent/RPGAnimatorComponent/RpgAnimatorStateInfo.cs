/*
 * Describes animator state configuration as JSON-backed data. RpgAnimatorStateInfo holds a list of
 * SRStateInfo, each of which has one SRStateAction. That action's TransformRoot list holds
 * movement and rotation behaviours. Each concrete behaviour is registered against SRTransformRoot
 * under a type string, which its constructor also puts in TransformType. SRStateAction reads the
 * list with ReadClassArrayEx and passes the key "TransformType", which each subclass writes back
 * out. PerformanceKey is always stored under the JSON key "Performance". Several fallbacks used
 * for missing keys differ from the initial values.
 */
using System.Collections.Generic;
using LitJson;
using Autofac;

namespace PelmeLix
{
    /// <summary>
    /// 状态配置信息
    /// </summary>
    public class RpgAnimatorStateInfo : SRPropertyBase
    {
        /// <summary>
        /// 状态下的列表
        /// </summary>
        public List<SRStateInfo> StateInfo { get; set; } = new List<SRStateInfo>();
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enable = true;
        /// <summary>
        /// 动作名称，如果配置了多个当前值无效
        /// </summary>
        public string AnimationActionName { get; set; } = "CustomAction";
        /// <summary>
        /// 表现配置
        /// </summary>
        public string PerformanceKey { get; set; } = "Default";

        /// <summary>
        /// Keys are literal strings here, not nameof, and PerformanceKey goes to "Performance". A
        /// reader must use the same keys.
        /// </summary>
        public override void Serialize(JsonData data)
        {
            WriteClassArray(data, "StateInfo", this.StateInfo);
            WriteValue(data, "AnimationActionName", this.AnimationActionName);
            WriteValue(data, "Enable", this.Enable);
            WriteValue(data, "Performance", this.PerformanceKey);
        }

        public override void DeSerialize(JsonData data)
        {
            this.StateInfo = ReadClassArray<SRStateInfo>(data, "StateInfo");
            // A missing name or performance key reads as "", not the initial "CustomAction" or
            // "Default". Enable falls back to true, which matches its initial value.
            this.AnimationActionName = ReadString(data, "AnimationActionName", "");
            this.Enable = ReadBoolean(data, "Enable", true);
            this.PerformanceKey = ReadString(data, "Performance", "");
        }

    }
    /// <summary>
    /// 状态的信息
    /// </summary>
    public class SRStateInfo : SRPropertyBase
    {
        /// <summary>
        /// 状态名称
        /// </summary>
        public string StateName { get; set; }
        /// <summary>
        /// 状态行为
        /// </summary>
        public SRStateAction StateAction { get; set; } = new SRStateAction();
        /// <summary>
        /// 表现配置
        /// </summary>
        public string PerformanceKey { get; set; } = "Default";
        /// <summary>
        /// 状态是否允许被切掉
        /// </summary>
        public bool AllowCoercion { get; set; } = true;
        /// <summary>
        /// 状态优先级
        /// </summary>
        public int Priority { get; set; }

        public override void Serialize(JsonData data)
        {
            // StateAction is written as a nested object, and its TransformRoot list is nested
            // inside it.
            WriteValue(data, "StateName", this.StateName);
            WriteClassToJson(data, "StateAction", this.StateAction);
            WriteValue(data, "AllowCoercion", this.AllowCoercion);
            WriteValue(data, "Priority", this.Priority);
            WriteValue(data, "Performance", this.PerformanceKey);
        }

        public override void DeSerialize(JsonData data)
        {
            this.StateName = ReadString(data, "StateName", "");
            this.StateAction = ReadClassFrJson<SRStateAction>(data, "StateAction");
            // AllowCoercion starts as true on a new object, but a missing key reads as false.
            this.AllowCoercion = ReadBoolean(data, "AllowCoercion", false);
            this.Priority = ReadInteger(data, "Priority", 0);
            this.PerformanceKey = ReadString(data, "Performance", "");
        }
    }
    /// <summary>
    /// 进入该状态的行为
    /// </summary>
    public class SRStateAction : SRPropertyBase
    {
        /// <summary>
        /// 动画名称
        /// </summary>
        public string StateAnimation { get; set; }
        /// <summary>
        /// 行为组合：目前是同时真行为，不支持按顺序执行
        /// </summary>
        public List<SRTransformRoot> TransformRoot { get; set; } = new List<SRTransformRoot>();
        /// <summary>
        /// 表现配置
        /// </summary>
        public string PerformanceKey { get; set; } = "Default";
        /// <summary>
        /// 播放次数
        /// </summary>
        public int PlayCount { get; set; } = -1;
        /// <summary>
        /// 退出时间点
        /// </summary>
        public float ExitTime { get; set; } = -1;
        /// <summary>
        /// 持续时间
        /// </summary>
        public float ContinueTime { get; set; } = -1;

        public override void Serialize(JsonData data)
        {
            WriteValue(data, "StateAnimation", this.StateAnimation);
            WriteClassArray(data, "TransformRoot", this.TransformRoot);
            WriteValue(data, "Performance", this.PerformanceKey);
            WriteValue(data, "PlayCount", this.PlayCount);
            // The float values are widened to double for writing; DeSerialize reads them back with
            // ReadFloat.
            WriteValue(data, "ExitTime", (double)ExitTime);
            WriteValue(data, "ContinueTime", (double)ContinueTime);

        }
        public override void DeSerialize(JsonData data)
        {
            this.StateAnimation = ReadString(data, "StateAnimation", "");
            // "TransformType" is passed as the key for choosing each element's class. It is the
            // same key the subclasses write and the same string they register under, such as
            // "TransformY".
            this.TransformRoot = ReadClassArrayEx<SRTransformRoot>(data, "TransformRoot", "TransformType");
            this.PerformanceKey = ReadString(data, "Performance", "");
            // Initial values are -1, but missing keys read as 0. Data saved without these keys
            // therefore loads with different values than a new SRStateAction has.
            this.PlayCount = ReadInteger(data, "PlayCount", 0);
            this.ExitTime = ReadFloat(data, "ExitTime", 0);
            this.ContinueTime = ReadFloat(data, "ContinueTime", 0);
        }
    }

    /// <summary>
    /// SR Move状态
    /// </summary>
    public class SRTransformRoot : SRPropertyBase
    {
        /// <summary>
        /// 行为类型
        /// </summary>
        public string TransformType = "";

        /// <summary>
        /// 表现配置
        /// </summary>
        public string PerformanceKey { get; set; } = "Default";
    }

    /// <summary>
    /// The registration string must equal the TransformType set in the constructor; this pairing
    /// lets the element be read back as this class.
    /// </summary>
    [RegisterAttribute(typeof(SRTransformRoot), "TransformXZ")]
    public class SRTransformPositionXZ : SRTransformRoot
    {
        public SRTransformPositionXZ()
        {
            TransformType = "TransformXZ";
        }
        /// <summary>
        /// 角色移动方向
        /// </summary>
        public UnityEngine.Vector3 MoveDir { get; set; }
        /// <summary>
        /// 角色移动速度
        /// </summary>
        public float MoveSpeed { get; set; }
        /// <summary>
        /// 是否开启重力模式
        /// </summary>
        public bool EnableGravity { get; set; }

        public override void Serialize(JsonData data)
        {
            // The direction is written with a string helper, and DeSerialize reads it with the
            // matching helper.
            WriteVector3FromString(data, "MoveDir", this.MoveDir);
            WriteValue(data, "MoveSpeed", (double)this.MoveSpeed);
            WriteValue(data, "TransformType", this.TransformType);
            WriteValue(data, "Performance", this.PerformanceKey);
            WriteValue(data, "EnableGravity", EnableGravity);
        }

        public override void DeSerialize(JsonData data)
        {
            this.MoveDir = ReadVector3FromString(data, "MoveDir");
            this.MoveSpeed = ReadFloat(data, "MoveSpeed", 0);
            this.TransformType = ReadString(data, "TransformType", "");
            this.PerformanceKey = ReadString(data, "Performance", "");
            // EnableGravity is false on a new object, but a missing key reads as true.
            this.EnableGravity = ReadBoolean(data, "EnableGravity", true);
        }
    }

    /// <summary>
    /// The axis names are stored as strings only; nothing here reads input from them.
    /// </summary>
    [RegisterAttribute(typeof(SRTransformRoot), "TransformXZByParam")]
    public class SRTransformPositionXZByParam : SRTransformRoot
    {
        public SRTransformPositionXZByParam()
        {
            TransformType = "TransformXZByParam";
        }
        /// <summary>
        /// 水平输入轴
        /// </summary>
        public string Horizontal { get; set; }
        /// <summary>
        /// 垂直输入轴
        /// </summary>
        public string Vertical { get; set; }
        /// <summary>
        /// 角色移动速度
        /// </summary>
        public float MoveSpeed { get; set; }
        /// <summary>
        /// 是否支持Y轴移动
        /// </summary>
        public bool EnableYMove { get; set; }
        /// <summary>
        /// 是否开启重力模式
        /// </summary>
        public bool EnableGravity { get; set; }
        public override void Serialize(JsonData data)
        {
            WriteValue(data, "Performance", this.PerformanceKey);
            WriteValue(data, "Horizontal", this.Horizontal);
            WriteValue(data, "Vertical", this.Vertical);
            WriteValue(data, "MoveSpeed", (double)this.MoveSpeed);
            WriteValue(data, "EnableYMove", this.EnableYMove);
            WriteValue(data, "TransformType", this.TransformType);
            WriteValue(data, "Performance", this.PerformanceKey);
            WriteValue(data, "EnableGravity", EnableGravity);
        }

        public override void DeSerialize(JsonData data)
        {
            this.PerformanceKey = ReadString(data, "Performance", "");
            this.Horizontal = ReadString(data, "Horizontal", "");
            this.Vertical = ReadString(data, "Vertical", "");
            this.MoveSpeed = ReadFloat(data, "MoveSpeed", 0);
            // EnableYMove and EnableGravity both read as true when their keys are missing,
            // although both start as false.
            this.EnableYMove = ReadBoolean(data, "EnableYMove", true);
            this.TransformType = ReadString(data, "TransformType", "");
            this.PerformanceKey = ReadString(data, "Performance", "");
            this.EnableGravity = ReadBoolean(data, "EnableGravity", true);
        }

    }

    /// <summary>
    /// Stores a gravity value, a vertical speed and two parameter names for rising and falling.
    /// </summary>
    [RegisterAttribute(typeof(SRTransformRoot), "TransformY")]
    public class SRTransformPositionY : SRTransformRoot
    {
        public SRTransformPositionY()
        {
            TransformType = "TransformY";
        }

        /// <summary>
        /// 重力加速度
        /// </summary>
        public float Gravity { get; set; }
        /// <summary>
        /// 上升或下落的速度
        /// </summary>
        public float UpOrDownSpeed { get; set; }
        /// <summary>
        /// 开启重力
        /// </summary>
        public bool EnableGravity { get; set; }
        /// <summary>
        /// 下降参数
        /// </summary>
        public string FlyDownParam { get; set; }
        /// <summary>
        /// 上升参数
        /// </summary>
        public string FlyUpParam { get; set; }

        public override void Serialize(JsonData data)
        {
            WriteValue(data, "Gravity", (double)this.Gravity);
            WriteValue(data, "UpOrDownSpeed", (double)this.UpOrDownSpeed);
            WriteValue(data, "TransformType", this.TransformType);
            WriteValue(data, "Performance", this.PerformanceKey);
            WriteValue(data, "EnableGravity", this.EnableGravity);
            WriteValue(data, "FlyDownParam", FlyDownParam);
            WriteValue(data, "FlyUpParam", FlyUpParam);
        }

        public override void DeSerialize(JsonData data)
        {
            this.Gravity = ReadFloat(data, "Gravity", 0);
            this.UpOrDownSpeed = ReadFloat(data, "UpOrDownSpeed", 0);
            this.TransformType = ReadString(data, "TransformType", "");
            this.PerformanceKey = ReadString(data, "Performance", "");
            // As in the other behaviours, a missing EnableGravity key reads as true.
            this.EnableGravity = ReadBoolean(data, "EnableGravity", true);
            this.FlyDownParam = ReadString(data, "FlyDownParam", "");
            this.FlyUpParam = ReadString(data, "FlyUpParam", "");
        }

    }


    /// <summary>
    /// Stores a fixed Euler speed vector together with a parameter name.
    /// </summary>
    [RegisterAttribute(typeof(SRTransformRoot), "Rotation")]
    public class SRTransformRotation : SRTransformRoot
    {
        public SRTransformRotation()
        {
            TransformType = "Rotation";
        }
        /// <summary>
        /// 旋转Euler角度,绕着角色模型的固定轴向,而不是自身坐标轴向  逆时针阳，正时针阴
        /// </summary>
        public UnityEngine.Vector3 RotationEularSpeed { get; set; }
        /// <summary>
        /// 参数名称
        /// </summary>
        public string RotateParamName { get; set; }

        public override void Serialize(JsonData data)
        {
            // The speed vector goes through the same string helper as MoveDir, so it needs the
            // matching read helper.
            WriteVector3FromString(data, "RotationEularSpeed", this.RotationEularSpeed);
            WriteValue(data, "RotateParamName", this.RotateParamName);
            WriteValue(data, "TransformType", this.TransformType);
            WriteValue(data, "Performance", this.PerformanceKey);
        }

        public override void DeSerialize(JsonData data)
        {
            this.RotationEularSpeed = ReadVector3FromString(data, "RotationEularSpeed");
            this.RotateParamName = ReadString(data, "RotateParamName", "");
            this.TransformType = ReadString(data, "TransformType", "");
            this.PerformanceKey = ReadString(data, "Performance", "");
        }

    }
    /// <summary>
    /// 旋转(水平和垂直)
    /// </summary>
    [RegisterAttribute(typeof(SRTransformRoot), "RotationEX")]
    public class SRTransformRotationEX : SRTransformRoot
    {
        /// <summary>
        /// Holds only two parameter names, one horizontal and one vertical, plus the shared fields
        /// of the base class.
        /// </summary>
        public SRTransformRotationEX()
        {
            TransformType = "RotationEX";
        }
        /// <summary>
        /// 水平旋转
        /// </summary>
        public string RotateHorizontalParamName { get; set; }
        /// <summary>
        /// 垂直旋转
        /// </summary>
        public string RotateVerticalParamName { get; set; }

        public override void Serialize(JsonData data)
        {
            WriteValue(data, "RotateHorizontalParamName", this.RotateHorizontalParamName);
            WriteValue(data, "RotateVerticalParamName", this.RotateVerticalParamName);
            WriteValue(data, "TransformType", this.TransformType);
            WriteValue(data, "Performance", this.PerformanceKey);
        }

        public override void DeSerialize(JsonData data)
        {
            // Missing parameter names read as "", and TransformType is overwritten by the stored
            // value.
            this.RotateHorizontalParamName = ReadString(data, "RotateHorizontalParamName", "");
            this.RotateVerticalParamName = ReadString(data, "RotateVerticalParamName", "");
            this.TransformType = ReadString(data, "TransformType", "");
            this.PerformanceKey = ReadString(data, "Performance", "");
        }
    }
}
