/*
 * Describes square map grids and a quadtree over them. A GridData covers a len-by-len square
 * starting at Origin, cut into cells of size detail. It keeps one MapData per cell in a flat list
 * ordered row (z) first. GridDataList serializes many grids under "GridDatas", and GridDataCenter
 * assigns ids and creates new grids. GridTree splits a region along cell boundaries into up to
 * four children per level until GridNode reports a leaf.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 网格数据集（以Origin为锚点，边长len，按detail划分的正方形网格）
    /// </summary>
    [Serializable]
    public class GridData : SRPropertyBase
    {
        public int id;

        /// <summary>
        /// 边长
        /// </summary>
        public float len;

        /// <summary>
        /// 网格大小（单位：米）
        /// </summary>
        public float detail;

        /// <summary>
        /// 锚点（网格根节点位置）
        /// </summary>
        public Vector3 Origin;

        /// <summary>
        /// 网格数据，按行（z）优先排列
        /// </summary>
        public List<MapData> Datas = new List<MapData>();

        /// <summary>
        /// 每边的网格数
        /// </summary>
        public int CellCount => detail > 0 ? Mathf.CeilToInt(len / detail - 0.0001f) : 0;

        /// <summary>
        /// 生成全部网格数据（掩码为0）
        /// </summary>
        public void CreateDatas()
        {
            Datas.Clear();
            // CellCount rounds len/detail up after subtracting 0.0001, so float error cannot add a
            // cell. With len 10 and detail 3 it is ceil(3.3332) = 4; with len 9 and detail 3 it is
            // ceil(2.9999) = 3. A detail of zero or less gives 0 and no cells.
            int n = CellCount;
            for (int j = 0; j < n; j++)
            {
                for (int i = 0; i < n; i++)
                {
                    // Each cell is stored at its centre; with detail 3, cell (i=1, j=2) sits at
                    // Origin + (4.5, 0, 7.5).
                    Vector3 pos = Origin + new Vector3((i + 0.5f) * detail, 0, (j + 0.5f) * detail);
                    Datas.Add(new MapData(pos, 0));
                }
            }
        }

        /// <summary>
        /// 获取局部坐标(x,y)所在网格的数据
        /// </summary>
        /// <param name="x">局部x</param>
        /// <param name="y">局部z</param>
        /// <returns></returns>
        public MapData GetData(float x, float y)
        {
            int n = CellCount;
            // The 0.0001 nudge moves a point that falls just short of a boundary through float
            // error into the next cell. Example: detail 3, n 4, x 4.5, y 7 gives i 1, j 2 and
            // index 2*4+1 = 9. Negative or out-of-range coordinates, or a list too short for the
            // index, return null.
            int i = Mathf.FloorToInt(x / detail + 0.0001f);
            int j = Mathf.FloorToInt(y / detail + 0.0001f);
            if (i < 0 || j < 0 || i >= n || j >= n || j * n + i >= Datas.Count)
            {
                return null;
            }
            return Datas[j * n + i];
        }

        public override void Serialize(JsonData json)
        {
            WriteValue(json, nameof(id), id);
            WriteValue(json, nameof(len), len);
            WriteValue(json, nameof(detail), detail);
            WriteVector3FrString(json, nameof(Origin), Origin);
            WriteClassArray(json, nameof(Datas), Datas);
        }

        public override void DeSerialize(JsonData json)
        {
            id = ReadInteger(json, nameof(id));
            len = ReadFloat(json, nameof(len));
            // A missing detail reads as 1 rather than 0, so CellCount stays positive for data
            // saved without it.
            detail = ReadFloat(json, nameof(detail), 1);
            Origin = ReadVector3FrString(json, nameof(Origin), Vector3.zero);
            Datas = ReadClassArray<MapData>(json, nameof(Datas));
            // A stored list that does not hold exactly CellCount² cells is thrown away and rebuilt
            // with zero masks, so the flat index used by GetData matches the list after loading.
            if (Datas.Count != CellCount * CellCount)
            {
                CreateDatas();
            }
        }
    }

    /// <summary>
    /// 网格数据集列表
    /// </summary>
    [Serializable]
    public class GridDataList : SRPropertyBase
    {
        public List<GridData> DataList = new List<GridData>();

        public override void Serialize(JsonData json)
        {
            WriteClassArray(json, "GridDatas", DataList);
        }

        public override void DeSerialize(JsonData json)
        {
            DataList = ReadClassArray<GridData>(json, "GridDatas");
        }
    }

    /// <summary>
    /// 网格数据中心
    /// </summary>
    public class GridDataCenter
    {
        public GridDataList dataList = new GridDataList();

        public MaskCodeListInfo MaskCodeList = new MaskCodeListInfo();

        /// <summary>
        /// 生成网格数据集
        /// </summary>
        /// <param name="anchor">锚点</param>
        /// <param name="length">边长</param>
        /// <param name="detail">网格大小</param>
        /// <param name="datas">已有网格数据，为空则全部生成</param>
        /// <returns>网格数据集id</returns>
        public int CreateGridList(Vector3 anchor, float length, float detail, List<MapData> datas)
        {
            // The new id is one more than the largest existing id, or 0 when the list is empty;
            // for example, ids 0 and 3 give 4.
            int id = 0;
            foreach (var item in dataList.DataList)
            {
                if (item.id >= id)
                {
                    id = item.id + 1;
                }
            }

            GridData gridData = new GridData() { id = id, len = length, detail = detail, Origin = anchor };
            // Supplied cells are kept only when their count fits the grid exactly. The caller's
            // list is stored, not copied, so later changes to it show up in the grid.
            if (datas != null && datas.Count == gridData.CellCount * gridData.CellCount)
            {
                gridData.Datas = datas;
            }
            else
            {
                gridData.CreateDatas();
            }
            dataList.DataList.Add(gridData);
            return id;
        }

        public GridData GetGridContain(int id)
        {
            // Returns null when no grid has this id; if ids repeat, the first match in the list
            // wins.
            return dataList.DataList.Find(x => x.id == id);
        }
    }

    /// <summary>
    /// 网格四叉树
    /// </summary>
    public class GridTree
    {
        public GridNode root;

        /// <summary>
        /// 加载网格数据，按网格边界逐级四分生成子节点
        /// </summary>
        public void Load(GridData data, float width, float height, float x, float y, float detail)
        {
            root = Build(data, width, height, x, y, detail);
        }

        private GridNode Build(GridData data, float width, float height, float x, float y, float detail)
        {
            GridNode node = new GridNode(data, width, height, x, y, detail);
            if (node.leaf)
            {
                return node;
            }

            //在网格边界上分割
            float w0 = Mathf.Min(width, Mathf.CeilToInt(Mathf.CeilToInt(width / detail - 0.0001f) / 2f) * detail);
            // w0 and h0 give the first half the larger share of whole cells. Width 10 with detail
            // 3 has 4 cells, so w0 = 2*3 = 6 and the halves are 6 and 4. Width 3 gives w0 = 3 and
            // a second half of 0.
            float h0 = Mathf.Min(height, Mathf.CeilToInt(Mathf.CeilToInt(height / detail - 0.0001f) / 2f) * detail);
            float[] ws = { w0, width - w0 };
            float[] hs = { h0, height - h0 };
            List<GridNode> children = new List<GridNode>();
            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Halves of near-zero size are skipped, so a node that is one cell wide in one
                    // direction gets only two children.
                    if (ws[i] > 0.0001f && hs[j] > 0.0001f)
                    {
                        children.Add(Build(data, ws[i], hs[j], x + (i == 0 ? 0 : w0), y + (j == 0 ? 0 : h0), detail));
                    }
                }
            }
            node.childNode = children.ToArray();
            return node;
        }

        public GridNode GetNode(Vector3 localPos)
        {
            // Returns null before anything is loaded; otherwise the root node does the search.
            return root?.GetNode(localPos);
        }
    }
}
