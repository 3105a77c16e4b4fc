// Stand-in for the host's animation player NDAnimationSystem (clips addressed by guid, played on layers of an
// object's AnimationAgent). Plain: no pose is computed. A clip "plays" for its length (the StartTime..EndTime window
// of the param, else LayerAgent.DefaultClipLength for the blank placeholder clip) in the frame loop's time at the
// param's speed; the load callback fires on Play (begin), PlayOnceCallback at each loop's end. The hidden
// AnimationDatas MonoBehaviour on the object drives its agent from the frame loop's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NDAnimationSystem
{
    public static class AnimationPlayer
    {
        /// <summary>The object's animation agent, kept on its AnimationDatas (added when missing).</summary>
        public static AnimationAgent GetAgent(GameObject obj)
        {
            var datas = obj.GetComponent<AnimationDatas>() ?? obj.AddComponent<AnimationDatas>();
            return datas.Agent;
        }
    }

    /// <summary>The player's data on the animated object; its Update advances the agent's layers.</summary>
    public class AnimationDatas : MonoBehaviour
    {
        internal readonly AnimationAgent Agent = new AnimationAgent();

        void Update()
        {
            Agent.Advance(Time.deltaTime);
        }
    }

    public class AnimationParam
    {
        public float Speed = 1f;
        public float StartTime = -1f;
        public float EndTime = -1f;
        public bool Reverse;
        public bool Loop;
        public float ExcessiveTime;
        public bool IsStopWhenFinish = true;
        public Action<ProgressData> PlayOnceCallback;
    }

    /// <summary>Progress handed to PlayOnceCallback at a loop's end.</summary>
    public class ProgressData
    {
    }

    /// <summary>Result of loading the clip for Play/PlayWith.</summary>
    public class LoadResult
    {
        public bool Success;
    }

    /// <summary>The layers playing on one object; Play replaces the base layer, PlayWith adds a layer over it.</summary>
    public class AnimationAgent
    {
        private readonly List<LayerAgent> m_Layers = new List<LayerAgent>();
        private bool m_Paused;

        public LayerAgent Play(string guid, AnimationParam param, Action<LoadResult> onLoaded)
        {
            if (m_Layers.Count > 0)
            {
                m_Layers[0].Stop();
                m_Layers.RemoveAt(0);
            }
            return Start(0, guid, param, onLoaded);
        }

        public LayerAgent PlayWith(string guid, AnimationParam param, Action<LoadResult> onLoaded)
        {
            return Start(m_Layers.Count, guid, param, onLoaded);
        }

        private LayerAgent Start(int index, string guid, AnimationParam param, Action<LoadResult> onLoaded)
        {
            if (string.IsNullOrEmpty(guid))
            {
                onLoaded?.Invoke(new LoadResult { Success = false });
                return null;
            }
            var layer = new LayerAgent(param ?? new AnimationParam());
            m_Layers.Insert(index, layer);
            m_Paused = false;
            onLoaded?.Invoke(new LoadResult { Success = true });
            return layer;
        }

        public void Pause() { m_Paused = true; }

        public void Resume() { m_Paused = false; }

        public void Stop()
        {
            m_Layers.ForEach(l => l.Stop());
            m_Layers.Clear();
        }

        internal void Advance(float deltaTime)
        {
            if (m_Paused)
            {
                return;
            }
            foreach (var layer in m_Layers.ToArray())
            {
                layer.Advance(deltaTime);
            }
            m_Layers.RemoveAll(l => l.IsStopped);
        }
    }

    public class LayerAgent
    {
        /// <summary>Length in seconds of a clip whose window the param does not give (the blank placeholder clip).</summary>
        private const float DefaultClipLength = 1f;

        private readonly AnimationParam m_Param;
        private float m_Time;
        private bool m_Finished;

        internal LayerAgent(AnimationParam param)
        {
            m_Param = param;
        }

        private bool m_Paused;
        internal bool IsStopped { get; private set; }

        /// <summary>Seconds of one pass: the param's window when it has one, else the clip's length.</summary>
        private float Length
        {
            get
            {
                float start = m_Param.StartTime >= 0 ? m_Param.StartTime : 0f;
                float end = m_Param.EndTime >= 0 ? m_Param.EndTime : DefaultClipLength;
                return end > start ? end - start : DefaultClipLength;
            }
        }

        public void SetSpeed(float speed) { m_Param.Speed = speed; }

        public void Pause() { m_Paused = true; }

        public void Resume() { m_Paused = false; }

        public void Stop() { IsStopped = true; }

        internal void Advance(float deltaTime)
        {
            if (m_Paused || IsStopped || m_Finished)
            {
                return;
            }
            m_Time += deltaTime * Mathf.Abs(m_Param.Speed);
            while (m_Time >= Length && !m_Finished && !IsStopped)
            {
                m_Param.PlayOnceCallback?.Invoke(new ProgressData());
                if (m_Param.Loop)
                {
                    m_Time -= Length;
                }
                else
                {
                    m_Finished = true;
                    if (m_Param.IsStopWhenFinish)
                    {
                        IsStopped = true;
                    }
                }
            }
        }
    }
}
