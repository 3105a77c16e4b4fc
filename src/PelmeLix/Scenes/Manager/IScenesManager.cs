namespace PelmeLix
{
    /// <summary>
    /// 场景管理器接口
    /// </summary>
    public interface IScenesManager
    {
        /// <summary>
        /// 编辑器标志
        /// </summary>
        bool isEditor { get; }

        /// <summary>
        /// 销毁
        /// </summary>
        void Destroy();

        /// <summary>
        /// Returns the manager's data as Json text, the counterpart of DeSerialize.
        /// </summary>
        string Serialize();
        void DeSerialize(LitJson.JsonData data);
    }
}
