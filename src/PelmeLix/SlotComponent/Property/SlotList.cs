/*
 * Saved data of a slot component: the slot records and the bind point records, written and read as
 * two JSON arrays under fixed keys.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// 插槽组件保存数据（插槽、绑定点）
    /// </summary>
    [Serializable]
    public class SlotList : SRPropertyBase
    {
        /// <summary>
        /// 插槽信息
        /// </summary>
        public List<SlotInfo> SlotInfos { get; internal set; }

        /// <summary>
        /// 绑定点信息
        /// </summary>
        public List<BindPointInfo> BindPointInfos { get; internal set; }

        public SlotList()
        {
            SlotInfos = new List<SlotInfo>();
            BindPointInfos = new List<BindPointInfo>();
        }

        public override void Serialize(JsonData json)
        {
            WriteClassArray(json, "SlotInfos", SlotInfos);
            WriteClassArray(json, "BindPointInfos", BindPointInfos);
        }

        public override void DeSerialize(JsonData json)
        {
            // Loading replaces both lists with new instances, while Reset clears the existing
            // lists in place. Code holding a list reference sees a Reset but not a later load.
            SlotInfos = ReadClassArray<SlotInfo>(json, "SlotInfos");
            BindPointInfos = ReadClassArray<BindPointInfo>(json, "BindPointInfos");
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            SlotInfos.Clear();
            BindPointInfos.Clear();
        }
    }
}
