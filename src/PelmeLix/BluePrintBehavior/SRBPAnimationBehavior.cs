/*
 * Blueprint nodes that play or stop an animation through the AnimationComponent on an object's
 * agent. A missing agent manager, agent or component makes either call a no-op. Playing can also
 * broadcast a message through MessageHelper when the component invokes the completion callback it
 * is given.
 */
using ResBluePrint;
using PelmeLix;
using UnityEngine;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// Animation蓝图
    /// </summary>
    public class SRBPAnimationBehaior : SRBPBehaviorBase
    {
        /// <summary>
        /// 播放动作
        /// </summary>
        /// <param name="targetObj">目标物体</param>
        /// <param name="animationName">动作名称</param>
        /// <param name="EndMessageType">动画结束发送的消息名</param>
        [BluePrint("PlayAnimation", "CDB7EC4A-E9EF-48D2-9E44-ADADF90D9653", "业务资源/动作组件/PlayAnimation", "播放动作（targetObj 目标物体，animationName 动作名称， EndMessageType 动画结束发送的消息名）")]
        public void PlayAnimation(GameObject targetObj, string animationName, string EndMessageType)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var component = agent.GetComponent<AnimationComponent>();
            if (component == null) { return; }
            // The callback ignores both of its arguments and only broadcasts the message named by
            // EndMessageType.
            component.Play(animationName,(s,i)=> {
                // A null or empty message name means no broadcast, so the end notification is
                // optional per node.
                if(!string.IsNullOrEmpty(EndMessageType))
               {
                   MessageHelper.MessageHelper.BroadcastMsg(EndMessageType);
               }
            });
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        /// <param name="targetObj">目标物体</param>
        [BluePrint("StopAnimation", "4FA021FE-B14A-40DE-9406-E07E5454974D", "业务资源/动作组件/StopAnimation", "停止动作（targetObj 目标物体）")]
        public void StopAnimation(GameObject targetObj)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var component = agent.GetComponent<AnimationComponent>();
            if (component == null) { return; }
          // Stop takes no animation name, unlike Play.
          component.Stop();
        }
    }
}
