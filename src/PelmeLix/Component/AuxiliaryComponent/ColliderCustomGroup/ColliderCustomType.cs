/*
 * Two serializable records for named collider groups. A group holds a name and a list of node
 * paths. Each path entry persists only its path string, while its Transform exists in memory only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    [System.Serializable]
    public class ColliderCustomType : SRPropertyBase, System.ICloneable
    {
        /// <summary>
        /// 名字
        /// </summary>
        public string CustomName { get; set; }
        /// <summary>
        /// NodePath节点路径
        /// </summary>
        public List<NodePathInfo> NodePathList { get; set; }

        public override void Serialize(LitJson.JsonData json)
        {
            // These keys must match those read in DeSerialize, since both sides key the JSON by
            // nameof.
            WriteClassArray(json, nameof(NodePathList), NodePathList);
            WriteValue(json, nameof(CustomName), CustomName);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            NodePathList = ReadClassArray<NodePathInfo>(json, nameof(NodePathList));
            CustomName = ReadString(json, nameof(CustomName), "");
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same NodePathList instance and
        /// changes to the list through either copy affect both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [System.Serializable]
    public class NodePathInfo : SRPropertyBase, System.ICloneable
    {
        public string NodePath { get; set; }

        public Transform Node { get; set; }

        public override void Serialize(LitJson.JsonData json)
        {
            WriteValue(json, nameof(NodePath), NodePath);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            NodePath = ReadString(json, nameof(NodePath), "");
        }
        
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
