/*
 * Versioned container holding a list of quadtree definitions.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    [Serializable]
    public class MapListDatas

    {
        public string Version { get; set; }

        public List<TreeData> treeData = new List<TreeData>();

    }
}
