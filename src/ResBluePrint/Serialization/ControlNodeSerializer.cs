/*
 * Serializes the branch and loop nodes (if, while, for, switch, sequence) to BPNodeData and back.
 * GetData switches on the node type and stores the condition or count as inputs and the target
 * nodes' ids as outputs. GetNode takes the instance registered under the saved id and, switching
 * on the saved type, restores those inputs and resolves the ids to nodes through BPAttributeCache.
 * Each type relies on fixed slot positions that both directions share.
 */
using ResBluePrint;
using System.Collections.Generic;

namespace  ResBluePrint
{
    class ControlNodeSerializer : BaseBPNodeSerializer
    {

        public ControlNodeSerializer(BPManager manager) : base(manager)
        {
        }
        
        /// <summary>
        /// data类型值存储的为基础类型
        /// </summary>
        /// <param name="node">运行时实例化蓝图基类</param>
        /// <returns></returns>
        public override BPNodeData GetData(CBaseBluePrintNode node)
        {
            // A null node gives null data instead of throwing.
            if (node == null)
            {
                return null;
            }
            BPNodeData data = new BPNodeData();
            data.nodeID = node.NodeId;
            data.type = node.type;
            BluePrintType type = node.type;
            // Types that no case handles keep only the id and type.
            switch (type)
            {
                //IF
                case BluePrintType.Control_IF:
                    IfNode ifNode = node as IfNode;
                    data.inputParams = CInputProperties2Array(ifNode.Condition);
                    // The true and false targets are stored as two ids in that fixed order. The ?.
                    // operator writes null for a missing branch, and GetNode reads the same two
                    // slots back.
                    data.outputParams = new object[2]{ ifNode.TrueNode?.NodeId , ifNode.FalseNode?.NodeId };
                    break;
                //While
                case BluePrintType.Control_WhileLoop:
                    WhileLoopNode whileLoopNode = node as WhileLoopNode;
                    data.inputParams = CInputProperties2Array(whileLoopNode.Condition);
                    data.outputParams = new object[2] { whileLoopNode.LoopBodyNode?.NodeId, whileLoopNode.CompletedNode?.NodeId };
                    break;
                //For
                case BluePrintType.Control_ForLoop:
                    ForLoopNode forLoopNode = node as ForLoopNode;
                    // The loop's Count property is an input property, so the params overload
                    // stores it as a one-element array.
                    data.inputParams = CInputProperties2Array(forLoopNode.Count);
                    data.outputParams = new object[2] { forLoopNode.LoopBodyNode?.NodeId, forLoopNode.CompletedNode?.NodeId };
                    break;
                //Switch
                case BluePrintType.Control_Switch:
                    SwitchNode switchNode = node as SwitchNode;
                    //存储inputparams
                    List<CInputProperty> inNodeList = new List<CInputProperty>();
                    // The condition is element 0 and the cases follow it; GetNode splits the list
                    // at the same point.
                    inNodeList.Add(switchNode.Condition);
                    foreach (CInputProperty item in switchNode.CaseList)
                    {
                        inNodeList.Add(item);
                    }
                    data.inputParams = CInputProperties2Array(inNodeList);
                    // When there are no outputs, outputParams is left unset.
                    // Array2COutputProperties later turns a null array into an empty list.
                    if (switchNode.OutputNodeList.Count > 0)
                    {
                        data.outputParams = COutPutProperties2Array(switchNode.OutputNodeList);
                    }
                    break;
                //Seq
                case BluePrintType.Control_Sequence:
                    SequenceNode sequenceNode = node as SequenceNode;
                    if (sequenceNode.OutputNodeList.Count > 0)
                    {
                        data.outputParams = COutPutProperties2Array(sequenceNode.OutputNodeList);
                    }
                    break;
            }
            return data;
        }

        /// <summary>
        /// 根据基础类型还原节点
        /// </summary>
        /// <param name="nodeData">基础类型存储的data类</param>
        /// <returns></returns>
        public override CBaseBluePrintNode GetNode(BPNodeData nodeData)
        {
            if (nodeData == null)
            {
                return null;
            }
            // The instance must already be registered under the saved id. The case is chosen from
            // the saved type, and each case casts the instance to the matching node class.
            CBaseBluePrintNode node = BPAttributeCache.Instance.GetNodeByNodeID(nodeData.nodeID);
            BluePrintType type = nodeData.type;
            switch (type)
            {
                //IF 
                case BluePrintType.Control_IF:
                    IfNode ifNode = node as IfNode;
                    // Only the first restored input is used. A condition that was a link comes
                    // back as LinkedObject, and a plain value comes back as ObjectProperty.
                    ifNode.Condition = Array2CInputProperties(nodeData.inputParams)[0];
                    // Both output slots are indexed directly, so the data needs the two-element
                    // array that GetData writes. A null slot leaves that branch as it was.
                    if (nodeData.outputParams[0] != null)
                    {
                        string trueNodeId = nodeData.outputParams[0] as string;//这个值需要从int强制转成string 不然会object报错
                        ifNode.TrueNode = BPAttributeCache.Instance.GetNodeByNodeID(trueNodeId);//获取节点由外部集合存储
                    }
                    if (nodeData.outputParams[1] != null)
                    {
                        string falseNodeId = nodeData.outputParams[1] as string;//这个值需要从int强制转成string 不然会object报错
                        ifNode.FalseNode = BPAttributeCache.Instance.GetNodeByNodeID(falseNodeId);//获取节点由外部集合存储
                    }
                    break;
                //While
                case BluePrintType.Control_WhileLoop:
                    WhileLoopNode whileLoopNode = node as WhileLoopNode;
                    whileLoopNode.Condition = Array2CInputProperties(nodeData.inputParams)[0];
                    if (nodeData.outputParams[0] != null)
                    {
                        string loopBodyNodeId = nodeData.outputParams[0] as string;//这个值需要从int强制转成string 不然会object报错
                        whileLoopNode.LoopBodyNode = BPAttributeCache.Instance.GetNodeByNodeID(loopBodyNodeId);//获取节点由外部集合存储
                    }
                    if (nodeData.outputParams[1] != null)
                    {
                        string completeId = nodeData.outputParams[1] as string;//这个值需要从int强制转成string 不然会object报错
                        whileLoopNode.CompletedNode = BPAttributeCache.Instance.GetNodeByNodeID(completeId);//获取节点由外部集合存储
                    }
                    break;
                //For
                case BluePrintType.Control_ForLoop:
                    ForLoopNode forLoopNode = node as ForLoopNode;
                    forLoopNode.Count = Array2CInputProperties(nodeData.inputParams)[0];
                    if (nodeData.outputParams[0] != null)
                    {
                        string loopBodyNodeId = nodeData.outputParams[0] as string;//这个值需要从int强制转成string 不然会object报错
                        forLoopNode.LoopBodyNode = BPAttributeCache.Instance.GetNodeByNodeID(loopBodyNodeId);//获取节点由外部集合存储
                    }
                    if (nodeData.outputParams[1] != null)
                    {
                        string completeId = nodeData.outputParams[1] as string;//这个值需要从int强制转成string 不然会object报错
                        forLoopNode.CompletedNode = BPAttributeCache.Instance.GetNodeByNodeID(completeId);//获取节点由外部集合存储
                    }
                    break;
                //Switch
                case BluePrintType.Control_Switch:
                    SwitchNode switchNode = node as SwitchNode;
                    
                    // Outputs are restored only when inputs were saved. GetData always saves at
                    // least the condition for a switch.
                    if (nodeData.inputParams != null)
                    {
                        //存储inputparams
                        List<CInputProperty> list = Array2CInputProperties(nodeData.inputParams);
                        switchNode.Condition = list[0];
                        for (int i = 1; i < list.Count; i++)
                        {
                            // Cases and outputs are appended to the node's current lists, so
                            // running GetNode twice on one instance adds them twice.
                            switchNode.CaseList.Add(list[i]);
                        }
                        //存储outputparams
                        List<COutputProperty> outputPropertylist = Array2COutputProperties(nodeData.outputParams);
                        for (int i = 0; i < outputPropertylist.Count; i++)
                        {
                            // The saved output is the target id and stays in ObjectProperty. It is
                            // looked up to set LinkedObject, and a null entry is looked up as a
                            // null id.
                            outputPropertylist[i].LinkedObject = BPAttributeCache.Instance.GetNodeByNodeID(outputPropertylist[i].ObjectProperty?.ToString());
                            switchNode.OutputNodeList.Add(outputPropertylist[i]);
                        }
                    }

                    break;
                //Seq
                case BluePrintType.Control_Sequence:
                    SequenceNode sequenceNode = node as SequenceNode;

                    //存储outputparams
                    List<COutputProperty> outlist = Array2COutputProperties(nodeData.outputParams);
                    // Sequence outputs are restored the same way as switch outputs, appended to
                    // OutputNodeList with each id resolved to its node.
                    for (int i = 0; i < outlist.Count; i++)
                    {
                        outlist[i].LinkedObject = BPAttributeCache.Instance.GetNodeByNodeID(outlist[i].ObjectProperty?.ToString());
                        sequenceNode.OutputNodeList.Add(outlist[i]);
                    }

                    break;

                // Other types return the registered node unchanged.
                default:

                    break;
            }

            return node;
        }

    }

}
