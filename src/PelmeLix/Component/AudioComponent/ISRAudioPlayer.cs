/*
 * Declares an audio source that is given an AudioInfo and a parent Transform. It is then driven by
 * play, pause, stop and release, plus volume, duration, loop and distance setters.
 */
using UnityEngine;
namespace PelmeLix
{
    public interface ISRAudioPlayer
    {
        /// <summary>
        /// 给组件添加音频并绑定父物体
        /// </summary>
        /// <param name="info"></param>
        /// <param name="parent"></param>
        void AddAudio(AudioInfo info, Transform parent);
        void Play();
        void Pause();
        void Stop();
        void Release();
        void SetVolume(float volume);
        void SetDuration(float duration);
        void SetIsLoop(bool isLoop);
        void SetMaxDistance(float maxDistance);
        void SetMinDistance(float minDistance);
    }
}
