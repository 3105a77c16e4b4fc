/*
 * Keeps one shared set of registered slot and bind point IDs and produces fresh GUID strings that
 * are not in that set.
 */
using System;
using System.Collections.Generic;

namespace PelmeLix.SlotComponent
{
    /// <summary>
    /// ID管理（插槽、绑定点ID登记与生成）
    /// </summary>
    public class IDConfigMgr
    {
        private static IDConfigMgr _inst;

        public static IDConfigMgr Inst => _inst ??= new IDConfigMgr();

        private readonly HashSet<string> _ids = new HashSet<string>();

        /// <summary>
        /// 登记ID（重复登记无影响）
        /// </summary>
        public void Add(string id)
        {
            _ids.Add(id);
        }

        public void Remove(string id)
        {
            _ids.Remove(id);
        }

        /// <summary>
        /// 生成未登记过的新ID
        /// </summary>
        public string GetNewGuid()
        {
            // The returned ID is not registered here; callers must pass it to Add to keep it from
            // being handed out again.
            string id = Guid.NewGuid().ToString();
            while (_ids.Contains(id))
            {
                id = Guid.NewGuid().ToString();
            }
            return id;
        }
    }
}
