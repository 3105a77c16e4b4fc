/*
 * Converts the audio configuration to and from LitJson. Serialize writes a version tag and an
 * array with one object per entry that has both a resource id and a name. DeSerialize builds a
 * fresh configuration from that array, links the configuration and each entry to the owning
 * component, and then asks the component to rebuild its runtime table.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix
{
    public class AudioComponentProperty : SRComponentProperty<IAudioComponent>
    {
        public AudioComponentConfigDic AudioInfo { get; set; } = new AudioComponentConfigDic();

        private string _version = "0.2";

        public override void Serialize(JsonData data)
        {
            if (AudioInfo != null)
            {
                data["Version"] = _version;
                data["audioInfoDic"] = new JsonData();
                foreach (var info in AudioInfo.audioInfoDic)
                {
                    // An entry lacking a resource id or a name is left out of the output, so it
                    // does not survive a save and load.
                    if (info.resID == null || info.audioName == null)
                        continue;
                    JsonData jd = new JsonData();
                    jd["PlayOnAwake"] = info.playOnAwake;
                    jd["PositionX"] = info.position.x;
                    jd["PositionY"] = info.position.y;
                    jd["PositionZ"] = info.position.z;
                    jd["AudioType"] = info.audioType;
                    jd["AudioName"] = info.audioName;
                    jd["ResID"] = info.resID;
                    jd["Volume"] = info.volume;
                    jd["IsFading"] = info.isFading;
                    jd["duration"] = info.duration;
                    jd["IgnoreListenerVolume"] = info.ignoreListenerVolume;
                    jd["Loop"] = info.loop;
                    jd["Mute"] = info.Mute;
                    jd["MaxDistance"] = info.maxDistance;
                    jd["MinDistance"] = info.minDistance;
                    jd["SpatialBlend"] = info.spatialBlend;
                    data["audioInfoDic"].Add(jd);
                }
            }
        }

        public override void DeSerialize(JsonData content)
        {
            if(content==null)
                return;
            
            // A fresh configuration replaces the old one, so entries absent from the JSON are
            // gone. If the audioInfoDic key is missing or is not an array, the new configuration
            // stays empty.
            AudioInfo = new AudioComponentConfigDic();
            AudioInfo.component = this.Component;
            if (content.ContainsKey("audioInfoDic"))
            {
                if (content["audioInfoDic"].IsArray)
                {
                    foreach (JsonData item in content["audioInfoDic"])
                    {
                        var info = new AudioInfo();
                        info.component = Component;
                        // Only Volume is checked for presence. Every other key is read without a
                        // check, so it must exist in each item.
                        info.playOnAwake = item["PlayOnAwake"].AsBool;
                        info.position = new Vector3((float)item["PositionX"].AsDouble,
                            (float)item["PositionY"].AsDouble, (float)item["PositionZ"].AsDouble);
                        info.audioType = item["AudioType"].AsInt;
                        info.audioName = item["AudioName"].AsString;
                        info.resID = item["ResID"].AsString;
                        // When Volume is absent, the entry keeps its default of 1.
                        if (item.ContainsKey("Volume"))
                        {
                            info.volume = item["Volume"].AsDouble;
                        }

                        info.isFading = item["IsFading"].AsBool;
                        info.duration = item["duration"].AsDouble;
                        info.ignoreListenerVolume = item["IgnoreListenerVolume"].AsInt;
                        info.loop = item["Loop"].AsBool;
                        info.Mute = item["Mute"].AsBool;
                        info.maxDistance = item["MaxDistance"].AsDouble;
                        info.minDistance = item["MinDistance"].AsDouble;
                        info.spatialBlend = item["SpatialBlend"].AsDouble;
                        AudioInfo.audioInfoDic.Add(info);
                    }
                }
            }

            // Runs after AudioInfo has been replaced, so the component's Reset rebuilds its table
            // from the entries just read.
            Component?.ComponentDeSerialization();
        }
    }
}
