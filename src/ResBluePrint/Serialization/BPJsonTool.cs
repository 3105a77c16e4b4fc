/*
 * Provides the Newtonsoft.Json converters and the shared settings used to turn blueprint data into
 * JSON and back. Unity value types (Vector2, Vector3, Color, Quaternion) are written as objects
 * tagged with a "Type" string and rebuilt from their component fields. HashList values go through
 * a dictionary-based writer and are rebuilt on read by BPTypeConverter. Integer and float tokens
 * read into object-typed members come back as int and float rather than long and double.
 * BPJsonTool builds one settings instance in its static constructor and uses it for every ToJson
 * and FromJson call, and FromJson first checks that the text is bracketed like JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ResBluePrint;
using System;



namespace ResBluePrint
{
    /// <summary>
    /// 自定义一个int类型的JsonConverter，用来解决Newtonsoft反序列化之后，int被解析成long的问题
    /// </summary>
    class JsonInt32Converter : JsonConverter
    {
        /// <summary>
        /// Returning false makes the serializer write ints, longs and object members with its
        /// default handling, so this converter only affects reading.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // For example, a token 42 read into an int or object member becomes Int32 42, but into
            // a long member it stays Int64; a value outside the Int32 range makes Convert.ToInt32
            // throw OverflowException.
            if (reader.TokenType == JsonToken.Integer)
            {
                //64位成员保持long
                return objectType == typeof(Int64) ? reader.Value : Convert.ToInt32(reader.Value);
            }
            // 特别处理浮点数转float的情况
            else if (reader.TokenType == JsonToken.Float)
            {
                // A token such as 1.5 read into an object member becomes a float rather than a
                // double.
                return Convert.ToSingle(reader.Value);
            }
            // 不用重写整个方法，调用serializer的原始方法处理
            return serializer.Deserialize(reader);
        }
        public override bool CanConvert(Type objectType)
        {
            // Because object is included, every member declared as object, such as
            // BPNodeData.value and the items of its parameter arrays, is read through ReadJson.
            return objectType == typeof(Int32) || objectType == typeof(Int64) || objectType == typeof(int) || objectType == typeof(object);
        }
    }


    class Vector2Converter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector2);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // JObject.Load consumes the whole JSON object, so the "Type" field written by
            // WriteJson is read past and ignored, and a missing X or Y falls back to 0.
            JObject jsonObject = JObject.Load(reader);

            return new Vector2(
                jsonObject["X"]?.ToObject<float>() ?? 0,
                jsonObject["Y"]?.ToObject<float>() ?? 0
            );
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Vector2 v = (Vector2)value;
            // Produces, for example, {"Type":"UnityEngine.Vector2","X":1.0,"Y":2.0}; ReadJson
            // reads only the X and Y fields back.
            serializer.Serialize(writer,new { Type = typeof(Vector2).ToString(), X = v.x, Y = v.y });
        }
    }

    class Vector3Converter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector3);
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {

            // Same shape as the Vector2 reader; each missing component becomes 0.
            JObject jsonObject = JObject.Load(reader);
            return new Vector3(
                jsonObject["X"]?.ToObject<float>() ?? 0,
                jsonObject["Y"]?.ToObject<float>() ?? 0,
                jsonObject["Z"]?.ToObject<float>() ?? 0
            );
        }

        public override bool CanWrite
        {
            get { return true; }
        }
        public  override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Vector3 v = (Vector3)value;
            serializer.Serialize(writer, new { Type = typeof(Vector3).ToString(), X = v.x, Y = v.y,Z = v.z });
        }
    }

    class ColorConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Color);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);

            // A missing field becomes 0, so {"R":1,"G":0,"B":0} reads back as Color(1,0,0,0) with
            // zero alpha.
            return new Color(
               jsonObject["R"]?.ToObject<float>() ?? 0,
               jsonObject["G"]?.ToObject<float>() ?? 0,
               jsonObject["B"]?.ToObject<float>() ?? 0,
               jsonObject["A"]?.ToObject<float>() ?? 0
           );
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Color v = (Color)value;
            serializer.Serialize(writer, new { Type = typeof(Color).ToString(), R = v.r, G = v.g, B = v.b,A = v.a });
        }
    }

    class QuaternionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Quaternion);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jsonObject = JObject.Load(reader);

            // Every component defaults to 0, so an empty object gives Quaternion(0,0,0,0) rather
            // than the identity rotation.
            return new Quaternion(
               jsonObject["X"]?.ToObject<float>() ?? 0,
               jsonObject["Y"]?.ToObject<float>() ?? 0,
               jsonObject["Z"]?.ToObject<float>() ?? 0,
               jsonObject["W"]?.ToObject<float>() ?? 0
           );
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Quaternion v = (Quaternion)value;
            serializer.Serialize(writer, new { Type = typeof(Quaternion).ToString(), X = v.x, Y = v.y, Z = v.z, W = v.w});
        }
    }

    /// <summary>
    /// Handles only HashList: writes it as a plain dictionary and rebuilds it through
    /// BPTypeConverter when reading.
    /// </summary>
    class DictionaryConverter : JsonConverter
    {

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(HashList);
        }

        public override bool CanWrite
        {
            get { return true; }
        }
        public override bool CanRead
        {
            get { return true; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            //与BPTypeConverter对JObject的还原相同；空表还原为空的HashList
            return BPTypeConverter.ConvertDataValue(JObject.Load(reader)) as HashList ?? new HashList();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            HashList v = (HashList)value;
            // Each HashList entry is copied into an ordinary dictionary whose keys and values have
            // first been rewritten by WriteObject, and the serializer then writes that dictionary.
            Dictionary<object,object> dict = new Dictionary<object, object>();

            foreach (var key in v.Keys)
            {
                dict.Add(WriteObject(key,true),WriteObject(v[key],false));
            }
            serializer.Serialize(writer, dict);
        }

        /// <summary>
        /// With isKey true, int, float and double keys become a {Type, Value} object holding the
        /// number as a string. Vector2, Vector3, Color and Quaternion keys are returned unchanged,
        /// while values of those types become objects with a Type tag. Anything else is returned as
        /// it is.
        /// </summary>
        private object WriteObject(object objvalue,bool isKey)
        {
            if (isKey)
            {
                if (objvalue.GetType() == typeof(int) || objvalue.GetType() == typeof(Int32) )
                {
                    // For example, the int key 5 becomes {Type = "System.Int32", Value = "5"}; as
                    // a dictionary key it still has to be turned into a property-name string by
                    // the serializer.
                    return new {
                        Type = objvalue.GetType().ToString(), 
                        Value =  objvalue.ToString()
                    };
                }
                else if (objvalue.GetType() == typeof(float) || objvalue.GetType() == typeof(Double))
                {
                    return new
                    {
                        Type = objvalue.GetType().ToString(),
                        Value = objvalue.ToString()
                    };
                }
            }

            if (objvalue.GetType() == typeof(Vector2))
            {
                Vector2 v = (Vector2)objvalue;
                if (isKey)
                {
                    // As keys these structs are returned untouched, so the serializer alone
                    // decides how they are named.
                    return  v;
                }
                // As values they take the same {Type, X, Y} shape as Vector2Converter produces.
                return new
                {
                    Type = v.GetType().ToString(),
                    X = v.x,
                    Y = v.y
                };
            }
            else if (objvalue.GetType() == typeof(Vector3))
            {
                Vector3 v = (Vector3)objvalue;
                if (isKey)
                {
                    return v;
                }
                return new
                {
                    Type = v.GetType().ToString(),
                    X = v.x,
                    Y = v.y,
                    Z = v.z
                };
            }
            else if (objvalue.GetType() == typeof(Color))
            {
                Color v = (Color)objvalue;
                if (isKey)
                {
                    return v;
                }
                return new
                {
                    Type = v.GetType().ToString(),
                    R = v.r,
                    G = v.g,
                    B = v.b,
                    A = v.a
                };
            }
            else if (objvalue.GetType() == typeof(Quaternion))
            {
                Quaternion v = (Quaternion)objvalue;
                if (isKey)
                {
                    return v;
                }
                return new
                {
                    Type = v.GetType().ToString(),
                    X = v.x,
                    Y = v.y,
                    Z = v.z,
                    W = v.w
                };
            }

            // Other values, including a nested HashList, are left to the serializer, whose
            // settings send a nested HashList back through this converter.
            return objvalue;
        }

    }

    public class JsonValidate
    {
        /// <summary>
        /// Checks only the outer shape. For example, "  {...}\n" and "[1]" pass, while "{", "[}"
        /// and plain XML fail.
        /// </summary>
        public static bool IsJsonStart(string json)
        {
            if (string.IsNullOrEmpty(json))
                return false;
            else
            {
                // Only carriage returns, line feeds and spaces are stripped from both ends, so
                // text starting with a tab is rejected.
                json = json.Trim(new char[] { '\r', '\n', ' ' });
                if (json.Length <= 1)
                    return false;
                else
                {
                    char jsonStart = json[0];
                    char jsonEnd = json[json.Length - 1];
                    return (jsonStart == '{' && jsonEnd == '}') || (jsonStart == '[' && jsonEnd == ']');
                }
            }
        }
    }

    /// <summary>
    /// Json辅助
    /// </summary>
    public class BPJsonTool
    {
        /// <summary>
        /// Built once and shared by every ToJson and FromJson call.
        /// </summary>
        static readonly JsonSerializerSettings settings;
        static BPJsonTool()
        {
            settings = new JsonSerializerSettings();
            // Members that would loop back to an object already being written are skipped instead
            // of raising an error.
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            // Null members, such as an unset nextNodeID, are left out of the output and stay null
            // when the JSON is read back.
            settings.NullValueHandling = NullValueHandling.Ignore;

            settings.Converters.Add(new Vector2Converter());
            settings.Converters.Add(new Vector3Converter());
            settings.Converters.Add(new ColorConverter());
            settings.Converters.Add(new QuaternionConverter());
            settings.Converters.Add(new JsonInt32Converter());
            settings.Converters.Add(new DictionaryConverter());

        }

        /// <summary>
        /// 将一个对象存储为JSON字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToJson(object value)
        {
            try
            {
                // Formatting.None writes compact JSON on a single line.
                return JsonConvert.SerializeObject(value, Formatting.None, settings);
            }
            catch (Exception ex)
            {
                // Any serialization failure is logged and turned into an empty string, so callers
                // never see the exception.
                Debug.LogError("GetJson Error:" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 把JSON表达式解析到传入对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        public static T FromJson<T>(string json)
        {
            // Text that is not bracketed like JSON yields default(T), null for a list; malformed
            // text that passes this check still throws from DeserializeObject.
            if (JsonValidate.IsJsonStart(json))
                return JsonConvert.DeserializeObject<T>(json, settings);
            return default(T);
        }
    }
}
