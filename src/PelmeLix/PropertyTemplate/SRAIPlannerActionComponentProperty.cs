/*
 * Serializable configuration for the action component: ordinary actions, termination actions and
 * scan action names, each stored under a JSON key equal to its member name. PlannerActionInfo is
 * handled by neither method, so it does not survive a save and load through them.
 */
using System;
using System.Collections.Generic;
using LitJson;
using SRAIPlanner;

namespace PelmeLix {
    public class SRAIPlannerActionComponentProperty : SRComponentProperty<ISRAIPlannerActionComponent>
    {
        public string Version = "0.2";
        
        /// <summary>
        /// Action集合
        /// </summary>
        public List<SRActionData> ListSRActionData { get; set; } = new List<SRActionData>();

        /// <summary>
        /// 收尾Action集合
        /// </summary>
        public List<SRActionData> ListSRTerminalActionData { get; set; } = new List<SRActionData>();

        /// <summary>
        /// 扫描的Action名字
        /// </summary>
        public  List<string> ListScanActionPer = new List<string>();

        /// <summary>
        /// 编辑器数据,启动的时候不会序列化该属性的
        /// </summary>
        public string PlannerActionInfo { get; set; }

        public override void DeSerialize(JsonData json)
        {
	        string version = ReadString(json, "Version", "");

            // Deserializing replaces each list with what ReadClassArray returns instead of
            // appending to the existing lists.
            ListSRActionData = ReadClassArray<SRActionData>(json, "ListSRActionData");
            ListSRTerminalActionData = ReadClassArray<SRActionData>(json, "ListSRTerminalActionData");
            ListScanActionPer = ReadBaseStringArray(json, "ListScanActionPer");
        }

        public override void Serialize(JsonData json)
        {
	        // The current Version value is written regardless of which version was loaded.
	        WriteValue(json, "Version", Version);
	        
            WriteClassArray(json, "ListSRActionData", ListSRActionData);
            WriteClassArray(json, "ListSRTerminalActionData", ListSRTerminalActionData);
            WriteBaseArray(json, "ListScanActionPer", ListScanActionPer);
        }
    }
}
