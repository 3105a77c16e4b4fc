/*
 * Serializes a data node's name and value to BPNodeData and back. Because GameObjects cannot be
 * stored directly, GetData replaces them with guids and tags plain guid strings with
 * BPUtils.GameObjectGuidTag. GetNode reverses this: a guid that resolves becomes the scene
 * GameObject again, a tagged guid becomes a plain string again, and values carrying
 * BPUtils.GameObjectTag become fresh empty GameObjects that are recorded in the manager's
 * GarbageCollection list.
 */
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
            DataNode dataNode = node as DataNode;
            data.valueName = dataNode.DataName;
            ArrayList list = new ArrayList();
            // The cases are checked in order: a GameObject is stored as its guid, an ArrayList
            // starting with a GameObject becomes an ArrayList of guids, and anything not matched
            // below is stored as it is.
            if (dataNode.Data.ObjectProperty is ArrayList )
            {
                list = dataNode.Data.ObjectProperty as ArrayList;
            }
            if (dataNode.Data.ObjectProperty != null && dataNode.Data.ObjectProperty is GameObject)
            {
                GameObject go = dataNode.Data.ObjectProperty as GameObject;
                data.value = BPUtils.FindGuidByGo(go);
            }
            else if(dataNode.Data.ObjectProperty != null && dataNode.Data.ObjectProperty is ArrayList && list.Count > 0 && list[0] is GameObject)
            {
                ArrayList tempList = new ArrayList();
                foreach (object obj in list)
                {
                    GameObject go = obj as GameObject;
                    tempList.Add(BPUtils.FindGuidByGo(go));
                }
                data.value = tempList;
            }
            else if(dataNode.Data.ObjectProperty != null && dataNode.Data.ObjectProperty is string && BPUtils.FindGoByGuid(dataNode.Data.ObjectProperty.ToString()) != null)
            {
                // The string already equals the guid of an existing GameObject. The tag is
                // appended so that GetNode restores it as text rather than as the GameObject.
                data.value = dataNode.Data.ObjectProperty.ToString() + BPUtils.GameObjectGuidTag;
            }
            else
            {
                data.value = dataNode.Data.ObjectProperty;
            }
           
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            DataNode dataNode =  BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataNode;
            dataNode.DataName = data.valueName;
            // Only BothSides is applied, together with registering synchronization; any other
            // saved context leaves the node's context unchanged.
            if (data.context == BPContextType.BothSides)
            {
                dataNode.context = BPContextType.BothSides;
                dataNode.RegisterAttributeSynchronization();
            }
            
            ArrayList list = new ArrayList();
            if (data.value is ArrayList)
            {
                list = data.value as ArrayList;
            }
            // A value whose text resolves through FindGoByGuid becomes that GameObject, and the
            // guid is also kept in goGuid.
            if (data.value != null && BPUtils.FindGoByGuid(data.value.ToString()) != null)
            {
                dataNode.goGuid = data.value.ToString();
                dataNode.Data.ObjectProperty = BPUtils.FindGoByGuid(data.value.ToString());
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
                
                dataNode.Data.ObjectProperty = tempList;
                
            }
            else if (data.value != null && data.value.ToString().Contains(BPUtils.GameObjectGuidTag) && BPUtils.FindGoByGuid(data.value.ToString().Replace(BPUtils.GameObjectGuidTag, "")) != null)
            {
                dataNode.Data.ObjectProperty = data.value.ToString().Replace(BPUtils.GameObjectGuidTag, "");
            }else
            {
                string val = data.value as string;
                // A single tagged string becomes a new empty GameObject, which bpManager must be
                // set to record.
                if (data.value is string && val.Contains(BPUtils.GameObjectTag))
                {
                    GameObject go = new GameObject();
                    dataNode.Data.ObjectProperty = go;
                    bpManager.GarbageCollection.Add(go);
                }
               
                else
                {
                    dataNode.Data.ObjectProperty = data.value;
                }
            }

            return dataNode;
        }
    }

}
