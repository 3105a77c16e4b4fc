/*
 * Serializes an entry node's method id, input values and next node id, and restores them into the
 * registered instance. On load, input slot 0 is not taken from the saved data. It is copied from
 * the matching node in the manager's serializer list, and the remaining slots are merged by
 * position.
 */
using System.Collections.Generic;

namespace  ResBluePrint
{
    class EntryNodeSerializer : BaseBPNodeSerializer
    {
        public EntryNodeSerializer( BPManager manager) : base(manager)
        {
        }
    
        /// <summary>
        /// 把CEntryNode结构序列化成基础类型存储
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override BPNodeData GetData(CBaseBluePrintNode  node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            CEntryNode en = node as CEntryNode;

            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(en.Method).MethodId;
            //把input参数解析到数组中
            if (en.InputParameters.Count > 0)
            {
                // Inputs are saved only when the entry has any; otherwise inputParams is left as a
                // new BPNodeData holds it.
                data.inputParams = CInputProperties2Array(en.InputParameters);
            }
            //得到下一个节点的唯一标识符
            if (en.nextNode != null)
            {
                data.nextNodeID = en.nextNode.NodeId;
            }
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            CBaseBluePrintNode cb = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID); 
            CEntryNode en = cb as CEntryNode;
            
            en.Method = BPAttributeCache.Instance.GetBPAttributeBymethodID(data.mehtodID).MethodInfoCache;

            if(data.nextNodeID != null)
            {
                en.nextNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nextNodeID);
            }

            //把InputParameters的数据 还原成List，不管value是LinkedObject 
            //还是 ObjectProperty这两种从GUI里面单独拖出来的。
            List<CInputProperty > inParams =  Array2CInputProperties(data.inputParams);


            //把之前存储的input参数还原
            //恢复value原来的类型给方法做参数
            for (int index = 0; index < en.InputParameters.Count; index++)
            {
                // Slot 0 is handled only when at least one value was saved.
                if (inParams.Count > index)
                {
                    CInputProperty inputParam = inParams[index];
                    if (index == 0)
                    {
                        // This needs bpManager and its Serializer to be set. When no node in
                        // BPnodes has the same NodeId, slot 0 keeps its live value.
                        CBaseBluePrintNode cb2= bpManager.Serializer.BPnodes.Find(x => x.NodeId == en.NodeId);
                        if (cb2 != null)
                        {
                            en.InputParameters[0] = cb2.InputParameters[0];
                        }

                        continue; //entry节点的设定不需要了
                    }

                    inputParam.OriginalObject = en.InputParameters[index].OriginalObject;
                    inputParam.OriginalType = en.InputParameters[index].OriginalType;
                    en.InputParameters[index] = inputParam;
                }

            }

            return en;
        }

    }

}
