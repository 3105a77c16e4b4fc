/*
 * Blueprint nodes that act on the object hosting the blueprint and on other objects' blueprint
 * components. GetSelfGameObject reads the agent held by BPMgr, so BPMgr must be assigned first.
 * The play and stop nodes find the target's agent through SRServiceResAgentMgr.Ins, then its
 * IResBluePrintComponent. If either is missing, the call does nothing.
 */
using ResBluePrint;
using UnityEngine;
namespace PelmeLix.BluePrintBehavior
{
    /// <summary> 自定义实体蓝图 </summary>
    public class ResBpEnity : IResBluePrintCom
    {
        /// <summary> 自定义实体蓝图的名称 </summary>
        public string Info { get; set; } = "ResBpEnity";

        public BPManager BPMgr { get; set; }

        [BluePrint("GetSelfGameObject", "getSelfGameObject", "业务场景/GetSelfGameObject", "获取蓝图所在的游戏物体")]
        public GameObject GetSelfGameObject()
        {
            // Needs BPMgr.BlueAgent to be an ISRServiceResAgent; the result is that agent's real
            // scene object.
            return (BPMgr.BlueAgent as ISRServiceResAgent).AgentRealObj;
        }
        [BluePrint("PlayTagetBluePrint", "playtagetblueprint", "业务场景/PlayTagetBluePrint","播放指定蓝图")]
        public void PlayTagetBluePrint(GameObject go, string bpName)
        {
            // If no agent is registered for go, the null-conditional chain makes comm null and the
            // Play below is skipped.
            IResBluePrintComponent comm = SRServiceResAgentMgr.Ins.GetAgent(go)?.GetComponent<IResBluePrintComponent>();
            comm?.Play(bpName);
        }
        [BluePrint("StopTagetBluePrint", "stoptagetblueprint", "业务场景/StopTagetBluePrint", "停止指定蓝图")]
        public void StopagetBluePrint(GameObject go, string bpName)
        {
            IResBluePrintComponent comm = SRServiceResAgentMgr.Ins.GetAgent(go)?.GetComponent<IResBluePrintComponent>();
            comm?.Stop(bpName);
        }
        [BluePrint("PlayTwoObjectBluePrint", "PlayTwoObjectBluePrint", "业务场景/PlayTwoObjectBluePrint", "播放两个游戏物体身上的指定蓝图")]
        public void PlayTwoObjectBluePrint(GameObject target1, string name1, GameObject target2, string name2)
        {
            // The two targets are resolved and played independently, so a missing first target
            // does not stop the second from playing.
            IResBluePrintComponent comp1 = SRServiceResAgentMgr.Ins.GetAgent(target1)?.GetComponent<IResBluePrintComponent>();
            if (comp1 != null)
            {
                comp1.Play(name1);
            }
                
            IResBluePrintComponent comp2 = SRServiceResAgentMgr.Ins.GetAgent(target2)?.GetComponent<IResBluePrintComponent>();
            if (comp2 != null)
            {
                comp2.Play(name2);
            }
        }
    }
}
