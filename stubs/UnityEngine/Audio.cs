// Stand-in for the Unity engine (UnityEngine, not rebuilt here): AudioClip and AudioSource. No sound is made: the
// source holds its settings and its play state (isPlaying), the clip is a blank placeholder.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerVolume { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        /// <summary>True from Play until Pause or Stop (a placeholder clip has no end).</summary>
        public bool isPlaying => m_Playing && isActiveAndEnabled;

        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }
    }
}
