/*
 * Wraps one AudioSource. AddAudio creates a child GameObject under the given parent, copies the
 * AudioInfo settings onto a new AudioSource and writes that object back to info.AudioObj. The
 * playback and setter methods act on that source and do nothing before AddAudio or after Release;
 * SetDuration only records the value on the info.
 */
using AssetPipeline;
using Autofac;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 音频播放器：每个音频一个实例，在父物体下创建AudioSource并控制其播放
    /// </summary>
    [RegisterAttribute(As = typeof(ISRAudioPlayer))]
    public class SRAudioPlayer : ISRAudioPlayer
    {
        private AudioInfo _info;
        private AudioSource _source;

        /// <summary>
        /// 给组件添加音频并绑定父物体
        /// </summary>
        /// <param name="info"></param>
        /// <param name="parent"></param>
        public void AddAudio(AudioInfo info, Transform parent)
        {
            _info = info;
            GameObject audioObj = new GameObject(info.AudioName);
            audioObj.transform.parent = parent;
            // Parented first, so Position is used as an offset from the parent.
            audioObj.transform.localPosition = info.Position;
            audioObj.transform.localEulerAngles = Vector3.zero;

            _source = audioObj.AddComponent<AudioSource>();
            _source.clip = AssetLoader.LoadAsset<AudioClip>(info.ResID);
            _source.volume = (float)info.Volume;
            _source.loop = info.Loop;
            _source.mute = info.Mute;
            _source.playOnAwake = info.PlayOnAwake;
            // The stored value is numeric; any nonzero value means true.
            _source.ignoreListenerVolume = info.IgnoreListenerVolume != 0;
            _source.spatialBlend = (float)info.SpatialBlend;
            _source.minDistance = (float)info.MinDistance;
            _source.maxDistance = (float)info.MaxDistance;

            info.AudioObj = audioObj;
            // The source was added before its clip and flags were set, so playback is started
            // explicitly here.
            if (info.PlayOnAwake)
            {
                _source.Play();
            }
        }

        public void Play()
        {
            _source?.Play();
        }

        public void Pause()
        {
            _source?.Pause();
        }

        public void Stop()
        {
            _source?.Stop();
        }

        /// <summary>
        /// 释放：停止播放并销毁音频物体
        /// </summary>
        public void Release()
        {
            if (_source == null)
            {
                return;
            }
            _source.Stop();
            // The object is destroyed with Unity's deferred Destroy, while the fields are cleared
            // at once, so later calls become no-ops and a second Release returns early.
            Object.Destroy(_source.gameObject);
            if (_info != null)
            {
                _info.AudioObj = null;
            }
            _source = null;
        }

        public void SetVolume(float volume)
        {
            if (_source != null)
            {
                _source.volume = volume;
            }
        }

        /// <summary>
        /// 渐变时长（AudioSource无此项，记在音频信息上）
        /// </summary>
        /// <param name="duration"></param>
        public void SetDuration(float duration)
        {
            // AudioSource has no such setting; the value only lives on the info object.
            if (_info != null)
            {
                _info.Duration = duration;
            }
        }

        public void SetIsLoop(bool isLoop)
        {
            if (_source != null)
            {
                _source.loop = isLoop;
            }
        }

        public void SetMaxDistance(float maxDistance)
        {
            if (_source != null)
            {
                _source.maxDistance = maxDistance;
            }
        }

        public void SetMinDistance(float minDistance)
        {
            if (_source != null)
            {
                _source.minDistance = minDistance;
            }
        }
    }
}
