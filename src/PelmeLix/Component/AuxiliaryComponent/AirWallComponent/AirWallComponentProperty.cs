/*
 * Holds air wall placement data and reads and writes it as LitJson JSON. AirWallComponentProperty
 * wraps one AirWallInfo and writes its three vectors as flat keys beside a "Version" entry.
 * AirWallInfoList stores several infos under one array key. AirWallInfo also carries the runtime
 * wall Transform and fits a BoxCollider on it from Size.
 */
using System;
using System.Collections.Generic;


namespace PelmeLix
{
    /// <summary>
    /// 空气墙组件属性
    /// </summary>
    public class AirWallComponentProperty : SRComponentProperty<IAirWallComponent>
    {
        /// <summary>
        /// 空气墙数据
        /// </summary>
        public AirWallInfo AirWallData { get; set; } = new AirWallInfo();
        /// <summary>
        /// Written by Serialize only; DeSerialize does not read it back.
        /// </summary>
        private string _version = "0.2";
        public override void Serialize(LitJson.JsonData json)
        {
            if (AirWallData != null)
            {
                // The info writes its keys straight into the same json object, so they sit beside
                // "Version" rather than nested.
                AirWallData.Serialize(json);
            }
            WriteValue(json, "Version", _version);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            // Reads into the existing info instance instead of replacing it, so references held
            // elsewhere stay valid.
            if (AirWallData != null)
            {
                AirWallData.DeSerialize(json);
            }
        }
    }

    public class AirWallInfoList : SRPropertyBase
    {
        public IAirWallComponent Component;
        public List<AirWallInfo> AirWallInfos = new List<AirWallInfo>();

        public override void Serialize(LitJson.JsonData json)
        {
            // Whole list goes under the single "AirWallInfoList" key.
            WriteClassArray(json, "AirWallInfoList", AirWallInfos);
        }
        public override void DeSerialize(LitJson.JsonData json)
        {
            AirWallInfos = ReadClassArray<AirWallInfo>(json, "AirWallInfoList");
        }

    }

    //空气墙信息
    [Serializable]
    public class AirWallInfo : SRPropertyBase
    {
        /// <summary>
        /// Stays null unless assigned elsewhere.
        /// </summary>
        public IAirWallComponent Component;

        /// <summary>
        /// Defaults give zero offset, no rotation and unit size, which yields a 1×1×1 collider
        /// centered at zero.
        /// </summary>
        public AirWallInfo()
        {
            LocalPosition = UnityEngine.Vector3.zero;
            LocalRotation = UnityEngine.Vector3.zero;
            Size = UnityEngine.Vector3.one;
        }

        
        /// <summary>
        /// Not written by Serialize; assigned at runtime by AirWallComponent.InitWallData before
        /// sizing.
        /// </summary>
        public UnityEngine.Transform wall;
        public UnityEngine.Vector3 LocalPosition;
        public UnityEngine.Vector3 LocalRotation;
        public UnityEngine.Vector3 Size;

        public override void Serialize(LitJson.JsonData json)
        {
            WriteVector3FrString(json, "AirWallPosition", LocalPosition);
            WriteVector3FrString(json, "AirWallRotation", LocalRotation);
            WriteVector3FrString(json, "AirWallSize", Size);
        }
        public override void DeSerialize(LitJson.JsonData json)
        {
            LocalPosition = ReadVector3FrString(json, "AirWallPosition");
            LocalRotation = ReadVector3FrString(json, "AirWallRotation");
            Size = ReadVector3FrString(json, "AirWallSize");
        }
        /// <summary>
        /// 刷新空气墙的大小
        /// </summary>
        public void RefreshAirWallSize()
        {
           

			// Requires wall to be set; an existing BoxCollider is reused, otherwise one is added.
			var boxCollider = wall.GetComponent<UnityEngine.BoxCollider>();
            if (boxCollider == null)
            {
                boxCollider = wall.gameObject.AddComponent<UnityEngine.BoxCollider>();
            }
            boxCollider.size = new UnityEngine.Vector3(Size.x, Size.y, Size.z);
            // Center is half of (Size − 1) on each axis, keeping the minimum corner at −0.5:
            // Size.x = 3 gives center.x = 1, spanning −0.5 to 2.5.
            boxCollider.center = new UnityEngine.Vector3(0.5f * (Size.x - 1f),0.5f * (Size.y - 1f),0.5f * (Size.z - 1f));
        }
    }
}
