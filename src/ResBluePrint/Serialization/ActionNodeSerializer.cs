/*
 * Converts an action node to and from the flat BPNodeData record. GetData stores the node id, the
 * type, the method id from BPAttributeCache, the input and output values flattened by the base
 * helpers, and the next node's id. GetNode does not create a node. It takes the instance already
 * registered in BPAttributeCache under the saved id and writes the saved method, parameters and
 * next link back into it.
 */
using ResBluePrint;
using System.Collections.Generic;
using UnityEngine;

namespace  ResBluePrint
{
    class ActionNodeSerializer : BaseBPNodeSerializer
    {

        public ActionNodeSerializer( BPManager manager) : base(manager)
        {
        }
    
        /// <summary>
        /// 把ActionNode结构序列化成基础类型存储
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override BPNodeData GetData(CBaseBluePrintNode  node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            ActionNode en = node as ActionNode;
            // The node must be an ActionNode; for any other type the cast gives null and this line
            // throws.
            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(en.Method).MethodId;
            //把input参数解析到数组中
            data.inputParams = CInputProperties2Array(en.InputParameters);
            //把output参数解析到数组中
            data.outputParams = COutPutProperties2Array(en.OutputParameters);    
            //得到下一个节点的唯一标识符
            if (en.nextNode != null)
            {
                data.nextNodeID = en.nextNode.NodeId;
            }
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {

            ActionNode en = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as ActionNode;

            en.Method = BPAttributeCache.Instance.GetBPAttributeBymethodID(data.mehtodID).MethodInfoCache;

            //把InputParameters的数据 还原成List，不管value是LinkedObject 
            //还是 ObjectProperty这两种从GUI里面单独拖出来的。


            //把之前存储的input和output参数还原
            //恢复value原来的类型给方法做参数
            List<CInputProperty> inParams =  Array2CInputProperties(data.inputParams);
            // Inputs are merged by position, and only slots that have a saved value are replaced.
            // With 3 live parameters and 2 saved values, slots 0 and 1 are replaced and slot 2
            // keeps its live value. Saved values beyond the live count are dropped.
            for (int index = 0; index < en.InputParameters.Count; index++)
            {
                if (inParams.Count > index)
                {
                    CInputProperty inputParam = inParams[index];
                    // The restored property holds only the value or link, so the live slot's
                    // original object and type are copied onto it before it replaces that slot.
                    inputParam.OriginalObject = en.InputParameters[index].OriginalObject;
                    inputParam.OriginalType = en.InputParameters[index].OriginalType;
                    en.InputParameters[index] = inputParam;
                }

            }
            // Outputs are not merged; the whole list is replaced by the saved values.
            en.OutputParameters = Array2COutputProperties(data.outputParams);
            // A null nextNodeID leaves the node's current nextNode as it was; it does not clear
            // it.
            if (data.nextNodeID != null)
            {
                en.nextNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nextNodeID);
            }
            return en;
        }

    }

}
