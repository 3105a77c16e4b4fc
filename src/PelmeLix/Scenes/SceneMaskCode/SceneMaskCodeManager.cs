/*
 * Owns the grid data through a lazily built GridDataCenter, along with a pool of GridTree objects
 * keyed by grid id. Creating or deserializing grids builds one tree per grid. GetNode converts a
 * world position into grid-local space by subtracting the grid's origin, then asks the first tree
 * whose root bound contains that point. Serialize writes a version string, the grid list and the
 * mask code list into one JSON object. DeSerialize reads them back and rebuilds the trees.
 * ClearData drops the grid data and all trees.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelmeLix
{
    public class SceneMaskCodeManager : ScenesManagerBase, ISceneMaskCodeManager
    {
        const string version = "1.1";

        GridDataCenter _gridDataCenter;

        public GridDataCenter gridDataCenter
        {
            get
            {
                if (_gridDataCenter == null)
                {
                    _gridDataCenter = new GridDataCenter();
                }
                return _gridDataCenter;
            }
        }

        public int CreateGridBounds(Vector3 anchor, float length, float detail)
        {
            _isEditor = true;

            int id = gridDataCenter.CreateGridList(anchor, length, detail, null);
            LoadTreeByGrids(id);
            return id;
        }

        public GridData GetGridContain(int id)
        {
            return gridDataCenter.GetGridContain(id);
        }

        public List<GridData> GetAllGridContain()
        {
            return gridDataCenter.dataList.DataList;
        }

        public int LoadTreeByGrids(int gridContainId)
        {
            GridData gridData = GetGridContain(gridContainId);
            GridTree gridTree = new GridTree();
            // Builds a square tree, using the grid's len for both dimensions and its detail.
            gridTree.Load(gridData, gridData.len, gridData.len, 0, 0, gridData.detail);

            int key = gridContainId;
            // A duplicate id keeps the existing tree and only logs. The id is returned either way,
            // so callers cannot tell the two outcomes apart.
            if (!gridTreesPool.ContainsKey(key))
            {
                gridTreesPool.Add(key, gridTree);
            }
            else
            {
                Debug.Log($"<color=red>已经包含该id，加载失败</color>");
            }



            return key;

        }

        /// <summary>
        /// Trees keyed by grid id. LoadTreeByGrids adds them, and RemoveGridData and ClearData
        /// remove them.
        /// </summary>
        Dictionary<int, GridTree> gridTreesPool = new Dictionary<int, GridTree>();

        public GridNode GetNode(Vector3 pos)
        {
            // When grids overlap, whichever tree the dictionary enumerates first answers.
            foreach (var item in gridTreesPool)
            {
                Vector3 fpos = pos;
                GridData gridData = GetGridContain(item.Key);
                if (gridData != null)
                {
                    // The position is made relative to the grid's origin. If no grid data is
                    // found, the world position is used unchanged.
                    fpos -= gridData.Origin;
                }
                if (item.Value.root.bound.Contains(fpos))
                {
                    return item.Value.GetNode(fpos);
                }
            }
            // Returns null when no pooled tree's root bound contains the position.
            Debug.Log($"<color=red>tree pool不能找到该ID，获取节点失败</color>");
            return null;
        }

        public void OnDrawGizmos()
        {
            foreach (var item in gridTreesPool)
            {
                // Null trees and null roots are skipped rather than drawn.
                item.Value?.root?.Draw();
            }
        }

        public override string Serialize()
        {
            JsonData json = new JsonData();

            SRPropertyBase.WriteValue(json, "Version", version);
            gridDataCenter.dataList.Serialize(json);
            gridDataCenter.MaskCodeList.Serialize(json);
            return json.ToJson();
        }

        public override void DeSerialize(JsonData json)
        {
            SRPropertyBase.ReadString(json, "Version", version);
            gridDataCenter.dataList.DeSerialize(json);
            gridDataCenter.MaskCodeList.DeSerialize(json);
            // Ids that are already pooled keep their old trees, because LoadTreeByGrids skips
            // duplicates.
            foreach (var item in gridDataCenter.dataList.DataList)
            {
                LoadTreeByGrids(item.id);
            }

        }


        public void ClearData()
        {
            // Nulling the field makes the getter build a fresh, empty GridDataCenter on its next
            // use.
            this._gridDataCenter = null;
            gridTreesPool.Clear();
        }

        public bool RemoveGridData(GridData gridData)
        {
            // The tree is removed only when the grid was in the list. Otherwise the pool is left
            // untouched and false is returned.
            if (!gridDataCenter.dataList.DataList.Remove(gridData))
            {
                return false;
            }
            gridTreesPool.Remove(gridData.id);
            return true;
        }

        public MaskCodeListInfo GetMarkCodeListInfo()
        {
            return gridDataCenter.MaskCodeList;
        }

        public override void Destroy()
        {
            base.Destroy();
            ClearData();
        }
    }
}
