/*
 * Normalizes values in a BPNodeData after JSON deserialization. The value field and each non-null
 * element of the input and output arrays are passed through the single-value ConvertDataValue
 * overload. The helpers narrow Json.NET's long and double to int and float. They rebuild JObjects
 * tagged with a Unity type name as Vector2, Vector3, Color or Quaternion. They turn untagged
 * JObjects into HashList maps. They parse text forms of vectors, colors and boxed numbers back
 * into those values.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ResBluePrint
{
    partial class BPTypeConverter
    {
        /// <summary>
        /// Each of the three fields is converted only when it is non-null. The arrays are rewritten
        /// in place and then assigned back.
        /// </summary>
        public static void ConvertDataValue(BPNodeData data)
        {
            if(data.value != null)
            {
                data.value = ConvertDataValue(data.value);
            }
            if(data.inputParams!= null)
            {
                data.inputParams = ConvertDataObjects(data.inputParams);
            }
            if (data.outputParams != null)
            {
                data.outputParams = ConvertDataObjects(data.outputParams);
            }
        }

        private static object[] ConvertDataObjects(object[] valueParams)
        {
            // Null elements stay null. Every other element is replaced by its converted form.
            for(int i = 0; i<valueParams.Length; i++)
            {
                if (valueParams[i] != null)
                {
                   valueParams[i] = ConvertDataValue(valueParams[i]);
                }
            }
            return valueParams;
        }

        private static object ConvertDataType(object value)
        {
            // Json.NET reads untyped integers as long and reals as double, and these are narrowed
            // to int and float. A long outside the int range makes Convert.ToInt32 throw an
            // OverflowException.
            if (value != null && value.GetType() == typeof(long))
            {
                value = Convert.ToInt32(value);
                return value;
            }
            if (value != null && value.GetType() == typeof(double))
            {
                value = Convert.ToSingle(value);
                return value;
            }

            if (value != null && value.GetType() == typeof(JObject))
            {
                JObject jObject = value as JObject;
                // An empty JSON object becomes an empty string rather than an empty JObject.
                if (value.ToString().CompareTo("{}") == 0)
                {
                    value = "";
                    return value;
                }
                // The "Type" field names the Unity struct to rebuild. A name that none of the four
                // checks matches leaves the JObject unchanged.
                if (jObject["Type"] != null)
                {
                    string type = jObject["Type"].ToString();
                    if (type == "UnityEngine.Vector2")
                    {
                        value = Object2Vector2(jObject);
                    }

                    if (type == "UnityEngine.Vector3")
                    {
                        value = Object2Vector3(jObject);
                    }
                    if (type == "UnityEngine.Color")
                    {
                        value = jObject.ToObject<Color>();
                    }
                    if (type == "UnityEngine.Quaternion")
                    {
                        value = jObject.ToObject<Quaternion>();
                    }

                }
                else
                {
                    // Without a "Type" field, the object is read as a key/value map, and each key
                    // and value goes through ConvertType. The JObject is kept only when nothing
                    // was added.
                    HashList list = new HashList();
                    Dictionary<object, object> dict = jObject.ToObject<Dictionary<object, object>>();
                    foreach (KeyValuePair<object, object> item in dict)
                    {
                        list.Add(ConvertType(item.Key), ConvertType(item.Value));
                    }
                    if (list.Count != 0)
                    {
                        value = list;
                    }
                }
            }
            return value;
        }


        //xyz转化为vector2
        private static Vector2 Object2Vector2(JObject value)
        {
            // Reads the "X" and "Y" fields as text and parses them as floats. Both fields must
            // exist, because a missing one makes ToString throw on null.
            Vector2 vector = new Vector2();
            string x = value["X"].ToString();
            string y = value["Y"].ToString();
            vector.x = Convert.ToSingle(x);
            vector.y = Convert.ToSingle(y);
            return vector;
        }

        //xyz转化为vector3
        private static Vector3 Object2Vector3(JObject value)
        {
            // Same as the Vector2 case, with the "Z" field also required.
            Vector3 vector = new Vector3();
            string x = value["X"].ToString();
            string y = value["Y"].ToString();
            string z = value["Z"].ToString();
            vector.x = Convert.ToSingle(x);
            vector.y = Convert.ToSingle(y);
            vector.z = Convert.ToSingle(z);
            return vector;
        }

        //对是unity基础类型的json反序列化物所得数据进行简易转换
        private static object ConvertType(object value)
        {
            // Numbers and tagged JObjects are handled as in ConvertDataType. Here, though, an
            // untagged JObject is returned unchanged, and strings get further parsing below.
            if (value != null && value.GetType() == typeof(long))
            {
                value = Convert.ToInt32(value);
                return value;
            }
            if (value != null && value.GetType() == typeof (double))
            {
                value = Convert.ToSingle(value);
                return value;
            }

            if (value != null &&  value.GetType()==typeof(JObject))
            {
                JObject jObject=value as JObject;
                if (jObject["Type"] != null)
                {
                    string type = jObject["Type"].ToString();
                    if (type == "UnityEngine.Vector2")
                    {
                        value = Object2Vector2(jObject);
                    }

                    if (type == "UnityEngine.Vector3")
                    {
                        value = Object2Vector3(jObject);
                    }
                    if (type == "UnityEngine.Color")
                    {
                        value = jObject.ToObject<Color>();
                    }
                    if (type == "UnityEngine.Quaternion")
                    {
                        value = jObject.ToObject<Quaternion>();
                    }
                   
                }
            }
       
            // Strings are matched against the parenthesised text form of Unity vectors. For
            // example, "(1.5,2)" starts with "(", ends with ")" at maxIndex 6 and has a comma.
            // Trimming gives "1.5,2", which splits into two parts that parse, so it becomes
            // Vector2(1.5, 2). Three parts give a Vector3. If any part fails float.TryParse, the
            // string is kept.
            if (value != null && value.GetType() ==typeof (string))
            {
                string str=value as string;
                int maxIndex = str.Length - 1;
                if (str.IndexOf("(") == 0 && str.LastIndexOf(")") == maxIndex&&str.Contains(","))
                {
                    str = str.TrimStart(new char[] { '(' });
                    str = str.TrimEnd(new char[] { ')' });
                    string[] strParams = str.Split(new char[] { ',' });
                    if (strParams.Length == 2 && strParams.All(x => float.TryParse(x, out _)))
                    {
                        value = new Vector2(Convert.ToSingle(strParams[0]), Convert.ToSingle(strParams[1]));
                    }
                    if (strParams.Length == 3 && strParams.All(x => float.TryParse(x, out _)))
                    {
                        value = new Vector3(Convert.ToSingle(strParams[0]), Convert.ToSingle(strParams[1]), Convert.ToSingle(strParams[2]));
                    }
                }
                // This branch handles the color text form. For example, "RGBA(1, 0, 0, 1)" loses
                // the prefix and the closing bracket, then splits into four parts and becomes
                // Color(1, 0, 0, 1). Any other part count leaves the string as it is.
                if (str.StartsWith("RGBA(") && str.LastIndexOf(")")== maxIndex && str.Contains(","))
                {
                    str = str.Replace("RGBA(","");
                    str = str.TrimEnd(new char[] { ')' });
                    string[] strParams = str.Split(new char[] { ',' });
                    if (strParams.Length == 4)
                    {
                        value = new Color(Convert.ToSingle(strParams[0]), Convert.ToSingle(strParams[1]), Convert.ToSingle(strParams[2]), Convert.ToSingle(strParams[3]));

                    }
                }

                // This branch reads a boxed-number record. For example, "{ Type = System.Int32, V
                // = 7 }" is reduced to "Int32, V = 7 ". Splitting on ',' gives "Int32" and " V = 7
                // ". Splitting the second part on '=' gives " 7 ", which Convert.ToInt32 parses as
                // 7. Only Single and Int32 are converted.
                if (str.StartsWith("{ Type = System.")&& str.Contains("V") && str.Contains("}"))
                {
                    str = str.Replace("{ Type = System.", "");
                    str = str.Replace("}", "");
                    string[] strParams = str.Split(new char[] { ',' });
                    string[] strParams1 = strParams[1].Split(new char[] { '=' });
                    if (strParams[0].CompareTo("Single") == 0 && strParams1.Length == 2)
                    {
                        value = Convert.ToSingle(strParams1[1]);
                    }
                    if (strParams[0].CompareTo("Int32") == 0 && strParams1.Length == 2)
                    {
                        value = Convert.ToInt32(strParams1[1]);
                    }
                }


        }
            return value;
        }
    }

}
