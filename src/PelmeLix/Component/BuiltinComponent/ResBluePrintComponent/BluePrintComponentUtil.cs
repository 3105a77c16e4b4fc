/*
 * Two blueprint-callable utilities: finding an agent's child object by GUID, and testing a string
 * for null or empty.
 */
using ResBluePrint;
using UnityEngine;

namespace PelmeLix
{
    public class BluePrintComponentUtil : IBluePrintCom
    {
        [BluePrint("GetChildGameObject", "2942A66E-DB36-4DDC-BBA4-9BE97CAD4147"
            , "蓝图相关/GetChildGameObject", "获得指定的子物体")]
        public GameObject GetChildGameObject(GameObject TargetObj, string ChildGUID)
        {
            // A missing link anywhere in the chain, from the manager to the agent to the child,
            // yields null; an error is then logged and null is returned.
            var child = SRServiceResAgentMgr.Ins?.GetAgent(TargetObj)?.GetChildAgent(ChildGUID)?.AgentRealObj;
            if (child == null)
            {
                DebugUtil.LogError("找不到子对象", "#72ddddff");
            }

            return child;
        }

        [BluePrint("StringIsNullOrEmpty", "2242A66E-DB36-4DDC-BBA4-9BE97CAD4147"
            , "工具/StringIsNullOrEmpty", "字符串是否为空")]
        public bool StringIsNullOrEmpty(string s)
        {
            return string.IsNullOrEmpty(s);
        }
    }
}
