/*
 * Keeps the scene's paths in a dictionary keyed by generated IDs. CreatePath knows only the Bézier
 * line type and logs an error and returns null for any other. Serialize writes a version string
 * and, under TagManager.PATH, an array holding each path's ID, line type and own fields;
 * DeSerialize clears the dictionary and rebuilds it from that array.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 场景路径管理器
    /// </summary>
    public class PathManager : ScenesManagerBase, IPathManager
    {
        /// <summary>
        /// Written by Serialize; DeSerialize does not read it.
        /// </summary>
        const string version = "1.0";

        private Dictionary<string, IPathBase> _paths = new Dictionary<string, IPathBase>();

        public List<string> GetAllPathID()
        {
            return new List<string>(_paths.Keys);
        }

        public IPathBase CreatePath(string type)
        {
            switch (type)
            {
                case LineTypeDefine.BezierCurve:
                    return new BezierCurvePath();
                default:
                    Debug.LogError($"不支持的路径类型:{type}");
                    return null;
            }
        }

        public bool AddPath(IPathBase path, out string pathID)
        {
            pathID = null;
            // ContainsValue scans every stored path, so one instance can never be stored under two
            // IDs.
            if (path == null || _paths.ContainsValue(path))
            {
                return false;
            }
            pathID = GenerateGuid();
            _paths.Add(pathID, path);
            return true;
        }

        public bool Remove(string pathID)
        {
            return pathID != null && _paths.Remove(pathID);
        }

        public void Reset()
        {
            _paths.Clear();
        }

        public IPathBase GetPath(string pathID)
        {
            if (pathID != null && _paths.TryGetValue(pathID, out IPathBase path))
            {
                return path;
            }
            // A null ID also gets this error log.
            Debug.LogError($"找不到路径:{pathID}");
            return null;
        }

        public override string Serialize()
        {
            JsonData json = new JsonData();
            SRPropertyBase.WriteValue(json, "Version", version);
            JsonData paths = new JsonData();
            paths.SetJsonType(JsonType.Array);
            foreach (var item in _paths)
            {
                JsonData pathJson = new JsonData();
                SRPropertyBase.WriteValue(pathJson, "PathID", item.Key);
                SRPropertyBase.WriteValue(pathJson, "LineType", item.Value.lineType);
                (item.Value as SRPropertyBase)?.Serialize(pathJson);
                paths.Add(pathJson);
            }
            json[TagManager.PATH] = paths;
            return json.ToJson();
        }

        public override void DeSerialize(JsonData json)
        {
            _paths.Clear();
            JsonData paths = SRPropertyBase.GetValue(json, TagManager.PATH);
            if (paths == null || !paths.IsArray)
            {
                return;
            }
            foreach (JsonData pathJson in paths)
            {
                string pathID = SRPropertyBase.ReadString(pathJson, "PathID");
                // A missing LineType is read as a Bézier path.
                IPathBase path = CreatePath(SRPropertyBase.ReadString(pathJson, "LineType", LineTypeDefine.BezierCurve));
                // Entries with an unknown type or an empty ID are skipped; CreatePath logs the
                // unknown type.
                if (path == null || string.IsNullOrEmpty(pathID))
                {
                    continue;
                }
                (path as SRPropertyBase)?.DeSerialize(pathJson);
                // The indexer is used, so when an ID appears twice the later entry wins.
                _paths[pathID] = path;
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            Reset();
        }
    }
}
