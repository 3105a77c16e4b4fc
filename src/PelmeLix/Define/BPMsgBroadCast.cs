namespace PelmeLix
{
    public class BPMsgBroastDefine
    {
        public static string AnimationPlayFinish = "AnimationPlayFinish";
        public static string AnimationPlayBegin = "AnimationPlayBegin";
    }
}
