/*
 * Scene data with two string fields, each read and written under a JSON key of the same name.
 */
using LitJson;
using System;
using UnityEngine;

namespace PelmeLix
{
    [Serializable]
    public class SceneData : SRPropertyBase
    {

        public string SceneDataPath;
        public string SceneDataTerrainMap;

        public override void DeSerialize(JsonData json)
        {
            SceneDataPath = ReadString(json, "SceneDataPath");
            SceneDataTerrainMap = ReadString(json, "SceneDataTerrainMap");
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, "SceneDataPath", SceneDataPath);
            WriteValue(json, "SceneDataTerrainMap", SceneDataTerrainMap);
        }
    }
}
