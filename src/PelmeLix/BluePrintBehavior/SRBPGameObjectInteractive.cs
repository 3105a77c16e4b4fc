/*
 * Blueprint nodes that change a MeshRenderer material colour or a Light on a child found by path
 * under targetObj. Unlike the agent-based nodes, these use Transform.Find directly on targetObj,
 * so targetObj must be non-null. Each method turns a null or empty path into "" before the lookup.
 * A missing child or component leaves the scene unchanged, except that AddPointLightComponent adds
 * a Light where none exists.
 */
using System;
using System.Timers;
using UnityEngine;
using ResBluePrint;

namespace PelmeLix.BluePrintBehavior
{
    /// <summary>
    /// 物件交互蓝图
    /// </summary>
    public class SRBPGameObjectInteractive : SRBPBehaviorBase
    {
        /// <summary>
        /// 修改材质属性
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="MeshRenderObjPath"></param>
        /// <param name="materialID"></param>
        /// <param name="color"></param>
        [BluePrint("SetMaterialProperty", "DFE62ED2-DF80-42AD-8A00-61B15A65C66C", "业务资源/物件交互/SetMaterialProperty", "修改材质属性")]
        public void SetMaterialProperty(GameObject targetObj, string MeshRenderObjPath, int materialID, Color color)
        {
            // Normalises null to "" so that Find never receives null.
            if (string.IsNullOrEmpty(MeshRenderObjPath))
            {
                MeshRenderObjPath = "";
            }
            var meshRenderer = targetObj.transform.Find(MeshRenderObjPath)?.GetComponent<MeshRenderer>();

            // A null renderer makes the lifted comparison false, so nothing happens. Example: with
            // 2 materials, materialID 1 passes and 2 is skipped.
            if (meshRenderer?.materials.Length > materialID)
            {
                // Renderer.materials returns per-renderer material instances, so the "_Color"
                // change affects only this renderer and not the shared asset.
                meshRenderer?.materials[materialID].SetColor("_Color", color);
            }
        }

        /// <summary>
        /// 修改灯光属性
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="MeshRenderObjPath"></param>
        /// <param name="color"></param>
        /// <param name="Range"></param>
        /// <param name="Intensity"></param>
        [BluePrint("SetLightProperty", "0FDC68F9-3491-4EAD-BF8A-2FF62F5DE66E", "业务资源/物件交互/SetLightProperty", "修改灯光属性")]
        public void SetLightProperty(GameObject targetObj, string MeshRenderObjPath,Color color ,float Range,float Intensity)
        {
            if (string.IsNullOrEmpty(MeshRenderObjPath))
            {
                MeshRenderObjPath = "";
            }
            // All three light settings are applied together, and only when a Light is found on the
            // resolved child.
            var light = targetObj.transform.Find(MeshRenderObjPath)?.GetComponent<Light>();

            if (light != null)
            {
                light.color = color;
                light.range = Range;
                light.intensity = Intensity;
            }
        }

        /// <summary>
        /// 添加点光源
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="MeshRenderObjPath"></param>
        [BluePrint("AddPointLightComponent", "C172AF94-B57F-40F4-830F-EE4447D8A4A2", "业务资源/物件交互/AddPointLightComponent", "添加点光源")]       
        public void AddPointLightComponent(GameObject targetObj, string MeshRenderObjPath)
        {
            if (string.IsNullOrEmpty(MeshRenderObjPath))
            {
                MeshRenderObjPath = "";
            }
            var light = targetObj.transform.Find(MeshRenderObjPath)?.GetComponent<Light>();
            // Unity's bool conversion treats both a null and a destroyed Light as false. A Light
            // is added only when GetComponent finds none, so repeated calls do not stack lights.
            if (!light)
            {
                // The path is looked up again; if the child does not exist, nothing is added.
                targetObj.transform.Find(MeshRenderObjPath)?.gameObject.AddComponent<Light>();
            }
               
        }

        /// <summary>
        /// 设置灯光属性
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="MeshRenderObjPath"></param>
        /// <param name="value"></param>
        [BluePrint("SetLightActive", "096C5240-842E-4921-81CB-061827C4A5A3", "业务资源/物件交互/SetLightActive", "设置灯光激活状态")]
        public void SetLightActive(GameObject targetObj, string MeshRenderObjPath,bool value)
        {
            if (string.IsNullOrEmpty(MeshRenderObjPath))
            {
                MeshRenderObjPath = "";
            }
            var light = targetObj.transform.Find(MeshRenderObjPath)?.GetComponent<Light>();

            if (light != null)
            {
                // Toggles the Light component itself, not its GameObject's active state.
                light.enabled = value ;
            }
        }
    }
}
