/*
 * Persisted state of the collider component: a version string, an integer flag and the list of
 * collider nodes, written to and read from JSON. Serialize first drops from the live list every
 * node not flagged IsHaveModify. Unflagged nodes are therefore neither stored nor kept in memory
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace PelmeLix
{
    public class ColliderComponentProperty : SRComponentProperty<IColliderComponent>
    {
        public string Version { get; set; }
        public int BlInitTreeStruct { get; set; }

        public List<ColliderNode> ColliderNodeList { get; set; }

        public ColliderComponentProperty()
        {
            Version = "v0.2";
            BlInitTreeStruct = 0;
            ColliderNodeList = new List<ColliderNode>();
        }

        //service
        public override void Serialize(LitJson.JsonData json)
        {
            //去除未修改的节点
            ExcludeUnmodifiedNode();

            WriteValue(json, "Version", Version);
            WriteValue(json, "BlInitTreeStruct", BlInitTreeStruct);
            WriteClassArray(json, "ColliderNodeList", ColliderNodeList);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            // A null object leaves the current values untouched.
            if (json == null)
            {
                return;
            }

            BlInitTreeStruct = ReadInteger(json, "BlInitTreeStruct");
            ColliderNodeList = ReadClassArray<ColliderNode>(json, "ColliderNodeList");
        }

        /// <summary>
        /// Builds a new list rather than removing in place. Code still holding the old list keeps
        /// every node, while ColliderNodeList itself loses the unflagged ones.
        /// </summary>
        private void ExcludeUnmodifiedNode()
        {
            List<ColliderNode> colliderNodeList = new List<ColliderNode>();
            foreach (var node in ColliderNodeList)
            {
                if (node.IsHaveModify)
                {
                    colliderNodeList.Add(node);
                }
            }

            ColliderNodeList = colliderNodeList;
        }

        /// <summary>
        /// Clears the existing list instance, so ColliderComponent, which reads it through
        /// ColliderData, sees it empty too.
        /// </summary>
        public void Reset()
        {
            Version = "";
            BlInitTreeStruct = 0;
            ColliderNodeList.Clear();
        }
    }
}
