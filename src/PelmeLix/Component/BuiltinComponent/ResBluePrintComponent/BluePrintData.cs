using LitJson;
using System;


namespace PelmeLix
{
    /// <summary>
    /// 蓝图数据类
    /// </summary>
    [Serializable]
    public class BluePrintData : SRPropertyBase
    {
        /// <summary>
        /// 蓝图Id
        /// </summary>
        public string id;

        /// <summary>
        /// 蓝图节点信息, Xml格式
        /// </summary>
        public string Content;

        public BluePrintData() { }

        /// <summary>
        /// 构造函数，传入Id初始化。
        /// </summary>
        /// <param name="id"></param>
        public BluePrintData(string id)
        {
            // Content stays null until assigned or deserialized.
            this.id = id;
        }

        /// <summary>
        /// 将属性值序列化为Json数据。
        /// </summary>
        /// <param name="json"></param>
        public override void Serialize(JsonData json)
        {
            // Keys must match those read in DeSerialize, or the round trip loses values.
            json["id"] = id;
            json["Content"] = Content;
        }

        /// <summary>
        /// 从Json数据反序列化到属性值。
        /// </summary>
        /// <param name="json"></param>
        public override void DeSerialize(JsonData json)
        {
            // Reads the keys Serialize writes and overwrites both fields.
            this.id = json["id"].AsString;
            this.Content = json["Content"].AsString;
        }
    }
}
