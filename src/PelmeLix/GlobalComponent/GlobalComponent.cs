/*
 * A component registered through RegisterAttribute that copies the layer table and collision
 * matrix from its property data during Init. It then offers lookups between layer index and layer
 * name. Both lookups tolerate a null Layers list and return empty string or -1 when nothing
 * matches.
 */
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using Autofac;

namespace PelmeLix.GlobalComponent
{
    [RegisterAttribute]
    public class GlobalComponent : SRComponentBase, IGlobalComponent
    {
        /// <summary>
        /// GlobalComponent数据属性
        /// </summary>
        public GlobalComponentProperty GlobalData => Propertys as GlobalComponentProperty;

        /// <summary>
        /// 碰撞层级表
        /// </summary>
        public List<Layer> Layers { get; set; }
        /// <summary>
        /// 碰撞层级矩阵
        /// </summary>
        public bool[,] CollisionMatrix { get; set; }

        /// <summary>
        /// Checked after base.Init, so the base initialisation still runs on every Init call.
        /// </summary>
        private bool _init = false;

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            //加载层级名
            //加载碰撞矩阵

            base.Init();
            if (_init)
                return;
            DebugUtil.Log("GlobalComponent init !", "#72ddddff");
            // GlobalData is an as-cast of Propertys, so the property object must be a
            // GlobalComponentProperty here.
            Layers = GlobalData.LayerProperty.Layers;
            CollisionMatrix = GlobalData.CollisionMatrixProperty.CollisionMatrix;

        }

        /// <summary>
        /// 层级序号转层级名，未定义返回空串
        /// </summary>
        public string LayerToName(int layer)
        {
            // Returns the name of the first layer with a matching Index; a null Layers list or no
            // match gives an empty string.
            Layer item = Layers?.Find(x => x.Index == layer);
            return item == null ? string.Empty : item.Name;
        }

        /// <summary>
        /// 层级名转层级序号，未定义返回-1
        /// </summary>
        public int NameToLayer(string layerName)
        {
            // Matches names with ordinal, case-sensitive ==. Example: if only "Ground" exists,
            // "ground" gives -1.
            Layer item = Layers?.Find(x => x.Name == layerName);
            return item == null ? -1 : item.Index;
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public override string GetDependNugetInfo()
        {
            return string.Empty;
        }
    }
}
