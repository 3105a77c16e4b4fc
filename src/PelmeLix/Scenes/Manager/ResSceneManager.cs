/*
 * Keeps the current scene's path data and terrain mask data in one lazily created shared instance.
 * Init empties both managers and then loads each part from its JSON string in SceneData.
 * GetSceneData writes both parts back as strings, and Destroy empties them again. Outside code
 * reaches the two managers only through their interfaces.
 */
using LitJson;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 场景数据管理（路径与地形掩码）
    /// </summary>
    public class ResSceneManager
    {
        private static ResSceneManager _instance;

        public static ResSceneManager Instance
        {
            get
            {
                // The instance is created on first access and then kept for the rest of the run.
                if (_instance == null)
                {
                    _instance = new ResSceneManager();
                }
                return _instance;
            }
        }

        private SceneMaskCodeManager _maskCodeManager = new SceneMaskCodeManager();

        private PathManager _pathManager = new PathManager();

        /// <summary>
        /// 场景组件创建计数
        /// </summary>
        private int _createCount;

        /// <summary>
        /// 地形掩码管理器
        /// </summary>
        public ISceneMaskCodeManager MaskCodeManager => _maskCodeManager;

        /// <summary>
        /// 路径管理器
        /// </summary>
        public IPathManager PathManager => _pathManager;

        public void AddCreateCount()
        {
            _createCount++;
        }

        /// <summary>
        /// 读取场景数据（路径、地形掩码）
        /// </summary>
        /// <param name="sceneData"></param>
        public void Init(SceneData sceneData)
        {
            // Both managers are emptied first so data from a previous scene never mixes in; a null
            // sceneData therefore leaves the scene with no paths and no masks.
            _pathManager.Destroy();
            _maskCodeManager.Destroy();
            if (sceneData == null)
            {
                return;
            }

            // Each part is loaded only when its string is non-empty, so a scene can carry paths
            // without masks, or masks without paths.
            if (!string.IsNullOrEmpty(sceneData.SceneDataPath))
            {
                _pathManager.Init(sceneData.SceneDataPath);
                _pathManager.DeSerialize(JsonMapper.ToObject(sceneData.SceneDataPath));
            }

            if (!string.IsNullOrEmpty(sceneData.SceneDataTerrainMap))
            {
                _maskCodeManager.Init(sceneData.SceneDataTerrainMap);
                _maskCodeManager.DeSerialize(JsonMapper.ToObject(sceneData.SceneDataTerrainMap));
            }
        }

        /// <summary>
        /// 写出场景数据，没有可保存的数据时返回false
        /// </summary>
        /// <param name="sceneData"></param>
        /// <returns></returns>
        public bool GetSceneData(ref SceneData sceneData)
        {
            // With no path IDs and no grid sets there is nothing to save, so this returns false
            // and leaves sceneData untouched, even when it is null.
            if (_pathManager.GetAllPathID().Count == 0 && _maskCodeManager.GetAllGridContain().Count == 0)
            {
                return false;
            }

            // sceneData is passed by ref so that an object created here reaches the caller.
            if (sceneData == null)
            {
                sceneData = new SceneData();
            }
            sceneData.SceneDataPath = _pathManager.Serialize();
            sceneData.SceneDataTerrainMap = _maskCodeManager.Serialize();
            return true;
        }

        /// <summary>
        /// 清除场景数据
        /// </summary>
        public void Destroy()
        {
            _createCount = 0;
            _pathManager.Destroy();
            _maskCodeManager.Destroy();
        }
    }
}
