/*
 * Blueprint nodes that play or stop a named sound on an object. Both follow the same chain: agent
 * manager singleton, the object's agent, its AudioComponent, the audio entry by name, and then
 * that entry's player. A missing link at any step ends the call quietly with no sound change.
 */
using System.Timers;
using UnityEngine;
using ResBluePrint;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// Audio 蓝图
    /// </summary>
   public class SRAIAudioBehavior:SRBPBehaviorBase
    {
        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="audioName"></param>
        [BluePrint("PlayAudio", "976BD560 - E949 - 475E-9189 - 6F3CB34B0A0B", "业务资源/声音组件/PlayAudio", "播放指定音效")]
        public void PlayAudio(GameObject targetObj, string audioName)
        {
            // Ins is null-checked too, so calling this before the agent manager exists is a no-op.
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var audioComponent = agent.GetComponent<AudioComponent>();
            if (audioComponent == null) { return; }
            var audio = audioComponent.GetAudio(audioName);
            // GetAudio may yield null for an unknown name, and the entry may lack a player; both
            // are guarded.
            audio?.SRAudioPlayer?.Play();
        }

        /// <summary>
        /// 关闭声音
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="audioName"></param>
        [BluePrint("StopAudio", "310FD88F-94F1-404A-AE75-063326801CB5", "业务资源/声音组件/StopAudio", "关闭指定音效")]
        public void StopAudio(GameObject targetObj, string audioName)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var audioComponent = agent.GetComponent<AudioComponent>();
            if (audioComponent == null) { return; }
            var audio = audioComponent.GetAudio(audioName);
            audio?.SRAudioPlayer?.Stop();
        }
    }
}
