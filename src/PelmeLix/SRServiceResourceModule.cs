/*
 * Module entry point that, when loaded on demand, logs its start, initializes the shared
 * SRServiceResService only if it has not finished, then initializes the blueprint manager pool.
 */
using Tomato.Modularity;

namespace PelmeLix
{
    /// <summary>
    /// 服务组件资源模块
    /// </summary>
    [Module(ModuleName = "PelmeLix", OnDemand = true)]
    public class SRServiceResourceModule:IModule
    {
        public void Initialize(object parameter)
        {
            DebugUtil.Log("SRServiceResourceModule.Init","#72ddddff");
            if (!SRSingleton<SRServiceResService>.Instance.InitFinish)
            {
                SRSingleton<SRServiceResService>.Instance.Init();
            }
            
            ResBluePrint.BluePrintManagerPool.Instance.Init();
        }
    }
}
