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
                foreach (var in1 in AudioInfo.audioInfoDic)
                {
                    if (in1.resID == null || in1.audioName == null)
                        continue;
                    JsonData jd = new JsonData();
                    jd["PlayOnAwake"] = in1.playOnAwake;
                    jd["PositionX"] = in1.position.x;
                    jd["PositionY"] = in1.position.y;
                    jd["PositionZ"] = in1.position.z;
                    jd["AudioType"] = in1.audioType;
                    jd["AudioName"] = in1.audioName;
                    jd["ResID"] = in1.resID;
                    jd["Volume"] = in1.volume;
                    jd["IsFading"] = in1.isFading;
                    jd["duration"] = in1.duration;
                    jd["IgnoreListenerVolume"] = in1.ignoreListenerVolume;
                    jd["Loop"] = in1.loop;
                    jd["Mute"] = in1.Mute;
                    jd["MaxDistance"] = in1.maxDistance;
                    jd["MinDistance"] = in1.minDistance;
                    jd["SpatialBlend"] = in1.spatialBlend;
                    data["audioInfoDic"].Add(jd);
                }
            }
        }

        public override void DeSerialize(JsonData content)
        {
            if(content==null)
                return;
            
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
                        info.playOnAwake = item["PlayOnAwake"].AsBool;
                        info.position = new Vector3((float)item["PositionX"].AsDouble,
                            (float)item["PositionY"].AsDouble, (float)item["PositionZ"].AsDouble);
                        info.audioType = item["AudioType"].AsInt;
                        info.audioName = item["AudioName"].AsString;
                        info.resID = item["ResID"].AsString;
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

            Component?.ComponentDeSerialization();
        }
    }
}
