/*
 * Serializable list of audio entries plus a back-reference to the owning component. AddAudio
 * appends a fresh entry tied to that component. DelAudio first asks the component to release the
 * entry by name and then drops it from the list, so an out-of-range index throws before anything
 * changes.
 */
using System.Collections.Generic;

namespace PelmeLix
{
    [System.Serializable]
    public class AudioComponentConfigDic
    {
        public IAudioComponent component;
        
        public string Version { get; set; } = "";

        public List<AudioInfo> audioInfoDic = new List<AudioInfo>();

        public AudioInfo AddAudio()
        {
            AudioInfo info = new AudioInfo() { component = component };
            audioInfoDic.Add(info);
            return info;
        }

        public void DelAudio(int index)
        {
            var info = audioInfoDic[index];
            component.RemoveAudio(info.audioName);
            audioInfoDic.Remove(info);
        }
    }
}
