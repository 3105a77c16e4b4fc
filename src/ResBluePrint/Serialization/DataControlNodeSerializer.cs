/*
 * Serializes a data-producing method node to BPNodeData and back. It saves the method id, the
 * flattened inputs and its single Data output. On load it restores the method, merges the inputs
 * by position into the registered instance and takes the first saved output as Data.
 */
using System.Collections.Generic;

namespace  ResBluePrint
{
    class DataControlSerializer : BaseBPNodeSerializer
    {
        public DataControlSerializer(BPManager manager) : base(manager)
        {
        }

        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            DataControlNode dni = node as DataControlNode;
            // The method must be known to BPAttributeCache so that it has a method id to store.
            data.mehtodID = BPAttributeCache.Instance.GetBPAttributeByMethod(dni.Method).MethodId;
            //把input参数解析到数组中
            data.inputParams = CInputProperties2Array(dni.InputParameters);
            //把output参数解析到数组中
            data.outputParams = COutPutProperties2Array(dni.Data);
            return data;
        }

        public override CBaseBluePrintNode GetNode(BPNodeData data)
        {
            DataControlNode dni = BPAttributeCache.Instance.GetNodeByNodeID(data.nodeID) as DataControlNode;

            dni.Method = BPAttributeCache.Instance.GetBPAttributeBymethodID(data.mehtodID).MethodInfoCache;

            // Data is later taken from the first saved output, so outputParams must hold at least
            // one entry. A null array gives an empty list, and indexing it throws.
            List<CInputProperty> inputParams = Array2CInputProperties(data.inputParams);

            // Live slots with a saved value at the same index are replaced, and each keeps its
            // original object and type. Live slots past the saved count are left unchanged.
            for (int index = 0; index < dni.InputParameters.Count; index++)
            {
                if (inputParams.Count > index)
                {
                    CInputProperty inputparam = inputParams[index];
                    inputparam.OriginalObject = dni.InputParameters[index].OriginalObject;
                    inputparam.OriginalType = dni.InputParameters[index].OriginalType;
                    dni.InputParameters[index] = inputparam;
                }

            }
            //节点的输出 从基础类型转换成对应类型
            dni.Data = Array2COutputProperties(data.outputParams)[0];
            return dni;
        }
    }

}
