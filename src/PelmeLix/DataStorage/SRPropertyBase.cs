/*
 * Converts between LitJson trees and typed values for property objects that derive from this base
 * class. Every reader looks up its key through GetValue, where an empty key means the passed node
 * itself, and returns the supplied default, null or an empty list when the key is absent. Writers
 * mirror this: an empty key appends to an array node instead of setting a member. Nested objects
 * go through the virtual Serialize and DeSerialize pair, while ReadClassArrayEx picks each
 * element's concrete type from a keyed Autofac registration. Vectors have two text forms, and each
 * must be read with its matching reader.
 */
using Autofac;
using LitJson;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// Base for objects that read and write themselves as JSON. Subclasses override Serialize and
    /// DeSerialize, and the static helpers below call those overrides for nested objects and lists.
    /// </summary>
    public class SRPropertyBase : ISRPropertyBase
    {
        public string PropertyConfigName { get; set; }

        /// <summary>
        /// Called by ReadClassFrJson, ReadClassArray and ReadClassArrayEx on a freshly created
        /// instance with that instance's JSON node. The base version reads nothing.
        /// </summary>
        public virtual void DeSerialize(JsonData json)
        {

        }

        /// <summary>
        /// Called by WriteClassToJson and WriteClassArray with an empty JsonData that the override
        /// fills. The base version leaves it empty, so the object is written with no content.
        /// </summary>
        public virtual void Serialize(JsonData json)
        {

        }
        /// <summary>
        /// Shared lookup for every reader below. An empty key returns the node unchanged, even when
        /// it is null, which lets callers read a node they have already selected.
        /// </summary>
        public static JsonData GetValue(JsonData json, string strKey)
        {
            if (strKey == "")
            {
                return json;
            }

            // The null test comes first so ContainsKey is never called on a null node. A missing
            // key, a null node or an empty node all yield null, and callers turn that null into
            // their default.
            if (json == null || !json.ContainsKey(strKey) || JsonData.IsNullOrEmpty(json))
            {
                return null;
            }

            return json[strKey];
        }
        public static string ReadString(JsonData json, string strKey, string Default = "")
        {
            JsonData pValue = GetValue(json, strKey);

            if (pValue == null)
            {
                return Default;
            }
            // Array values come back as their JSON text, so a stored [1,2,3] is returned as the
            // string "[1,2,3]" instead of going through AsString.
            if (pValue.IsArray)
            {
                return pValue.ToJson();
            }
            return pValue.AsString;

        }
        /// <summary>
        /// Unlike ReadString, every value found is returned as serialized JSON text, not just
        /// arrays. The default is used only when the key is absent.
        /// </summary>
        public static string ReadJsonString(JsonData json, string strKey, string Default = "")
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.ToJson();

        }
        /// <summary>
        /// Accepts either an embedded JSON object or JSON stored as a string. The Default argument
        /// is not consulted, and a missing key gives null.
        /// </summary>
        public static JsonData ReadJsonData(JsonData json, string strKey, string Default = "")
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return null;
            }
            if (pValue.IsString)
            {
                // Newlines and carriage returns are stripped before the text is parsed, and the
                // parsed tree replaces the string value.
                pValue = JsonMapper.ToObject(pValue.AsString.Replace("\n", "").Replace("\r", ""));
                return pValue;
            }
            return pValue;

        }
        public static bool ReadBoolean(JsonData json, string strKey, bool Default = false)
        {

            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.AsBool;

        }
        public static int ReadInteger(JsonData json, string strKey, int Default = 0)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.AsInt;

        }

        public static long ReadLong(JsonData json, string strKey, long Default = 0)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.AsLong;

        }

        public static float ReadFloat(JsonData json, string strKey, float Default = 0.0f)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.AsFloat;

        }

        /// <summary>
        /// The default is a float literal widened to double, so the default value is 0.
        /// </summary>
        public static double ReadDouble(JsonData json, string strKey, double Default = 0.0f)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            return pValue.AsDouble;

        }
        public static uint ReadUint(JsonData json, string strKey, uint Default = 0)
        {
            {
                JsonData pValue = GetValue(json, strKey);
                if (pValue == null)
                {
                    return Default;
                }
                return pValue.AsUint;

            }
        }

        /// <summary>
        /// The value is read as text and parsed, so malformed text throws FormatException and an
        /// out-of-range number throws OverflowException; neither is caught here. For example,
        /// "70000" overflows ushort.
        /// </summary>
        public static ushort ReadUShort(JsonData json, string strKey, ushort Default = 0)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }

            return ushort.Parse(pValue.AsString);
        }

        public static short ReadShort(JsonData json, string strKey, short Default = 0)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            // Same text-parse path as ReadUShort, so "40000" throws OverflowException for short.
            return short.Parse(pValue.AsString);
        }

        public static byte Readbyte(JsonData json, string strKey, byte Default = 0)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            // Parsed from text, so "300" throws OverflowException and "-1" is rejected as well.
            return byte.Parse(pValue.AsString);
        }

        /// <summary>
        /// Reader for the bracketed form written by WriteVector3FrString. The matching string
        /// overload does the parsing.
        /// </summary>
        public static Vector3 ReadVector3FrString(JsonData json , string strKey, Vector3 Default = default(Vector3))
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return Default;
            }
            string s = "";
            // An array such as [1,2,3] is turned back into its JSON text so the string overload
            // can strip the brackets and split it like a stored "[1,2,3]" string.
            if (pValue.IsArray)
            {
                s = pValue.ToJson();
            }
            else
            {
                s = pValue.AsString;
            }
            return ReadVector3FrString(s, Default);
        }

        /// <summary>
        /// Reader for the pipe-separated form written by WriteVector3FromString, such as "1|2|3".
        /// Any lookup, shape or parse failure yields the zero vector; there is no caller-supplied
        /// default.
        /// </summary>
        public static Vector3 ReadVector3FromString(JsonData json, string strKey)
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return default(Vector3);
            }
            // GetValue would return the whole node for an empty key, so an empty key is answered
            // with the zero vector instead.
            if (string.IsNullOrEmpty(strKey))
            {
                return default(Vector3);
            }
            string[] strVecs = pValue.ToString().Split('|');
            // Exactly three parts are required: "1|2" or "1|2|3|4" return the zero vector without
            // parsing.
            if (strVecs.Length != 3)
            {
                return default(Vector3);
            }

            try
            {
                return new Vector3(float.Parse(strVecs[0]), float.Parse(strVecs[1]), float.Parse(strVecs[2]));

            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return default(Vector3);
            }
        }

        /// <summary>
        /// Brackets and double quotes are removed before splitting on commas. For example,
        /// "[1.5,2,-3]" becomes "1.5,2,-3" and gives (1.5, 2, -3), and ["1","2","3"] becomes 1,2,3.
        /// </summary>
        public static Vector3 ReadVector3FrString(string _strPos, Vector3 Default = default(Vector3))
        {
            if (string.IsNullOrEmpty(_strPos))
            {
                return Default;
            }
            string[] strVecs = _strPos.Replace("[", "").Replace("]", "").Replace("\"", "").Split(',');
            // A wrong count, such as "1,2" from a two-component vector, returns Default without
            // logging.
            if (strVecs.Length != 3)
            {
                return Default;
            }

            try
            {
                // Invariant culture keeps '.' as the decimal separator whatever the device locale,
                // matching the invariant text that WriteVector3FrString and WriteBaseVector3Array
                // produce.
                return new Vector3(float.Parse(strVecs[0], CultureInfo.InvariantCulture), float.Parse(strVecs[1], CultureInfo.InvariantCulture), float.Parse(strVecs[2], CultureInfo.InvariantCulture));

            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return Default;
            }

        }

        /// <summary>
        /// A missing key gives default(T), which is null because T is a class. Otherwise a new
        /// instance is created and fills itself from the node through its DeSerialize override.
        /// </summary>
        public static T ReadClassFrJson<T>(JsonData json, string strKey) where T : SRPropertyBase, new()
        {
            JsonData pValue = GetValue(json, strKey);
            if (pValue == null)
            {
                return default(T);
            }

            T _class = new T();
            _class.DeSerialize(pValue);
            return _class;
        }
        public static List<TInterface> ReadClassArray<T, TInterface>(JsonData json, string strKey)
            where T : SRPropertyBase, TInterface, new() where TInterface : class
        {
            // Each cast succeeds because the constraint makes T implement TInterface; the list
            // only changes its element type.
            return ReadClassArray<T>(json, strKey).ConvertAll(x => x as TInterface);
        }
        /// <summary>
        /// Never returns null. A null or empty node, a missing key or a non-array value all give an
        /// empty list.
        /// </summary>
        public static List<T> ReadClassArray<T>(JsonData json, string strKey) where T : SRPropertyBase, new()
        {
            List<T> tArray = new List<T>();
            if (json == null || JsonData.IsNullOrEmpty(json))
            {
                return tArray;
            }
            // With an empty key the node itself must be the array; a non-array node yields an
            // empty list.
            if (strKey == "")
            {
                if (json.IsArray)
                {
                    foreach (JsonData j in json)
                    {
                        T t = new T();
                        t.DeSerialize(j);
                        tArray.Add(t);
                    }
                }
            }
            else
            {
                if (!json.ContainsKey(strKey))
                {
                    return tArray;
                }
                if (json[strKey].IsArray)
                {
                    foreach (JsonData j in json[strKey])
                    {
                        T t = new T();
                        t.DeSerialize(j);
                        tArray.Add(t);
                    }
                }
            }

            return tArray;
        }

        /// <summary>
        /// Like ReadClassArray, but each element's concrete type is chosen from its own data. The
        /// string under typeKey is the Autofac key, so an element {"type":"Fire",...} with typeKey
        /// "type" resolves the T registered under "Fire". The resolved instance then deserializes
        /// the same element, including that tag.
        /// </summary>
        public static List<T> ReadClassArrayEx<T>(JsonData json, string strKey, string typeKey) where T : SRPropertyBase, new()
        {
            List<T> tArray = new List<T>();
            if (json == null || JsonData.IsNullOrEmpty(json))
            {
                return tArray;
            }
            if (strKey == "")
            {
                if (json.IsArray)
                {
                    foreach (JsonData j in json)
                    {
                        // Elements without the type key are skipped silently, so the result can be
                        // shorter than the source array.
                        if (!j.ContainsKey(typeKey))
                        {
                            continue;
                        }

                        string resKey = j[typeKey].AsString;
                        // ResolveKeyed throws when nothing is registered under resKey, and that
                        // exception is not caught here, so one unknown tag aborts the whole read.
                        T t = DependencyInjection.Container.ResolveKeyed<T>(resKey);
                        t.DeSerialize(j);
                        tArray.Add(t);
                    }
                }
            }
            else
            {
                if (!json.ContainsKey(strKey))
                {
                    return tArray;
                }
                if (json[strKey].IsArray)
                {
                    foreach (JsonData j in json[strKey])
                    {
                        if (!j.ContainsKey(typeKey))
                        {
                            continue;
                        }

                        string resKey = j[typeKey].AsString;
                        T t = DependencyInjection.Container.ResolveKeyed<T>(resKey);
                        t.DeSerialize(j);
                        tArray.Add(t);
                    }
                }
            }

            return tArray;
        }

        /// <summary>
        /// Each element must be a string in the bracketed form, which is parsed by the string
        /// overload. A null or empty node gives an empty list, and a non-array value or any
        /// exception is logged and gives null, so callers must handle both.
        /// </summary>
        public static List<Vector3> ReadBaseVector3Array(JsonData json, string strKey)
        {

            try
            {
                List<Vector3> vList = new List<Vector3>();
                if (json == null || JsonData.IsNullOrEmpty(json))
                {
                    return vList;
                }
                if (!json[strKey].IsArray)
                {
                    Debug.LogError("不是List类型的Json格式");
                    return null;
                }
                foreach (JsonData i in json[strKey])
                {
                    // An element that does not hold exactly three numbers becomes the zero vector,
                    // because the string overload's default is used instead of dropping the
                    // element.
                    Vector3 vec = ReadVector3FrString(i.AsString);
                    vList.Add(vec);
                }
                return vList;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        public static List<Vector2> ReadBaseVector2Array(JsonData json, string strKey)
        {
            return null;
        }

        /// <summary>
        /// Same contract as ReadBaseVector3Array: an empty list for a null or empty node, and null
        /// for a non-array value or any exception.
        /// </summary>
        public static List<int> ReadBaseIntArray(JsonData json, string strKey)
        {
            try
            {
                List<int> vList = new List<int>();
                if (json == null || JsonData.IsNullOrEmpty(json))
                {
                    return vList;
                }
                if (!json[strKey].IsArray)
                {
                    Debug.LogError("不是List类型的Json格式");
                    return null;
                }
                foreach (JsonData i in json[strKey])
                {
                    int vec = i.AsInt;
                    vList.Add(vec);
                }
                return vList;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Same contract as ReadBaseIntArray, with each element converted through AsUint.
        /// </summary>
        public static List<uint> ReadBaseUIntArray(JsonData json, string strKey)
        {
            try
            {
                List<uint> vList = new List<uint>();
                if (json == null || JsonData.IsNullOrEmpty(json))
                {
                    return vList;
                }
                if (!json[strKey].IsArray)
                {
                    Debug.LogError("不是List类型的Json格式");
                    return null;
                }

                foreach (JsonData i in json[strKey])
                {
                    uint vec = i.AsUint;
                    vList.Add(vec);
                }
                return vList;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }

        }

        /// <summary>
        /// Unlike the int and uint readers, a missing key gives an empty list, and there is no try
        /// block, so a conversion error propagates to the caller.
        /// </summary>
        public static List<long> ReadBaseLongArray(JsonData json, string strKey)
        {
            List<long> vList = new List<long>();
            if (json == null || JsonData.IsNullOrEmpty(json) || !json.ContainsKey(strKey))
            {
                return vList;
            }
            if (!json[strKey].IsArray)
            {
                Debug.LogError("不是List类型的Json格式");
                return null;
            }
            foreach (JsonData i in json[strKey])
            {
                long vec = i.AsLong;
                vList.Add(vec);
            }
            return vList;
        }

        /// <summary>
        /// Same contract as ReadBaseLongArray: an empty list for a missing key, null with a logged
        /// error for a non-array value.
        /// </summary>
        public static List<float> ReadBaseFloatArray(JsonData json, string strKey)
        {
            List<float> chList = new List<float>();
            if (json == null || JsonData.IsNullOrEmpty(json) || !json.ContainsKey(strKey))
            {
                return chList;
            }
            if (!json[strKey].IsArray)
            {
                Debug.LogError("不是List类型的Json格式");
                return null;
            }
            foreach (JsonData i in json[strKey])
            {
                float fch = i.AsFloat;
                chList.Add(fch);
            }
            return chList;
        }

        /// <summary>
        /// A missing key or a non-array value returns null without logging. Only a null or empty
        /// node gives an empty list.
        /// </summary>
        public static List<string> ReadBaseStringArray(JsonData json, string strKey)
        {
            List<string> chList = new List<string>();
            if (json == null || JsonData.IsNullOrEmpty(json))
            {
                return chList;
            }
            if (!json.ContainsKey(strKey) || !json[strKey].IsArray)
            {
                return null;
            }
            foreach (JsonData i in json[strKey])
            {
                string strch = i.AsString;
                chList.Add(strch);
            }
            return chList;
        }

        /// <summary>
        /// A null Value writes nothing, so any existing entry under strKey is left as it was.
        /// </summary>
        public static void WriteValue(JsonData json, string strKey, object Value)
        {
            JsonData json1;
            if (Value == null)
            {
                return;
            }
            // Property objects are serialized as nested nodes instead of being wrapped as a plain
            // value.
            if (Value is SRPropertyBase)
            {
                WriteClassToJson(json, strKey, Value as SRPropertyBase);
                return;
            }
            json1 = new JsonData(Value);
            // An empty key treats json as an array and appends. Otherwise the value is stored
            // under strKey, replacing any earlier value.
            if (string.IsNullOrEmpty(strKey))
            {
                json.Add(json1);
                return;
            }
            json[strKey] = json1;
        }
        /// <summary>
        /// 将class写入json中
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <param name="strKey"></param>
        /// <param name="objClass"></param>
        public static void WriteClassToJson<T>(JsonData json, string strKey, T objClass) where T : SRPropertyBase, new()
        {
            // A null objClass still writes an empty node, so the key is present but the object has
            // no content.
            if (string.IsNullOrEmpty(strKey))
            {
                JsonData jsond = new JsonData();
                objClass?.Serialize(jsond);
                json.Add(jsond);
            }
            else
            {
                json[strKey] = new JsonData();
                objClass?.Serialize(json[strKey]);
            }
            
        }

        /// <summary>
        /// 保存class的数组
        /// </summary>
        protected static void WriteClassArray<T>(JsonData json, string strKey, List<T> objList) where T : SRPropertyBase, new()
        {
            // An empty list writes nothing and leaves the key absent. ReadClassArray reads that
            // absence back as an empty list.
            if (objList.Count == 0)
            {
                return;
            }
            JsonData temp = new JsonData(); //List初始化必须加这个
            int max = objList.Count;
            if (max > 0)
            {
                for (int i = 0; i < max; i++)
                {
                    T p = objList[i];
                    // Null entries are skipped, so the written array can be shorter than objList.
                    if (p == null)
                    {
                        continue;
                    }
                    JsonData d = new JsonData();
                    p.Serialize(d);
                    temp.Add(d);
                }

                // With an empty key, one extra trailing element, taken from the first item's
                // GetKeyListJson, follows the serialized items, and the whole array is appended to
                // json as a single element.
                if (string.IsNullOrEmpty(strKey))
                {
                    temp.Add(objList[0].GetKeyListJson());
                    json.Add(temp);
                }
                else
                {
                    json[strKey] = temp;
                }
            }
        }

        /// <summary>
        /// Writes "[x,y,z]" in invariant culture, the form that ReadVector3FrString and its string
        /// overload read back.
        /// </summary>
        public static void WriteVector3FrString(JsonData json, string strKey, Vector3 value)
        {
            var vec = FormattableString.Invariant($"[{value.x},{value.y},{value.z}]");
            if (string.IsNullOrEmpty(strKey))
            {
                json.Add(vec);
            }
            else
            {
                json[strKey] = vec;
            }
        }

        /// <summary>
        /// Writes the pipe-separated form read by ReadVector3FromString. It is built by plain
        /// string concatenation, not through FormattableString.Invariant.
        /// </summary>
        public static void WriteVector3FromString(JsonData json, string strKey, Vector3 value)
        {
            var vec = "" + value.x + "|"+ value.y + "|"+ value.z;
            if (string.IsNullOrEmpty(strKey))
            {
                json.Add(vec);
            }
            else
            {
                json[strKey] = vec;
            }
        }

        /// <summary>
        /// A null list writes nothing, but an empty list still replaces any existing entry under
        /// strKey with a fresh node. Null items are skipped.
        /// </summary>
        protected static void WriteBaseArray<T>(JsonData json, string strKey, List<T> objList)
        {
            if (objList == null)
            {
                return;
            }
            json[strKey] = new JsonData();
            int max = objList.Count;
            for (int i = 0; i < max; i++)
            {
                T p = objList[i];
                if (p == null)
                {
                    continue;
                }
                json[strKey].Add(p);
            }
        }

        /// <summary>
        /// Each vector is stored as a string element "[x,y,z]" in invariant culture, matching what
        /// ReadBaseVector3Array reads back through AsString.
        /// </summary>
        protected static void WriteBaseVector3Array(JsonData json, string strKey, List<Vector3> vList)
        {
            json[strKey] = new JsonData();
            foreach (Vector3 v in vList)
            {
                string pos = FormattableString.Invariant($"[{v.x},{v.y},{v.z}]");
                json[strKey].Add(pos);
            }
        }

        /// <summary>
        /// Stores each vector as the string "[x,y]" in invariant culture.
        /// </summary>
        protected static void WriteBaseVector2Array(JsonData json, string strKey, List<Vector2> vList)
        {
            json[strKey] = new JsonData();
            foreach (Vector2 v in vList)
            {
                string pos = FormattableString.Invariant($"[{v.x},{v.y}]");
                json[strKey].Add(pos);
            }
        }

        /// <summary>
        /// Called only by WriteClassArray when the key is empty, on the list's first item, to
        /// produce the extra trailing element. The base version contributes an empty node, and
        /// subclasses may override it.
        /// </summary>
        protected virtual JsonData GetKeyListJson()
        {
            return new JsonData();
        }
    }
}
