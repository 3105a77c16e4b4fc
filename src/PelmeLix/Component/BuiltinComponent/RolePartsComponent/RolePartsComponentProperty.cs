/*
 * Defines the persisted data for the role-parts component and its JSON round trip through
 * LitJson's JsonData. The component-level property hands both directions to a single info object.
 * That object writes a fixed version string, the group, binding and part-name lists and the
 * auto-play settings, and reads them back under the same keys. Each list entry type writes and
 * reads its own string fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using LitJson;

namespace PelmeLix
{
    public class RolePartsComponentProperty : SRComponentProperty<IRolePartsComponent>
    {
        public RolePartsInfoProperty RolePartsProperty { get; set; } = new RolePartsInfoProperty();

        public override void Serialize(JsonData data)
        {
            RolePartsProperty.Serialize(data);
        }

        /// <summary>
        /// Hands the owning component down before reading; null content leaves the existing data
        /// untouched.
        /// </summary>
        public override void DeSerialize(JsonData content)
        {
            if (content is null) return;
            RolePartsProperty.Component = this.Component;
            RolePartsProperty.DeSerialize(content);
        }
    }

    public class RolePartsInfoProperty : SRPropertyBase
    {
        private const string VERSION = "0.2";
        /// <summary>
        /// Always reports the constant. Assignments are discarded and DeSerialize never reads the
        /// key, so any saved data is written again with this version.
        /// </summary>
        public string Version { get { return VERSION; } set { } }
        public IRolePartsComponent Component { get; set; }
        public List<SRRolePartsGroupList> RolePartsGroupInfo { get; set; } = new List<SRRolePartsGroupList>();
        public List<SRRolePartBindActionData> RolePartsBindData { get; set; } = new List<SRRolePartBindActionData> ();
        public List<SRRolePartName> RolePartsName { get; set; } = new List<SRRolePartName>();
        public SRRolePartsAutoPlay RolePartsPlay { get; set; } = new SRRolePartsAutoPlay();
        /// <summary>
        /// A null list is skipped, which leaves its key out of the JSON; RolePartsPlay is always
        /// written.
        /// </summary>
        public override void Serialize(JsonData data)
        {
            WriteValue(data, "Version", VERSION);
            if (RolePartsGroupInfo is not null)
            {
                WriteClassArray(data, "RolePartsGroupInfo", RolePartsGroupInfo);
            }
            if (RolePartsBindData is not null)
            {
                WriteClassArray(data, "RolePartsBindData", RolePartsBindData);
            }
            if (RolePartsName is not null)
            {
                WriteClassArray(data, "RolePartsName", RolePartsName);
            }

            WriteClassToJson(data, "RolePartsPlay", RolePartsPlay);
        }

        /// <summary>
        /// Replaces all four members with whatever the reader returns for each key; null content
        /// keeps the current values. Component is not set here.
        /// </summary>
        public override void DeSerialize(JsonData content)
        {
            if (content is null) return;
            RolePartsGroupInfo = ReadClassArray<SRRolePartsGroupList>(content, "RolePartsGroupInfo");
            RolePartsBindData = ReadClassArray<SRRolePartBindActionData>(content, "RolePartsBindData");
            RolePartsName = ReadClassArray<SRRolePartName>(content, "RolePartsName");
            RolePartsPlay = ReadClassFrJson<SRRolePartsAutoPlay>(content, "RolePartsPlay");
        }
    }

    public class SRRolePartsGroupList : SRPropertyBase
    {
        public string RolePartGroupName { get; set; }
        /// <summary>
        /// Member part names; the component resolves them through RolePartsName at runtime.
        /// </summary>
        public List<string> RolePartItem { get; set; } = new List<string>();
        public IRolePartsComponent RolePartComponent;

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "RolePartGroupName", RolePartGroupName);
            if (RolePartItem is not null)
            {
                WriteBaseArray(json, "RolePartItem", RolePartItem);
            }
        }

        public override void DeSerialize(JsonData json)
        {
            RolePartGroupName = ReadString(json, "RolePartGroupName");
            // A missing array becomes an empty list, so the component can walk it without a null
            // check.
            RolePartItem = ReadBaseStringArray(json, "RolePartItem") ?? new List<string>();
        }
    }

    public class SRRolePartBindActionData : SRPropertyBase
    {
        public string SlotObjName { get; set; } 
        public string SlotBindObjName { get; set; } 
        public string SlotName { get; set; } 
        public string SlotBindName { get; set; } 
        public IRolePartsComponent RolePartComponent;
        public override void Serialize(JsonData json)
        {
            WriteValue(json, "SlotObjName", SlotObjName);
            WriteValue(json, "SlotBindObjName", SlotBindObjName);
            WriteValue(json, "SlotName", SlotName);
            WriteValue(json, "SlotBindName", SlotBindName);
        }

        public override void DeSerialize(JsonData json)
        {
            SlotObjName = ReadString(json, "SlotObjName");
            SlotBindObjName = ReadString(json, "SlotBindObjName");
            SlotName = ReadString(json, "SlotName");
            SlotBindName = ReadString(json, "SlotBindName");
        }
    }

    public class SRRolePartName : SRPropertyBase
    {
        /// <summary>
        /// The component resolves this guid to an agent, and RefreshGUID may rewrite it after
        /// loading.
        /// </summary>
        public string SceneGuid { get; set; }
        public string RolePartName { get; set; }
        public IRolePartsComponent RolePartComponent;
        public override void Serialize(JsonData json)
        {
            WriteValue(json, "SceneGuid", SceneGuid);
            WriteValue(json, "RolePartName", RolePartName);
        }

        public override void DeSerialize(JsonData json)
        {
            SceneGuid = ReadString(json, "SceneGuid");
            RolePartName = ReadString(json, "RolePartName");
        }
    }
}
