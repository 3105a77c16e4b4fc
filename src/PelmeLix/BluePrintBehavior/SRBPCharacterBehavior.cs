/*
 * A single blueprint node that switches the character controller on an object's agent through its
 * CharacterComponent. A missing manager, agent or component ends the call without change.
 */
using System.Timers;
using UnityEngine;
using ResBluePrint;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// Character蓝图
    /// </summary>
   public class SRBPCharacterBehavior: SRBPBehaviorBase
    {
        /// <summary>
        /// 控制器组件开关
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="able"></param>
        [BluePrint("EnableCharacter", "EnableCharacter", "业务资源/控制器组件/EnableCharacter", "控制器组件开关")]
        public void EnableCharacter(GameObject targetObj,bool able )
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(targetObj);
            if (agent == null) return;
            var component = agent.GetComponent<CharacterComponent>();
            if (component == null) { return; }
            // able is passed straight through: true enables the controller and false disables it.
            component.EnableController(able);
        }
    }
}
