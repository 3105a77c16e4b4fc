namespace PelmeLix
{
    /// <summary>
    /// AddAudio takes a full AudioInfo, but removal, lookup and Rename go by name. The name is
    /// therefore the key for every call after adding.
    /// </summary>
    public interface IAudioComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 根据传入的语音名添加对应的语音在语音列表中
        /// </summary>
        /// <param name="info"></param>
        void AddAudio(AudioInfo info);

        /// <summary>
        /// 根据名字移除语音
        /// </summary>
        /// <param name="audioName"></param>
        void RemoveAudio(string audioName);

        /// <summary>
        /// 得到对应索引对应的语音名
        /// </summary>
        /// <param name="audioName"></param>
        /// <returns></returns>
        AudioInfo GetAudio(string audioName);

        /// <summary>
        /// 修改已有语言名
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        void Rename(string oldName, string newName);

        /// <summary>
        /// 将存储在json里的语音信息添加到语音列表中
        /// </summary>
        void ComponentDeSerialization();
    }
}
