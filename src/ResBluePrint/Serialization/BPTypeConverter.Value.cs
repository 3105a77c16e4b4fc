/*
 * Turns deserialized JSON values back into blueprint types. A JArray becomes an ArrayList whose
 * items are converted recursively, with JValue items unwrapped to their raw value first. Anything
 * else goes to ConvertDataType.
 */
using Newtonsoft.Json.Linq;
using System.Collections;

namespace ResBluePrint
{
    partial class BPTypeConverter
    {
        /// <summary>
        /// 将JSON反序列化后的数据还原为蓝图使用的类型
        /// (long->int, double->float, JObject->Vector2/Vector3/Color/Quaternion/HashList, JArray->ArrayList)
        /// </summary>
        public static object ConvertDataValue(object value)
        {
            if (value is JArray jArray)
            {
                ArrayList list = new ArrayList();
                foreach (JToken item in jArray)
                {
                    list.Add(ConvertDataValue(item is JValue jValue ? jValue.Value : item));
                }
                return list;
            }
            return ConvertDataType(value);
        }
    }
}
