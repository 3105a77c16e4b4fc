/*
 * Rectangle node on the XZ plane that becomes a leaf, fetching its MapData, once both sides are at
 * most `detail`. Point lookup descends through childNode, and Draw renders leaf outlines as
 * gizmos.
 */
using UnityEngine;

namespace PelmeLix
{
    public class GridNode
    {

        //四叉树节点
        public float width;

        public float height;

        public GridNode[] childNode = new GridNode[4];

        public bool leaf;

        public float x;

        public float y;

        public float detail;

        public Bounds bound;

        public MapData mapData;

        public GridNode(GridData data, float width, float height, float x, float y, float detail)
        {
            // A non-positive size makes an empty leaf: position, size and bound are never set, and
            // childNode becomes null.
            if (width <= 0 || height <= 0)
            {
                leaf = true;
                childNode = null;
                return;
            }
            else
            {
                this.width = width;
                this.height = height;
                this.x = x;
                this.y = y;
                this.detail = detail;
            }

            // Example: width 4, height 6 with detail 8 gives a leaf and reads data at (x, y); with
            // detail 5 the height exceeds it, so the node is not a leaf.
            if (width <= detail && height <= detail)
            {
                leaf = true;
                mapData = data.GetData(x, y);
            }
            else
            {
                leaf = false;
            }

            // The node's y is used as world z. For x=10, y=20, width 4, height 6 the center is
            // (12, 0, 23) and the size is (4, 40, 6); the 40 is a fixed vertical extent.
            bound = new Bounds(new Vector3(x + width / 2, 0, y + height / 2), new Vector3(width, 40, height));
        }

        public GridNode GetNode(Vector3 pos)
        {
            // Leaves return themselves without checking pos.
            if (leaf)
                return this;

            // Inclusive on all four edges, so a point on a shared edge matches the first child in
            // array order.
            if (pos.x >= this.x && pos.z >= this.y && pos.x <= this.x + this.width && pos.z <= this.y + this.height)
            {
                if (childNode != null)
                {
                    for (var i = 0; i < childNode.Length; i++)
                    {
                        if (pos.x >= childNode[i].x && pos.z >= childNode[i].y
                            && pos.x <= childNode[i].x + childNode[i].width
                            && pos.z <= childNode[i].y + childNode[i].height)
                        {
                            return childNode[i].GetNode(pos);
                        }

                    }
                }
                else
                    return this;
            }
            // Reached when pos is outside this rectangle, or when children exist but none contains
            // it.
            return null;
        }

        public void Draw()
        {
            if (leaf)
            {
                Gizmos.color = UnityEngine.Color.red;
                Gizmos.DrawWireCube(bound.center, bound.size - Vector3.one * 0.1f);
            }
            else
            {
                // Non-leaf nodes draw nothing themselves; only the color is set before recursing.
                Gizmos.color = UnityEngine.Color.white;
            }
            if (childNode != null)
            {
                for (int i = 0; i < childNode.Length; i++)
                {
                    if (childNode[i] != null)
                        childNode[i].Draw();
                }
            }

        }
    }
}
