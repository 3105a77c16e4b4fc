/*
 * Blueprint nodes that add to, insert into, remove from, clear, read, search and count an
 * ArrayList. Each node checks its inputs first. On failure it broadcasts a warning on the
 * "Debug_PrintWarning2Console" channel and returns a default (nothing, null, false or 0) instead
 * of throwing. Writes and searches treat the list as holding one type: a value is accepted only if
 * its exact runtime type equals that of element 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ResBluePrint
{
    public class ArrayListUtil : IBluePrintCom
    {
        public string bpMngGuid { get; set; }

        /// <summary>
        /// Every node in this class uses the BothSides context, with a fixed id string and a menu
        /// path.
        /// </summary>
        [BluePrint("ArrayListAdd", "1b281f13-86f9-4e6a-82c8-ba90b790c0bb", BPContextType.BothSides,
            "工具类/ArrayList操作/Add", "在list尾部增加节点")]
        public void ArrayListAdd(ArrayList target, object value)
        {
            if (target == null || value == null)
            {
                string warning = "List or param is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            // An empty list takes its type from the value itself, so the first Add decides the
            // type that later values must match.
            System.Type type = target.Count > 0 ? target[0].GetType() : value.GetType();
            // The match is exact: with ints in the list, a long 3 or a subclass instance is
            // refused, even though ArrayList itself would store it.
            if (value.GetType() == type)
            {
                target.Add(value);

            }
            else
            {
                string warning = "The param type is not fit";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
            }

        }

        [BluePrint("ArrayListInsert", "d414fa4c-bba7-41f6-8b07-e79c17586c28", BPContextType.BothSides,
            "工具类/ArrayList操作/Insert", "在索引位插入节点")]
        public void ArrayListInsert(ArrayList target, int index, object value)
        {
            // Unlike Add, this refuses an empty list, since there is no first element to take the
            // type from.
            if (target == null || target.Count == 0 || value == null)
            {
                string warning = "List or param is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            System.Type type = target[0].GetType();
            if (value.GetType() == type)
            {
                // The index must lie in 0 to Count-1, so inserting at Count (the end) is refused;
                // Add covers that case. Example: with 3 items, index 3 is rejected.
                if (index >= 0 && index < target.Count)
                {
                    target.Insert(index, value);
                }
                else
                {
                    string warning = "The index is out of bound";
                    MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                }
            }
            else
            {
                string warning = "The param type is not fit";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
            }
        }

        [BluePrint("ArrayListRemove", "119837c0-e209-44ad-9675-02c04236c535", BPContextType.BothSides,
            "工具类/ArrayList操作/Remove", "删除节点")]
        public void ArrayListRemove(ArrayList target, object value)
        {
            if (target == null || target.Count == 0 || value == null)
            {
                string warning = "List or param is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            System.Type type = target[0].GetType();
            if (value.GetType() == type)
            {
                // Contains and Remove compare with Equals, and Remove drops only the first
                // matching element.
                if (target.Contains(value))
                {
                    target.Remove(value);
                }
                else
                {
                    MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", "target do not contain this value");
                }
            }
            else
            {
                string warning = "The param type is not fit";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
            }
        }

        [BluePrint("ArrayListClear", "84a59ef9-9469-4850-99fb-74ab5fdf5e23", BPContextType.BothSides,
            "工具类/ArrayList操作/Clear", "清空数据")]
        public void ArrayListClear(ArrayList target)
        {
            // An empty list gets the same warning as a null one and is left unchanged.
            if (target == null || target.Count == 0)
            {
                string warning = "List is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return;
            }
            target.Clear();
        }

        [BluePrint("ArrayListGainer", "0571eb5c-1e84-452d-9d9f-54dea75c2f8c", BPContextType.BothSides,
            "Utilities/GetArray/GetValueByIndex", "根据index获取数据")]
        public object ArrayListGainer(ArrayList target, int index)
        {
            if (target == null || target.Count == 0)
            {
                string warning = "List is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return null;
            }
            // The caller gets null for a bad index, just as for a null or empty list.
            if (index >= target.Count || index < 0)
            {
                string warning = "The index is out of bound";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return null;
            }
            return target[index];
        }

        [BluePrint("ArrayListContians", "arraylistcontains", BPContextType.BothSides,
            "Utilities/GetArray/Contains", "查询列表是否存在此数据")]
        public bool ArrayListContains(ArrayList target, object value)
        {
            if (target == null || target.Count == 0)
            {
                string warning = "List is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return false;
            }
            System.Type type = target[0].GetType();
            // A null value fails this test and gets the type warning, not the null warning.
            if (value != null && value.GetType() == type)
            {
                return target.Contains(value);
            }
            else
            {
                string warning = "The param type is not fit";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return false;
            }
        }

        [BluePrint("ArrayListCount", "97745e69-36ac-4076-9d6e-2e09d669c323", BPContextType.BothSides,
            "Utilities/GetArray/Count", "获取列表长度")]
        public int ArrayListCount(ArrayList target)
        {
            // An empty list returns 0, the same as a null one, and still broadcasts the warning.
            if (target == null || target.Count == 0)
            {
                string warning = "List is null.";
                MessageHelper.MessageHelper.BroadcastMsg("Debug_PrintWarning2Console", warning);
                return 0;
            }
            return target.Count;
        }

    }

}
