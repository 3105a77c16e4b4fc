using System.Collections;
using UnityEngine;

namespace  ResBluePrint
{
    class DATANodeSerializer : BaseBPNodeSerializer
    {
        public DATANodeSerializer(BPManager manager = null) : base(manager)
        {
        }
        public override  BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            DataNode entryNode = node as DataNode;
            data.valueName = entryNode.DataName;
            ArrayList list = new ArrayList();
            if (entryNode.Data.ObjectProperty is ArrayList )
            {
                list = entryNode.Data.ObjectProperty as ArrayList;
            }
            if (entryNode.Data.ObjectProperty != null && entryNode.Data.ObjectProperty is GameObject)
            {
                GameObject go = entryNode.Data.ObjectProperty as GameObject;
                data.value = BPUtils.FindGuiByGo(go);
            }
            else if(entryNode.Data.ObjectProperty != null && entryNode.Data.ObjectProperty is ArrayList && list.Count > 0 && list[0] is GameObject)
            {
                ArrayList tempList = new ArrayList();
                foreach (object obj in list)
                {
                    GameObject go = obj as GameObject;
                    tempList.Add(BPUtils.FindGuiByGo(go));
                }
                data.value = tempList;
            }
            else if(entryNode.Data.ObjectProperty != null && entryNode.Data.ObjectProperty is string && BPUtils.FindGoByGuid(entryNode.Data.ObjectProperty.ToString()) != null)
            {
                data.value = entryNode.Data.ObjectProperty.ToString() + BPUtils.GameObjectGUITag;
            }
            else
            {
                data.value = entryNode.Data.ObjectProperty;
            }
           
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            DataNode entryNode =  BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataNode;
            entryNode.DataName = data.valueName;
            if (data.context == BPContextType.BothSides)
            {
                entryNode.context = BPContextType.BothSides;
                entryNode.RegisterAttributeSynchronization();
            }
            
            ArrayList list = new ArrayList();
            if (data.value is ArrayList)
            {
                list = data.value as ArrayList;
            }
            if (data.value != null && BPUtils.FindGoByGuid(data.value.ToString()) != null)
            {
                entryNode.goGuid = data.value.ToString();
                entryNode.Data.ObjectProperty = BPUtils.FindGoByGuid(data.value.ToString());
            }
            else if (data.value != null && data.value is ArrayList && list.Count > 0 && list[0].ToString().Contains(BPUtils.GameObjectTag))
            {
                ArrayList tempList = new ArrayList();
                foreach (object obj in list)
                {
                    if ((obj as string).Contains(BPUtils.GameObjectTag))
                    {
                        GameObject tempGo = new GameObject();
                        tempList.Add(tempGo);
                        bpManager.GarbageCollection.Add(tempGo);
                    }
                    else
                    {
                        tempList.Add(obj);
                    }
                }
                
                entryNode.Data.ObjectProperty = tempList;
                
            }
            else if (data.value != null && data.value.ToString().Contains(BPUtils.GameObjectGUITag) && BPUtils.FindGoByGuid(data.value.ToString().Replace(BPUtils.GameObjectGUITag, "")) != null)
            {
                entryNode.Data.ObjectProperty = data.value.ToString().Replace(BPUtils.GameObjectGUITag, "");
            }else
            {
                string val = data.value as string;
                if (data.value is string && val.Contains(BPUtils.GameObjectTag))
                {
                    GameObject go = new GameObject();
                    entryNode.Data.ObjectProperty = go;
                    bpManager.GarbageCollection.Add(go);
                }
               
                else
                {
                    entryNode.Data.ObjectProperty = data.value;
                }
            }

            return entryNode;
        }
    }

}
