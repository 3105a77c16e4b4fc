/*
 * Describes one audio source entry: which resource backs it, where it sits and how it plays. Its
 * internal fields are read and written directly by the property class, and everyone else uses the
 * public properties. The audio player is resolved from the Autofac container on demand and cached
 * once found.
 */
using UnityEngine;

namespace PelmeLix
{
    public class AudioInfo
    {
        public IAudioComponent component;
        internal GameObject audioObj;

        private ISRAudioPlayer sRAudioPlayer;

        internal bool playOnAwake;

        internal Vector3 position = Vector3.zero;

        internal int audioType;

        internal string audioName;

        internal string resID;

        /// <summary>
        /// Volume starts at 1, and DeSerialize keeps that value when the JSON has no Volume key.
        /// </summary>
        internal double volume = 1;

        internal bool isFading;

        internal double duration;

        internal int ignoreListenerVolume;

        internal bool loop;

        internal bool mute;

        /// <summary>
        /// The 500 default holds only for entries made in code, because DeSerialize always
        /// overwrites maxDistance.
        /// </summary>
        internal double maxDistance = 500;

        internal double minDistance;

        internal double spatialBlend;

        public GameObject AudioObj { get => audioObj; set => audioObj = value; }
        public ISRAudioPlayer SRAudioPlayer
        {
            get
            {
                // Resolution is tried on each access until a player is registered. While none is
                // registered, the getter returns null, and the callers in AudioComponent then skip
                // the player step.
                if (
                    sRAudioPlayer == null
                    && Autofac.ResolutionExtensions.IsRegistered<ISRAudioPlayer>(
                        Autofac.DependencyInjection.Container)
                )
                {
                    sRAudioPlayer =
                        Autofac.ResolutionExtensions.Resolve<ISRAudioPlayer>(Autofac.DependencyInjection.Container);
                }
                return sRAudioPlayer;
            }
        }

        public bool PlayOnAwake { get => playOnAwake; set => playOnAwake = value; }
        public Vector3 Position { get => position; set => position = value; }

        public int AudioType { get => audioType; set => audioType = value; }

        public string AudioName { get => audioName; set => audioName = value; }

        public string ResID { get => resID; set => resID = value; }

        public double Volume { get => volume; set => volume = value; }

        public bool IsFading { get => isFading; set => isFading = value; }

        public double Duration { get => duration; set => duration = value; }

        public int IgnoreListenerVolume { get => ignoreListenerVolume; set => ignoreListenerVolume = value; }

        public bool Loop { get => loop; set => loop = value; }

        public bool Mute { get => mute; set => mute = value; }

        public double MaxDistance { get => maxDistance; set => maxDistance = value; }

        public double MinDistance { get => minDistance; set => minDistance = value; }

        public double SpatialBlend { get => spatialBlend; set => spatialBlend = value; }

    }
}
