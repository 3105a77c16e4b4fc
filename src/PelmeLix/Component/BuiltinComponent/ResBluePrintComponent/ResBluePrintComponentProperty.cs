/*
 * Persists the blueprint component's saved entries. Serialize writes a Version key, asks the
 * owning component to refresh each entry's Content from its live manager, then writes
 * BluePrintInfo, which stores the entry list in the same JSON object.
 */
using System.Collections.Generic;

using LitJson;

namespace PelmeLix {
    using ResBluePrint;
    public class ResBluePrintComponentProperty : SRComponentProperty<IResBluePrintComponent>
    {
        private string _version = "0.2";
        public BluePrintInfo bpInfo { get; set; } = new BluePrintInfo();
        public IResBluePrintComponent com;

        public override void Serialize(JsonData json)
        {


            WriteValue(json, "Version", _version);
            // com is assigned by ResBluePrintComponent.Init, which must have run before any save.
            com.SerializerBPManager();
            bpInfo.Serialize(json);
        }

        public override void DeSerialize(JsonData json)
        {
            // A null json is logged and leaves bpInfo as it was.
            if (json == null)
            {
                DebugUtil.Log("json 为空");
                
                return;
            }

            bpInfo.DeSerialize(json);
        }
    }

    [System.Serializable]
    public class BluePrintInfo : SRPropertyBase
    {
        //预留key
        public string defaultBlueManager;
        public List<BluePrintData> bpManagerRefenceId = new List<BluePrintData>();

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "defaultBlueManager", defaultBlueManager);
            WriteClassArray(json, "bpManagerRefenceId", bpManagerRefenceId);
        }

        public override void DeSerialize(JsonData json)
        {
            defaultBlueManager = ReadString(json, "defaultBlueManager");
            // The list is replaced by a new one read from JSON, not merged with the existing
            // entries.
            bpManagerRefenceId = ReadClassArray<BluePrintData>(json, "bpManagerRefenceId");
        }
    }
}
