/*
 * Settings for one quadtree: id, bounds, depth limit and child count.
 */
using LitJson;
using System;
using UnityEngine;

namespace PelmeLix
{
    [Serializable]
    public class TreeData

    {
        public string id;

        public RectBound bounds;

        public int maxDepth;

        /// <summary>
        /// Four matches the quadrants Node.CreateChild fills.
        /// </summary>
        public int maxChildCount = 4;

        /// <summary>
        /// Starts as an empty tree with no root.
        /// </summary>
        public QuadTree SceneTree = new QuadTree();

        public TreeData(Bounds bounds, int maxDepth)
        {
            this.bounds = bounds;
            this.maxDepth = maxDepth;
        }

        public TreeData() { }
    }
}
