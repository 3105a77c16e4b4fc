/*
 * JSON shapes for planner action data: an effect that applies a compute type and a typed value to
 * a trait property, and a precondition parameter that names a trait alias, a trait and a property.
 * The effect's value is written and read according to PType, so the type tag is stored alongside
 * it.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix {
     public class SREffectProperty:SRPropertyBase
    {
        /// <summary>
        ///  特性别名
        /// </summary>
        public string TraitAliasName;

        /// <summary>
        /// 特性名字
        /// </summary>
        public string TraitName;

        /// <summary>
        /// 属性名
        /// </summary>
        public string PropertyName;

        /// <summary>
        /// 计算类型
        /// </summary>
        public SRComputeType CPTType;

        /// <summary>
        /// 属性类型
        /// </summary>
        public PropertyType PType;

        /// <summary>
        /// 属性值
        /// </summary>
        public object Value = null;
        public override void Serialize(LitJson.JsonData json) {
            WriteValue(json,"TraitAliasName",TraitAliasName);
            WriteValue(json,"TraitName",TraitName);
            WriteValue(json,"PropertyName",PropertyName);
            WriteValue(json,"CPTType",(int)CPTType);
            WriteValue(json,"PType",(int)PType);
            // Vector3 values go through the string helper and return early; every other type,
            // including PropertyList, is written as the raw object.
            if (PType == PropertyType.Vector3)
            {
	            WriteVector3FrString(json,"Value",(Vector3)Value);
                return;
            }

            WriteValue(json,"Value", Value);
        }

        public override void DeSerialize(JsonData json) {
	        TraitAliasName = ReadString(json, "TraitAliasName", "");
	        TraitName = ReadString(json, "TraitName", "");
	        PropertyName = ReadString(json, "PropertyName", "");
	        // The compute type is stored as its integer, so renumbering SRComputeType changes what
	        // saved files mean.
	        CPTType = (SRComputeType)ReadInteger(json, "CPTType");
	        // PType must be read before Value because it chooses how Value is parsed; a type
	        // outside the four cases leaves Value untouched, which is null on a new instance.
	        PType = (PropertyType)ReadInteger(json, "PType");

	        switch (PType) {
		        case PropertyType.Float:
			        Value=ReadFloat(json,"Value");
			        break;
		        case PropertyType.Int32:
			        Value=ReadInteger(json,"Value");
			        break;
		        case PropertyType.Vector3:
			        Value=ReadVector3FrString(json,"Value",default(Vector3));
			        break;
		        case PropertyType.String:
			        Value=ReadString(json,"Value");
			        break;
	        }
        }
    }

    /// <summary>
    /// 行为逻辑Action的执行前置条件参数
    /// </summary>
    public class SPreConditionParam : SRPropertyBase
    {
        /// <summary>
        /// 别名
        /// </summary>
        public string TraitAlias;

        /// <summary>
        /// 特性名字
        /// </summary>
        public string TraitName;

        /// <summary>
        /// 属性名
        /// </summary>
        public string PropertyName;

        /// <summary>
        /// Writes the three names as plain strings under keys that DeSerialize reads back.
        /// </summary>
        public override void Serialize(LitJson.JsonData json) {
	        WriteValue(json,"TraitAlias",TraitAlias);
	        WriteValue(json,"TraitName",TraitName);
	        WriteValue(json,"PropertyName",PropertyName);
        }

        public override void DeSerialize(JsonData json) {
	        TraitAlias=ReadString(json,"TraitAlias");
	        TraitName=ReadString(json,"TraitName");
	        PropertyName=ReadString(json,"PropertyName");
        }
    }


}
