/*
 * Keeps a runtime table of named audio entries for an agent, built from the configuration held in
 * its AudioComponentProperty. Init creates the table once and then calls ComponentDeSerialization.
 * That method points each configured entry back at this component and calls Reset, which destroys
 * the created audio objects, clears the table and re-adds every configured entry through AddAudio.
 * AddAudio hands each entry to the resolved audio player before indexing it by name, and Rename,
 * RemoveAudio and GetAudio then work on that name key.
 */
using System.Collections.Generic;
using Autofac;
using Newtonsoft.Json;
using UnityEngine;

namespace PelmeLix
{
    [RegisterAttribute]
    public class AudioComponent : SRComponentBase, IAudioComponent
    {
        /// <summary>
        /// Keyed by AudioName and null until Init runs, so AddAudio, Rename, RemoveAudio, GetAudio
        /// and Reset all need Init to have run first.
        /// </summary>
        private Dictionary<string, AudioInfo> _audioInfoDic;
        private bool _init = false;
        public AudioComponentProperty AudioData
        {
            get
            {
                return this.Propertys as AudioComponentProperty;
            }
        }
        public void AddAudio(AudioInfo info)
        {
            // An entry missing a resource id or a name is skipped. If the name is already present,
            // the first entry is kept, and the new one is neither passed to the player nor stored.
            if (string.IsNullOrEmpty(info.ResID) || string.IsNullOrEmpty(info.AudioName) || _audioInfoDic.ContainsKey(info.AudioName))
                return;
            // 播放器
            info.SRAudioPlayer?.AddAudio(info, Agent.GetGizmosObj().transform);
            _audioInfoDic.Add(info.AudioName, info);
        }

        public void Rename(string oldName, string newName)
        {
            if (string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName))
                return;
            // Does nothing if the old name is absent or the new name is already taken, so an
            // existing entry is never overwritten.
            if (_audioInfoDic.ContainsKey(oldName) && !_audioInfoDic.ContainsKey(newName))
            {
                var info = _audioInfoDic[oldName];
                info.AudioName = newName;
                _audioInfoDic?.Remove(oldName);
                _audioInfoDic?.Add(newName, info);
            }
        }

        public void RemoveAudio(string audioName)
        {
            if (string.IsNullOrEmpty(audioName))
                return;
            if (_audioInfoDic.ContainsKey(audioName))
            {
                // The created object is destroyed only when a player was resolved and the object
                // exists. The entry is removed from the table either way.
                if (_audioInfoDic[audioName]?.SRAudioPlayer != null && _audioInfoDic[audioName].AudioObj != null)
                {
                    Object.Destroy(_audioInfoDic[audioName].AudioObj);
                }

                _audioInfoDic?.Remove(audioName);
            }
        }

        public AudioInfo GetAudio(string audioName)
        {
            if (string.IsNullOrEmpty(audioName))
                return null;
            if (_audioInfoDic.ContainsKey(audioName))
            {
                return _audioInfoDic[audioName];
            }
            Debug.Log($"名称{audioName}的音频片段不存在");
            return null;
        }

        public override void Init()
        {
            // The guard makes repeated Init calls no-ops. The table must exist before
            // ComponentDeSerialization runs, because its Reset adds to it.
            if (_init)
                return;            
            Debug.Log("AudioComponent init !");
            _audioInfoDic = new Dictionary<string, AudioInfo>();
            ComponentDeSerialization();
            StartUpdate();
            _init = true;
        }

        public override void Active()
        {
            base.Active();
        }

        public override void Destroy()
        {
            base.Destroy();
            if (_audioInfoDic == null)
                return;
            foreach (var pair in _audioInfoDic)
            {
                if (pair.Value?.SRAudioPlayer != null && pair.Value.AudioObj != null)
                {
                    Object.Destroy(pair.Value.AudioObj);
                }
            }

            _audioInfoDic.Clear();
        }

        public void Reset()
        { 
            foreach (var pair in _audioInfoDic)
            {
                if (pair.Value?.SRAudioPlayer != null && pair.Value.AudioObj != null)
                {
                    Object.Destroy(pair.Value.AudioObj);
                }
            }
            _audioInfoDic?.Clear();
            var audioInfo = AudioData?.AudioInfo;
            if (audioInfo == null)
                return;
            foreach (var info in audioInfo?.audioInfoDic)
            {
                AddAudio(info);
            }
        }

        public void ComponentDeSerialization()
        {
            var audioInfo = AudioData?.AudioInfo;
            if (audioInfo == null)
                return;
            audioInfo.component = this;
            foreach (var info in audioInfo?.audioInfoDic)
            {
                info.component = this;
            }
            Reset();

        }

        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
