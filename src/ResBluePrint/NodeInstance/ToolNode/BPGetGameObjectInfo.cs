/*
 * Nodes that read an object's guid, instance ID and name. A null target gives "" or 0, the values
 * the lookup nodes in BPGetGameObject treat as empty input.
 */
using UnityEngine;

namespace ResBluePrint
{
    /// <summary>
    /// 获取游戏物体信息
    /// </summary>
    internal class BPGetGameObjectInfo : IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        [BluePrintAttribute("GetGameObjectGuid", "getgameobjectguid", CodeComments = "通过游戏物体得到其Guid")]
        public string GetGameObjectGuid(GameObject target)
        {
            if (target == null)
            {
                // An empty result sent back into GetGameObjectByGuid takes its empty-guid branch
                // and yields null.
                return "";
            }

            var targetGuid = BPUtils.FindGuidByGo(target);
            BPUtils.IsValidGuid(targetGuid);
            return targetGuid;
        }

        [BluePrintAttribute("GetGameObjectInstanceID", "getgameobjectinstanceid", CodeComments = "通过游戏物体得到其InstanceID")]
        public int GetGameObjectInstanceID(GameObject target)
        {
            if (target == null)
            {
                // 0 is the value GetGameObjectByInstanceID treats as "no id", so a null target
                // round-trips to null.
                return 0;
            }

            return target.GetInstanceID();
        }

        [BluePrintAttribute("GetGameObjectName", "getgameobjectname", CodeComments = "通过游戏物体得到其名字")]
        public string GetGameObjectName(GameObject target)
        {
            if (target == null)
            {
                return "";
            }

            return target.name;
        }
    }
}
