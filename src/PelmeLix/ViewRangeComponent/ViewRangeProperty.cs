/*
 * Serializable settings for a view range sensor. SolidInfo holds the sensor-wide settings
 * (version, enable, sensor type, detect type, layer, field of view, clip planes) and a SolidData
 * shape object chosen by sensor type. SphereData extends the offset, rotation and node path of
 * SolidDataBase with a radius. Each class writes and reads keys on the JsonData it is given, and
 * SolidInfo places its shape under the SolidData key. Enums and masks are stored as ints and
 * turned back into their types by the getter methods.
 */
using System;
using LitJson;
using UnityEngine;

namespace PelmeLix.ViewRangeComponent
{
    [Serializable]
    public class SolidDataBase:SRPropertyBase
    {
        /// <summary>
        /// delta position Right
        /// </summary>
        public double OffsetR { get; protected set; } = 0;

        /// <summary>
        /// delta position Forward
        /// </summary>
        public double OffsetF { get; protected set; } = 0;

        /// <summary>
        /// delta position Up
        /// </summary>
        public double OffsetU { get; protected set; } = 0;

        public double EulerAngleX { get; protected set; } = 0;

        public double EulerAngleY { get; protected set; } = 0;

        public double EulerAngleZ { get; protected set; } = 0;
        
        /// <summary>
        /// 挂载传感器的节点：空或者Root(节点路径：Root),Transform为传感器的创建者(节点路径：Transform:0),
        /// Self(节点路径：Self),
        /// 根节点(节点路径：/SocketManager/AttachPoint/WeaponPoint/基础装备_模型_143/MarkPoint/MarkPoint_01)
        /// 
        /// 读取节点的Pos
        /// </summary>
        public string TransPath { get; protected set; } = "";
        
        /// <summary>
        /// Offsets are stored as Right, Forward and Up but returned as x=Right, y=Up, z=Forward;
        /// SetOffset uses the same mapping, so SetOffset((1,2,3)) followed by GetOffset() gives
        /// (1,2,3).
        /// </summary>
        public Vector3 GetOffset()
        {
            return new Vector3((float)OffsetR,(float)OffsetU,(float)OffsetF);
        }
        
        public Vector3 GetEulerAngle()
        {
            return new Vector3((float)EulerAngleX,(float)EulerAngleY,(float)EulerAngleZ);
        }

        //节点路径：Root/Transform:0/Transform:1
        public void SetTransPath(string transPath)
        {
            TransPath = transPath;
        }

        public void SetOffset(Vector3 offset)
        {
            OffsetR = offset.x;
            OffsetU = offset.y;
            OffsetF = offset.z;
        }

        /// <summary>
        /// Angles are stored unchanged as doubles, and GetEulerAngle narrows them back to floats.
        /// </summary>
        public void SetEulerAngle(Vector3 eulerAngle)
        {
            EulerAngleX = eulerAngle.x;
            EulerAngleY = eulerAngle.y;
            EulerAngleZ = eulerAngle.z;
        }

        /// <summary>
        /// JSON keys use axis names: OffsetX holds Right, OffsetY holds Up and OffsetZ holds
        /// Forward, matching GetOffset's vector layout; rotations go under the LocalEulerAngle
        /// keys.
        /// </summary>
        public override void Serialize(JsonData json)
        {
            WriteValue(json, "TransPath", TransPath);
            WriteValue(json, "OffsetX",OffsetR);
            WriteValue(json, "OffsetY", OffsetU);
            WriteValue(json, "OffsetZ", OffsetF);
            WriteValue(json, "LocalEulerAngleX", EulerAngleX);
            WriteValue(json, "LocalEulerAngleY", EulerAngleY);
            WriteValue(json, "LocalEulerAngleZ", EulerAngleZ);
        }

        /// <summary>
        /// Every field is overwritten from the JSON, so the key names here must match those that
        /// Serialize writes.
        /// </summary>
        public override void DeSerialize(JsonData json)
        {
            TransPath = ReadString(json, "TransPath");
            OffsetR = ReadFloat(json, "OffsetX");
            OffsetU = ReadFloat(json, "OffsetY");
            OffsetF = ReadFloat(json, "OffsetZ");
            EulerAngleX = ReadFloat(json, "LocalEulerAngleX");
            EulerAngleY = ReadFloat(json, "LocalEulerAngleY");
            EulerAngleZ = ReadFloat(json, "LocalEulerAngleZ");
        }

        public void Reset()
        {
            // Reset leaves TransPath null, whereas a new instance starts with an empty string.
            TransPath = null;
            OffsetR = 0;
            OffsetU = 0;
            OffsetF = 0;
            EulerAngleX = 0;
            EulerAngleY = 0;
            EulerAngleZ = 0;
        }
    }

    /// <summary>
    /// 可序列化的SolidInfo
    /// </summary>
    [Serializable]
    public class SolidInfo:SRPropertyBase
    {
        /// <summary>
        /// 配置版本号
        /// </summary>
        public string Version { get; protected set; } = "0.2";
        
        /// <summary>
        /// 检测类型
        /// </summary>
        public int SensorType { get; protected set; } = (int)ESensorType.Sphere;

        /// <summary>
        /// 关闭/开启
        /// </summary>
        public int Enable { get; protected set; } = 1;

        /// <summary>
        /// 检测方式
        /// </summary>
        public int DetectType { get; protected set; } = (int) EDetectType.U3D_Trigger;
        
        /// <summary>
        /// start point when detect
        /// </summary>
        public SolidDataBase SolidData { get; protected set; }

        /// <summary>
        /// 检测层级
        /// </summary>
        public int Layer { get; protected set; } = -1;

        /// <summary>
        /// FOV, NearClipPlane and FarClipPlane are plain stored values with defaults 60, 0.03 and
        /// 1; SetFOV and the clip plane setters widen float input to double.
        /// </summary>
        public double FOV { get; protected set; } = 60;

        public double NearClipPlane { get; protected set; } = 0.03;

        public double FarClipPlane { get; protected set; } = 1;

        /// <summary>
        /// Enable is kept as 1 or 0 so it serializes as an integer; GetEnable treats any nonzero
        /// value, such as 2 read from JSON, as true.
        /// </summary>
        public void SetEnable(bool flag)
        {
            Enable = flag ? 1 : 0;
        }

        public void SetDetectType(EDetectType type)
        {
            DetectType = (int) type;
        }

        /// <summary>
        /// Layer defaults to -1, meaning every bit set and so all layers; the mask is stored as its
        /// int bits and GetLayerMask converts them back.
        /// </summary>
        public void SetLayer(LayerMask layerMask)
        {
            Layer=(int)layerMask;
        }

        public void SetSensorData(SolidDataBase data)
        {
            SolidData=data;
        }

        public void SetSensorType(ESensorType type)
        {
            SensorType=(int)type;
        }

        public void SetFOV(float fov)
        {
            FOV=fov;
        }
        
        public bool GetEnable()
        {
            if (Enable!=0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The cast does not check the value, so an int from JSON with no matching enum member
        /// comes back as an unnamed EDetectType.
        /// </summary>
        public EDetectType GetDetectType()
        {
            return (EDetectType)DetectType;
        }
        
        public ESensorType GetSensorType()
        {
            return (ESensorType) SensorType;
        }

        public LayerMask GetLayerMask()
        {
            return (LayerMask)Layer;
        }

        public void SetNearClipPlane(float nearClipPlane)
        {
            NearClipPlane = nearClipPlane;
        }
        
        public void SetFarClipPlane(float farClipPlane)
        {
            FarClipPlane = farClipPlane;
        }
        
        /// <summary>
        /// Scalar fields come first, then the shape data for the current sensor type; Version is
        /// written at the top level, where GetDataVersion reads it.
        /// </summary>
        public override void Serialize(JsonData json)
        {
            WriteValue(json, "Version",Version);
            WriteValue(json, "Enable", Enable);
            WriteValue(json, "SensorType", SensorType);
            WriteValue(json, "FOV", FOV);
            WriteValue(json, "NearClipPlane", NearClipPlane);
            WriteValue(json, "FarClipPlane", FarClipPlane);
            WriteValue(json, "DetectType", DetectType);
            WriteValue(json, "Layer", Layer);
            
            ESensorType type = GetSensorType();
            WriteSolidValueByType(json, type);
        }

        private void WriteSolidValueByType(JsonData json, ESensorType type)
        {
            switch (type)
            {
                case ESensorType.Sphere:
                    // Writing a Sphere config with no shape creates a default SphereData (radius
                    // 1) and keeps it, so Serialize can change SolidData.
                    if (SolidData==null)
                    {
                        SolidData=new SphereData();
                    }
                    SphereData sphereSolidData=SolidData as SphereData;
                    WriteClassToJson(json, "SolidData", sphereSolidData);
                    break;
            }
        }

        /// <summary>
        /// SensorType is read before the shape so ReadSolidValueByType knows which class to build.
        /// </summary>
        public override void DeSerialize(JsonData json)
        {
            Version = ReadString(json, "Version");
            Enable = ReadInteger(json, "Enable");
            SensorType = ReadInteger(json, "SensorType");
            FOV = ReadDouble(json, "FOV");
            NearClipPlane = ReadDouble(json, "NearClipPlane");
            FarClipPlane = ReadDouble(json, "FarClipPlane");
            DetectType = ReadInteger(json, "DetectType");
            Layer = ReadInteger(json, "Layer");
            
            ESensorType type = GetSensorType();
            ReadSolidValueByType(json, type);
        }

        private void ReadSolidValueByType(JsonData json, ESensorType type)
        {
            // Only Sphere replaces SolidData; for any other type the previous shape object stays
            // as it was.
            switch (type)
            {
                case ESensorType.Sphere:
                    SolidData=ReadClassFrJson<SphereData>(json, "SolidData");
                    break;
            }
        }
    }
    
    /// <summary>
    /// 可序列化的SphereData
    /// </summary>
    [Serializable]
    public class SphereData:SolidDataBase
    {
        /// <summary>
        /// Sphere radius
        /// </summary>
        public double Radius { get; private set; } = 1;
        
        /// <summary>
        /// A radius of zero or less is invalid, matching SphereSensor.isValid.
        /// </summary>
        public bool isValid
        {
            get
            {
                if (Radius<=0)
                {
                    return false;
                }

                return true;
            }
        }

        public void SetRadius(double radius)
        {
            Radius = radius;
        }

        public override void Serialize(JsonData json)
        {
            // Base fields and Radius go into the same JsonData, so the shape's JSON is one flat
            // object.
            base.Serialize(json);
            WriteValue(json,"Radius", Radius);
        }

        public override void DeSerialize(JsonData json)
        {
            // Base fields are read first, then Radius, mirroring Serialize.
            base.DeSerialize(json);
            Radius = ReadDouble(json, "Radius");
        }
    }
}
