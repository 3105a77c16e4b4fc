/*
 * Record of one object in an agent's tree and the colliders stored for it. Only the path, the
 * modified flag and the collider list go to JSON. ColliderComponent fills in AgentObj, SlotObj and
 * TransformName again at load time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    [System.Serializable]
    public class ColliderNode : SRPropertyBase, ICloneable
    {
        public bool IsHaveModify { get; set; }
        public string PathToAgent { get; set; }
        public GameObject AgentObj { get; set; }
        public GameObject SlotObj { get; set; }

        public string TransformName { get; set; }

        public List<ColliderInfo> ColliderInfoBaseList { get; set; }

        public ColliderNode()
        {
        }

        public ColliderNode(GameObject _agentObj, GameObject _colliderBindObj, List<ColliderInfo> _colliderInfoBaseList)
        {
            AgentObj = _agentObj;
            SlotObj = _colliderBindObj;
            TransformName = _colliderBindObj.name;
            ColliderInfoBaseList = _colliderInfoBaseList;
        }

        //service
        public override void Serialize(LitJson.JsonData json)
        {
            // An unflagged node writes nothing, even when an array includes it.
            if (!IsHaveModify)
            {
                return;
            }

            SetColliderPath();
            WriteValue(json, "ColliderPath", PathToAgent);
            WriteValue(json, "IsHaveModify", IsHaveModify);
            WriteClassArray(json, "ColliderInfoList", ColliderInfoBaseList);
        }

        public override void DeSerialize(LitJson.JsonData json)
        {
            // A missing path reads as an empty string rather than null.
            PathToAgent = ReadString(json, "ColliderPath", "");
            IsHaveModify = ReadBoolean(json, "IsHaveModify");
            ColliderInfoBaseList = ReadClassArray<ColliderInfo>(json, "ColliderInfoList");
        }

        /// <summary>
        /// Walks parents up from SlotObj to AgentObj and joins the names in reverse with slashes.
        /// Example: Agent, Body, Arm with SlotObj Arm gives Body/Arm; SlotObj equal to the agent
        /// gives an empty string.
        /// </summary>
        private void SetColliderPath()
        {
            PathToAgent = "";
            var pathArray = new List<string>();
            var path = SlotObj?.transform;
            while (path != AgentObj?.transform && path != null)
            {
                pathArray.Add(path.name);
                path = path.parent;
            }

            for (var i = pathArray.Count - 1; i >= 0; i--)
            {
                if (i != 0)
                {
                    PathToAgent += pathArray[i] + "/";
                }
                else
                {
                    PathToAgent += pathArray[i];
                }
            }
        }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the same collider list and GameObject
        /// references.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
