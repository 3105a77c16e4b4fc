/*
 * Named string keys for broadcast messages about animation playback starting and finishing.
 */
namespace PelmeLix
{
    public class BPMsgBroadcastDefine
    {
        public static string AnimationPlayFinish = "AnimationPlayFinish";
        public static string AnimationPlayBegin = "AnimationPlayBegin";
    }
}
