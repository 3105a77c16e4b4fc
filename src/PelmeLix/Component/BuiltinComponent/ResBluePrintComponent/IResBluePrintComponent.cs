using ResBluePrint;

namespace PelmeLix
{
    /// <summary>
    /// Blueprint managers are created and removed by guid. DeserializerBPManager takes the content
    /// as a string, while SerializerBPManager returns nothing. Play and Stop take an id, and
    /// ChangeBPManagerName renames from an old name to a new one.
    /// </summary>
    public interface IResBluePrintComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 创建蓝图管理器
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        BPManager CreateBpManager(string guid);
        /// <summary>
        /// 移除蓝图管理器
        /// </summary>
        /// <param name="guid"></param>
        void RemoveBpManager(string guid);
        /// <summary>
        /// 反序列化蓝图管理器
        /// </summary>
        /// <param name="jsonContent"></param>
        void DeserializerBPManager(string jsonContent);
        /// <summary>
        /// 序列化蓝图管理器
        /// </summary>
        void SerializerBPManager();

        /// <summary>
        /// 加载
        /// </summary>
        void LoadBpManager();

        /// <summary>
        /// 运行
        /// </summary>
        void Play(string id);

        /// <summary>
        /// 停止
        /// </summary>
        void Stop(string id);

        /// <summary>
        /// 更新蓝图管理器名字
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        void ChangeBPManagerName(string oldName, string newName);
    }
}
