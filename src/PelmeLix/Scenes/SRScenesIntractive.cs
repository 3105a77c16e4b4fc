/*
 * Blueprint nodes for scene interaction: looking up an object's agent GUID, testing whether one
 * object lies in another's hierarchy, and reparenting an object both in the scene hierarchy and in
 * the agent tree.
 */
using ResBluePrint;
using SceneMgr;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 场景交互蓝图
    /// </summary>
    public class SRScenesIntractive : IBluePrintCom
    {
        [BluePrint("GetGuidByGameobject",
            "getGuidByGameobject",
            "业务资源/业务场景/GetGuidByGameobject",
            "获取物体guid")]
        public string GetGuidByGameobject(GameObject obj)
        {
            var agent = SRServiceResAgentMgr.Ins?.GetAgent(obj);
            if (agent == null)
            {
                return null;
            }

            return agent.AgentGuid;
        }

        [BluePrint("IsSelfNode", "isselfnode", "场景交互/IsSelfNode", "是否在节点下")]
        public bool IsSelfNode(GameObject gameObject, GameObject childNode)
        {
            if (gameObject == null || childNode == null)
            {
                return false;
            }

            if (gameObject == childNode)
            {
                return true;
            }

            // GetComponentsInChildren includes the root's own Transform but, by default, only
            // active descendants, so an inactive child object is reported as not under the node.
            Transform[] array = gameObject.GetComponentsInChildren<Transform>();

            foreach (Transform t in array)
            {
                if (t.gameObject == childNode)
                {
                    return true;
                }
            }

            return false;
        }

        [BluePrint("SetSceneNodeParent", "SetSceneNodeParent",
            "场景交互/SetSceneNodeParent", "设置父对象")]
        public void SetSceneNodeParent(GameObject child, GameObject parent)
        {
            // The scene hierarchy is updated first, and the parent must belong to a scene node.
            // The agent link follows and is skipped when either object has no agent.
            SceneManager.Instance.FindSceneNode(parent).Scene.SetHierarchy(parent, child);
            SRServiceResAgentMgr.Ins?.GetAgent(parent)?.AddChildAgent(SRServiceResAgentMgr.Ins?.GetAgent(child));
        }
    }
}
