/*
 * Mutable record of one animation playback's state, with no logic of its own. Callers fill and
 * read its public fields directly.
 */
using System;
using NDAnimationSystem;

namespace PelmeLix
{
    public class AnimationPlayingData
    {
        public string AnimationName;
        public LayerAgent layerAgent;
        public Action<string, int> FinishCallBack;
        public bool IsPlaying;
        public AnimationParam Param;
        public int PlayCount;
    }
}
