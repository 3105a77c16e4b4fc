/*
 * Defines the serialized animation settings. AnimationInfoProperty carries the auto-play flag, the
 * default clip name and an AnimationList, whose AnimationInfoList holds one AnimationInfo per clip
 * with its guid, loop, reverse, speed and time values. Each class writes its fields into the JSON
 * object it is given and reads them back with fallbacks for missing keys.
 */
using System.Collections.Generic;
using LitJson;
using System;

namespace PelmeLix {
    using UnityEngine;
    public class AnimationInfoProperty: SRPropertyBase
    {
        public AnimationList AnimationInfos { get; set; } = new AnimationList();
        public bool IsAutoPlay { get; set; }
        public string AnimationDefaultName { get; set; }
        public override void Serialize(JsonData data)
        {
            if (AnimationInfos != null)
            {
                AnimationInfos.Serialize(data);
            }
            WriteValue(data, "IsAutoPlay", IsAutoPlay);
            WriteValue(data, "AnimationDefaultName", AnimationDefaultName);
        }

        public override void DeSerialize(JsonData content)
        {
            // The list is reset first, so content without a Version key yields an empty clip list
            // even if it holds an AnimationInfoList.
            AnimationInfos = new AnimationList();

            IsAutoPlay = ReadBoolean(content, "IsAutoPlay", false);
            AnimationDefaultName = ReadString(content, "AnimationDefaultName");

            if (content.ContainsKey("Version"))
            {
                AnimationInfos.DeSerialize(content);
            }
        }
    }

    [Serializable]
    public class AnimationList : SRPropertyBase
    {
        public List<AnimationInfo> AnimationInfoList = new List<AnimationInfo>();
        public IAnimationComponent component;
        
        public override void Serialize(JsonData json)
        {
            WriteClassArray(json, "AnimationInfoList", AnimationInfoList);
        }

        public override void DeSerialize(JsonData json)
        {
            AnimationInfoList = ReadClassArray<AnimationInfo>(json, "AnimationInfoList");
        }
    }
    /// <summary>
    /// 动画片段所有类型信息
    /// </summary>
    [Serializable]
    public class AnimationInfo : SRPropertyBase
    {
        public IAnimationComponent component;
        public string AnimationName;
        public string AnimationGuid;
        public bool IsLoop;
        public bool IsReverse;
        /// <summary>
        /// These defaults match the DeSerialize fallbacks (speed 1, start and end -1). A newly
        /// constructed info and one read from JSON lacking these keys therefore carry the same
        /// values.
        /// </summary>
        public double Speed = 1;
        public double ExcessiveTime;
        public double StartTime = -1;
        public double EndTime = -1;

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "AnimationGuid", AnimationGuid);
            WriteValue(json, "AnimationName", AnimationName);
            WriteValue(json, "IsLoop", IsLoop);
            WriteValue(json, "IsReverse", IsReverse);
            WriteValue(json, "Speed", Speed);
            WriteValue(json, "ExcessiveTime", ExcessiveTime);
            WriteValue(json, "StartTime", StartTime);
            WriteValue(json, "EndTime", EndTime);
        }

        public override void DeSerialize(JsonData json)
        {
            // Missing strings become empty rather than null. An entry read without AnimationName
            // can only match a lookup for the empty name.
            AnimationGuid = ReadString(json, "AnimationGuid", "");
            AnimationName = ReadString(json, "AnimationName", "");
            IsLoop = ReadBoolean(json, "IsLoop", false);
            IsReverse = ReadBoolean(json, "IsReverse", false);
            Speed = ReadDouble(json, "Speed", 1.0);
            ExcessiveTime = ReadDouble(json, "ExcessiveTime", 0.0);
            StartTime = ReadDouble(json, "StartTime", -1.0);
            EndTime = ReadDouble(json, "EndTime", -1.0);
        }
    }

}
