/*
 * A blueprint node that returns the terrain mask code at an object's world position. It reads the
 * scene's MaskCodeManager and returns -1 when no node covers that position.
 */
using ResBluePrint;
using UnityEngine;
namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// 地形掩码蓝图
    /// </summary>
    public class SRTerrainMarkCodeBehavior : IResBluePrintCom
    {
        public BPManager BPMgr { get; set; }
        public string Info { get;  set; }

        [BluePrint("GetTerrainMarkCode", "getterrainmarkcode", "业务场景/地形掩码组件/GetTerrainMarkCode", "获取游戏物体所在位置的地形掩码")]
        public int GetTerrainMarkCode(GameObject go)
        {
            int terrainMarkCode = -1;
            if (ResSceneManager.Instance.MaskCodeManager.GetNode(go.transform.position) != null)
            {
                // GetNode is called again with the same position to read mapData.maskcode.
                terrainMarkCode = ResSceneManager.Instance.MaskCodeManager.GetNode(go.transform.position).mapData.maskcode;
            }
            return terrainMarkCode;
        }
    }
}
