/*
 * Quadtree built from a TreeData that copies its bounds, depth limit and child count and creates a
 * depth-0 root. Insertion, point lookup and drawing all delegate to the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 四叉树
    /// </summary>
    [Serializable]
    public class QuadTree : INode
    {

        //四叉树节点
        public Node root;

        public string id;

        /// <summary>
        /// Collects the nodes that keep map data, each at most once.
        /// </summary>
        public List<Node> AllNodes = new List<Node>();

        public RectBound bound { get; set; }

        public int maxDepth { get; set; }

        public int maxChildCount { get; set; }

        public QuadTree(TreeData treeData, string id)
        {

            bound = treeData.bounds;
            maxDepth = treeData.maxDepth;
            maxChildCount = treeData.maxChildCount;
            //生成根节点数据
            root = new Node(bound, 0, id);
            this.id = id;
        }

        /// <summary>
        /// Parameterless constructor for serialization; it leaves root null, so the other methods
        /// need the TreeData constructor.
        /// </summary>
        public QuadTree() { }

        public void InsertMapData(MapData mapData)
        {

            root.InsertMapData(mapData);

        }

        /// <summary>
        /// 递归寻找目标节点(传入世界坐标)
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public Node GetNode(Vector3 pos)
        {
            return root.GetNode(pos);
        }


        //绘制四叉树 方便测试
        public void DrawBound()
        {
            root.DrawBound();
        }
    }



}
