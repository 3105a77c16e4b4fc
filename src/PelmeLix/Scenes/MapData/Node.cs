/*
 * Quadtree node over a 3D box that stores one MapData and splits into quarter boxes on the XZ
 * plane. Insertion creates children up to the tree's maximum depth and descends only when exactly
 * one child contains the data's position. Otherwise the data stays at this node, which is then
 * recorded in the tree's node list. GetNode walks the same boxes to find the deepest node
 * containing a point, and DrawBound colors each box by its cell kind.
 */
using System;
using UnityEngine;

namespace PelmeLix
{
    //记录信息
    [Serializable]
    public class Node : INode
    {
        public int depth;

        public string treeid;

        public Node[] childList;

        public RectBound bound { get; set; }

        private QuadTree belongTree { get { return null; } }

        /// <summary>
        /// 数据列表
        /// </summary>
        public MapData mapdataList = new MapData();




        public Node() { }

        /// <summary>
        /// The Bounds argument becomes a RectBound through the implicit conversion, which fills
        /// center, extents, min, max and size.
        /// </summary>
        public Node(Bounds bound, int depth, string treeId)
        {
            treeid = treeId;
            this.bound = bound;
            this.depth = depth;

        }

        public void InsertMapData(MapData mapData)
        {
            Node indexNode = null;
            //标记是否在子节点内相交
            bool intersect = false;

            //当子节点列表为null并且遍历深度小于节点最大深度的情况下，创建子列表节点
            if (depth < belongTree.maxDepth && childList == null)
            {

                CreateChild();

            }

            //深入子列表
            if (childList != null)
            {
                for (int i = 0; i < childList.Length; i++)
                {
                    Node node = childList[i];

                    // Slots past the four quadrants that CreateChild fills stay null when the
                    // array is longer, so the scan stops there.
                    if (node == null)
                        break;

                    //判断目标Node是否包含目标mapdata的坐标
                    if (node.bound.Contains(mapData.position))
                    {
                        //与2个子节点相交，不进入子节点
                        if (indexNode != null)
                        {
                            intersect = false;
                            break;
                        }
                        else
                        {
                            indexNode = node;
                            intersect = true;
                        }
                    }
                }
            }
            //当改子节点只与一个子节点完全相交的时候（包含关系）才选择进入子节点
            if (intersect)
            {
                indexNode.InsertMapData(mapData);
            }
            else
            {
                // Overwrites any MapData stored here earlier.
                this.mapdataList = mapData;

                // The Contains check keeps a node from being listed twice when several insertions
                // stop at it.
                if (!belongTree.AllNodes.Contains(this))
                {
                    belongTree.AllNodes.Add(this);
                }
            }
        }

        /// <summary>
        /// 获取pos所在的节点
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public Node GetNode(Vector3 pos)
        {
            if (bound.Contains(pos))
            {
                // Returns the first child whose box contains pos; if children exist but none
                // matches, the loop ends and null is returned.
                if (childList != null)
                {
                    for (int i = 0; i < childList.Length; i++)
                    {
                        if (childList[i].bound.Contains(pos))
                        {
                            return childList[i].GetNode(pos);
                        }
                    }
                }
                else
                    return this;
            }
            return null;
        }


        //按四个分区等分根结点并实例化
        private void CreateChild()
        {
            // The array has one slot per the tree's maxChildCount, but only four are filled below.
            childList = new Node[belongTree.maxChildCount];
            int index = 0;

            for (int i = -1; i <= 1; i += 2)
            {
                for (int j = -1; j <= 1; j += 2)
                {
                    // Loops i and j over -1 and 1 to place quarter offsets. For a box centered at
                    // (0,0,0) of size (100,40,100), children sit at (±25,0,±25) with size
                    // (50,40,50), in the order (-,-), (-,+), (+,-), (+,+); the height is kept.
                    Vector3 centerOffset = new Vector3(bound.size.x / 4 * i, 0, bound.size.z / 4 * j);

                    Vector3 size = new Vector3(bound.size.x / 2, bound.size.y, bound.size.z / 2);

                    Bounds childBound = new Bounds(bound.center + centerOffset, size);

                    childList[index++] = new Node(childBound, depth + 1, treeid);
                }
            }
        }

        //绘制每个块
        public void DrawBound()
        {


            if (mapdataList != null)
            {
                //不可通过区域
                if (mapdataList.maskcode == 1)
                {
                    Gizmos.color = Color.grey;
                    Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
                }
                //可通过区域
                else if (mapdataList.maskcode == 2)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
                }
                //身份区域
                else if (mapdataList.maskcode == 4)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
                }
                //斜坡区域
                else if (mapdataList.maskcode == 8)
                {
                    Gizmos.color = Color.white;
                    Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
                }
                //水域
                else
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
                }
            }
            else
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
            }
            //递归绘制
            if (childList != null)
            {
                for (int i = 0; i < childList.Length; i++)
                {
                    // Every slot is drawn without a null check, so all slots of childList must be
                    // filled.
                    childList[i].DrawBound();
                }
            }


        }
    }
}
