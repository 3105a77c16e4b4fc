/*
 * Converts an asynchronous action node to and from BPNodeData the same way as action nodes: method
 * id, flattened inputs and outputs, and next node id out, then a positional merge back into the
 * already registered instance.
 */
using System.Collections.Generic;

namespace ResBluePrint
{
    class AsynActionNodeSerializer : BaseBPNodeSerializer
    {

        public AsynActionNodeSerializer(BPManager manager) : base(manager)
        {
        }
        /// <summary>
        /// 把AsynActionNode结构序列化成基础类型存储
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            AsynActionNode ae = node as AsynActionNode;
            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(ae.Method).MethodId;
            //把input参数解析到数组中
            data.inputParams = CInputProperties2Array(ae.InputParameters);
            //把output参数解析到数组中
            data.outputParams = COutPutProperties2Array(ae.OutputParameters);
            //得到下一个节点的唯一标识符
            if (ae.nextNode != null)
            {
                data.nextNodeID = ae.nextNode.NodeId;
            }
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            // The instance must already be registered in BPAttributeCache under the saved id; the
            // data only fills it in.
            AsynActionNode ce = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as AsynActionNode;
            ce.Method = BPAttributeCache.Instance.GetBPAttributeBymethodID(data.mehtodID).MethodInfoCache;
            List<CInputProperty> inputParams = Array2CInputProperties(data.inputParams);

            //把之前存储的input和output参数还原
            //恢复value原来的类型给方法做参数
            for (int index = 0; index < ce.InputParameters.Count; index++)
            {
                // Only live slots that have a saved value at the same index are replaced. Live
                // slots past the saved count keep their values.
                if (inputParams.Count > index)
                {
                    CInputProperty param = inputParams[index];
                    // The original object and type come from the live slot, so the parameter keeps
                    // the metadata it had before loading.
                    param.OriginalObject = ce.InputParameters[index].OriginalObject;
                    param.OriginalType = ce.InputParameters[index].OriginalType;
                    ce.InputParameters[index] = param;
                }

            }
            //节点的输出 从基础类型转换成对应类型
            ce.OutputParameters = Array2COutputProperties(data.outputParams);
            // When no next id was saved, any existing nextNode link is kept rather than cleared.
            if (data.nextNodeID != null)
            {
                ce.nextNode = BPAttributeCache.Instance.GetNodeByNodeID(data.nextNodeID);
            }
            return ce;
        }

    }

}
