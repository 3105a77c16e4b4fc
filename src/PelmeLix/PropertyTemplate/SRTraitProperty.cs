/*
 * Stores one named, typed trait property and reads and writes its value according to Type. Only
 * String, Int32, Float and Vector3 values are kept; any other type stores no value.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix {
    /// <summary>
    /// Trait对象的数据抽象结构
    /// </summary>
    public class SRTraitProperty : SRPropertyBase
    {
        /// <summary>
        /// 属性名
        /// </summary>
        public string Name;

        /// <summary>
        /// 属性类型
        /// </summary>
        public PropertyType Type;

        /// <summary>
        /// 属性值
        /// </summary>
        public object Value;

        public override void DeSerialize(JsonData json)
        {
            Name = ReadString(json, "Name", "");
            // Type is read first because it decides how Value is parsed.
            Type = (PropertyType)ReadInteger(json, "Type");
            switch (Type)
            {
                case PropertyType.String:
                    Value = ReadString(json, "Value", "");
                    break;
                case PropertyType.Int32:
                    Value = ReadInteger(json, "Value", 0);
                    break;
                case PropertyType.Float:
                    // Floats are read as double and narrowed, and they are written back as double,
                    // so 0.5f round-trips as 0.5.
                    Value = (float)ReadDouble(json, "Value", 0f);
                    break;
                case PropertyType.Vector3:
                    Value = ReadVector3FrString(json, "Value", Vector3.zero);
                    break;
            }
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "Name", Name);
            WriteValue(json, "Type", (int)Type);
            // Value is cast to the type that Type names, so a mismatch such as a boxed int with
            // Type Float throws InvalidCastException.
            switch (Type)
            {
                case PropertyType.String:
                    WriteValue(json, "Value", (string)Value);
                    break;
                case PropertyType.Int32:
                    WriteValue(json, "Value", (int)Value);
                    break;
                case PropertyType.Float:
                    WriteValue(json, "Value", (double)(float)Value);
                    break;
                case PropertyType.Vector3:
                    WriteVector3FrString(json, "Value", (Vector3)Value);
                    break;
            }
        }
    }
}
