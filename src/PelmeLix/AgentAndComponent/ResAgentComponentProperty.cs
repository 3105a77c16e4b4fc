/*
 * Saves an agent's layer settings, an identifier string and a scene node type to JSON and restores
 * them. ResAgentComponentProperty holds one ResAgentObjData and passes Serialize and DeSerialize
 * on to it, and does nothing if that object has been set to null. The layer number is written and
 * read only when IsSetLayer is true, so it is read after that flag.
 */
using System;
using LitJson;
using UnityEngine;
using ResBluePrint;
namespace PelmeLix
{
    /// <summary>
    /// res服务化组件
    /// </summary>
    public class ResAgentComponentProperty : SRPropertyBase
    {
        /// <summary>
        /// Agent对象参数
        /// </summary>
        public ResAgentObjData AgentObjData
        {
            get;
            set;
        } = new ResAgentObjData();

        public override void Serialize(JsonData json)
        {
            if (AgentObjData != null)
            {
                AgentObjData.Serialize(json);
            }
        }

        public override void DeSerialize(JsonData json)
        {
            if (AgentObjData != null)
            {
                AgentObjData.DeSerialize(json);
            }
        }
    }

    [Serializable]
    public class ResAgentObjData : SRPropertyBase
    {
        public bool IsSetLayer;
        public bool ChangeChildrenLayer;
        public int Layer;
        public string Guid;
        /// <summary>
        /// -1 is both the initial value and the fallback DeSerialize uses when the key is missing.
        /// </summary>
        public int SceneNodeType = -1;

        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(IsSetLayer), this.IsSetLayer);
            WriteValue(json, nameof(ChangeChildrenLayer), this.ChangeChildrenLayer);
            // When IsSetLayer is false no "Layer" key is written, whatever value Layer holds.
            if (IsSetLayer)
            {
                WriteValue(json, nameof(Layer), this.Layer);
            }
            WriteValue(json, nameof(Guid), this.Guid);
            WriteValue(json, nameof(SceneNodeType), this.SceneNodeType);
        }

        public override void DeSerialize(JsonData json)
        {
            this.IsSetLayer = ReadBoolean(json, nameof(IsSetLayer), false);
            this.ChangeChildrenLayer = ReadBoolean(json, nameof(ChangeChildrenLayer), false);
            // This relies on IsSetLayer having been read just above; if the flag is false, Layer
            // keeps its current value instead of being reset.
            if (IsSetLayer)
            {
                this.Layer = ReadInteger(json, nameof(Layer), 0);
            }
            this.Guid = ReadString(json, nameof(Guid), "");
            this.SceneNodeType = ReadInteger(json, nameof(SceneNodeType), -1);
        }
    }
}
