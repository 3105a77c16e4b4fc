/*
 * Blueprint nodes over a HashList: add, remove, clear, look up by key, test for a key or a value,
 * and count. Null inputs, a duplicate key on add, and a missing key on remove or lookup each
 * broadcast a warning on the "Debug_PrintWarning2Console" channel. In those cases the node returns
 * a default and leaves the container unchanged. Unlike ArrayListUtil, there is no element type
 * check.
 */
using UnityEngine;

namespace ResBluePrint
{
    public class HashTableUtil : IBluePrintCom
    { 
        public string bpMngGuid { get; set; }

        /// <summary>
        /// Every node here uses the BothSides context and registers under a fixed id string.
        /// </summary>
        [BluePrint("HashTableAdd", "c1a0704e-cb6c-444c-af3a-859f07c2e5d9", BPContextType.BothSides,
            "工具类/HashTable操作/Add", "增加节点")]
        public void HashTableAdd(HashList target, object key, object value)
        {
            // Null values are refused as well as null keys, so entries added through this node
            // never hold null.
            if (target == null || key == null || value == null)
            {
                string warning = "The param is null.";
MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);

                return;
            }
            // An existing key is left as it is and warned about, not overwritten.
            if (target.Contains(key))
            {
                string info = "Add duplicate key.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", info);
            }
            else
            {
                target.Add(key, value);
            }
        }

        [BluePrint("HashTableRemove", "2a9e88d5-bfb0-4372-afee-b33ab656c6eb" , BPContextType.BothSides,
            "工具类/HashTable操作/Remove", "删除节点")]
        public void HashTableRemove(HashList target, object key)
        {
            if (target == null || key == null)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            if (target.Contains(key))
            {
                target.Remove(key);
            }
            else
            {
                string info = "Do not contain the key.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", info);
            }
        }

        [BluePrint("HashTableClear", "ad75e566-273d-4c85-82a9-908bdf2d9369", BPContextType.BothSides,
            "工具类/HashTable操作/Clear", "清空容器")]
        public void HashTableClear(HashList target)
        {
            // An empty container gets the same warning as a null one, and nothing is cleared.
            if (target == null || target.Count == 0)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            target.Clear();
        }

        /// <summary>
        /// 通过key获取数据
        /// </summary>
        [BluePrint("HashTableGainer", "cb7807b9-cbab-4618-bc69-af348944c27e", BPContextType.BothSides,
            "Utilities/GetTable/GetValueByKey", "获取key对应的值")]
        public object HashTabelGainer(HashList target, object key)
        {
            if (target == null || key == null)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return null;
            }
            // Checking first lets a missing key produce a warning. The result is null both for a
            // missing key and for null inputs.
            if (target.Contains(key))
            {
                return target[key];
            }

            string info = "Do not contain the key.";
            MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", info);
            return null;
        }

        [BluePrint("HashTableContains", "dce63929-a3f3-4e32-afee-ae17a897ee62" , BPContextType.BothSides,
            "Utilities/GetTable/Contains", "查询容器是否包含此key")]
        public bool HashTableContains(HashList target, object key)
        {
            if (target == null || key == null)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return false;
            }

            // A missing key sends no warning; only null inputs do.
            return target.Contains(key);
        }

        [BluePrint("HashTableContainValue", "8746ed5b-5aa2-4f48-a393-1e4ce0ea031c", BPContextType.BothSides,
            "Utilities/GetTable/ContainsValue", "查询容器是否包含此value")]
        public bool HashTableContainValue(HashList target, object value)
        {
            if (target == null || value == null)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return false;
            }

            return target.ContainsValue(value);
        }

        [BluePrint("HashTableCount", "745e2728-643f-4b7b-acc5-67f7295ca49b", BPContextType.BothSides,
            "Utilities/GetTable/Count", "获取容器大小")]
        public int HashTableCount(HashList target)
        {
            // Unlike ArrayListCount, an empty container returns 0 without a warning; only null
            // warns.
            if (target == null)
            {
                string warning = "The param is null";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return 0;
            }

            return target.Count;
        }
    }
}
