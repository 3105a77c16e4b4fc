using NDAnimationSystem;

namespace PelmeLix
{
    /// <summary>
    /// Animation component of an agent. Clips are addressed by name throughout. Play and
    /// PlayWithLayer return a LayerAgent, which is the handle the layer-level calls
    /// (SetAnimatorLayerSpeed, PauseWithLayer, StopWithLayer, ResumeWithLayer) take. The finish
    /// callback receives a string and an int, and the begin callback only a string.
    /// AddAnimationInfos accepts either a ready AnimationInfo or its fields one by one. Speed and
    /// the times are double there, while SetAnimatorSpeed takes float.
    /// </summary>
    public interface IAnimationComponent : ISRServiceResComponent
    {
        /// <summary>
        /// 动画系统是否处于播放状态
        /// </summary>
        bool IsPlaying { get; }
        /// <summary>
        /// 动画Clip是否处于播放状态
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        bool IsAnimationClipPlay(string animationName);

        /// <summary>
        /// 设置动画速度
        /// </summary>
        /// <param name="animationName"></param>
        /// <param name="speed"></param>
        void SetAnimatorSpeed(string animationName, float speed);
        
        /// <summary>
        /// 设置动画层速度
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="speed"></param>
        void SetAnimatorLayerSpeed(LayerAgent layer, float speed);

        /// <summary>
        /// 获得组件中的所有动画信息
        /// </summary>
        /// <returns></returns>
        AnimationInfo[] GetAllAnimatorInfo();
        /// <summary>
        /// 根据名字获取动画信息
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        AnimationInfo GetAnimatorInfo(string animationName);
        /// <summary>
        /// 添加动画信息
        /// </summary>
        /// <param name="AnimationName"></param>
        /// <param name="AnimationGuid"></param>
        /// <param name="IsLoop"></param>
        /// <param name="IsReverse"></param>
        /// <param name="Speed"></param>
        /// <param name="ExcessiveTime"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        void AddAnimationInfos(string AnimationName, string AnimationGuid,
            bool IsLoop, bool IsReverse, double Speed, double ExcessiveTime, double StartTime, double EndTime);

        /// <summary>
        /// 添加动作信息
        /// </summary>
        /// <param name="animationinfo"></param>
        void AddAnimationInfos(AnimationInfo animationinfo);

        /// <summary>
        /// 移除动作信息
        /// </summary>
        /// <param name="animationinfo"></param>
        void RemoveAnimationInfos(AnimationInfo animationinfo);

        /// <summary>
        /// 动画是否循环
        /// </summary>
        /// <param name="animationName">动画名称</param>
        /// <param name="bLoop"></param>
        void SetIsLoop(string animationName, bool bLoop);

        /// <summary>
        /// 获取动画是否循环
        /// </summary>
        /// <param name="animationName"></param>
        /// <returns></returns>
        bool GetIsLoop(string animationName);

        /// <summary>
        /// 是否自动播放动画
        /// </summary>
        /// <param name="bAuto"></param>
        void SetIsAutoPlay(bool bAuto);

        /// <summary>
        /// 获取是否自动播放动画
        /// </summary>
        /// <returns></returns>
        bool GetIsAutoPlay();

        /// <summary>
        /// 设置默认动画
        /// </summary>
        /// <param name="animationName"></param>
        void SetAnimationDefaultName(string animationName);

        /// <summary>
        /// 获取默认动画
        /// </summary>
        /// <returns></returns>
        string GetAnimationDefaultName();

        /// <summary>
        /// 默认动画播放
        /// </summary>
        void AutoPlay();

        /// <summary>
        /// 指定动画播放
        /// </summary>
        /// <param name="animationName"></param>
        /// <param name="playFinishcallback"></param>
        /// <param name="playBeginCallBack"></param>
        /// <returns></returns>
        LayerAgent Play(string animationName, System.Action<string,int> playFinishcallback = null,
            System.Action<string> playBeginCallBack = null);
        /// <summary>
        /// 动画暂停
        /// </summary>
        void Pause();
        /// <summary>
        /// 动画继续
        /// </summary>
        void Resume();
        /// <summary>
        /// 动画停止
        /// </summary>
        void Stop();

        /// <summary>
        /// 指定动画播放并返回层代理
        /// </summary>
        /// <param name="animationName"></param>
        /// <param name="playFinishcallback"></param>
        /// <param name="playBeginCallBack"></param>
        /// <returns></returns>
        LayerAgent PlayWithLayer(string animationName, System.Action<string,int> playFinishcallback = null,
            System.Action<string> playBeginCallBack = null);
        /// <summary>
        /// 指定层动画播放暂停
        /// </summary>
        /// <param name="layer"></param>
        void PauseWithLayer(LayerAgent layer);
        /// <summary>
        /// 指定层动画停止
        /// </summary>
        /// <param name="layer"></param>
        void StopWithLayer(LayerAgent layer);
        /// <summary>
        /// 指定层动画恢复
        /// </summary>
        /// <param name="layer"></param>
        void ResumeWithLayer(LayerAgent layer);

        /// <summary>
        /// Both lookups are keyed by animation name, the same key that Play and SetAnimatorSpeed
        /// use.
        /// </summary>
        AnimationParam GetPlayingAnimationParam(string animationName);
        LayerAgent GetAnimationLayerAgent(string animationName);

        /// <summary>
        /// IRolePartsComponent declares a member with the same name and shape, so a class
        /// implementing both interfaces can serve both with one property.
        /// </summary>
        bool RolePartPlayFlag { get; set; }

    }
}
