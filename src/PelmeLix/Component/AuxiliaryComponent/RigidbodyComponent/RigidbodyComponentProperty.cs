/*
 * Holds the Rigidbody component's saved state: a version string, an integer flag and one
 * RigidbodyInfo, written as a nested JSON object. RigidbodyInfo copies mass, drag, angular drag
 * and the gravity and kinematic flags from a Unity Rigidbody and writes them to JSON and reads
 * them back. The live Rigidbody reference is not written.
 */
using UnityEngine;
using LitJson;
using System;

namespace PelmeLix
{
    public class RigidbodyComponentProperty : SRComponentProperty<IRigidbodyComponent>
    {
        #region 属性列表
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version
        {
            get;
            set;
        }
        /// <summary>
        /// 初始化通信根度树
        /// </summary>
        public int BlInitTreeStruct
        {
            get;
            set;
        }
        /// <summary>
        /// 刚体数据
        /// </summary>
        public RigidbodyInfo RigidbodyData
        {
            get;
            set;
        }
        #endregion

        public RigidbodyComponentProperty()
        {
            Version = "v0.2";					// 版本号
            BlInitTreeStruct = 0;				// 初始化通信根度树:默认不初始化
            RigidbodyData = new RigidbodyInfo();
        }
        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(Version), this.Version);
            WriteValue(json, nameof(BlInitTreeStruct), this.BlInitTreeStruct);
            WriteClassToJson(json, nameof(RigidbodyData), RigidbodyData);
        }

        public override void DeSerialize(JsonData json)
        {
            if (json == null)
            {
                return;
            }
            // Version is not read back, so it keeps the value set by the constructor, "v0.2".
            this.BlInitTreeStruct = ReadInteger(json, nameof(BlInitTreeStruct), 0);
            RigidbodyData = ReadClassFrJson<RigidbodyInfo>(json, nameof(RigidbodyData));
        }

        public void Reset()
        {
            this.Version = "";
            this.BlInitTreeStruct = 0;
            // Reset swaps in a new default RigidbodyInfo, which drops the stored Rigidbody
            // reference.
            this.RigidbodyData = new RigidbodyInfo();
        }
    }

    [Serializable]
    public class RigidbodyInfo : SRPropertyBase, ICloneable
    {
        /// <summary>
        /// This live reference is not part of Serialize or DeSerialize, so after loading it is set
        /// only by the component.
        /// </summary>
        public Rigidbody Rigidbody;

        /// <summary>
        /// 空气阻力
        /// </summary>
        public double Drag { get; set; }

        /// <summary>
        /// 是否启用重力
        /// </summary>
        public bool IsUseGravity { get; set; }

        #region 质量，默认1
        /// <summary>
        /// The mass default here matches the fallback DeSerialize uses when the key is missing.
        /// </summary>
        public double Mass { get; set; } = 1;
        #endregion

        #region 角阻力，默认0.05
        public double AngularDrag { get; set; } = 0.05;
        #endregion

        #region 是否由物理引擎驱动 true：由外力驱动  false:物理驱动 默认刚体设置
        public bool IsKinematic { get; set; } = true;
        #endregion

        public RigidbodyInfo()
        {

        }
        /// <summary>
        /// Copies the body's values once; later changes to the body do not show up in this object.
        /// </summary>
        public RigidbodyInfo(Rigidbody _rigidbody)
        {
            Rigidbody = _rigidbody;
            Mass = _rigidbody.mass;
            Drag = _rigidbody.drag;
            AngularDrag = _rigidbody.angularDrag;
            IsUseGravity = _rigidbody.useGravity;
            IsKinematic = _rigidbody.isKinematic;
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(this.Mass), this.Mass);
            WriteValue(json, nameof(this.Drag), this.Drag);
            WriteValue(json, nameof(this.AngularDrag), this.AngularDrag);
            WriteValue(json, nameof(this.IsUseGravity), this.IsUseGravity);
            WriteValue(json, nameof(this.IsKinematic), this.IsKinematic);
        }

        public override void DeSerialize(JsonData json)
        {
            // ReadFloat results are widened into the double properties. Every fallback equals the
            // initial value, so missing keys give the same state as a new RigidbodyInfo.
            this.Mass = ReadFloat(json, nameof(this.Mass), 1);
            this.Drag = ReadFloat(json, nameof(this.Drag), 0);
            this.AngularDrag = ReadFloat(json, nameof(this.AngularDrag), 0.05f);
            this.IsUseGravity = ReadBoolean(json, nameof(IsUseGravity), false);
            this.IsKinematic = ReadBoolean(json, nameof(IsKinematic), true);
        }

        public object Clone()
        {
            // MemberwiseClone is a shallow copy, so the clone shares the same Rigidbody reference.
            return MemberwiseClone();
        }
    }
}
