/*
 * Helpers that turn objects into strings and back, either as JSON through LitJson or as
 * Base64-encoded BinaryFormatter bytes. The JSON paths catch errors, log them and return null or
 * default instead of throwing. The binary paths return null for null or empty input and let other
 * exceptions pass to the caller. GetDataVersion pulls the top-level Version entry from a JSON
 * text, the key that SolidInfo.Serialize writes.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;

namespace PelmeLix
{
    public static class SerializationUtils
    {
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetSerializationString(object data)
        {
            string jsonData="";
            try
            {
                jsonData = JsonMapper.ToJson(data);
            }
            catch (Exception e)
            {
                DebugUtil.Log("序列化失败"+e.Message,"red");
                // A failed conversion yields null, not the empty string the variable started with,
                // so callers can tell failure apart from empty output.
                jsonData = null;
            }

            return jsonData;
        }

        /// <summary>
        /// 把Json字符串反序列化成具体的对象
        /// </summary>
        public static T GetUnSerializationObj<T>(string jsonStr) where T : new()
        {
            if (string.IsNullOrEmpty(jsonStr))
            {
                DebugUtil.LogWarning("反序列化的字符串不能为NULL或者为空","#72ddddff");
                // For a reference T this is null, so callers get the same result for empty input
                // as for a parse failure.
                return default;
            }
            
            T t;
            try
            {
                t = JsonMapper.ToObject<T>(jsonStr);
            }
            catch (Exception e)
            {
                DebugUtil.Log("反序列化失败"+e.Message,"red");
                return default;
            }

            return t;
        }

        /// <summary>
        /// 二进制取消序列化
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static object BinaryUnSerialization(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }
            // Input must be valid Base64; Convert.FromBase64String throws otherwise, and nothing
            // here catches it.
            MemoryStream stream = new MemoryStream(Convert.FromBase64String(data));
            BinaryFormatter binary=new BinaryFormatter();
            object ob = binary.Deserialize(stream);
            stream.Close();
            return ob;
        }

        /// <summary>
        /// 二进制序列化
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string BinarySerialization(object data)
        {
            if (data==null)
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            BinaryFormatter binary=new BinaryFormatter();
            binary.Serialize(stream,data);
            // ToArray copies the written bytes out before the stream is closed.
            byte[] bs = stream.ToArray();
            string str = Convert.ToBase64String(bs);
            stream.Close();
            return str;
        }
        
        /// <summary>
        /// 获取数据版本
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string GetDataVersion(string content)
        {
            try
            {
                JsonData jsonData = JsonMapper.ToObject(content);
                
                if (jsonData==null)
                {
                    return null;
                }
                
                // A missing key gives null, so a JSON object without Version is reported the same
                // way as one that failed to parse.
                return jsonData.ContainsKey("Version")? jsonData["Version"].AsString: null;
            }
            catch (Exception e)
            {
                DebugUtil.LogWarning("获取数据版本出错"+e.Message,"#72ddddff");
                return null;
            }
        }
    }
}
