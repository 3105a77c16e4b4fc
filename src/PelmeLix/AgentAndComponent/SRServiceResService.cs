/*
 * Init builds the dependency injection container, then creates a GameObject that survives scene
 * loads and whose SRServiceResUpdater passes each frame's Time.deltaTime to SRServiceResAgentMgr;
 * InitFinish turns true only after both steps.
 */
using Autofac;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 资源服务：建立依赖注入容器、代理管理器和每帧更新
    /// </summary>
    public class SRServiceResService
    {
        /// <summary>
        /// 是否已初始化
        /// </summary>
        public bool InitFinish { get; private set; }

        /// <summary>
        /// 组件锁：宿主重建检视组件时置位，代理和组件不随之销毁
        /// </summary>
        public bool ComponentLock { get; set; }

        public void Init()
        {
            DebugUtil.Log("SRServiceResService.Init", "#72ddddff");
            DependencyInjection.Build();
            SRServiceResUpdater updater = new GameObject("SRServiceResService").AddComponent<SRServiceResUpdater>();
            GameObject.DontDestroyOnLoad(updater.gameObject);
            InitFinish = true;
        }
    }

    /// <summary>
    /// 每帧驱动所有代理的更新
    /// </summary>
    public class SRServiceResUpdater : MonoBehaviour
    {
        private void Update()
        {
            // Unity calls this once per frame while the updater object is active.
            SRServiceResAgentMgr.Ins.Update(Time.deltaTime);
        }
    }
}
