/*
 * Watches a blueprint variable node and rebroadcasts its changes. OnChangeVariable subscribes
 * ChangeValue to the DataNode's output. ChangeValue sends "Change_" plus the variable id whenever
 * the value's text differs from the last text seen.
 */
using MessageHelper;
using UnityEngine;

namespace ResBluePrint
{
    public class BPOnChangeVariable : MonoBehaviour, IResBluePrintCom, IBluePrintEvent
    {
        public BPManager BPMgr { get; set; }
        public string variableId;
        public string nodeValue;
        public string Info { get; set; } = "BPOnChangeVariable";

        [BluePrint("OnChangeVariable", "onchagevariable", true, CodeComments = "监听变量改变时触发后续节点")]

        public string OnChangeVariable(string 蓝图变量ID)
        {
            var data = BPMgr.GetBPNode(蓝图变量ID);

            if (data != null)
            {
                variableId = 蓝图变量ID;
                var node = data as DataNode;
                nodeValue = node.Data.ObjectProperty.ToString();
                // Removing the handler before adding it keeps exactly one subscription when this
                // node is bound again.
                node.Data.ValueChangedDelegate -= ChangeValue;
                node.Data.ValueChangedDelegate += ChangeValue;
            }

            return "";
        }

        public void ChangeValue(object value)
        {
            // The output fires on every set, so this string comparison skips repeats. Example:
            // bound at "5", setting 5 sends nothing and setting 6 sends "6".
            if (!nodeValue.Equals(value.ToString()))
            {
                nodeValue = value.ToString();
                MessageHelper.MessageHelper.BroadcastMsg("Change_" + variableId, nodeValue);
            }
        }
    }
}
