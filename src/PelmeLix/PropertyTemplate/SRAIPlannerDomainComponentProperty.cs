/*
 * JSON shapes for planner domains. The component property holds domains, each domain holds named
 * traits, and each trait holds typed properties. Each level writes its own fields and hands its
 * nested list to the next level. The domain component reads this tree in Active to build the
 * planner's domains.
 */
using System.Collections.Generic;
using LitJson;
using SRAIPlanner;

namespace PelmeLix {
    /// <summary>
    /// SRAIPlanner Domain组件属性
    /// </summary>
    public class SRAIPlannerDomainComponentProperty : SRComponentProperty<ISRAIPlannerDomainComponent>
    {
        /// <summary>
        /// Domain
        /// </summary>
        public  List<SRAIDomainData> ListDomain { get; set; } = new List<SRAIDomainData>();

        public string Version = "0.2";

        /// <summary>
        /// 编辑器的数据，启动主程序时不会加载
        /// </summary>
        public string PlannerInfo { get; set; }

        /// <summary>
        /// Only Version and the domain list are handled; PlannerInfo is left out in both
        /// directions.
        /// </summary>
        public override void DeSerialize(JsonData json)
        {
	        string version = ReadString(json, "Version", "");
	        
            // Domains are stored under the key ListTrait, not ListDomain. Serialize uses the same
            // key, so files round-trip, but renaming the key on one side alone loses the domain
            // list.
            ListDomain = ReadClassArray<SRAIDomainData>(json, "ListTrait");
        }

        public override void Serialize(JsonData json)
        {
	        WriteValue(json, "Version", Version);
	        
            WriteClassArray<SRAIDomainData>(json, "ListTrait", ListDomain);
        }
    }

    /// <summary>
    /// SRAIPlannerDomain的Json抽象结构
    /// </summary>
    public class SRAIDomainData : SRPropertyBase
    {
        /// <summary>
        /// Domain的名字
        /// </summary>
        public string Name = "";

        /// <summary>
        /// 特性列表
        /// </summary>
        public List<SRAITraitData> TraitData = new List<SRAITraitData>();

        public override void DeSerialize(JsonData json)
        {
            Name = ReadString(json, "Name", "");
            TraitData = ReadClassArray<SRAITraitData>(json, "TraitData");
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "Name", Name);
            WriteClassArray<SRAITraitData>(json, "TraitData", TraitData);
        }
    }

    /// <summary>
    /// SRAIPlannerDomain中Trait属性的Json抽象结构
    /// </summary>
    public class SRAITraitData : SRPropertyBase
    {
        /// <summary>
        /// Trait名字
        /// </summary>
        public string Name = "";

        /// <summary>
        /// 属性列表
        /// </summary>
        public List<SRTraitProperty> ListTraitProperty = new List<SRTraitProperty>();

        public override void DeSerialize(JsonData json)
        {
            Name = ReadString(json, "Name", "");
            ListTraitProperty = ReadClassArray<SRTraitProperty>(json, "ListTraitProperty");
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "Name", Name);
            WriteClassArray<SRTraitProperty>(json, "ListTraitProperty", ListTraitProperty);
        }
    }
}
