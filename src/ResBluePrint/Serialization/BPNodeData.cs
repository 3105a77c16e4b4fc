/*
 * Holds one blueprint node in the form that is written to and read from JSON and the older XML
 * format: identity, type, method ID, parameter and value payloads, the link to the next node,
 * editor position, fold and child layout, and the client or server context. The public fields and
 * the parameterless constructor serve both Newtonsoft.Json and XmlSerializer.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// BPManager中的节点集合序列化
    /// </summary>
    public class BPNodeData
    {

        [JsonProperty("nodeID")]
        public string nodeID;
        [JsonProperty("type")]
        public BluePrintType type;//蓝图节点类
        /// <summary>
        /// The JSON key is spelled exactly as stored, so changing this attribute would stop
        /// existing saved data from filling the field.
        /// </summary>
        [JsonProperty("mehtodID")]
        public string mehtodID;//函数方法ID
        /// <summary>
        /// Items are declared as object, so BPJsonTool's integer converter turns numbers into int
        /// or float here.
        /// </summary>
        [JsonProperty("inputParams")]
        public object[] inputParams;//参数1
        [JsonProperty("outputParams")]
        public object[] outputParams;//参数2
        [JsonProperty("value")]
        public object value;//数据类型数据
        [JsonProperty("valueName")]
        /// <summary>
        /// 获取字节类型的数值的名字
        /// </summary>
        public string valueName;
        [JsonProperty("nextNodeID")]
        public string nextNodeID;//后续节点
        [JsonProperty("anchoredPosition")]
        public Vector2 anchoredPosition;//编辑器位置 
        [JsonProperty("FoldName")]
        public string FoldName;
        [JsonProperty("ChildNodeID")]
        public List<string> ChildNodeID;
        [JsonProperty("ChildOffsPos")]
        public List<Vector2> ChildOffsPos;
        [JsonProperty("context")]
        public BPContextType context;//运行端类型

        [JsonConstructor]
        public BPNodeData()
        {
        }
    }
}
